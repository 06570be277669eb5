using UnityEngine;

/// <summary>
/// Lives on the MainCamera object and switches the on-screen control between its joysticks.
/// </summary>
public class JoystickEvent : MonoBehaviour {
	public static int levelCount;       //The level chosen in the level selection
	public GameObject[] joysticks;

	// Flips each joystick, so the shown one hides and the hidden one shows.
	public void ChangeJoyStick(){
		foreach (GameObject joystick in joysticks) {
			joystick.SetActive (!joystick.activeSelf);
		}
	}
}
