using UnityEngine;

/// <summary>
/// Re-applies an upward impulse of 27 every two seconds, starting one second after Start.
/// </summary>
public class ball_3d : MonoBehaviour {
    Rigidbody rb;
    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        Invoke("thrustUp", 1f);
		
	}

     void thrustUp()
    {
        print("thrustUp");
        Invoke("thrustUp", 2f);
        Vector3 f = new Vector3(0, 3, 0);
        rb.AddForce(f * 9f, ForceMode.Impulse);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
