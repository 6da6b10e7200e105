// Stand-in for the Google Play APK expansion (OBB) downloader plugin: not running on Android.
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return false;
	}

	/// <summary>
	/// No external storage off Android: null, as the plugin answers then.
	/// </summary>
	public static string GetExpansionFilePath()
	{
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
	}
}
