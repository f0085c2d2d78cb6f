/*
 * Moves a passenger around the vehicle's tagged entry points. SetPassengerAnimation with WALK
 * picks the entry point nearest the passenger, and Update walks it there each frame.
 * GetOutOfVehicle instead places the passenger at the entry point nearest a given spot and walks
 * it to that spot; on arrival it idles facing away and disables itself after lifeTime seconds.
 * PayFair adds the fare and a tip, rolled on each enable, to the saved coins.
 */
using UnityEngine;

public class Passenger : MonoBehaviour {

	public Material bodyMat;
	public MALETYPE maleDressType;

	public bool hasBoarded = false;
	public float walkSpeed;
	public GENDER pGender;
	public int pIndex;
	public BusStop startPoint;
	public BusStop destination;
	public Animator pAnimator;
	public float lifeTime;
	private Vector3 myStandPoint;
	public PANIM currentState;
	public bool moveToEntrance = false;
	public bool moveToPoint = false;
	private bool willSit = false;
	public int payableFair;
	GameObject[] vehicleEntryPoints;
	private int myEntryPoint;
	public int myTip = 0;

	public Texture blackBody;
	public Texture redBody;
	public Texture blueBody;

	// Use this for initialization
	void Start () {
		// Entry points are looked up only once, so at least one active tagged object must exist by
		// then; index 0 is used even when no distance is smaller.
		vehicleEntryPoints = GameObject.FindGameObjectsWithTag ("EntryPoint");
	}
	
	// Update is called once per frame
	void Update () {

		if (moveToEntrance) {
			// The target keeps the passenger's own height so it walks on the level. This walk has
			// no arrival check and stops only when GetOutOfVehicle clears moveToEntrance.
			Vector3 _startPoint = new Vector3 (vehicleEntryPoints[myEntryPoint].transform.position.x, transform.position.y, vehicleEntryPoints[myEntryPoint].transform.position.z);
			transform.position = Vector3.MoveTowards (transform.position, _startPoint, walkSpeed * Time.deltaTime);
			transform.LookAt (_startPoint);
		}

		if(moveToPoint){
			transform.position = Vector3.MoveTowards (transform.position, myStandPoint, walkSpeed * Time.deltaTime);
			transform.LookAt (myStandPoint);

			float dist = Vector3.Distance (myStandPoint, transform.position);
			// Being within 0.2 units counts as arrived, since MoveTowards moves by walkSpeed times
			// the frame time on each step.
			if (dist < 0.2f) {
				//set idle and look other way
				moveToPoint = false;
				if (willSit) {
					SetPassengerAnimation (PANIM.STANDING_IDLE);
				} else {
					SetPassengerAnimation (PANIM.STANDING_IDLE);
				}
				transform.LookAt (myStandPoint);
				// Turns round, for example 30 degrees becomes 210.
				transform.rotation = Quaternion.Euler (new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z));
				Invoke ("DisablePassenger", lifeTime);
			}
		}
	}

	void OnEnable(){
		// Runs on every enable, so a reused passenger rolls a new tip.
		CalculateMyTip ();
	}

	public void CalculateMyTip(){
		// Range gives 0 to 99. 0 to 24 tips 10, 25 to 49 tips 5, 50 to 99 tips 0.
		int r = Random.Range (0, 100);
		int tip = 0;
		if (r < 25) {
			tip = 10;
		} else if (r >= 25 && r < 50) {
			tip = 5;
		} else if (r > 50) {
			tip = 0;
		}
		myTip = tip;
	}

	public void GetOutOfVehicle(Vector3 destination, bool isSitting){
		willSit = isSitting;
		moveToEntrance = false;

		// The large starting value makes the first entry point win, and any closer one then
		// replaces it.
		float minDist = 10000000000000;
		int minIndex = 0;
		for (int a = 0; a < vehicleEntryPoints.Length; a++) {
			float dist = Vector3.Distance (vehicleEntryPoints [a].transform.position, destination);
			if (dist < minDist) {
				minDist = dist;
				minIndex = a;
			}
		}
		// This uses the destination parameter, not the BusStop field; the passenger jumps straight
		// to the chosen entry point at its own height.
		Vector3 _startPoint = new Vector3 (vehicleEntryPoints[minIndex].transform.position.x, transform.position.y, vehicleEntryPoints[minIndex].transform.position.z);
		transform.position = _startPoint;
		myStandPoint = destination;

		pAnimator.Play ("walking");
		moveToPoint = true;
	}

	void DisablePassenger(){
		gameObject.SetActive (false);
	}

	public void SetPassengerAnimation(PANIM panim){
		switch (panim) {
		case PANIM.SITTING_IDLE:
			currentState = PANIM.SITTING_IDLE;
			pAnimator.Play ("stand_idle");
			break;
		case PANIM.STANDING_IDLE:
			currentState = PANIM.STANDING_IDLE;
			pAnimator.Play ("stand_idle");
			break;
		case PANIM.STANDUP:
			currentState = PANIM.STANDUP;
			pAnimator.Play ("standup");
			break;
		case PANIM.WALK:
			currentState = PANIM.WALK;
			if (currentState == PANIM.SITTING_IDLE) {
				pAnimator.Play ("walking");
			} else {
				pAnimator.Play ("walking");
			}
			moveToEntrance = true;

			float minDist = 10000000000000;
			int minIndex = 0;
			for (int a = 0; a < vehicleEntryPoints.Length; a++) {
				float dist = Vector3.Distance (vehicleEntryPoints [a].transform.position, transform.position);
				if (dist < minDist) {
					minDist = dist;
					minIndex = a;
				}
			}
			// Stored for Update, which keeps walking toward this entry point while moveToEntrance
			// is set.
			myEntryPoint = minIndex;
			break;

		}
	}

	/// <summary>
	/// The fare and the tip go into the same "totalearnings" coins the other screens use.
	/// </summary>
	public void PayFair(){
		int currentEarning = PlayerPrefs.GetInt ("totalearnings", 0);
		// Example: a fare of 20 and a tip of 5 add 25; each call adds the amount again.
		currentEarning += payableFair + myTip;
		PlayerPrefs.SetInt ("totalearnings", currentEarning);
		PlayerPrefs.Save ();
	}
}
