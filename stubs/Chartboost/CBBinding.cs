// Stand-in for the Chartboost ad service, not Chartboost itself: it shows no ad, but prints one line
// for what it is asked to cache or show, and keeps a shown interstitial open until the back key.
using System;

namespace Chartboost
{
	public static class CBBinding
	{
		static bool isOpen;

		public static void init() { }

		public static void cacheInterstitial(string location) { Console.WriteLine("Chartboost: interstitial cached"); }

		public static void showInterstitial(string location)
		{
			Console.WriteLine("Chartboost: interstitial shown");
			isOpen = true;
		}

		// True, and the ad closes, only while an interstitial is open.
		public static bool onBackPressed()
		{
			bool wasOpen = isOpen;
			isOpen = false;
			return wasOpen;
		}
	}
}
