// Stand-in for the ad service's banner: no ads are fetched or shown, only the banner's state is kept.
public static class AdManager
{
	public static bool loaded { get; private set; }
	public static bool shown { get; private set; }

	internal static void Reset()
	{
		loaded = false;
		shown = false;
	}

	public static bool BannerNull() { return !loaded; }
	public static void BannerReload() { loaded = true; }
	public static void BannerOn() { shown = true; }
	public static void BannerOff() { shown = false; }
}
