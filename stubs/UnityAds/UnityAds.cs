// Stand-in for Unity Ads: no real ads, it prints what would be shown.
using System;

public static class UnityAds
{
	public static void Show() { Console.WriteLine("[ads] unity ads"); }
}
