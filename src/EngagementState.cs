/*
 * Keeps this user's engagement info in PlayerPrefs: GLD version, variant name, whether info has
 * arrived and whether the user is excluded. The static constructor runs on first use. It clears
 * the stored info, version and variant keys whenever the saved engagement version is older than
 * the current one.
 */
using UnityEngine;

public class EngagementState
{

    private const int CURRENT_ENGAGEMENT_VERSION = 1;

    private const string HAS_ENGAGEMENT_INFO_KEY = "has_engagement_info";
    private const string GLD_VERSION_KEY = "gld_version";
    private const string VARIANT_NAME_KEY = "variant_name";
    private const string ENGAGEMENT_VERSION_KEY = "engagement_version";
    private const string EXCLUDE_USER_KEY = "excludeUser";

    static EngagementState()
    {
        // If we are upgrading (i.e. the engagement version has changed),
        // we need to delete the stored engagement keys
        
        if (CURRENT_ENGAGEMENT_VERSION > EngagementVersion)
        {
            PlayerPrefs.DeleteKey(HAS_ENGAGEMENT_INFO_KEY);
            PlayerPrefs.DeleteKey(GLD_VERSION_KEY);
            PlayerPrefs.DeleteKey(VARIANT_NAME_KEY);

            // Saving the new version makes the reset happen once. On a fresh install the saved
            // version reads 0, so the reset also runs then.
            EngagementVersion = CURRENT_ENGAGEMENT_VERSION;
        }
    }

    /// <summary>
    /// Writes all four values together, so HasEngagementInfo turns true only alongside the others.
    /// </summary>
    public static void SetEngagementInfo(string gldVersion, string variantName, bool excludeUser) {

        GldVersion = gldVersion;
        VariantName = variantName;
        HasEngagementInfo = true;
        ExcludeUser = excludeUser;
    }

    /// <summary>
    /// Unset keys read as false here, "default" for the two strings, and true for ExcludeUser.
    /// </summary>
    public static bool HasEngagementInfo
    {
        get { return PlayerPrefs.GetInt(HAS_ENGAGEMENT_INFO_KEY, 0) != 0; }
        private set { PlayerPrefs.SetInt(HAS_ENGAGEMENT_INFO_KEY, value ? 1 : 0); }
    }
    public static string GldVersion
    {
        get { return PlayerPrefs.GetString(GLD_VERSION_KEY, "default"); }
        private set { PlayerPrefs.SetString(GLD_VERSION_KEY, value); }
    }

    public static string VariantName
    {
        get { return PlayerPrefs.GetString(VARIANT_NAME_KEY, "default"); }
        private set { PlayerPrefs.SetString(VARIANT_NAME_KEY, value); }
    }

    private static int EngagementVersion
    {
        get { return PlayerPrefs.GetInt(ENGAGEMENT_VERSION_KEY, 0); }
        set { PlayerPrefs.SetInt(ENGAGEMENT_VERSION_KEY, value); }
    }

    public static bool ExcludeUser
    {
        get { return PlayerPrefs.GetInt(EXCLUDE_USER_KEY, 1) != 0; }
        set { PlayerPrefs.SetInt(EXCLUDE_USER_KEY, value ? 1 : 0); }
    }

}
