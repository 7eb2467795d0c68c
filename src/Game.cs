/*
 * Runs the kicking game. StartGame spawns a ball at the current level's depth, using the fire ball
 * after three goals in a row, then rolls the wind and moves the camera. Update turns a long enough
 * mouse drag into KickTheBall. FixedUpdate applies wind and decides goal or miss when the ball
 * crosses goalZone. Each kick schedules Restart four seconds later; three kicks make a level,
 * after which NextLevel advances or ends the game.
 */
using UnityEngine;
using System.Collections;
using LegacySystem.IO;

/// <summary>
/// Per-level settings: distance's z sets the ball spawn and camera depth, velocity is the base kick
/// velocity, and wind is drawn between minWind and maxWind.
/// </summary>
[System.Serializable]
public class Level {
	public Transform distance;
	public Vector3 velocity;
	public int minWind;
	public int maxWind;
}
	
public class Game : MonoBehaviour
{
	public Transform shadow;
	public Transform wall;
	public Transform goalZone;
	public Transform missZone;
	public TextLabel windTF;
	public SpriteRenderer windIco;
	public Sprite windSprite;
	public Sprite windSpriteR;
	public Sprite noWindSprite;
	public float wind;
	public Transform goalLeftMax;
	public Transform goalRightMax;
	/// <summary>
	/// One marker per kick of a level, indexed by kickCount: green on a goal, red on a miss, and
	/// reset to white by NextLevel.
	/// </summary>
	public SpriteRenderer[] goals;
	public float startBallY = -0.3f;
	public GameObject ballPrefab;
	public GameObject ballFirePrefab;
    GameObject ball;
	public TextLabel levelText;
	public TextLabel scoreText;
	public GUINotifications notifications;
	public GameObject blackPrefab;
	GameObject black;
	public GameObject pauseMenu;
	public GameObject gameMenu;
	public GameCompleteScreen gameOverMenu;
	public TextLabel xFactorTF;
	public SoundsController sounds;
	private int kickCount = 0;
    public GUIController guiMenusController;
	public  SmoothLookAtCS cameraScript;
	public SaveScore saveScore;

	private Vector3 startMousePos;
	private bool isMouseDown;
	private bool isBallKicked;
	public Transform ballStartPos;
	private Vector3 cameraStartPos;
	/// <summary>
	/// Camera z offset from the level's spawn depth.
	/// </summary>
	private float distTocamera = -2f;
	/// <summary>
	/// Goal point multiplier: 1 normally, and withoutMissing - 1 from the third straight goal on.
	/// </summary>
	private int scoreXFactor = 1;


	public int curLevel;
	public Level[] levels;

	int score = 0;
	/// <summary>
	/// Goals in a row across kicks and levels, zeroed by Miss; at 3 or more, StartGame spawns the
	/// fire ball.
	/// </summary>
	int withoutMissing;
	/// <summary>
	/// Goals in the current level; a level that ends with zero ends the game.
	/// </summary>
	int scoreInLevel;
	float kickMaxHor = 150f;
	Black bl;
	bool isGameOver;
	bool isCrossedGoalZone;
	RaycastHit hit;
	
	
	bool isPaused;
	
	// Use this for initialization
    void Start () {
        guiMenusController.OpenGameMenu();
		cameraStartPos = Camera.main.transform.position;
		StartGame();
		black = Instantiate(blackPrefab) as GameObject;
		bl = black.GetComponent<Black>();
		// Fades the black overlay out over one second.
		bl.SetAlpha(0, 1);
		scoreXFactor = 1;
		UpdateXfactor();
		
		windTF.SetText(string.Empty);
	}
	
    IEnumerator GameOver(){
		notifications.ShowGameOver();
		yield return new WaitForSeconds(2f);
		if(AdmobManager.instance) AdmobManager.instance.ShowInterstital();
		guiMenusController.OpenGameOverMenu();
		gameOverMenu.Show(score);
        yield return new WaitForSeconds(2f);

	}

	void OnGameOver(){
		// OnPause toggles, so this unpauses and restores timeScale 1; without that, the
		// WaitForSeconds calls in GameOver would never finish.
		if(isPaused) OnPause();
		SoundsController.instance.mainBg.Stop();
		SoundsController.instance.menuMusicBg.Play();
		StartCoroutine(GameOver());
	}
	void NextLevel(){
		curLevel++;
		// curLevel is already incremented: with three levels, finishing index 2 gives 3, which
		// ends the game. A level with no goal also ends it.
		if(curLevel >= levels.Length || scoreInLevel == 0){
			OnGameOver();
			return;
		}
		print("NextLevel: "+curLevel);
		kickCount = 0;
		scoreInLevel = 0;
		foreach(SpriteRenderer s in goals){
			s.color = Color.white;
		}
		// ShowLevel expects a one-based number.
		notifications.ShowLevel(curLevel+1);
		StartGame();
	}
	
