using UnityEngine;

/// <summary>
/// Lives on the vehicle. Non-truck levels use two bays in order, parking[0] then parking[1]; truck
/// levels use only truckParking.
/// </summary>
public class ParkingManager : MonoBehaviour {
	public VehicleManager vManager ;

	public Transform[] parking;

	public Transform truckParking;
	public bool isTruckParking = false; //if true then only truck can park 


	void Start () {

	}
	
	void Update () {
	
	}

	void OnTriggerEnter( Collider col){
		if  (!isTruckParking){
			if (col.collider.transform == parking[0]) {				
				Debug.Log("Parked 1");		

				GetComponent<CarController>().enabled = false; // Disable CarController
				GetComponent<Rotation>().enabled = false; // Disable Rotation
				// Making the body kinematic freezes the parked vehicle so physics cannot push it
				// out of the bay.
				this.rigidbody.isKinematic = true;

				// Only one bay is active at a time, so the second trigger cannot fire before the
				// first bay is used.
				parking[1].gameObject.SetActive(true);
				parking[0].gameObject.SetActive(false);
		
				// This selects the second car before VehicleManager activates it for play.
				PlayerPrefs.SetInt("currentCar",1);
				vManager.ActiveInGamePlay();
			}

			if (col.collider.transform == parking[1])
			{
				Debug.Log ("Parked 2");
				GetComponent<CarController>().enabled = false; // Disable CarController
				GetComponent<Rotation>().enabled = false; // Disable Rotation
				this.rigidbody.isKinematic = true;

				parking[1].gameObject.SetActive (false);

				// GamePlayScript must sit on the object tagged MainCamera, or this lookup fails.
				GameObject.FindWithTag("MainCamera").GetComponent<GamePlayScript>().Dia_Success (); // for Successfull 

			}

		}
		if ( isTruckParking){
			if  (col.collider.transform== truckParking.transform) {
				Debug.Log("Parked truck");	
				
				GetComponent<CarController>().enabled = false; // Disable CarController
				GetComponent<Rotation>().enabled = false; // Disable Rotation
				this.rigidbody.isKinematic = true;
				
				GameObject.FindWithTag("MainCamera").GetComponent<GamePlayScript>().Dia_Success (); // for Successfull 
			}

		}
	}
}
