// Stand-in for the Android host app's class cn.pridelio.Wrapper (ads, store, share, photo gallery):
// none of them is rebuilt. Each action prints its name and argument; each query answers from a
// setting that is on unless a test switches it off. The store answers unpaid.
using System;
using System.Collections.Generic;

namespace cn.pridelio
{
	public static class Wrapper
	{
		/// <summary>Names of the queries that answer false.</summary>
		public static readonly HashSet<string> switchedOff = new HashSet<string>();

		static bool Ask(string query) => !switchedOff.Contains(query);
		static void Do(string action, object argument = null) => Console.WriteLine(("[host] " + action + " " + argument).TrimEnd());

		public static bool canShowMoreGame() => Ask(nameof(canShowMoreGame));
		public static bool canShowVideo() => Ask(nameof(canShowVideo));
		public static bool canShare() => Ask(nameof(canShare));
		public static bool IsShowdaily() => Ask(nameof(IsShowdaily));
		public static bool canShowRestore() => Ask(nameof(canShowRestore));
		public static bool isShowQuitGame() => Ask(nameof(isShowQuitGame));
		public static bool isShowDisclaimer() => Ask(nameof(isShowDisclaimer));
		public static bool isShowAnnouncement() => Ask(nameof(isShowAnnouncement));

		public static void ShowMoreGame() => Do(nameof(ShowMoreGame));
		public static void showVideo() => Do(nameof(showVideo));
		public static void ShowBannerAD() => Do(nameof(ShowBannerAD));
		public static void HideBannerAD() => Do(nameof(HideBannerAD));
		public static void Share() => Do(nameof(Share));
		public static void IsavePicture(int picname) => Do(nameof(IsavePicture), picname);
		public static void ShowExchange() => Do(nameof(ShowExchange));
		public static void ShowFullScreenAD() => Do(nameof(ShowFullScreenAD));
		public static void Purchase(int IAPID) => Do(nameof(Purchase), IAPID + ": unpaid");
		public static void Restore() => Do(nameof(Restore), "nothing bought");
		public static void QuitGame() => Do(nameof(QuitGame));
	}
}
