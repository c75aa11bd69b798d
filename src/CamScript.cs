/*
 * Keeps one instance alive across scene loads; any later duplicate destroys itself in Awake.
 */
using UnityEngine;

public class CamScript : MonoBehaviour {

	public static CamScript instance = null;

	void Awake()
 {
   if (instance == null)
   {
       DontDestroyOnLoad(gameObject);
       instance = this;
   }
   else if (instance != this)
   {
       Destroy(gameObject);    
   }
}

	void Start () {
	}

	void Update () {
	}

}
