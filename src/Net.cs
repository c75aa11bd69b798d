using UnityEngine;

/// <summary>
/// Builds a sizeA by sizeB grid of ring objects under this transform, joins them with springs and
/// draws a line for each joint so the net can swing when hit.
/// </summary>
public class Net : MonoBehaviour
{
    private GameObject dotIs;
    public int side;
    public Color c1 = Color.white;
    public Color c2 = new Color(1, 1, 1, 0);
    // the size of the net grid
    private float xGap = 0.195f;
    private float yGap = 0.195f;

    private Vector2 currentVec;
    private float currentX;
    private float currentY;
    private float startX;
    private float startY;

    private float sideFreq = 7.0f; // the PHYSICS look and feel for the net
    private float midFreq = 7.0f; // the PHYSICS look and feel for the net
    private float dampR; // the PHYSICS look and feel for the net
    public int netId;
    public GameObject top_dot; // prefab - these are assembled to make the grid
    public GameObject side_dot;
    public GameObject mid_dot;
    public GameObject side_dot_R;
    private bool autoDist = false; // we can set these to auto or to not auto
    private bool autoConnect = false;
    public GameObject line_; // we need NetLine to connect the rings in the grid
    [SerializeField]
    private float manDist = 0.2f;
    private int sizeA = 5;
    private int sizeB = 5;


    // the net is a spring thing made of rings
    private GameObject[,] netDots;
    private Rigidbody2D[,] netRbs;
    private string[] layerNames = new string[] { "hoop1", "hoop2", "hoop3" };
    private float[] xVects;
    // Start is called before the first frame update
    void Start()
    {
        // Requires the parent to carry a Hoop; side 0 lays columns out to the right, any other
        // value to the left.
        side = transform.parent.gameObject.GetComponent<Hoop>().side;

        netDots = new GameObject[sizeA, sizeB];
        netRbs = new Rigidbody2D[sizeA, sizeB];
        currentVec = transform.position;
        currentX = currentVec.x;
        currentY = currentVec.y;
        startX = currentVec.x;
        startY = currentVec.y;
        // Holds one value per column, five in all, matching sizeA.
        xVects = new float[] { 0f, 0.03f, 0.06f, 0.09f, 0.12f };

        for (int a = 0; a < sizeA; a++)
        {
            for (int b = 0; b < sizeB; b++)
            {
                // The b == 0 test comes first, so the top row always uses top_dot, even in the two
                // outer columns.
                if (b == 0) { dotIs = top_dot; }
                else if (a == 0) { dotIs = side_dot; }
                else if (a == sizeA-1) { dotIs = side_dot_R; }
                else { dotIs = mid_dot; }

                GameObject dot = Instantiate(dotIs, currentVec, transform.rotation);
                dot.transform.parent = transform;
                // netId indexes layerNames, so it must be 0, 1 or 2 or this throws; NameToLayer
                // returns -1 for a missing layer name.
                dot.layer = LayerMask.NameToLayer(layerNames[netId]);

                // Only top-row prefabs are expected to carry a FixedJoint2D; they are pinned to
                // the root rigidbody so the net hangs from the hoop.
                if (b == 0)
                {
                    FixedJoint2D f = dot.GetComponent<FixedJoint2D>();
                    f.connectedBody = transform.root.GetComponent<Rigidbody2D>();
                }

                Rigidbody2D rb = dot.GetComponent<Rigidbody2D>();
                rb.gravityScale = 0f;
                // Rings start kinematic with no gravity so the springs added below do not pull on
                // them while the grid is being built.
                rb.isKinematic = true;

                netDots[a, b] = dot;
                netRbs[a, b] = rb;

                // Rows go downward by yGap; with the default 0.195 the fifth ring sits 0.78 below
                // the first.
                currentY = currentY - yGap;
                currentVec.y = currentY;
            }
            // Each column starts again at the top, then moves sideways by xGap, so five columns
            // span 0.78 in total.
            currentY = startY;
            currentVec.y = currentY;
            if (side==0) { currentX = currentX + xGap; }
            else { currentX = currentX - xGap; }
            currentVec.x = currentX;
        }
        // Joints need every ring to exist already, since each ring links to neighbours in the row
        // above it.
        initJoints();
        // Gravity is set here, but rings stay kinematic until SetToDynamic is called.
        startNet();
    }

