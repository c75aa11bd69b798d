using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; Unity creates it, so the constructor and Awake/Start do nothing.
/// </summary>
public class GameplayCanvas : MonoBehaviour {
	public GameplayCanvas(){
	}

	// Use this for initialization
	private void Awake () {
		
	}
	// Use this for initialization
	private void Start () {
		
	}
	
	
}
