// Stand-in for the Heyzap ads SDK: no real ads, it prints what would be shown.
using System;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int flags) { Console.WriteLine("[ads] heyzap started"); }
	}

	/// <summary>Fetch makes one ad available; Show uses it up.</summary>
	public static class HZInterstitialAd
	{
		static bool available;

		public static void Fetch() { available = true; }
		public static bool IsAvailable() { return available; }
		public static void Show() { if (!available) return; available = false; Console.WriteLine("[ads] interstitial"); }
	}

	public static class HZIncentivizedAd
	{
		static bool available;

		public static void Fetch() { available = true; }
		public static bool IsAvailable() { return available; }
		public static void Show() { if (!available) return; available = false; Console.WriteLine("[ads] incentivized"); }
	}

	public class HZBannerShowOptions
	{
		public string Position;
	}

	public static class HZBannerAd
	{
		public static void ShowWithOptions(HZBannerShowOptions options) { Console.WriteLine("[ads] banner " + options.Position); }
		public static void Hide() { Console.WriteLine("[ads] banner hidden"); }
	}
}
