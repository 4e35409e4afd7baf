/*
 * Tests of the daily-login scene built by Scenes.Daily. Each test sets the Profile streak fields
 * first, runs frames until the time answer has been handled, taps objects by name through
 * Scenes.Tap, and asserts on which objects are active and on Profile. TimeUrl, Now, Until, Run,
 * FreePort and output come from SceneTest.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyTests : SceneTest
{
	/// <summary>The scene started in daily mode, after the time server has answered.</summary>
	SevenDayConnect StartOnDay(int claimedDays, int lastClaim)
	{
		// These are set before the scene is built, so its first frames see them. claimedDays is
		// the number of days already claimed, and lastClaim is the time of the last claim, in
		// seconds.
		Profile._sevenDayNum = claimedDays;
		Profile._localSaveTime = lastClaim;
		SevenDayConnect seven = Scenes.Daily(TimeUrl, true);
		Until(() => seven.sevenPanel.activeSelf);
		return seven;
	}

	/// <summary>The panel opened from the menu with ischeck off, the host not in daily mode.</summary>
	SevenDayConnect OpenFromMenu(string timeUrl)
	{
		// Switching this answer off makes pridelio_Native.IIsdaily return false, as GameTests
		// checks. The panel then opens only from the menu tap.
		cn.pridelio.Wrapper.switchedOff.Add("IsShowdaily");
		SevenDayConnect seven = Scenes.Daily(timeUrl, false);
		// One frame runs Start before the tap, so the menu's listener acts on a started scene.
		Engine.Frame(0.01f);
		Scenes.Tap("menu");
		return seven;
	}

	static bool Claimable(SevenDayConnect seven, int day) => seven.buttonsArray[day - 1].GetComponent<Button>().enabled;

	[Fact]
	public void NewDayAtStartPopsTheSevenRewards()
	{
		// Two days are claimed and the last claim was exactly one day ago, so day 3 is today's
		// claim: index 2 is claimable and index 3 is not yet.
		SevenDayConnect seven = StartOnDay(2, Now - 86400);
		Assert.True(seven.sevenPanel.activeSelf);
		Assert.True(seven.choosBgArray[1].activeSelf);
		Assert.True(Claimable(seven, 3));
		Assert.Equal("今日", seven.daysName[2].GetComponent<Text>().text);
		Assert.True(seven.nomalbArray[3].activeSelf);
		Assert.False(Claimable(seven, 4));
		Assert.True(seven.gift1.activeSelf);
	}

	[Fact]
	public void FirstLoginClaimsDayOneGold()
	{
		// Nothing has been claimed and the last claim time is 0, so day 1 is claimable.
		StartOnDay(0, 0);
		Scenes.Tap("day1");
		Assert.Equal(100, Profile._gold);
		Assert.Equal(0, Profile._diamond);
		Assert.Equal(1, Profile._sevenDayNum);
		Assert.InRange(Profile._localSaveTime, Now - 60, Now);
	}

	[Fact]
	public void MenuShowsTheRewardsWhenTodayIsClaimed()
	{
		Profile._sevenDayNum = 1;
		Profile._localSaveTime = Now;
		SevenDayConnect seven = OpenFromMenu(TimeUrl);
		Until(() => seven.onlineVisible.activeSelf);
		Assert.True(seven.sevenPanel.activeSelf);
		Assert.True(seven.choosBgArray[0].activeSelf);
		Assert.DoesNotContain(seven.buttonsArray, b => b.GetComponent<Button>().enabled);
	}

	[Fact]
	public void ClaimingDayThreeGrantsDiamondsAndTheOutfit()
	{
		SevenDayConnect seven = StartOnDay(2, Now - 86400);
		Scenes.Tap("day3");
		Assert.Equal(10, Profile._diamond);
		Assert.Contains("205", Profile._clothArray);
		Assert.Equal("恭喜您获得额外奖励：橘禾s", seven.textPanelText.GetComponent<Text>().text);
		Assert.Equal("已领取", seven.daysName[2].GetComponent<Text>().text);
		Assert.False(Claimable(seven, 3));
		Assert.Equal(3, new Player().playerForever._sevenDayNum);
	}

	[Fact]
	public void DayAlreadyClaimedOpensNothing()
	{
		Profile._sevenDayNum = 1;
		Profile._localSaveTime = Now;
		SevenDayConnect seven = Scenes.Daily(TimeUrl, true);
		Scenes.Wait(1);
		Assert.False(seven.sevenPanel.activeSelf);
		Assert.Equal(1, Profile._sevenDayNum);
	}

	[Fact]
	public void MissedDayResetsTheStreak()
	{
		Profile._sevenDayNum = 4;
		// A last claim three days back is a missed day, so the streak returns to 0 and day 1 is
		// claimable again.
		Profile._localSaveTime = Now - 3 * 86400;
		SevenDayConnect seven = OpenFromMenu(TimeUrl);
		Until(() => seven.onlineVisible.activeSelf);
		Assert.Equal(0, Profile._sevenDayNum);
		Assert.True(Profile._dailyDaysBreak);
		Assert.True(Claimable(seven, 1));
		Assert.False(seven.choosBgArray[1].activeSelf);
	}

	[Fact]
	public void NoConnectionShowsTheNoticeWithIscheckOff()
	{
		// Nothing listens on a free port, so the request fails at once.
		SevenDayConnect seven = OpenFromMenu("http://127.0.0.1:" + FreePort() + "/");
		Until(() => seven.noConnectObj.activeSelf);
		Assert.True(seven.noConnectObj.activeSelf);
		Assert.False(seven.onlineVisible.activeSelf);
	}

	[Fact]
	public void TimeOutShowsTheNotice()
	{
		// This listener accepts the connection but never answers. The notice is still absent after
		// 4.5 s and present by 5.5 s, so the timeout falls between.
		var silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		SevenDayConnect seven = OpenFromMenu("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
		Run(4.5f);
		Assert.False(seven.noConnectObj.activeSelf);
		Run(1);
		Assert.True(seven.noConnectObj.activeSelf);
		silent.Stop();
	}

	[Fact]
	public void AlertAndPanelClose()
	{
		SevenDayConnect seven = StartOnDay(2, Now - 86400);
		Scenes.Tap("day3");
		Scenes.Tap("alert");
		// The panels are only inactive after some frames, not at the tap itself.
		Run(0.4f);
		Assert.False(seven.textPanel.activeSelf);
		Scenes.Tap("quit");
		Run(0.4f);
		Assert.False(seven.sevenPanel.activeSelf);
	}
}
