using UnityEngine;

/// <summary>
/// Lives on each vehicle. Rotation writes the wheel's angle over divider into steer, so the full
/// lock of ±270° steers ±1.
/// </summary>
public class CarController : MonoBehaviour {
	public float steer;
	public float divider = 270;
}
