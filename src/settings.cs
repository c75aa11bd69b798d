using System;

/// <summary>
/// Settings overlay: sound and vibration switches, privacy, and restore purchases.
/// </summary>
public class settings : SlideOverlay {

	public event Action OnNoInternetFailure;

	/// <summary>
	/// Restore purchases asks the store, so without a connection the title shows its
	/// no-internet popup instead.
	/// </summary>
	public void RestoreTap() {
		AudioManager.instance.Play ("click");
		if (InternetChecker.Status ()) {
			PublishingService.Instance.RestorePurchases ();
		} else if (OnNoInternetFailure != null) {
			OnNoInternetFailure ();
		}
	}
}
