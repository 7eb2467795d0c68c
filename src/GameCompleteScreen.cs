using UnityEngine;

/// <summary>
/// The game-over menu: shows the final score.
/// </summary>
public class GameCompleteScreen : MonoBehaviour {
	
	public TextLabel scoreTF;
	
	public void Show(int score){
		scoreTF.SetText(score.ToString());
	}
}
