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
            // Boarded: the passenger stops walking and is hidden inside the vehicle.
            Passenger passenger = other.GetComponent<Passenger>();
            passenger.hasBoarded = true;
            passenger.moveToEntrance = false;
            passenger.gameObject.SetActive(false);
        }
    }
}
