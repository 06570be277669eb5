/*
 * Runs the level's pause, restart, next-level and main-menu buttons and shows the pause, success
 * and failed dialogs. The static flags persist across scene loads, so Start resets them along with
 * the time scale. Success and failure each hide the steering wheel via Rotation.showSteering,
 * freeze the vehicles and run only once per scene. Success also records progress in the "opens"
 * PlayerPrefs key.
 */
using UnityEngine;

public class GamePlayScript : MonoBehaviour {

	[HideInInspector]
	public GameObject btn_Paused,btn_Resume,btn_Restart,btn_Next,btn_Main;

	public GameObject dia_Paused,dia_Success,dia_Failed;

	public static bool isGameOverNow = false;
	/// <summary>
	/// Static so other scripts can read it without a reference; Button_Paused refuses to pause once
	/// isGameOverNow is set.
	/// </summary>
	public static  bool isGamePause = false;
	public static bool isGameStart = false;

	public GameObject truck,car0,car1;

	bool isSuccess,isFailed;



	void Start () {
		Time.timeScale =1;
		isGameStart = true;
		isGameOverNow = false;
		isGamePause = false;

		isFailed = false;
		isSuccess = false;
	}
	
	 void Update () {
		
	
	}


//Buttons 
	public void Button_Main(){
		Application.LoadLevel (0);
	}

	public void Button_Paused (){
		if (isGameStart && !isGameOverNow) 
		{
			Dia_Paused ();
				// Rotation draws the steering wheel only while showSteering is true, so pausing hides
				// it and resuming shows it again.
				Rotation.showSteering = false;		
			isGamePause = true;
		}
	
	}

	public void Button_Resume (){

		// Dia_Paused toggles rather than hides, so resuming closes the dialog only because pausing
		// opened it.
		Dia_Paused ();
		Rotation.showSteering = true;

		isGamePause = false;
	}

	public void Button_Restart(){		
		Application.LoadLevel (Application.loadedLevel);
	}

	public void Button_Next(){		
		Application.LoadLevel (Application.loadedLevel+1);
	}

//Diologue
	public void Dia_Success (){
		if (!isSuccess) {		

			Rotation.showSteering = false;

			ToggleActive(dia_Success);
			DeactiveVehicles ();
		

			//level increase
			if (Application.loadedLevel >= PlayerPrefs.GetInt ("opens")) {
	
				if (PlayerPrefs.GetInt ("opens") <11){
					if(PlayerPrefs.GetInt("opens") < Application.loadedLevel){
					PlayerPrefs.SetInt ("opens", Application.loadedLevel);
					}
				}else{
					PlayerPrefs.SetInt ("opens", 10);
				}

			} 

			isSuccess = true;
		}

	}

	public void Dia_Paused (){
		ToggleActive(dia_Paused);
	}

	void DeactiveVehicles(){
		if (car0) {
			// Kinematic bodies stop reacting to physics, so the vehicles freeze where they are;
			// unassigned slots are skipped.
			car0.rigidbody.isKinematic = true;
		}
		if (car1) {
			car1.rigidbody.isKinematic = true;
		}
		if (truck) {
			truck.rigidbody.isKinematic = true;
		}
	}

	public void Dia_Failed(){
		if (!isFailed) {

			Rotation.showSteering = false;
			ToggleActive(dia_Failed);
			DeactiveVehicles ();

			isFailed = true;
		}
	}

	void ToggleActive(GameObject go){
		if(go.activeSelf){
			go.SetActive(false);
		}else{
			go.SetActive(true);
		}
	}

}
