/*
 * Moves one ball through a basketball-style shot and also serves as the preview "trajectory" ball
 * when isTrajectoryBall is set. Awake and Start gather scene references, and for real balls they
 * also clone an emitter prefab, load five sprite sheets and pick a sprite from the Manager's
 * settings. Shoot makes the body dynamic and pushes it toward Target. From then on, collisions
 * matched by object name drive wall bounces, frame-bar pushes, sounds and the hitBoard/hitRim
 * flags, and trajectory balls destroy themselves on most contacts. Missed and Reload park the ball
 * as a kinematic trigger, MoveToRest lets Update slide it to a rest point, and the fire methods
 * forward to EmitterManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour
{
	public GameObject canvasGo;
	private Canvas refCanvas;

	public GameObject aManager;
	private AudioManager audioManager;

	public GameObject emitters_prefab;
	private GameObject[] prefabs;
	private GameObject ball;
	private Rigidbody2D rb;
	private Collider2D col;
	private Alpha alpha_sc;
	public int uniqueId;

	private GameObject eManager;
	private EmitterManager emitterManager;
	public GameObject rest_1;
	public GameObject rest_2;
	public GameObject rest_3;
	public GameObject rest_4;
	public GameObject rest_5;
	public GameObject rest_6;
	private GameObject[] rests;
	public GameObject Target;
	public GameObject bTube;

	public GameObject gameLogic;
	private GameLogic gLogic;

	public PhysicsMaterial2D restingMat;
	public PhysicsMaterial2D bouncyMat;

	private Vector3 p;

	private Sprite[] ballSprites;
	private SpriteRenderer spriteRenderer;

	private bool hasShot;
	public bool hitBoard;
	public bool hitRim;

	private float step;
	private float speed = 10f;

	private bool moveToward;

	// for trajectory
	public bool isBall = true;
	public bool isTrajectoryBall;

	private BallTube btScript;
	private Sprite[] ballSheet;
	private Sprite[] bBallSheet;
	private Sprite[] soccerSheet;
	private Sprite[] donutSheet;
	private Sprite[] poolSheet;
	private Sprite[] monstersSheet;
	private Sprite[][] ballSheets;

	private int restNum = -1;

	private bool slowDown;
	private bool dead;
	private bool hasHitWall;

	private string[] sheetPaths = new string[]{
		"ballSheet@4x",
		"ballSheet_soccer@4x",
		"ballSheet_donuts@4x",
		"ballSheet_pool@4x",
		"ballSheet_monsters@4x"
	};

	// Use this for initialization
	void Awake () {
		// isTrajectoryBall is read here from the inspector value, so trajectory balls never get
		// audioManager, emitterManager or ballSheets; the later audio and sprite code checks the
		// flag before touching them.
		if(!isTrajectoryBall) 
		{
			GameObject emitters = GameObject.Find("Emitters");
			GameObject emitterClone = Instantiate(emitters_prefab, emitters.transform);
			aManager = GameObject.Find("AudioManager");
			audioManager = aManager.GetComponent<AudioManager>();
			eManager = emitterClone;
			emitterManager = eManager.GetComponent<EmitterManager>();
			btScript = bTube.GetComponent<BallTube>();


			// get balls sheets
			bBallSheet = Resources.LoadAll<Sprite>(sheetPaths[0]);
			soccerSheet = Resources.LoadAll<Sprite>(sheetPaths[1]);
			donutSheet = Resources.LoadAll<Sprite>(sheetPaths[2]);
			poolSheet = Resources.LoadAll<Sprite>(sheetPaths[3]);
			monstersSheet = Resources.LoadAll<Sprite>(sheetPaths[4]);
			// The order matches sheetPaths, so Manager.currentSheet or seqLevelCurrentSheet, for
			// example 1, selects the soccer sheet.
			ballSheets = new Sprite[][] {bBallSheet, soccerSheet, donutSheet, poolSheet, monstersSheet};

			// Game Logic
			gLogic = gameLogic.GetComponent<GameLogic>();
			// canvas
			refCanvas = canvasGo.GetComponent<Canvas>();
		}
		// These scene lookups run for every ball and replace the inspector-based gLogic and
		// refCanvas assigned above.
		gLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		refCanvas = GameObject.Find("Canvas_gameplay").GetComponent<Canvas>();
		Target = GameObject.Find("target");
		alpha_sc = gameObject.GetComponent<Alpha>();
		rb = GetComponent <Rigidbody2D>();
		col = GetComponent <Collider2D>();

	}

	// Use this for initialization
	void Start () {

		// register sprite shet
		int i = Manager.instance.ballSets[Manager.instance.currentBalls,0];
		if(isTrajectoryBall) 
		{}
		else if(Manager.instance.playMode==0) {
			spriteRenderer.sprite = ballSheets[Manager.instance.currentSheet][i];
		}
		else {
			spriteRenderer.sprite = ballSheets[Manager.instance.seqLevelCurrentSheet][i];
		}

		// Only rest_1 to rest_5 go in this array, so MoveToRest needs 0 to 4; rest_6 is used
		// directly by Reload.
		rests = new GameObject[] { rest_1,rest_2,rest_3,rest_4,rest_5 };

		step = speed * Time.deltaTime;
		// This changes the global time scale for the whole game, and every ball's Start sets it
		// again.
		Time.timeScale = 0.85f;
		ball = gameObject;
		hasShot = false;
	}

	void slideBall()
	{
		moveToward = true;
	}

	/// <summary>
	/// Any typeIs other than "RESET" moves at 10 units per second; "RESET" moves at 100.
	/// </summary>
	public void MoveToRest(int rest, string typeIs)
	{
		if (typeIs == "RESET")
		{
			speed = 100f;
		}
		else
		{
			speed = 10f;
		}
		restNum = rest;
		moveToward = true;
	}

	/// <summary>
	/// dead makes OnCollisionEnter2D ignore contacts during the fade. WaitForSeconds runs on scaled
	/// time, so 0.2 s at timeScale 0.85 is about 0.235 real seconds.
	/// </summary>
	public void MissedDel()
	{
		dead = true;
		alpha_sc.FadeOut(0.1f);
		StartCoroutine(Delay(0.2f));	

	}

   IEnumerator Delay ( float del )
   {
      yield return new WaitForSeconds ( del );
		Missed();

   }

	public void MissedWall()
	{
		dead = true;
		alpha_sc.FadeOut(0.1f);
		StartCoroutine(Delay(0.2f));
	}

	public void Missed()
	{
		gameObject.layer = LayerMask.NameToLayer("ball_rest");
		rb.bodyType = RigidbodyType2D.Kinematic;
		col.isTrigger = true;
		col.sharedMaterial = restingMat;
		// Each ball is parked at its own height: uniqueId 0 goes to y 3000 and uniqueId 1 to y
		// 6000, so parked balls stay apart.
		ball.transform.position = new Vector3(0f, 3000f*(uniqueId+1), 0f);
		rb.velocity = new Vector2(0, 0);
	}

	/// <summary>
	/// Places the ball as a sleeping kinematic trigger at rest_6, drawn below a shot ball (sorting
	/// order 1 against 2).
	/// </summary>
	public void Reload()
	{
		gameObject.layer = LayerMask.NameToLayer("ball_rest");
		rb.bodyType = RigidbodyType2D.Kinematic;
		col.isTrigger = true;
		col.sharedMaterial = restingMat;
		spriteRenderer.sortingOrder = 1;

		ball.transform.position = rest_6.transform.position;

		rb.velocity = new Vector2(0, 0);
		rb.angularVelocity = 0;
		rb.gravityScale = 1;
		rb.Sleep();
	}

	public void ExtraBall()
	{
		gameObject.SetActive(true);
		Reload();
	}

	public void SetAlpha(float alpha)
	{
		alpha_sc.setAlpha(alpha);
	}

	public void FadeOut(float timeIs)
	{
		alpha_sc.FadeOut(timeIs);
	}

	void Update()
	{
		// is being put into the tube
		if (moveToward)
		{

			float step = speed * Time.deltaTime;

			// restNum must already have been set by MoveToRest; the default of -1 is not a valid
			// index.
			transform.position = Vector3.MoveTowards(transform.position, rests[restNum].transform.position, step);

			// MoveTowards returns the target exactly once it is within one step, so this exact
			// equality does end the slide.
			if (transform.position == rests[restNum].transform.position)
			{
				moveToward = false;
			}
		}

		if(slowDown) 
		{
			// While slowDown is set, the velocity drops to a tenth of itself every frame.
			rb.velocity = rb.velocity * 0.1f;
		}

	}

	void hitWall()
	{
		// hasHitWall limits this to the first wall contact per shot; Shoot clears it again.
		if(!hasHitWall) 
		{
			// Haptics play only when the "vibe" pref is 1: hapticConfig 1 gives a light impact, 2
			// a medium one, and 0 or 3 give none.
			if(PlayerPrefs.GetInt("vibe")==1) {
				if (Manager.instance.hapticConfig==0) {}
				else if (Manager.instance.hapticConfig==1) {
					#region iOS Haptic Feedbacks
			iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
			#endregion
		}
				else if (Manager.instance.hapticConfig==2) {
					#region iOS Haptic Feedbacks
			iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
			#endregion
		}
				else if (Manager.instance.hapticConfig==3) {}
			}
			hasHitWall = true;
			float ratio = (float)Screen.width / Screen.height;
			gLogic.ShowMarker(transform.position.y -0.2f, spriteRenderer.sprite, transform.eulerAngles);
			if(!isTrajectoryBall) { audioManager.Play("bounce"); }
			gameObject.layer = LayerMask.NameToLayer("ball");

			Vector3 sv = Camera.main.WorldToScreenPoint(transform.position);
			float newV = sv.y / Screen.height;
			// newV is the ball's height as a fraction of the screen, so gravity is 1.5 at the
			// bottom, 1.05 at mid-screen and 0.6 at the top.
			rb.gravityScale =  1.5f-(0.9f * newV); 
			// The upward kick scales with aspect ratio; at 0.5625 (9:16) the impulse is 28.125.
			Vector2 kick = new Vector2(0, 50f) * ratio;
			// reduce bounce

			rb.AddForce(kick, ForceMode2D.Impulse);
			// The resting material and 0.6 drag take the bounce out of the ball after the kick.
			col.sharedMaterial = restingMat;
			rb.angularDrag = 0.6f;
			rb.drag = 0.6f;
		}

	}

	void hitFrameBar()
	{
		Vector2 fDirection;
		// On side 0 the ball is pushed left, on any other side it is pushed right.
		if (Manager.instance.currentSide == 0)
		{
			fDirection = new Vector2(-10.0f, 0);
		}
		else
		{
			fDirection = new Vector2(10.0f, 0);
		}
		rb.AddForce(fDirection, ForceMode2D.Impulse); 

	}

	/// <summary>
	/// This trigger path only removes trajectory balls that reach a wall.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.name == "wallR" || col.gameObject.name == "wallL")
		{
			if(isTrajectoryBall) {
				Destroy(gameObject);
			}
		}
	}
	void OnCollisionEnter2D(Collision2D col)
	{
		// A ball that has landed or missed ignores contacts until the next Shoot clears dead.
		if(dead) { return;}
			if(isTrajectoryBall) {
				if(col.gameObject.name=="TrajectoryBall") {
					Destroy(col.gameObject);
					Destroy(gameObject);
				}
			}
			if (col.gameObject.name == "wallR" || col.gameObject.name == "wallL")
			{
					hitWall();
			}

				if (col.gameObject.name == "frameBar")
				{
					// send on the way again
					hitFrameBar();
					if(isTrajectoryBall) {
						Destroy(gameObject);
					}
				}


				if (col.gameObject.name == "floor")
				{
					// Only a ball in flight gets marked dead on the floor, so a later floor
					// contact does nothing until it is shot again.
					if (hasShot == true)
					{
						hasShot = false;
						dead = true;
					if(isTrajectoryBall) {
						Destroy(gameObject);
					}
					}
				}

				if (col.gameObject.name == "floor") {
				if(isTrajectoryBall) {
				Destroy(gameObject);
			}
				}

				if (col.gameObject.name == "backboard")
				{
					hitBoard = true;
					if(isTrajectoryBall) {}
					else {
						audioManager.Play("backboard");
					}
					if(isTrajectoryBall) {
						Destroy(gameObject);
					}
				}

				if (col.gameObject.name == "frontRim")
				{
					hitRim = true;
					if(isTrajectoryBall) {
						Destroy(gameObject);
					}
					if(!isTrajectoryBall) {
						audioManager.PlayInterval("rim", 1f, 0);
					}
				}
	}

	/// <summary>
	/// Gravity 0 makes the ball fly straight at the target; hitWall brings gravity back.
	/// </summary>
	public void Shoot()
	{
		hasHitWall = false;
		dead = false;
		hasShot = true;
		spriteRenderer.sortingOrder = 2;
		float ratio = (float)Screen.width / Screen.height;


		rb.bodyType = RigidbodyType2D.Dynamic;
		rb.mass = 5;
		rb.angularDrag = 0;
		rb.drag = 0;
		rb.gravityScale = 0;
		col.isTrigger = false;
		col.sharedMaterial = bouncyMat;
		hitBoard = false;
		hitRim = false;

		// shoot the ball
		float yOffset = 500f;
		Vector2 pos = Target.transform.position;
		float diff = 2000f * ratio;
		Vector3 posV3 = Camera.main.WorldToScreenPoint (pos);
		float newDiff = (250f * ratio) + (600f * (posV3.y / Screen.height));
		yOffset += newDiff;
		float smallScreenFix = -((ratio-0.56f) * 1200f);

		// At ratio 0.5625, fMult = 1125 − 3 = 1122; at ratio 0.75 it is 1500 − 228 = 1272. The
		// force scales with the distance to Target.
		float fMult = diff + smallScreenFix;
		rb.AddForce((Target.transform.position - transform.position) * fMult, ForceMode2D.Force);

	}

	public void Net()
	{
		// The net halves the sideways speed but keeps 80% of the vertical speed.
		rb.velocity = new Vector2(rb.velocity.x * 0.5f, rb.velocity.y * 0.8f);
	}

	public void BasketScored()
	{
		rb.velocity = new Vector2(rb.velocity.x * 0.5f, rb.velocity.y * 0.5f);
	}

	public void Reset()
	{	
		hitBoard = false;
		hitRim = false;
	}

	public void StopEmitter()
	{
		emitterManager.StopEmitter();
	}

	public void RunEmitter()
	{
		emitterManager.RunEmitter();
	}

	/// <summary>
	/// The counter is set to b + 1 before the emitter runs.
	/// </summary>
	public void StartFire(int b)
	{
		emitterManager.SetCounter(b+1);
		emitterManager.RunEmitter();
	}

	public void StopFire()
	{
		emitterManager.StopEmitter();
		emitterManager.restartCounter();
	}

	/// <summary>
	/// Swaps the sprite to index b and restarts the emitter with the new counter.
	/// </summary>
	public void NextFire(int b)
	{
		emitterManager.StopEmitter();
		UpdateImage(b);
		StartFire(b);
	}

	public void UpdateImage(int b)
	{
		// Uses the same sheet choice as Start; ballSheets exists only on non-trajectory balls.
		if(Manager.instance.playMode==0) {
			spriteRenderer.sprite = ballSheets[Manager.instance.currentSheet][b];
		}
		else {
			spriteRenderer.sprite = ballSheets[Manager.instance.seqLevelCurrentSheet][b];
		}
	}

	public void UpdateEmitter()
	{
		emitterManager.UpdateEmitter();
	}

}
