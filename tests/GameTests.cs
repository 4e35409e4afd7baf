/*
 * Tests of the host bridge and the saved data. They call pridelio_Native by name, switch host
 * answers off through Wrapper.switchedOff, and read the "[host] " lines captured in output. They
 * also read a CSV table through loadCsv and save a profile that a new Player reads back.
 */
using System.Linq;
using cn.pridelio;
using Xunit;

public class GameTests : SceneTest
{
	[Theory]
	[InlineData("IsMoregame", "canShowMoreGame")]
	[InlineData("IIsVideo", "canShowVideo")]
	[InlineData("IIsShare", "canShare")]
	[InlineData("IIsdaily", "IsShowdaily")]
	[InlineData("isShowRestore", "canShowRestore")]
	[InlineData("isShowQuitGame", "isShowQuitGame")]
	[InlineData("isShowDisclaimer", "isShowDisclaimer")]
	[InlineData("isShowAnnouncement", "isShowAnnouncement")]
	public void EachQueryAsksTheHostItsOwnQuestion(string bridge, string host)
	{
		// The query is found by name, since each row names a different method.
		bool Ask() => (bool)typeof(pridelio_Native).GetMethod(bridge).Invoke(null, null);
		Assert.True(Ask());
		// Switching off one host answer must flip only the query mapped to it.
		Wrapper.switchedOff.Add(host);
		Assert.False(Ask());
	}

	[Fact]
	public void EachActionReachesTheHostUnderItsOwnName()
	{
		pridelio_Native.Moregame();
		pridelio_Native.showVideo();
		pridelio_Native.ShowAD();
		pridelio_Native.HideAD();
		pridelio_Native.Share(3);
		pridelio_Native.LocalsavePicture(3);
		pridelio_Native.ShowExchange();
		pridelio_Native.ShowFullScreenAD();
		pridelio_Native.IAPBUY(2);
		pridelio_Native.Restore();
		pridelio_Native.QuitGame();
		Assert.Equal(new[] { "ShowMoreGame", "showVideo", "ShowBannerAD", "HideBannerAD", "Share", "IsavePicture 3", "ShowExchange",
			"ShowFullScreenAD", "Purchase 2: unpaid", "Restore nothing bought", "QuitGame" },
			output.ToString().Split('\n').Where(l => l.StartsWith("[host] ")).Select(l => l.Substring(7).TrimEnd('\r')));
	}

	[Fact]
	public void TableReadsAsOneDictionaryARow()
	{
		var rows = new loadCsv().readCSVForArray("photoEND");
		Assert.Equal(4, rows.Count);
		Assert.Equal("初恋", rows[0]["name"]);
		Assert.Equal("male", rows[3]["sex"]);
	}

	[Fact]
	public void SavedProfileIsReadBackByANewPlayer()
	{
		Profile._gold = 7;
		Profile._dailyDaysBreak = true;
		Profile._CGArray.Add("3");
		// The profile is saved through the shared player, and then a new Player loads it from
		// storage.
		GameManager.Instance._player.saveProfile();
		PlayerForever read = new Player().playerForever;
		Assert.Equal(7, read._gold);
		Assert.True(read._dailyDaysBreak);
		Assert.Equal(new[] { "3" }, read._CGArray);
	}
}
