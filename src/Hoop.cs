using UnityEngine;

/// <summary>
/// A hoop on one wall (side 0 left, 1 right). Its own trigger is the score sensor; the board, rim
/// and frame bar are its children "backboard", "frontRim" and "frameBar".
/// </summary>
public class Hoop : MonoBehaviour
{
    public int side;
    public GameObject gameLogic;
    GameLogic gLogic;
    Net net;
    bool netDynamic;

    void Awake()
    {
        gLogic = gameLogic.GetComponent<GameLogic>();
        net = gameObject.GetComponentInChildren<Net>();
    }

    // The net builds its rings in its own Start, which has run by the first Update.
    void Update()
    {
        if (!netDynamic)
        {
            net.SetToDynamic();
            netDynamic = true;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Ball" && Manager.instance.hasShot)
        {
            Ball ball = col.gameObject.GetComponent<Ball>();
            ball.Net();
            gLogic.BasketScored(ball, this);
        }
    }
}
