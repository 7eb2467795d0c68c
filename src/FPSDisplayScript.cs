/*
 * Counts frames in windows of about one second and draws the last count as a label at a fixed spot
 * on screen.
 */
using UnityEngine;
 
public class FPSDisplayScript : MonoBehaviour
{
	private float timeA;
 
	public int fps = 0;
	public int lastFPS = 0;
	public GUIStyle textStyle;
 
	void Start()
	{
		timeA = Time.timeSinceLevelLoad;
	}
 
	void Update () {
		if ( Time.timeSinceLevelLoad - timeA <= 1 ) {
			fps++;
		} else {
			// The frame that closes the window is not counted in fps, so one is added for it.
			lastFPS = fps + 1;
			timeA = Time.timeSinceLevelLoad;
			fps = 0;
		}
	}
	
	void OnGUI () {
		GUI.Label(new Rect(450, 5, 30, 30), "" + lastFPS, textStyle);
	} 
}
