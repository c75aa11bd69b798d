/*
 * Stores one leaderboard id for iOS and one for Android, filled with the same string or two
 * strings by the two factory methods, and returns the one for the running platform.
 */
using System;
using UnityEngine;

public struct LeaderboardId
{

	private LeaderboardId(string iosId, string androidId) 
	{
		mIosId = iosId;
		mAndroidId = androidId;
	}


	public static LeaderboardId NewCommonId(string id)
	{
		// Both fields get the same string, so GetId returns it on every platform.
		return new LeaderboardId(id, id);
	}

	public static LeaderboardId NewPerPlatformId(string iosId, string androidId)
	{
		return new LeaderboardId(iosId, androidId);
	}

	/// <summary>
	/// The iOS id on iOS, the Android id elsewhere.
	/// </summary>
	public String GetId()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? mIosId : mAndroidId;
	}

	/// <summary>
	/// A default LeaderboardId leaves both fields null, so GetId returns null.
	/// </summary>
	private String mIosId;
	private String mAndroidId;
}
