using UnityEngine;

public class WallSensor : MonoBehaviour
{
    BoxCollider2D bCol;
    Wall wallSc;

    // Start is called before the first frame update
    void Start()
    {
        // bCol is set only here, so Solid or Trigger called before Start would fail.
        wallSc = gameObject.GetComponentInParent<Wall>();
        bCol = gameObject.GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D (Collision2D collision) {
    }

    void OnTriggerEnter2D (Collider2D col) {

        // Contacts before the ball is shot are ignored.
        if (col.gameObject.tag == "Ball" && Manager.instance.hasShot) {
        wallSc.Triggered();
        }
    }


    /// <summary>
    /// A solid collider blocks the ball and sends no trigger events, so Triggered stops firing.
    /// </summary>
    public void Solid() {
        bCol.isTrigger = false;
    }

    public void Trigger() {
        bCol.isTrigger = true;
    }
}
