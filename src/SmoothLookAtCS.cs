using UnityEngine;

/// <summary>
/// Camera script: turns the camera smoothly toward its target unless locked.
/// </summary>
public class SmoothLookAtCS : MonoBehaviour {
	
	public Transform target;
	public float damping = 6;
	[HideInInspector]
	public bool isLocked;
	
	void LateUpdate () {
		if(isLocked || !target) return;
		Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
	}
}
