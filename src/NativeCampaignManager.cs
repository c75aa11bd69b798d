using UnityEngine;

/// <summary>
/// Shows the native campaign on the title once the publisher marks it ready, and moves the title
/// layout out of its way.
/// </summary>
public class NativeCampaignManager : MonoBehaviour {

	public GameObject canvas;
	private CanvasScript canvas_sc;
	public GameObject nativeCampaign;

	void Awake () {
		canvas_sc = canvas.GetComponent<CanvasScript> ();
	}

	void Start () {
		ShowNativeCampaign ();
	}

	public void ShowNativeCampaign() {
		if (NativeCampaignStatus.Instance.NativeCampaignReady) {
			nativeCampaign.SetActive (true);
			canvas_sc.UpdateView (true);
		}
	}

	public void HideNativeCampaign() {
		nativeCampaign.SetActive (false);
		canvas_sc.UpdateView (false);
	}
}
