/*
 * Resets the game when a Ball-tagged object enters this roof trigger.
 */
using UnityEngine;

public class roofScript : MonoBehaviour {

	private BoxCollider2D bCol;
	private Wall wallSc;
	public GameLogic gLogic;

	// Use this for initialization
	void Start () {
		wallSc = gameObject.GetComponentInParent <Wall>();
		bCol = gameObject.GetComponent <BoxCollider2D>();
	}

	void OnTriggerEnter2D(Collider2D col){
		print("Roof Trigger - OnTriggerEnter2D " + col.gameObject.name );
		// Both checks must pass, so a ball touching the roof before any shot is ignored.
		if(col.gameObject.tag == "Ball" && Manager.instance.hasShot){
			gLogic.Reset(true);
        }
	}
}
