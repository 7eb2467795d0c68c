/*
 * Switches between four menu objects: each Open method activates one and deactivates the other
 * three. At start, it places the two side anchors at the screen's left and right edges.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

    public GameObject pauseMenu;
	public GameObject gameOverMenu;
	public GameObject rateListMenu;
	public GameObject gameMenu;

	public Transform leftSide;
	public Transform rightSide;
	public Camera cam;
	
	
	// Use this for initialization
	void Start () {
		// Half the visible width is orthographicSize * width / height; at size 5 on a 1920x1080
		// screen this is about 8.89 units.
		leftSide.localPosition = Vector3.left * cam.orthographicSize /  Screen.height * Screen.width;
		rightSide.localPosition = Vector3.right * cam.orthographicSize /  Screen.height * Screen.width;
	}

    public void OpenPauseMenu()
	{
		pauseMenu.SetActive(true);
		gameOverMenu.SetActive(false);
		rateListMenu.SetActive(false);
		gameMenu.SetActive(false);
   	}
	public void OpenGameMenu()
	{
		pauseMenu.SetActive(false);
		gameOverMenu.SetActive(false);
		rateListMenu.SetActive(false);
		gameMenu.SetActive(true);
    }
	public void OpenGameOverMenu()
	{
		pauseMenu.SetActive(false);
		gameOverMenu.SetActive(true);
		rateListMenu.SetActive(false);
		gameMenu.SetActive(false);
	}

	public void OpenRateListMenu()
	{
		pauseMenu.SetActive(false);
		gameOverMenu.SetActive(false);
		rateListMenu.SetActive(true);
		gameMenu.SetActive(false);
	}
}
