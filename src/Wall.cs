/*
 * Places the wall at a viewport position on start and relays between the WallSensor on
 * wallGameObject and GameLogic. Triggered resets the game. Solid and Trigger switch the sensor's
 * collider between blocking and trigger mode.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public GameObject wallGameObject;
    WallSensor wallGameObject_sc;
    public GameObject wallParent;
    public GameObject gameLogic;
    GameLogic gLogic;

    public float toWorldX;
    public float toWorldY;

    void Awake()
    {
        wallGameObject_sc = wallGameObject.GetComponent<WallSensor>();
        gLogic = gameLogic.GetComponent<GameLogic>();

    }

    // Start is called before the first frame update
    void Start()
    {
        // Viewport coordinates run from 0 to 1, so toWorldX 0.5 and toWorldY 0.5 put the wall at
        // screen centre, one unit in front of the camera.
        Vector3 toPosition = Camera.main.ViewportToWorldPoint(new Vector3(toWorldX, toWorldY, 1));
        gameObject.transform.position = toPosition;
    }

    public void Triggered() {
        gLogic.Reset(true);
    }

    public void Solid() {
        wallGameObject_sc.Solid();
    }

    public void Trigger() {

        wallGameObject_sc.Trigger();
    }
}
