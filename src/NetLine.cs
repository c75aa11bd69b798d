using UnityEngine;
//this is just a line renderer between go1 and go2
public class NetLine : MonoBehaviour
{

    /// <summary>
    /// Both ends must be set before Start runs, because Start reads them.
    /// </summary>
    public GameObject go1;
    public GameObject go2;
    private LineRenderer l;
    private GameObject[] targets = new GameObject[2];
    // Start is called before the first frame update
    void Start()
    {
        targets[0] = go1;
        targets[1] = go2;
        l = GetComponent<LineRenderer>();
        // At this point only the first end of the line is placed; both ends are set in Update.
        Vector2 p1 = targets[0].transform.position;
        l.SetPosition(0, p1);
    }

    void FixedUpdate()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        // The line follows the rings every frame, so it stretches and moves with the physics.
        Vector2 p1 = targets[0].transform.position;
        Vector2 p2 = targets[1].transform.position;
        l.SetPosition(0, p1);
        l.SetPosition(1, p2);
    }
}
