// Stand-in for the publisher's SDK (ads, billing, analytics, rate, share, leaderboard): keeps and prints what it is asked to do.
using System;
using System.Collections.Generic;
using TabTale;

namespace TabTale {
	public enum InterstitialLocation { BACK_TO_MAIN_MENU }

	public class InAppPurchasableItem {
		public string id;
	}
}

public class PublishingService {
	static PublishingService instance;
	public static PublishingService Instance => instance ??= new PublishingService();

	public event Action<InAppPurchasableItem, bool> OnPurchaseOrRestoreSucceeded;
	public event Action<InAppPurchasableItem> OnPurchaseFailed;

	/// <summary>Every analytics event logged, in order.</summary>
	public readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();
	/// <summary>Whether a rewarded video is ready (set by the host).</summary>
	public bool RewardedVideoAvailable = true;

	public void LogEvent(string name, IDictionary<string, object> parameters) {
		Events.Add(new KeyValuePair<string, IDictionary<string, object>>(name, parameters));
		Console.WriteLine("[event] " + name + " " + JsonUtils.ToJsonString(parameters));
	}

	public bool IsAdVisible() => false;
	// No SDK screen is open to take the back key.
	public bool ProcessBackButtonPress() => false;

	// The store answers unpaid.
	public void PurchaseItem(string id) {
		Console.WriteLine("[billing] purchase " + id);
		OnPurchaseFailed?.Invoke(new InAppPurchasableItem { id = id });
	}

	// Nothing was bought, so nothing comes back.
	public void RestorePurchases() => Console.WriteLine("[billing] restore");

	/// <summary>For tests: the store confirms a purchase or restore.</summary>
	public void ConfirmPurchaseForTest(string id, bool restored) =>
		OnPurchaseOrRestoreSucceeded?.Invoke(new InAppPurchasableItem { id = id }, restored);

	public void ShowInterstitial(InterstitialLocation location, Action onClosed) {
		Console.WriteLine("[ad] interstitial " + location + ": none to show");
		onClosed?.Invoke();
	}

	public bool IsRewardedVideoAvailable() => RewardedVideoAvailable;

	// Watched to the end.
	public void ShowRewardedVideo(Action<bool> onClosed) {
		Console.WriteLine("[ad] rewarded video");
		onClosed?.Invoke(true);
	}

	public void ShowRateUs() => Console.WriteLine("[rate] store rating dialog");
	public void ShowLeaderboard() => Console.WriteLine("[leaderboard] leaderboard");
	public void ShowAppShelf() => Console.WriteLine("[appshelf] more apps");
	public void Share(string imagePath, string subject, string text, string url) => Console.WriteLine("[share] " + subject + ": " + text + " " + url);
	public void SessionStartTimedOut() => Console.WriteLine("[session] start timed out");
}

public class NativeCampaignStatus {
	static NativeCampaignStatus instance;
	public static NativeCampaignStatus Instance => instance ??= new NativeCampaignStatus();

	public bool NativeCampaignReady;
}
