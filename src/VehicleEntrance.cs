using UnityEngine;

public class VehicleEntrance : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// OnTriggerEnter fires only if one collider is a trigger and one side has a Rigidbody.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Passenger"))
        {
            
        }
    }
}
