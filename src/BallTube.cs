/*
 * Places a launcher tube at a bottom corner above the safe-area inset and sweeps it back and forth
 * between two angles. Update runs one state per frame, in priority order: hide left, show right,
 * hide right, show left, then the sweep. Hide starts a side swap: the tube slides off its side,
 * jumps to the opposite off-screen point with that side's start angle, then slides in, switches
 * its angle limits and fades the trajectory dots in. Shoot freezes the sweep and startAgain
 * resumes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallTube : MonoBehaviour 
{
	public GameObject circle;
	public GameObject traj;
	private List<Alpha> trajDotsAlpha;

	private bool goingLeft;
	private bool goingRight;
	private bool lastLeft;
	private bool lastRight;
	private float leftDeg = 320;
	private float rightDeg = 280;

	// if hide it will be hide left or right
	private bool hide;
	private bool hide_r;
	private bool hide_l;

	private bool show_r;
	private bool show_l;

	// where the tube is hidden
	private Vector3 tubeLeft_v;
	private Vector3 tubeRight_v;
	private Vector3 circle_v;
	private Vector3 lOff_v;
	private Vector3 rOff_v;

	// angles we rotate tubes
	private float leftDeg_l = 340;
	private float leftDeg_r = 280;
	private float rightDeg_l = 20;
	private float rightDeg_r = 80;
	private float rightStartRotation = 45f;
	private float leftStartRotation = -45f;

	private float speed = 0.6f;
	private float hideSpeed = 20f;
	public int currentSide;

	void Awake()
	{
		trajDotsAlpha = new List<Alpha>();
		foreach (Transform dot in traj.transform)
		{
			trajDotsAlpha.Add(dot.gameObject.GetComponent<Alpha>());
		}
	}

	// Use this for initialization
	void Start () 
	{
		// get the distance of the bottom part of the screen covered
		float h = ((Screen.height - Screen.safeArea.height) / 2);
		if(Manager.instance.testSafeDiff) {
			h = 117;
		}
		Vector3 bottomFrame = Camera.main.ScreenToViewportPoint(new Vector3(0, h, 0));
		// A z of 10 puts the points 10 units in front of the camera, and y sits 0.09 of the
		// viewport above the covered bottom.
		tubeLeft_v = Camera.main.ViewportToWorldPoint(new Vector3(-0.02f, 0.09f+bottomFrame.y, 10));
		tubeRight_v = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0.09f+bottomFrame.y, 10));
		circle_v = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0.05f+bottomFrame.y, 10));
		gameObject.transform.position = tubeLeft_v;
		// The off-screen points are 2 world units past each tube position.
		lOff_v = new Vector3(tubeLeft_v.x - 2, tubeLeft_v.y, tubeLeft_v.z);
		rOff_v = new Vector3(tubeRight_v.x + 2, tubeRight_v.y, tubeRight_v.z);
		circle.transform.position = circle_v;
	}
	
	// Update is called once per frame
	void Update ()  
	{
		// eulerAngles.z runs from 0 to 360. On the left the sweep goes between 280 and 340, on the
		// right between 20 and 80. At 0.6 degrees per frame, with no deltaTime, one 60-degree pass
		// takes 100 frames.
		float angle = gameObject.transform.eulerAngles.z;
		if(hide_l) {Hide_Left();} 
		else if(show_r) { Show_Right();} 
		else if (hide_r) {Hide_Right();} 
		else if(show_l) { Show_Left();} 
		else if (goingLeft == true)
		{
			RotateLeft();
			if (angle >= leftDeg)
			{
				goingLeft = false;
				goingRight = true;
			}
		}
		else if (goingRight == true)
		{
			RotateRight();
			if (angle <= rightDeg)
			{
				goingLeft = true;
				goingRight = false;
			}
		}
	}

	void Hide_Left()
	{
		float step = hideSpeed * Time.deltaTime;

		transform.position = Vector3.MoveTowards(transform.position, lOff_v, step);

		// Only x is tested, because the slide is horizontal.
		if (transform.position.x <= lOff_v.x) {
			hide_l = false; 
			ChangeOverL();
			show_r = true;
		}

	}

	void Hide_Right()
	{
		float step = hideSpeed * Time.deltaTime;

		transform.position = Vector3.MoveTowards(transform.position, rOff_v, step);

		if (transform.position.x >= rOff_v.x) {
			hide_r = false; 
			ChangeOverR();
			show_l = true;
		}

	}

	void Show_Right()
	{
		float step = hideSpeed * Time.deltaTime;

		transform.position = Vector3.MoveTowards(transform.position, tubeRight_v, step);

		// Arrival on the right switches the limits to 80 and 20.
		if (transform.position.x <= tubeRight_v.x) {
			show_r = false; 
			leftDeg = rightDeg_r;
			rightDeg = rightDeg_l;
			goingLeft = true;
			goingRight = false;
			ShowDots();
		}

	}

	void Show_Left()
	{
		float step = hideSpeed * Time.deltaTime;

		transform.position = Vector3.MoveTowards(transform.position, tubeLeft_v, step);

		if (transform.position.x >= tubeLeft_v.x) {
			show_l = false; 
			leftDeg = leftDeg_l;
			rightDeg = leftDeg_r;
			goingLeft = false;
			goingRight = true;
			ShowDots();
		}

	}

	void RotateLeft()
	{
		transform.Rotate(Vector3.forward * speed);
	}

	void RotateRight()
	{
		transform.Rotate(Vector3.back * speed);
	}

	/// <summary>
	/// Sets the right-side start angle of 45 degrees and jumps to the right off-screen point, ready
	/// for Show_Right.
	/// </summary>
	void ChangeOverL()
	{
		gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, rightStartRotation);
		gameObject.transform.position = rOff_v;
	}

	void ChangeOverR()
	{
		gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, leftStartRotation);
		gameObject.transform.position = lOff_v;
	}

	public void Shoot()
	{
		lastLeft = goingLeft;
		lastRight = goingRight;
		goingLeft = false;				
		goingRight = false;
	}

	public void startAgain()
	{
		goingLeft = lastLeft;
		goingRight = lastRight;
	}

	public void Hide(int s)
	{
		currentSide = s;
		if(currentSide==0) {
			hide_l = true;
		} 
		else { hide_r = true;}
	}

	/// <summary>
	/// This only flips currentSide; Setup applies the change.
	/// </summary>
	public void Show()
	{
		if(currentSide==1) {
			currentSide = 0;
		}
		else 
		{
			currentSide = 1;
		}

	}

	/// <summary>
	/// The side comes from currentSide, which gives the limits, start angle and position.
	/// </summary>
	public void Setup(int s)
	{
		if(currentSide==0) {
			leftDeg = leftDeg_l;
			rightDeg = leftDeg_r;
			gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, leftStartRotation);
			gameObject.transform.position = tubeLeft_v;
		}
		else {
			leftDeg = rightDeg_r;
			rightDeg = rightDeg_l;
			gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, rightStartRotation);
			gameObject.transform.position = tubeRight_v;
		}
		goingLeft = true;
	}

	public void HideDots()
	{
		for (int i = 0; i < trajDotsAlpha.Count; i++ )
		{
			trajDotsAlpha[i].FadeOutFromValue(0.2f, 0.2f);
		}
	}

	public void ShowDots()
	{
		for (int i = 0; i < trajDotsAlpha.Count; i++ )
		{
			trajDotsAlpha[i].FadeInToValue(0.2f, 0.2f);
		}
	}
}