	void StartGame(){
		
		if(ball != null){
			if(ball.tag == "Fire ball"){
				ParticleEmitter[] emitters = ball.GetComponentsInChildren<ParticleEmitter>();
		
				foreach(ParticleEmitter particle in emitters)
				{
				    particle.emit = false;
				} 
			}
		}
		
		if (ball != null) { Destroy (ball);}
		// Fire ball once withoutMissing reaches 3, spawned at x 0, height startBallY and the
		// level's depth.
		ball = Instantiate(withoutMissing < 3 ? ballPrefab : ballFirePrefab, new Vector3(0,startBallY, levels[curLevel].distance.position.z), new Quaternion (0,0,0,0)) as GameObject;
		// The integer Random.Range excludes its maximum, so minWind 0 and maxWind 3 give 0, 1 or
		// 2, then a random sign.
		wind = Random.Range(levels[curLevel].minWind, levels[curLevel].maxWind) * (Random.Range(-1f, 1f) > 0 ? -1 : 1);
		print (wind);
		if(wind == 0) {
			windIco.sprite = null;
			windIco.transform.localScale = new Vector3(1,1,1);
			windTF.SetText(string.Empty);
		}else{
			windIco.sprite = wind > 0 ? windSprite : windSpriteR;
			windTF.SetText(Mathf.Abs(wind).ToString());
		}
		print ("wind "+Mathf.Abs(wind).ToString());
		levelText.SetText((curLevel+1).ToString());
		isCrossedGoalZone = false;
		isBallKicked = false;

		iTween.MoveTo(Camera.main.gameObject, new Vector3(0, -0.22f, levels[curLevel].distance.position.z + distTocamera), 1f);
		shadow.position = new Vector3(ball.transform.position.x, shadow.position.y, ball.transform.position.z);
		iTween.RotateTo(Camera.main.gameObject, new Vector3(2.29f, 0, 0), 1f);
		// The camera script stays locked for the one-second camera tweens, and UnlockCam releases
		// it.
		cameraScript.isLocked = true;
		Invoke("UnlockCam", 1f);

		bool r =  Random.Range(-1f, 1f) > 0;
		print("left "+r+" "+Random.Range(-1f, 1f));
	}
	void UnlockCam(){
		cameraScript.isLocked = false;
	}
	void KickTheBall(){
		
		if(Ball.instance && Ball.instance.isShaking){
			Ball.instance.StopShaking();
		}
		
		// Only the drag direction counts: a drag straight right gives 5, and a drag at 45° gives
		// about 3.54, so the sideways speed lies in [-5, 5].
		float curX = (Input.mousePosition - startMousePos).normalized.x * 5;
		print("xVelocity "+curX);
		
		// Releases the constraints so physics can move the ball.
		ball.rigidbody.constraints = RigidbodyConstraints.None;
		ball.rigidbody.velocity = levels[curLevel].velocity + Vector3.right * curX;
		
		if(ball.tag == "Fire ball"){
			sounds.firekick.Play();
		}else{
			sounds.kick.Play();
		}
		
		isBallKicked = true;
		// Restart follows four seconds after every kick, whatever the outcome.
		Invoke("Restart", 4f);
		
		//camera back
		iTween.MoveBy(Camera.main.gameObject, iTween.Hash("y", 1, "z", Vector3.Distance( levels[curLevel].distance.position, goalZone.position) - 5, "time", 3, "easetype", iTween.EaseType.easeInOutCubic));
	}
	
	void Update(){
		
		if (isPaused) {
			return;
		}
		
		if(Input.GetMouseButtonDown(0)){
			isMouseDown = true;
			startMousePos = Input.mousePosition;
		}
		if(Input.GetMouseButtonUp(0)){
			
			isMouseDown = false;
			if(!isBallKicked){
				// The drag must exceed 2% of the screen height (21.6 px on a 1080 px screen), so a
				// tap does not kick.
				if(Vector3.Distance(Input.mousePosition, startMousePos) / Screen.height > 0.02f) KickTheBall();
					
			}
		}
	}
	
