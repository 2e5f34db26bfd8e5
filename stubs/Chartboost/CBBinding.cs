// Stand-in for the Chartboost ad service (not Chartboost): each call prints one line and no ad is
// ever shown.
using System;

namespace Chartboost
{
	public static class CBBinding
	{
		public static void init() { Console.WriteLine("[ads] init"); }
		public static bool onBackPressed() { Console.WriteLine("[ads] back pressed: no ad open"); return false; }
		public static void cacheInterstitial(string location) { Console.WriteLine("[ads] cache interstitial"); }
		public static void showInterstitial(string location) { Console.WriteLine("[ads] show interstitial: none shown"); }
	}
}
