using UnityEngine;

public static class InternetChecker
{
    /// <summary>
    /// True unless the device reports no network at all.
    /// </summary>
    public static bool Status()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