	void  FixedUpdate () {
		
		if(ball == null || isPaused || isGameOver) return;
		
		if(isBallKicked){
			// Wind pushes along x only while the ball flies toward the goal and has not yet
			// crossed it.
			if(ball.rigidbody.velocity.z > 0 && !isCrossedGoalZone) ball.rigidbody.AddForce(Vector3.right*wind*10);
			if(!isCrossedGoalZone) {
				// The crossing is judged once; isCrossedGoalZone blocks any further checks.
				if(ball.transform.position.z > goalZone.transform.position.z) { //crossed goal zone
					isCrossedGoalZone = true;
					if(ball.transform.position.x > goalLeftMax.transform.position.x && ball.transform.position.x < goalRightMax.transform.position.x){
						// Cuts z speed to 1% and freezes physics, then tweens to a fixed point at
						// 4 units/s; for 2 units, d is 0.5 and Goal runs half a second later.
						ball.rigidbody.velocity = new Vector3(ball.rigidbody.velocity.x, ball.rigidbody.velocity.y, ball.rigidbody.velocity.z * 0.01f);
						ball.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

						float d = Vector3.Distance(new Vector3(-0.05f, 1.84f, 19), ball.transform.position) / 4;
						print(d);
						iTween.MoveTo(ball, iTween.Hash("position", new Vector3(-0.05f, 1.84f, 19), "time", d, "easetype", "linear"));
						Invoke("Goal", d);
					}else{
						Miss();
					}
				}
			}
			if(!isCrossedGoalZone) {
				// A ball falling back before reaching the zone is a miss, and the flag stops it
				// being counted twice.
				if(ball.rigidbody.velocity.z < 0) {
					if(ball.transform.position.z < goalZone.transform.position.z) {
						Miss();	
						isCrossedGoalZone = true;
					}
				}
			}
		}
		
		// The shadow shifts left as the ball rises: at height 1 the offset is 0.5.
		shadow.position = new Vector3(ball.transform.position.x - (0.3f + ball.transform.position.y*0.2f), shadow.position.y, ball.transform.position.z);
	}
	
	
	void Goal(){
		ball.GetComponent<Animator>().enabled = true;
		ball.GetComponent<Animator>().Play("goal");
		SoundsController.instance.goal.Play();
		goals[kickCount].color = Color.green;
		withoutMissing++;
		// On the third straight goal withoutMissing is 3, so the factor is 2; at level index 1 the
		// goal gives (1 + 1) * 2 = 4 points.
		if(withoutMissing > 2) {
			scoreXFactor = withoutMissing-1;
			UpdateXfactor();
			print("scoreXFactor "+scoreXFactor);
			notifications.ShowHotGoal((curLevel+1)*scoreXFactor);
		}else{ 
			notifications.ShowGoal((curLevel+1)*scoreXFactor);
		}
		score += (curLevel+1)*scoreXFactor;
		scoreText.SetText(score.ToString());
		
		scoreInLevel++;
	}
	
	void UpdateXfactor(){
		// A factor of 1 shrinks the label to zero, hiding it.
		if(scoreXFactor > 1){
			xFactorTF.SetText("x" + scoreXFactor);
			xFactorTF.transform.localScale = new Vector3(2,2,2);
			iTween.ScaleTo(xFactorTF.gameObject, iTween.Hash("x", 2, "y", 2, "time", 1f, "isLocal", true, "easetype", iTween.EaseType.easeOutBounce));
		}else{
			iTween.ScaleTo(xFactorTF.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.7f, "isLocal", true));
		}
	}
	
	void Miss(){
		notifications.ShowMiss();
		withoutMissing = 0;
		scoreXFactor = 1;
		UpdateXfactor();
		goals[kickCount].color = Color.red;
	}
	
	void OnMainMenu(){
		Application.LoadLevel("MainMenu");
	}

	void OnRestartGame(){
		kickCount = 0;
		scoreInLevel = 0;
		score = 0;
		// Restores normal time in case the restart was chosen while paused.
		Time.timeScale = 1;
		Application.LoadLevel("Game");
	}
	
	void Restart(){
		// kickCount runs 0, 1, 2; after the third kick it reaches 3, which moves to NextLevel.
		kickCount++;
		
		if(kickCount < 3){
			StartGame();
		}else{
			NextLevel();
		}
	}
	
	void OnGameOverMenu(){
		// FixedUpdate stops judging the ball once this is set.
		isGameOver = true;
		guiMenusController.OpenGameOverMenu();
	}

	void OnPause(){
		
		// timeScale 0 freezes physics and scaled-time waits, and Update returns early while
		// paused.
		isPaused = !isPaused;
		Time.timeScale = isPaused ? 0 : 1;
		
		if(isPaused){
			guiMenusController.OpenPauseMenu();
			AdmobManager.instance.ShowInterstital(false);
		}else{
            guiMenusController.OpenGameMenu();
		}
	}
}
