// Stand-in for the car-physics package's components, not the package: no driving physics. The
// controller holds the flags the game reads and sets, and a collision (its OnCollisionEnter message)
// marks the car as crashed.
using UnityEngine;

public class RCC_Camera : MonoBehaviour { }

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool canControl = true;
	public bool hasCrashed;
	public bool repairNow;

	void OnCollisionEnter() { hasCrashed = true; }
}

public class RCC_Settings
{
	static RCC_Settings instance;
	public static RCC_Settings Instance => instance ??= new RCC_Settings();
	public bool useSteeringWheelForSteering;

	internal static void Forget() { instance = null; }
}
