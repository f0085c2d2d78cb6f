/*
 * Cycles a traffic signal through red, orange and green on an endless timer, painting two matching
 * sets of lamps and switching a collider on in red and orange and off in green. Awake caches the
 * collider, paints the starting red state and starts the coroutine. Each pass of the coroutine
 * waits, advances the shared state index, wraps it back to red, and repaints through the same
 * switch. A Player-tagged object entering the collider while it is red or orange only logs a
 * warning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TraficSignalController : MonoBehaviour
{


    /// <summary>
    /// Seconds spent in red and in green; orange ignores this value and always lasts half a second.
    /// </summary>
    public float lightSwitchInterval;

    [Header("LightObjects")]
    public Renderer redLight1, orangeLight1, greenLight1, redLight2, orangeLight2, greenLight2;

    [Header("LightMaterials")]
    public Material redLightMat, orangeLightMat, greenLightMat, noLightMat;

    Collider signalCollider;
    /// <summary>
    /// 0 is red, 1 orange and 2 green; the signal starts red because an int field defaults to zero.
    /// </summary>
    int currentSignalState;

	private void Awake()
	{
        // Must be cached before the first repaint, because every case of the switch sets this
        // collider's enabled flag.
        signalCollider = GetComponent<Collider>();
        UpdateTrafficSignalLights();
        StartCoroutine(SwitchTrafficLight());
	}

    void UpdateTrafficSignalLights()
    {
        // Only 0, 1 and 2 have cases, so any other value leaves the lamps and collider unchanged;
        // the coroutine keeps the index inside that range.
        switch (currentSignalState)
        {
            case 0: // Red signal state
                redLight1.material = redLightMat;
                redLight2.material = redLightMat;
                orangeLight1.material = noLightMat;
                orangeLight2.material = noLightMat;
                greenLight1.material = noLightMat;
                greenLight2.material = noLightMat;
                signalCollider.enabled = true;
                break;

            case 1: // Orange signal state
                redLight1.material = noLightMat;
                redLight2.material = noLightMat;
                orangeLight1.material = orangeLightMat;
                orangeLight2.material = orangeLightMat;
                greenLight1.material = noLightMat;
                greenLight2.material = noLightMat;
                signalCollider.enabled = true;
                break;

            case 2: // Green signal state
                redLight1.material = noLightMat;
                redLight2.material = noLightMat;
                orangeLight1.material = noLightMat;
                orangeLight2.material = noLightMat;
                greenLight1.material = greenLightMat;
                greenLight2.material = greenLightMat;
                signalCollider.enabled = false; // NO Collider in green state
                break;

        }
    }

    IEnumerator SwitchTrafficLight()
    {
        while (true)
        {
            // wait for some time and move to the next signal state
            if (currentSignalState == 1)
            {
                // Orange is a short fixed transition between green and red.
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                yield return new WaitForSeconds(lightSwitchInterval);
            }

            // Worked sequence: 0 red, then 1 orange, then 2 green, then 3 is wrapped to 0, so the
            // lights run red, orange, green, red again.
            currentSignalState += 1;

            // update state
            if (currentSignalState > 2)
            {
                currentSignalState = 0; // make it red
            }

            // update material lights
            UpdateTrafficSignalLights();
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Unity raises this only while the collider is enabled, which is in red and orange; the state
    /// check below repeats that limit.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && currentSignalState <= 1)
        {
            Debug.Log("Warnning : Red Signal Crossed");
        }
    }
}
