using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class Exc_LevelSelection : MonoBehaviour {
	public int totalLevels;             //To store total levels in the game
	private int unlockedLevels;         //To store no of unlocked levels in game
	public GameObject loading;
	public Sprite newImage;             //to store new image after unlocking level
	public Button[] levels;             //An array to store all level buttons present in the game


	void Start(){

		Time.timeScale = 1;
	
	 // A missing key reads as 0, so the first visit loads an AdMob interstitial, and the flag then
	 // alternates ad networks on each visit.
	 if (PlayerPrefs.GetInt ("AdflagL") == 0) {
			AdmobAd.Instance ().LoadInterstitialAd ();
			PlayerPrefs.SetInt ("AdflagL", 1);
		} else {
			Advertisement.Initialize (AdsTest.UnityAdsId);
			StartCoroutine (ShowUnityAdWhenReady ());
			PlayerPrefs.SetInt ("AdflagL", 0);
		}

		// Saved values above totalLevels are capped; negative ones leave unlockedLevels at 0.
		if (PlayerPrefs.GetInt ("opens") <= totalLevels) {                      //Checks if saved unlocked levels are not more than total levels
			if (unlockedLevels <= PlayerPrefs.GetInt ("opens")) {               //checks if unlocked levels are less than or equal to saved unlocked levels
				unlockedLevels = PlayerPrefs.GetInt ("opens");                  //updates unlocked levels 
			}
		
		}
		else {unlockedLevels = totalLevels;}                                    //else updates unlocked levels as total levels 
	
		Debug.Log (unlockedLevels);
		for (int i = 0; i < levels.Length; i++) {                               //Loop to check all levels in the game
			// The check is inclusive: a saved 2 unlocks buttons 0, 1 and 2, and button 0 is always
			// unlocked.
			if (i <= unlockedLevels) {                                          //checks for unlocked and not unlocked levels
				levels [i].GetComponent<Image> ().sprite = newImage;            //updates image of level as what we specified for unlocked level 
				levels [i].GetComponent<Button> ().enabled = true;              // enables buttons of unlocked levels
			}
		}
	}
	IEnumerator ShowUnityAdWhenReady()
	{
		while (!Advertisement.IsReady())
			yield return null;
		Advertisement.Show();
	}
	void Update(){
	
	}
	public void OpenLevel(int a){
		loading.SetActive (true);       //To Open a Level After getting number by which level was clicked

		// Below 4, the chosen number is stored and the next scene in build order loads; otherwise
		// scene a loads directly.
		if (a < 4) {
			JoystickEvent.levelCount = a;
			Application.LoadLevel (Application.loadedLevel + 1);
		} else {
			Application.LoadLevel (a);
		}
	}
	public void ButtonBack(){
		loading.SetActive (true);
		Application.LoadLevel (Application.loadedLevel - 1);

	}
}
