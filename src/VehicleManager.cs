using UnityEngine;

/// <summary>
/// Holds the level's vehicles and brings into play the one whose index PlayerPrefs "currentCar" holds.
/// </summary>
public class VehicleManager : MonoBehaviour {
	public GameObject[] vehicles;

	public void ActiveInGamePlay(){
		vehicles [PlayerPrefs.GetInt ("currentCar")].SetActive (true);
	}
}
