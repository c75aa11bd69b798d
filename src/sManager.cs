using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads and unloads the title and gameplay scenes next to the persistent preload scene.
/// </summary>
public class sManager : MonoBehaviour {

	public GameObject preloadCanvas;

	void Start () {
		StartCoroutine (startTitle ());
	}

	IEnumerator startTitle() {
		SceneManager.LoadScene ("title", LoadSceneMode.Additive);
		yield return null;
		titleCanvas ().sceneStart ();
		preloadCanvas.GetComponent<PreloadCanvas> ().fadeOutPreload ();
	}

	private CanvasScript titleCanvas() {
		return GameObject.Find ("Canvas_title").GetComponent<CanvasScript> ();
	}

	public void loadGameplay(string mode) {
		if (mode == "endless") {
			Manager.instance.playMode = 0;
		} else {
			Manager.instance.playMode = 1;
		}
		SceneManager.LoadScene ("gameplay", LoadSceneMode.Additive);
	}

	public void removeTitle() {
		SceneManager.UnloadSceneAsync ("title");
	}

	/// <summary>
	/// The way back at the end of a round.
	/// </summary>
	public void loadTitle() {
		StartCoroutine (backToTitle ());
	}

	IEnumerator backToTitle() {
		SceneManager.LoadScene ("title", LoadSceneMode.Additive);
		SceneManager.UnloadSceneAsync ("gameplay");
		yield return null;
		CanvasScript canvas_sc = titleCanvas ();
		canvas_sc.sceneStart_gameplay ();
		canvas_sc.transitionToTitle (0);
	}
}
