using UnityEngine;

/// <summary>
/// Lives on the MainCamera object and keeps the level's score.
/// </summary>
public class GamePlayManager : MonoBehaviour {
	public int score;

	public void ScoreCal(){
		score++;
	}
}