    //set the 'net' to dynamic so it has gravity
    public void SetToDynamic()
    {
        for (int a = 0; a < sizeA; a++)
        {
            for (int b = 0; b < sizeB; b++)
            {
                netRbs[a, b].isKinematic = false;
            }
        }
    }
    //set the 'net' to kinematic so it does not have gravity yet
    public void SetToKinematic()
    {
        for (int a = 0; a < sizeA; a++)
        {
            for (int b = 0; b < sizeB; b++)
            {
                netRbs[a, b].isKinematic = true;
            }
        }
    }

    /// <summary>
    /// Every ring below the top row gets springs to the row above: a straight one in the outer
    /// columns, and diagonal ones to the upper left and upper right where those exist.
    /// </summary>
    private void initJoints()
    {
        //these spring joints make up a matrix (the 'net') and have a 'look and feel' that moves nicely
        for (int a = 0; a < sizeA; a++)
        {
            for (int b = 1; b < sizeB; b++)
            {
                // The outer columns get the straight spring because they have a diagonal on one
                // side only.
                if (a == 0 || a == sizeA - 1)
                {
                    SpringJoint2D sjSide = netDots[a, b].AddComponent<SpringJoint2D>();
                    sjSide.autoConfigureDistance = autoDist;
                    sjSide.autoConfigureConnectedAnchor = autoConnect;
                    sjSide.connectedBody = netDots[a, b-1].GetComponent<Rigidbody2D>();
                    sjSide.frequency = sideFreq;
                    sjSide.dampingRatio = dampR;
                    // autoDist is false, so every spring keeps manDist as its rest length rather
                    // than the distance measured at creation.
                    sjSide.distance = manDist;
                    createLine(netDots[a, b], netDots[a, b-1]);
                }
                if (a > 0)
                {
                    SpringJoint2D sjLeft = netDots[a, b].AddComponent<SpringJoint2D>();
                    sjLeft.autoConfigureDistance = autoDist;
                    sjLeft.autoConfigureConnectedAnchor = autoConnect;
                    sjLeft.connectedBody = netDots[a-1, b-1].GetComponent<Rigidbody2D>();
                    sjLeft.frequency = midFreq;
                    sjLeft.dampingRatio = dampR;
                    sjLeft.distance = manDist;
                    createLine(netDots[a, b], netDots[a-1, b-1]);
                }
                if (a < sizeA - 1)
                {
                    SpringJoint2D sjRight = netDots[a, b].AddComponent<SpringJoint2D>();
                    sjRight.autoConfigureDistance = autoDist;
                    sjRight.autoConfigureConnectedAnchor = autoConnect;
                    sjRight.connectedBody = netDots[a + 1, b-1].GetComponent<Rigidbody2D>();
                    sjRight.frequency = midFreq;
                    sjRight.dampingRatio = dampR;
                    sjRight.distance = manDist;
                    createLine(netDots[a, b], netDots[a + 1, b - 1]);
                }
            }
        }
    }
    /// <summary>
    /// Builds the same joint pattern as initJoints with distance joints instead of springs.
    /// </summary>
    private void initJoints_dist()
    {
        //these distance joints make up a matrix (the 'net')
        for (int a = 0; a < sizeA; a++)
        {
            for (int b = 1; b < sizeB; b++)
            {
                if (a == 0 || a == sizeA - 1)
                {
                    DistanceJoint2D sjSide = netDots[a, b].AddComponent<DistanceJoint2D>();
                    sjSide.autoConfigureDistance = autoDist;
                    sjSide.autoConfigureConnectedAnchor = autoConnect;
                    sjSide.connectedBody = netDots[a, b - 1].GetComponent<Rigidbody2D>();
                    createLine(netDots[a, b], netDots[a, b - 1]);
                }
                if (a > 0)
                {
                    DistanceJoint2D sjLeft = netDots[a, b].AddComponent<DistanceJoint2D>();
                    sjLeft.autoConfigureDistance = autoDist;
                    sjLeft.autoConfigureConnectedAnchor = autoConnect;
                    sjLeft.connectedBody = netDots[a - 1, b - 1].GetComponent<Rigidbody2D>();
                    createLine(netDots[a, b], netDots[a - 1, b - 1]);
                }
                if (a < sizeA - 1)
                {
                    DistanceJoint2D sjRight = netDots[a, b].AddComponent<DistanceJoint2D>();
                    sjRight.autoConfigureDistance = autoDist;
                    sjRight.autoConfigureConnectedAnchor = autoConnect;
                    sjRight.connectedBody = netDots[a + 1, b - 1].GetComponent<Rigidbody2D>();
                    createLine(netDots[a, b], netDots[a + 1, b - 1]);
                }
            }
        }
    }
    /// <summary>
    /// Builds the same joint pattern as initJoints with fixed joints.
    /// </summary>
    private void initJoints_fixed()
    {
        //these fixed joints make up a matrix (the 'net')
        for (int a = 0; a < sizeA; a++)
        {
            for (int b = 1; b < sizeB; b++)
            {
                if (a == 0 || a == sizeA - 1)
                {
                    FixedJoint2D sjSide = netDots[a, b].AddComponent<FixedJoint2D>();
                    sjSide.autoConfigureConnectedAnchor = autoConnect;
                    sjSide.connectedBody = netDots[a, b - 1].GetComponent<Rigidbody2D>();
                    sjSide.frequency = sideFreq;
                    sjSide.dampingRatio = dampR;
                    createLine(netDots[a, b], netDots[a, b - 1]);
                }
                if (a > 0)
                {
                    FixedJoint2D sjLeft = netDots[a, b].AddComponent<FixedJoint2D>();
                    sjLeft.autoConfigureConnectedAnchor = autoConnect;
                    sjLeft.connectedBody = netDots[a - 1, b - 1].GetComponent<Rigidbody2D>();
                    sjLeft.frequency = midFreq;
                    sjLeft.dampingRatio = dampR;
                    createLine(netDots[a, b], netDots[a - 1, b - 1]);
                }
                if (a < sizeA - 1)
                {
                    FixedJoint2D sjRight = netDots[a, b].AddComponent<FixedJoint2D>();
                    sjRight.autoConfigureConnectedAnchor = autoConnect;
                    sjRight.connectedBody = netDots[a + 1, b - 1].GetComponent<Rigidbody2D>();
                    sjRight.frequency = midFreq;
                    sjRight.dampingRatio = dampR;
                    createLine(netDots[a, b], netDots[a + 1, b - 1]);
                }
            }
        }
    }

    /// <summary>
    /// Each call adds one NetLine that follows the two rings it is given; one is made for every
    /// joint.
    /// </summary>
    private void createLine(GameObject obj1, GameObject obj2)
    {
        //the rings joints are connected by line renderers which are like bungie cords
        GameObject line = Instantiate(line_, transform.position, transform.rotation);
        line.transform.parent = transform;
        LineRenderer lineRe = line.GetComponent<LineRenderer>();
        // Creates a new material on every call, so each line has its own material instance.
        lineRe.material = new Material(Shader.Find("Mobile/Particles/Additive"));
        lineRe.startColor = c1;
        lineRe.endColor = c1;
        NetLine nl = line.GetComponent<NetLine>();
        nl.go1 = obj1;
        nl.go2 = obj2;
    }

    /// <summary>
    /// Sets full gravity on all 25 rings.
    /// </summary>
    private void startNet()
    {
        //turn on gravity for every ring of the net
        for (int a = 0; a < sizeA; a++)
        {
            for (int b = 0; b < sizeB; b++)
            {
                Rigidbody2D rb = netDots[a, b].GetComponent<Rigidbody2D>();
                rb.gravityScale = 1f;
            }
        }
    }

}
