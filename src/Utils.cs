using UnityEngine;

/// <summary>
/// Scales lengths given for an 800×480 design screen to the real screen.
/// </summary>
public static class Utils {
	public static float getX(float x){
		return x * Screen.width / 800;
	}

	public static float getY(float y){
		return y * Screen.height / 480;
	}
}
