/*
 * Drags this object with the mouse. A press on its collider starts the drag, each frame moves the
 * object by the mouse movement in world units, and releasing the button calls Snap.
 */
using UnityEngine;

public class CountryChooser : MonoBehaviour {

	public MainMenu mainMenuController;
	
	private int curFixedPosition;
	
	private Vector3 start;
	private Vector3 prev;
	
	private bool isDraging;
	
	private float minDragDist = 1;
	private float koef3d;
	private Vector3 position;
	// Use this for initialization
	void Start () {
		// World units per screen pixel: with orthographicSize 5 and a screen height of 1000, this
		// is 0.01.
		koef3d = Camera.main.orthographicSize * 2/Screen.height;
	}
	
	void OnMouseDown(){
		isDraging = true;
		start = prev = Input.mousePosition;	
		print("OnMouseDown");
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetMouseButtonUp(0) && isDraging){
			isDraging = false;
			Snap();
		}
		if(isDraging){
			// Equal to (mouse - prev) * koef3d, so the object follows the pointer.
			transform.position += (prev-Input.mousePosition) * -koef3d;
			prev = Input.mousePosition;
		}
	}
	
	void Snap () {
		
	}
}
