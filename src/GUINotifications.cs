/*
 * Shows a popup sprite with optional points text. Each Show method picks the sprite (at random for
 * goals, hot goals and misses) and starts StartAnimation. That coroutine grows the object, later
 * shrinks it, and after 2.4 s hides the sprite and clears the points icon and text.
 */
using UnityEngine;
using System.Collections;

public class GUINotifications : MonoBehaviour {

	public Sprite[] goals;
	public Sprite[] hotGoals;
	public Sprite[] miss;	
	public Sprite[] levels;
	public Sprite gameover;
	public SpriteRenderer sprite;
	public SpriteRenderer points;
	public Sprite pointsSprite;
	public Sprite pointSprite;


	public TextLabel scoreTF;
	// Use this for initialization
	void Start () {
		sprite.enabled = false;
		points.sprite = null;
		scoreTF.SetText(string.Empty);
	}
	
	public void ShowGoal(int score) {
		// A score above 1 uses pointsSprite, and exactly 1 uses pointSprite.
		points.sprite = score > 1 ? pointsSprite : pointSprite;
		scoreTF.SetText("+"+score.ToString()); 
		sprite.sprite = goals[Random.Range(0, goals.Length)]; 
		StartCoroutine(StartAnimation());
	}

	public void ShowHotGoal(int score) {
		points.sprite = score > 1 ? pointsSprite : pointSprite;
		scoreTF.SetText("+"+score.ToString());
		sprite.sprite = hotGoals[Random.Range(0, hotGoals.Length)];
		StartCoroutine(StartAnimation());
	}
	
	public void ShowMiss() {
		points.sprite = null;
		sprite.sprite = miss[Random.Range(0, miss.Length)];
		StartCoroutine(StartAnimation());
	}
	
	public void ShowGameOver() {
		sprite.enabled = true;
		sprite.sprite = gameover;
		StartCoroutine(StartAnimation());
	}
	
	public void ShowLevel(int n) {
		// n is one-based, so ShowLevel(2) uses levels[1].
		sprite.sprite = levels[n-1];
		StartCoroutine(StartAnimation());
	}
	
	/// <summary>
	/// Each call starts its own run, and each run hides and clears the popup 2.4 s after it began.
	/// </summary>
	IEnumerator StartAnimation(){
		transform.localScale = new Vector3(0.2f,0.2f,0.2f);
		sprite.enabled = true;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2.5f,2.5f,2.5f), "time", 0.4f));
		// Grows for 0.4 s, holds until the 2 s delay ends, then shrinks for 0.4 s, finishing at
		// 2.4 s to match the wait below.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.01f,0.01f,0.01f), "time", 0.4f, "delay", 2));
		yield return new WaitForSeconds(2.4f);
		sprite.enabled = false;
		points.sprite = null;
		scoreTF.SetText(string.Empty);
	}
}
