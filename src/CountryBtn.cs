using UnityEngine;
/// <summary>
/// Holds a country sprite; clicks are not handled yet.
/// </summary>
public class CountryBtn : MonoBehaviour {

	public SpriteRenderer country;
	

	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseDown(){
	}
}
