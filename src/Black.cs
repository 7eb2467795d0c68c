using UnityEngine;

public class Black : MonoBehaviour {

	public bool hideOnStart;
	
	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		// Fades from the current alpha to fully transparent over one second.
		if(hideOnStart) SetAlpha(0, 1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetAlpha(float a, float time){
		// With zero time the colour is set at once; the tween that follows still runs from the new
		// alpha.
		if(time == 0){
			guiTexture.color = new Color(0,0,0,a);
		}
		// Ignores time scale so fades still run while the game is paused at timeScale 0.
		iTween.ValueTo(gameObject, iTween.Hash("from", guiTexture.color.a, "to", a, "time", time, "easetype", iTween.EaseType.linear, "onupdate", "OnUpdateAlpha", "ignoretimescale", true));
	}
	
	public void OnUpdateAlpha(float a){
		guiTexture.color = new Color(0,0,0,a);
	}
}
