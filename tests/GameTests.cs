// Plays the game as the example host does, through its scenes, frames and typed lines, and checks
// what the scripts computed.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	StringWriter log = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance for each test. Console is redirected first so assertions can read
	/// what Debug.Log and the scripts printed, and Start then clears prefs and input.
	/// </summary>
	public GameTests() {
		Console.SetOut(log);
		Host.Start("WindowsEditor");
	}

	/// <summary>
	/// Runs each line and its frames as the host would, discarding the printed state.
	/// </summary>
	static void Do(params string[] lines) {
		foreach (string line in lines) Host.Do(line);
	}

	/// <summary>
	/// Finds inactive objects too, unlike Host.Find.
	/// </summary>
	static GameObject Get(string name) => GameObject.scene.Find(g => g.name == name);
	static bool On(string name) => Get(name).activeSelf;
	static bool Unlocked(int level) => Get("level" + level).GetComponent<Button>().enabled;
	static float Steer(string vehicle) => Get(vehicle).GetComponent<CarController>().steer;

	[Fact]
	public void LevelSelectionUnlocksUpToProgressCappedAtTotalLevelsAndAlternatesAds() {
		// With opens at 2, levels 0 to 2 unlock and 3 stays locked. The scene prints the AdMob
		// line, then 2. The second open shows a Unity ad and prints 10, capped at ten buttons.
		PlayerPrefs.SetInt("opens", 2);
		Do("load 1");
		Assert.True(Unlocked(2));
		Assert.False(Unlocked(3));
		Assert.Equal("AdMob: an interstitial loads\n2\n", log.ToString());
		PlayerPrefs.SetInt("opens", 50);
		Do("load 0", "load 1");
		Assert.EndsWith("Unity Ads: an ad shows\n10\n", log.ToString());
		Assert.True(Unlocked(9));
	}

	[Fact]
	public void OpenLevelLoadsFourOrMoreDirectlyAndStoresLowerOnes() {
		// Level 5 loads directly. Level 3 instead shows loading, stores 3 in levelCount and loads
		// scene 2.
		PlayerPrefs.SetInt("opens", 9);
		Do("load 1", "click OpenLevel 5");
		Assert.Equal(5, Application.loadedLevel);
		Do("load 1");
		// Kept before the click, since loading a scene empties GameObject.scene.
		GameObject loading = Get("loading");
		Do("click OpenLevel 3");
		Assert.True(loading.activeSelf);
		Assert.Equal(3, JoystickEvent.levelCount);
		Assert.Equal(2, Application.loadedLevel);
		Do("load 1", "click ButtonBack");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void KeysTurnTheWheelEightDegreesAFrame() {
		// "load 2" runs its frame with the axis at 0. "axis 1" and "frames 2" then give 3 frames
		// of 8°, so 24° / 270 ≈ 0.0889.
		Do("load 2", "axis 1", "frames 2");
		Assert.Equal(24f / 270, Steer("car0"), 4);
	}

	[Fact]
	public void MouseDragTurnsTheWheelByTheWholeAngleAndReleaseCentresIt() {
		// Down at (100,300), then drags to (0,300) and (0,200), expect -90°, steer -1/3. The
		// release frame plus 6 more bring it back to 0.
		Do("load 2", "mouse down 100 300", "mouse drag 0 300", "mouse drag 0 200");
		Assert.Equal(-90f / 270, Steer("car0"), 4);
		Do("mouse up 0 200", "frames 6");
		Assert.Equal(0, Steer("car0"));
	}

	[Fact]
	public void TouchSteersOnTheWheelOnly() {
		// Android, so the steering reads touches. A touch at (700,100) leaves the wheel alone, and
		// the drag from (100,300) to (0,300) gives -45°.
		Host.Start("Android");
		Do("load 2", "touch began 700 100", "touch moved 600 100", "touch ended 600 100");
		Assert.Equal(0, Steer("car0"));
		Do("touch began 100 300", "touch moved 0 300");
		Assert.Equal(-45f / 270, Steer("car0"), 4);
		// Another finger that touched first lifts: only the wheel's own finger releases it.
		Do("touch ended 0 300", "frames 4", "touch began 700 100 1", "touch began 100 300", "touch moved 0 300", "touch ended 700 100 1", "touch began 700 100 2", "touch ended 700 100 2", "frames 3");
		Assert.Equal(-45f / 270, Steer("car0"), 4);
		Do("touch began 700 100 1", "touch ended 0 300", "frames 3");
		Assert.Equal(0, Steer("car0"));
	}

	[Fact]
	public void TheWheelIsDrawnAtItsAngleAndHiddenWhilePaused() {
		Do("load 2", "axis 1");
		// One frame at axis 1 turns the wheel 8°.
		Assert.Equal(8f, GUI.drawnAngle);
		Do("axis 0", "click Button_Paused");
		Assert.Null(GUI.drawnAngle);
	}

	[Fact]
	public void PauseAndResumeToggleTheDialogAndTheSteering() {
		Do("load 2", "click Button_Paused");
		Assert.True(On("dia_Paused"));
		Do("click Button_Resume");
		Assert.False(On("dia_Paused"));
		Assert.NotNull(GUI.drawnAngle);
	}

	[Fact]
	public void RestartNextAndMainLoadTheirScenes() {
		// Restart reloads scene 3 with the failure dialog hidden. Next goes to 4 and Main to 0.
		Do("load 3", "click Dia_Failed", "click Button_Restart");
		Assert.Equal(3, Application.loadedLevel);
		Assert.False(On("dia_Failed"));
		Do("click Button_Next");
		Assert.Equal(4, Application.loadedLevel);
		Do("click Button_Main");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ParkingBothCarsInTurnShowsSuccessOnceAndRaisesProgress() {
		// Parking car0 freezes it, disables its steering, hides bay0 and brings in bay1 and car1.
		Do("load 3", "enter car0 bay0");
		GameObject car0 = Get("car0");
		Assert.True(car0.rigidbody.isKinematic);
		Assert.False(car0.GetComponent<CarController>().enabled || car0.GetComponent<Rotation>().enabled);
		Assert.False(On("bay0"));
		Assert.True(On("bay1") && On("car1"));
		Do("enter car1 bay1", "click Dia_Success");
		Assert.True(On("dia_Success"));
		Assert.True(Get("car1").rigidbody.isKinematic);
		// Clearing scene 3 from no progress stores opens = 3.
		Assert.Equal(3, PlayerPrefs.GetInt("opens"));
	}

	[Fact]
	public void ParkingTheTruckShowsSuccess() {
		Do("load 4", "enter truck truckBay");
		Assert.True(On("dia_Success"));
	}

	[Fact]
	public void FailingShowsTheFailureDialogOnceAndFreezesTheVehicles() {
		// A second Dia_Failed leaves the dialog on.
		Do("load 2", "click Dia_Failed", "click Dia_Failed");
		Assert.True(On("dia_Failed"));
		Assert.True(Get("car0").rigidbody.isKinematic);
	}

	[Fact]
	public void TheAnimalInItsTriggerSwitchesTheJoysticksAndScoresOnce() {
		// Any collider other than one tagged parking1 is ignored. Two entries into parking1 swap
		// the joysticks and score only once, since a second swap would hide joystick1 again.
		Do("load 2", "enter animal bay0");
		Assert.True(On("joystick0"));
		Do("enter animal parking1", "enter animal parking1");
		Assert.False(On("joystick0"));
		Assert.True(On("joystick1"));
		Assert.Equal(1, Get("MainCamera").GetComponent<GamePlayManager>().score);
	}

	[Fact]
	public void ClearingALevelUnlocksItsButtonsAndProgressNeverFallsOrPassesTen() {
		// After level 5, clearing level 3 keeps progress at 5. Clearing level 11 then stores 10,
		// not 11 or 12.
		Do("load 5", "enter car0 bay0", "enter car1 bay1", "load 3", "enter car0 bay0", "enter car1 bay1", "load 1");
		Assert.True(Unlocked(5));
		Assert.False(Unlocked(6));
		PlayerPrefs.SetInt("opens", 11);
		Do("load 11", "enter car0 bay0", "enter car1 bay1");
		Assert.Equal(10, PlayerPrefs.GetInt("opens"));
	}
}
