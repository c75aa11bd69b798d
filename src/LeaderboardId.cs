using System;

public struct LeaderboardId
{

	private LeaderboardId(string iosId, string androidId) 
	{
		mIosId = iosId;
		mAndroidId = androidId;
	}


	public static LeaderboardId NewCommonId(string id)
	{
		return new LeaderboardId(id, id);
	}

	public static LeaderboardId NewPerPlatformId(string iosId, string androidId)
	{
		return new LeaderboardId(iosId, androidId);
	}

	/// <summary>
	/// Always returns the Android id; the iOS id is stored but never read here.
	/// </summary>
	public String GetId()
	{
		return mAndroidId;
	}

	private String mIosId;
	private String mAndroidId;
}
