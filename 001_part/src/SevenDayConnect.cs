/*
 * Runs a seven-day login reward panel: it asks a time server for the current timestamp, compares
 * it with the player's last claim time to decide whether a new day has begun, then fills seven
 * reward slots from the "denglu" CSV table. CheckNewDay starts the GET coroutine and arms a
 * timeout that FixedUpdate counts down; a successful response clears startUpdate before the
 * timeout fires, otherwise the timeout stops the request. The response sets serverTime, which
 * HaveNewDay, visibleUI and the claim handler functionDayes all read, so a claim must come after a
 * response. A claim writes the streak, the time and the currency to the player profile and saves
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Timers;
public class SevenDayConnect : MonoBehaviour
{

	/// <summary>
	/// Parallel arrays indexed by reward slot 0 to 6 (days 1 to 7); visibleUI and functionDayes
	/// index them together, so each needs at least seven entries in the same day order.
	/// </summary>
	public GameObject[] lineArray;
	public GameObject[] buttonsArray;
	public GameObject[] nomalbArray;
	public GameObject[] nomalIcon;
	public GameObject[] nomalCount;
	public GameObject[] choosBgArray;
	public GameObject[] choosIcon;
	public GameObject[] chooseCount;
	public GameObject[] daysName;
	public GameObject[] chooseTitles;
	public GameObject quiteButton;
	public GameObject onlineVisible;
	public GameObject sevenPanel;
	public GameObject popBg;
	public GameObject noConnectObj;
	public GameObject gift1;
	public GameObject gift2;
	public GameObject textPanel;
	public GameObject textBG;
	public GameObject textPanelText;
	/// <summary>
	/// Fetched by GET; the response body must be a plain integer timestamp in seconds, because it
	/// goes through int.Parse and is compared in 86400-second days.
	/// </summary>
	public string timeHttpStr = "http://time.example/deploy/timestamp.php";
	/// <summary>
	/// Seconds of game time FixedUpdate waits for a successful response before giving up on the
	/// request.
	/// </summary>
	public int timeOutSecond = 5;
	int serverTime;
	/// <summary>
	/// Reward of the slot that is claimable today, set by visibleUI and paid out by functionDayes.
	/// </summary>
	private string giveType = string.Empty;
	private int giveCount;
	private bool startUpdate;
	private float updateOutTime;
	/// <summary>
	/// Kept so the pending request can be stopped on timeout or when the panel is closed.
	/// </summary>
	private IEnumerator getRoutine;
	/// <summary>
	/// When true, the panel opens by itself only on a new day and a failure shows nothing; when
	/// false, the slots are always shown and a failure shows noConnectObj.
	/// </summary>
	public bool ischeck = true;
	public GameObject[] texiao;
	void Start()
	{

		sevenPanel.SetActive(false);
		onlineVisible.SetActive(false);
		noConnectObj.SetActive(false);
		// The automatic check at start runs only when this native call returns true.
		if (pridelio_Native.IIsdaily())
		{
			CheckNewDay();
		}
	}
	public void openSeven()
	{
		onlineVisible.SetActive(false);
		noConnectObj.SetActive(false);
		sevenPanel.SetActive(true);
		sevenPanel.GetComponent<Animator>().SetTrigger("popIn");
		// The background goes back to 0.6 scale before popIn, since deletThis leaves it at zero.
		popBg.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
		CheckNewDay();
	}
	void CheckNewDay()
	{
		// The handle is stored so FixedUpdate and functionQuit can stop this exact request.
		StartCoroutine(getRoutine = GET(timeHttpStr));
		updateOutTime = 0;
		startUpdate = true;
	}

	void FixedUpdate()
	{
		if (startUpdate)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so this sums seconds in
			// fixed-step increments.
			updateOutTime += Time.deltaTime;

			if (updateOutTime >= timeOutSecond)
			{

				startUpdate = false;
				StopCoroutine(getRoutine);
				noConnect();

			}
		}
	}

	IEnumerator GET(string url)
	{
		using WWW www = new WWW(url);
		yield return www;
		// The failure is reported here only while the panel is visible.
		if (www.error != null)
		{
			Debug.Log("error is :" + www.error);
			if (sevenPanel.activeSelf)
			{
				noConnect();
			}
		}
		else
		{
			startUpdate = false;
			// Throws if the body is not an integer.
			serverTime = int.Parse(www.text);
			// HaveNewDay runs again inside visibleUI; its streak reset gives the same result on
			// the second call.
			if (ischeck)
			{
				if (HaveNewDay())
				{
					sevenPanel.SetActive(true);
					sevenPanel.GetComponent<Animator>().SetTrigger("popIn");
					popBg.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
					visibleUI();
				}
			}
			else
			{
				// visibleUI itself decides whether a slot is claimable, so the slots show whatever
				// the day.
				visibleUI();
			}


		}


	}
	private void alertText(string name)
	{
		textPanel.SetActive(true);
		textPanel.GetComponent<Animator>().SetTrigger("popIn");
		textPanelText.GetComponent<Text>().text = name;
	}

	public void functionRemoveText()
	{
		textPanel.GetComponent<Animator>().SetTrigger("popOut");
		// Deactivation waits 0.33 seconds so the popOut animation can play.
		Invoke("deletText", 0.33f);
	}
	private void deletText()
	{
		textPanel.SetActive(false);
		textBG.transform.localScale = Vector3.zero;
	}
	//没网
	void noConnect()
	{
		if (!ischeck)
		{
			noConnectObj.SetActive(true);
		}
		Debug.Log("没网");
	}

	//判断是否是新的一天（第三天登录判断）
	private bool HaveNewDay()
	{
		int savedTime = GameManager.Instance._player.playerForever._localSaveTime;
		// Start of the day after the last claim: a saved time of 100000 gives 100000 - 13600 +
		// 86400 = 172800.
		int nextDayStart = savedTime - savedTime % 86400 + 86400;
		// A zero saved time means nothing has been claimed yet, so any server time counts as a new
		// day.
		if (savedTime == 0)
		{
			return true;
		}
		else if (serverTime > nextDayStart + 86400)
		{
			// Past the end of that next day (past 259200 in the example) at least one whole day
			// was skipped, so the streak restarts at 0; the profile is not saved here.
			GameManager.Instance._player.playerForever._sevenDayNum = 0;
			GameManager.Instance._player.playerForever._dailyDaysBreak = true;
			return true;
		}
		else if (serverTime > nextDayStart)
		{
			// Within 172800 to 259200 in the example, it is the very next day and the streak
			// continues.
			return true;
		}
		else
		{
			return false;
		}
	}

	void visibleUI()
	{

		noConnectObj.SetActive(false);
		onlineVisible.SetActive(true);
		// Checked before the streak is read, as a missed day resets it.
		//判断是为今天是否能领取奖励
		bool tempIsToday = HaveNewDay();
		// Count of days already claimed: slots below it show as claimed, and the slot at this
		// index is today's.
		int dayNum = GameManager.Instance._player.playerForever._sevenDayNum;
		// The gift markers appear while day 3 or day 7 is next, matching the cloth items
		// functionDayes adds for those days.
		if (dayNum == 2 && !GameManager.Instance._player.playerForever._clothArray.Contains("205"))
		{
			gift1.SetActive(true);
		}
		else if (dayNum == 6 && !GameManager.Instance._player.playerForever._clothArray.Contains("213"))
		{
			gift2.SetActive(true);
		}
		// With the cap, all seven slots show as claimed and none matches today's index.
		if (dayNum > 7)
		{
			dayNum = 7;
		}
		loadCsv tempCsv = new loadCsv();
		// The table needs at least seven rows with "count" and "type" columns, or the indexing and
		// int.Parse below throw.
		List<Dictionary<string, string>> tempList = new List<Dictionary<string, string>>(tempCsv.readCSVForArray("denglu"));

		for (int i = 0; i < 7; i++)
		{
			Dictionary<string, string> tempDict = new Dictionary<string, string>(tempList[i]);

			int tempCount = int.Parse(tempDict["count"]);
			string tempType = tempDict["type"];
			// Every button starts disabled and only today's slot is re-enabled below, so past and
			// future days cannot be claimed.
			buttonsArray[i].GetComponent<Button>().enabled = false;
			if (i < dayNum)
			{
				///已经领取了的

				nomalbArray[i].SetActive(false);
				choosBgArray[i].SetActive(true);
				//设置图片的sprite
				if (!tempType.Contains("gold"))
				{
					// Any type not containing "gold" gets the diamond icon and a green count.
					choosIcon[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_diamond", typeof(Sprite)) as Sprite;
					choosIcon[i].transform.localScale = Vector3.one;
					chooseCount[i].GetComponent<Text>().text = "<color=#9BF724FF>" + tempCount.ToString() + "</color>";
				}
				else
				{
					choosIcon[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_coin", typeof(Sprite)) as Sprite;
					choosIcon[i].transform.localScale = Vector3.one;
					chooseCount[i].GetComponent<Text>().text = "<color=#FFE400FF>" + tempCount.ToString() + "</color>";
				}

				buttonsArray[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_btn_2", typeof(Sprite)) as Sprite;
				Color tempColor = lineArray[i].GetComponent<Image>().color;
				tempColor.a = 255;
				lineArray[i].GetComponent<Image>().color = tempColor;
			}
			else if (dayNum == i && tempIsToday)
			{
				///未领取的
				//判断是获取金币还是钻石
				texiao[i].SetActive(true);
				// Stored for functionDayes, which pays this amount when today's button is pressed.
				giveCount = tempCount;
				giveType = tempType;
				nomalbArray[i].SetActive(false);
				choosBgArray[i].SetActive(true);
				buttonsArray[i].GetComponent<Button>().enabled = true;
				daysName[i].GetComponent<Text>().text = "今日";
				chooseTitles[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_xlxdl_2", typeof(Sprite)) as Sprite;
				buttonsArray[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_btn_3", typeof(Sprite)) as Sprite;
				if (!tempType.Contains("gold"))
				{
					choosIcon[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_diamond", typeof(Sprite)) as Sprite;
					choosIcon[i].transform.localScale = Vector3.one;
					chooseCount[i].GetComponent<Text>().text = "<color=#9BF724FF>" + tempCount.ToString() + "</color>";
				}
				else
				{
					choosIcon[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_coin", typeof(Sprite)) as Sprite;
					choosIcon[i].transform.localScale = Vector3.one;
					chooseCount[i].GetComponent<Text>().text = "<color=#FFE400FF>" + tempCount.ToString() + "</color>";
				}
			}
			else
			{


				///连续登录天数的没登录的
				nomalbArray[i].SetActive(true);
				choosBgArray[i].SetActive(false);
				//设置图片的sprite
				if (!tempType.Contains("gold"))
				{
					nomalIcon[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_diamond", typeof(Sprite)) as Sprite;
					nomalIcon[i].transform.localScale = Vector3.one;
					nomalCount[i].GetComponent<Text>().text = "<color=#9BF724FF>" + tempCount.ToString() + "</color>";
				}
				else
				{
					nomalIcon[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_coin", typeof(Sprite)) as Sprite;
					nomalIcon[i].transform.localScale = Vector3.one;
					nomalCount[i].GetComponent<Text>().text = "<color=#FFE400FF>" + tempCount.ToString() + "</color>";
				}
			}



		}
	}

	//登陆天数点击
	public void functionDayes(int dayIndex)
	{

		// dayIndex is 1-based (1 to 7), and the payout uses the giveType and giveCount that
		// visibleUI stored for today's slot.
		if (dayIndex == 3 && !GameManager.Instance._player.playerForever._clothArray.Contains("205"))
		{
			alertText("恭喜您获得额外奖励：橘禾s");
			GameManager.Instance._player.playerForever._clothArray.Add("205");
		}
		else if (dayIndex == 7 && !GameManager.Instance._player.playerForever._clothArray.Contains("213"))
		{
			alertText("恭喜您获得额外奖励：橘禾m");
			GameManager.Instance._player.playerForever._clothArray.Add("213");
		}
		// With the server time stored, HaveNewDay returns false until the next day begins.
		GameManager.Instance._player.playerForever._localSaveTime = serverTime;
		GameManager.Instance._player.playerForever._sevenDayNum++;
		// Only a type exactly equal to "gold" credits gold; every other type goes to diamonds.
		if (giveType == "gold")
		{
			GameManager.Instance._player.playerForever._gold += giveCount;
		}
		else
		{
			GameManager.Instance._player.playerForever._diamond += giveCount;
		}

		GameManager.Instance._player.saveProfile();
		// Disabling the button stops a second claim of the same slot.
		buttonsArray[dayIndex - 1].GetComponent<Button>().enabled = false;
		daysName[dayIndex - 1].GetComponent<Text>().text = "已领取";
		chooseTitles[dayIndex - 1].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_xlxdl_1", typeof(Sprite)) as Sprite;
		buttonsArray[dayIndex - 1].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_btn_2", typeof(Sprite)) as Sprite;
	}

	public void functionQuit()
	{
		// Stops a pending request so its response cannot reopen or refill the panel after closing.
		StopCoroutine(getRoutine);
		sevenPanel.GetComponent<Animator>().SetTrigger("popOut");
		Invoke("deletThis", 0.33f);

	}

	public void deletThis()
	{
		noConnectObj.SetActive(false);
		sevenPanel.SetActive(false);
		popBg.GetComponent<RectTransform>().localScale = Vector3.zero;
	}
}
