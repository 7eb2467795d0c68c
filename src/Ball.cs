/*
 * Jitters the ball's visual child around its starting point until the kick. Start records that
 * point and runs the Shaking coroutine, and StopShaking ends the coroutine, cancels the tween and
 * recentres the child.
 */
using UnityEngine;
using System.Collections;

public class Ball : MonoBehaviour {

	public static Ball instance;
	public Transform geom;
	[HideInInspector]
	public bool isShaking = true;
	private Vector3 defPos;

	// Use this for initialization
	void Awake () {
		// Game checks this field before kicking so it can stop the shaking.
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		defPos = geom.transform.position;
		StartShaking();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

	public void StopShaking(){
		print ("StopShaking");
		StopCoroutine("Shaking");
		isShaking = false;
		// Cancels any MoveTo still running, so the child does not keep drifting after it is
		// recentred.
		iTween.Stop(geom.gameObject);
		geom.transform.localPosition = Vector3.zero;
	}
	
	public void StartShaking(){
		StartCoroutine("Shaking");
	}
	
	IEnumerator Shaking(){
		while(isShaking){
			// Each step tweens within ±0.01 on x and y over 0.1 s; the 0.11 s wait lets that step
			// finish before the next one starts.
			iTween.MoveTo(geom.gameObject, defPos + new Vector3(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f, 0.01f), 0), 0.1f);
			yield return new WaitForSeconds(.11f);
		}
	}

}
