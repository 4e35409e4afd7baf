/*
 * Drives a gallery screen with story, CG and ending tabs. functionChooseSex takes a sex number (0
 * male, 1 female, 2 returns to startScene), initData filters three CSV tables by their "sex"
 * column into CGArray, ENDArray and StoryArray, and initChoosePhoto opens the second tab row on
 * the story tab. functionButton then rebuilds itemContent from the matching list with one button
 * per row: entries the player has unlocked open an enlarged image, the others pop up their unlock
 * text. Story entries are grouped by NPC in a separate panel, and unlocked ones spawn an event
 * prefab in story mode. BGCGID remembers the enlarged image for saving and sharing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
public class photoManager : MonoBehaviour
{
	public GameObject itemContent;
	public GameObject preButton;
	public GameObject preEndButton;
	public GameObject preNPCButton;
	public GameObject preEvent;
	/// <summary>
	/// Indexed by sex number; the chosen tab shows its mask text instead of its plain text.
	/// </summary>
	public GameObject[] sheetText;
	public GameObject[] sheetMaskText;
	public GameObject[] buttons;
	public GameObject buttonParent;
	public GameObject buttonSecondParent;
	/// <summary>
	/// Indexed by the tab number 0 to 2 used in functionButton.
	/// </summary>
	public GameObject[] sheetMaskText2;
	public GameObject[] buttons2;
	public GameObject BeganBg;
	/// <summary>
	/// Holds the rows of the current sex only, refilled by initData on each sex choice.
	/// </summary>
	List<Dictionary<string, string>> CGArray = new List<Dictionary<string, string>>();//CG
	List<Dictionary<string, string>> ENDArray = new List<Dictionary<string, string>>();//END
	List<Dictionary<string, string>> StoryArray = new List<Dictionary<string, string>>();//剧情
	public GameObject CGpanel;
	public GameObject CGBG;
	/// <summary>
	/// ID of the image last opened by functionBigCG, used by save and share.
	/// </summary>
	public int BGCGID;
	public GameObject thisCanvas;
	public GameObject popAlert;
	public GameObject popBg;
	public GameObject popText;
	public GameObject NPcButtonContent;
	public GameObject NPCPanel;
	public GameObject NPCContent;
	public GameObject NPCBG;
	public GameObject npc6;
	public GameObject npc7;
	public GameObject npc8;
	public GameObject npc9;
	public GameObject buttonSave;
	public GameObject buttonshare;

	private int whichSheet;
	public bool isMale = true;
	public int whichSex = 1;
	//初始化数据
	void initData(bool ismale)
	{
		isMale = ismale;
		// Clearing first keeps the lists from collecting rows across sex changes.
		CGArray.Clear();
		ENDArray.Clear();
		StoryArray.Clear();
		loadCsv tempCsv = new loadCsv();
		// Each row needs a "sex" key, or the lookup throws; rows whose sex is neither "male" nor
		// "female" are never added.
		List<Dictionary<string, string>> tempListCG = new List<Dictionary<string, string>>(tempCsv.readCSVForArray("photoCG"));
		foreach (Dictionary<string, string> tempDict in tempListCG)
		{
			if (ismale)
			{
				if (tempDict["sex"] == "male")
				{
					CGArray.Add(tempDict);
				}
			}
			else
			{

				if (tempDict["sex"] == "female")
				{
					CGArray.Add(tempDict);
				}
			}
		}
		List<Dictionary<string, string>> tempListEND = new List<Dictionary<string, string>>(tempCsv.readCSVForArray("photoEND"));
		foreach (Dictionary<string, string> tempDict in tempListEND)
		{
			if (ismale)
			{
				if (tempDict["sex"] == "male")
				{
					ENDArray.Add(tempDict);
				}
			}
			else
			{

				if (tempDict["sex"] == "female")
				{
					ENDArray.Add(tempDict);
				}
			}
		}
		List<Dictionary<string, string>> tempListStory = new List<Dictionary<string, string>>(tempCsv.readCSVForArray("photoStory"));
		foreach (Dictionary<string, string> tempDict in tempListStory)
		{
			if (ismale)
			{
				if (tempDict["sex"] == "male")
				{
					StoryArray.Add(tempDict);
				}
			}
			else
			{

				if (tempDict["sex"] == "female")
				{
					StoryArray.Add(tempDict);
				}
			}
		}
	}
	//初始化UI
	void initUI()
	{
		// Opens the female set (1) by default.
		functionChooseSex(1);
	}

	void Start()
	{
		// DOTween setup: recycle tweens and use safe mode, with verbose logging.
		DOTween.Init(true, true, LogBehaviour.Verbose);
		initUI();
		npc6.SetActive(false);
		npc7.SetActive(false);
		npc8.SetActive(false);
		npc9.SetActive(false);
		pridelio_Native.HideAD();
		buttonSave.SetActive(false);
	}

	public void initSexPhoto()
	{
		//清空界面
		for (int i = 0; i < itemContent.transform.childCount; i++)
		{
			GameObject go = itemContent.transform.GetChild(i).gameObject;
			Destroy(go);
		}
		NPcButtonContent.SetActive(false);
		buttonParent.SetActive(true);
		buttonSecondParent.SetActive(false);

		BeganBg.SetActive(true);
		for (int i = 0; i < sheetText.Length; i++)
		{
			// Puts every first-row tab back at its own index with none highlighted.
			buttons[i].transform.SetSiblingIndex(i);
			sheetText[i].SetActive(true);
			sheetMaskText[i].SetActive(false);
		}
		buttonParent.GetComponent<Animator>().SetTrigger("sexIn");
	}
	/// <summary>
	/// 切换 男女CG
	/// </summary>
	/// <param name="sexNum"></param>
	public void functionChooseSex(int sexNum)
	{
		BeganBg.SetActive(false);
		buttonParent.SetActive(true);
		buttonSecondParent.SetActive(false);
		whichSex = sexNum;

		// Choice 2 leaves the gallery and nothing below runs.
		if (whichSex == 2)
		{
			GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
			GameEnvironment.Instance.SceneManager.LoadScreen("startScene");
			return;
		}

		// 0 loads the male rows; any other value loads the female rows.
		if (whichSex == 0)
		{
			initData(true);
		}
		else
		{
			initData(false);
		}

		for (int i = 0; i < sheetText.Length; i++)
		{

			// The chosen tab moves to sibling index 0 and shows its mask text; the others return
			// to their own index.
			if (i == whichSex)
			{
				buttons[i].transform.SetSiblingIndex(0);
				sheetText[i].SetActive(false);
				sheetMaskText[i].SetActive(true);
			}
			else
			{
				buttons[i].transform.SetSiblingIndex(i);
				sheetText[i].SetActive(true);
				sheetMaskText[i].SetActive(false);
			}
		}
		initChoosePhoto();
	}

	public void initChoosePhoto()
	{
		buttonSecondParent.SetActive(true);
		buttonParent.SetActive(false);
		// The story tab (0) opens each time the sex changes.
		functionButton(0);
		buttonSecondParent.GetComponent<Animator>().SetTrigger("chooseIn");
	}
	/// <summary>
	/// 切换 CG/结局/剧情
	/// </summary>
	/// <param name="buttonNum"></param>
	public void functionButton(int buttonNum)
	{
		whichSheet = buttonNum;
		// Tab 3 returns to startScene.
		if (buttonNum == 3)
		{
			GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
			GameEnvironment.Instance.SceneManager.LoadScreen("startScene");
			return;
		}


		for (int i = 0; i < sheetMaskText2.Length; i++)
		{

			if (i == buttonNum)
			{
				buttons2[i].transform.SetSiblingIndex(0);
				sheetMaskText2[i].SetActive(true);
			}
			else
			{
				buttons2[i].transform.SetSiblingIndex(i);
				sheetMaskText2[i].SetActive(false);
			}
		}
		for (int i = 0; i < itemContent.transform.childCount; i++)
		{
			GameObject go = itemContent.transform.GetChild(i).gameObject;
			Destroy(go);
		}
		// The story tab shows only the NPC buttons; its entries are built per NPC in
		// functionToOpenNPC.
		if (buttonNum == 0)
		{
			//剧情
			NPcButtonContent.SetActive(true);
			itemContent.SetActive(false);
		}
		else if (buttonNum == 1)
		{
			//CG
			NPcButtonContent.SetActive(false);
			itemContent.SetActive(true);
			// Height gives 160 units per row of three plus two spare rows, with integer division:
			// 10 entries give (3 + 2) * 160 = 800.
			itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 160 * (CGArray.Count / 3 + 2));
			for (int i = 0; i < CGArray.Count; i++)
			{
				creatButtonWithID(CGArray[i]);
			}
		}
		else if (buttonNum == 2)
		{
			//ENd
			NPcButtonContent.SetActive(false);
			itemContent.SetActive(true);
			itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 160 * (ENDArray.Count / 3 + 2));
			for (int i = 0; i < ENDArray.Count; i++)
			{
				creatENdButtonWithID(ENDArray[i]);
			}
		}
	}
	//生成CG解锁btn
	void creatButtonWithID(Dictionary<string, string> tempDict)
	{
		// The ID must parse as an integer; it is both the unlock key in _CGArray and the suffix of
		// the cgicon sprite path.
		int CGID = int.Parse(tempDict["ID"]);
		GameObject tempPhotoButton = Instantiate(preButton);
		tempPhotoButton.transform.SetParent(itemContent.transform);
		tempPhotoButton.GetComponent<photoMenuItem>().CGID = CGID;
		tempPhotoButton.GetComponent<photoMenuItem>().unlockStr = tempDict["unlock"];
		// Unlocked when the saved CG list holds the ID as a string; locked buttons keep the
		// prefab's own sprite.
		if (GameManager.Instance._player.playerForever._CGArray.Contains(CGID.ToString()))
		{
			//已解锁
			tempPhotoButton.GetComponent<Image>().sprite = Resources.Load(string.Format("cgicon/cgicon_{0}", CGID), typeof(Sprite)) as Sprite;
			tempPhotoButton.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				// The button position is read at click time and passed on as the starting point of
				// the enlarged image.
				functionBigCG(CGID, tempPhotoButton.GetComponent<RectTransform>().position);

			});
		}
		else
		{
			//未解锁
			tempPhotoButton.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				functionUnlck(tempDict["unlock"]);

			});
		}

	}

	//生成现ENd Btn
	void creatENdButtonWithID(Dictionary<string, string> tempDict)
	{
		int CGID = int.Parse(tempDict["ID"]);
		GameObject tempPhotoButton = Instantiate(preEndButton);
		tempPhotoButton.transform.SetParent(itemContent.transform);
		tempPhotoButton.GetComponent<photoMenuItem>().CGID = CGID;
		tempPhotoButton.GetComponent<photoMenuItem>().unlockStr = tempDict["unlock"];
		// Ending buttons also carry their name, which photoMenuItem writes into its text at Start.
		tempPhotoButton.GetComponent<photoMenuItem>().nameStr = tempDict["name"];
		if (GameManager.Instance._player.playerForever._CGArray.Contains(CGID.ToString()))
		{
			//已解锁
			tempPhotoButton.GetComponent<Image>().sprite = Resources.Load(string.Format("cgicon/cgicon_{0}", CGID), typeof(Sprite)) as Sprite;
			tempPhotoButton.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				functionBigCG(CGID, tempPhotoButton.GetComponent<RectTransform>().position);

			});
		}
		else
		{
			//未解锁
			tempPhotoButton.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				functionUnlck(tempDict["unlock"]);
			});
		}

	}
	/// <summary>
	/// 未解锁动画
	/// </summary>
	/// <param name="detail"></param>
	public void functionUnlck(string detail)
	{
		// functionDeletAlert closes this popup after its popOut animation.
		popBg.GetComponent<RectTransform>().localScale = Vector3.zero;
		popAlert.SetActive(true);
		popAlert.GetComponent<Animator>().SetTrigger("popIn");
		popText.GetComponent<Text>().text = detail;
	}
	/// <summary>
	/// 解锁动画关闭
	/// </summary>
	public void functionDeletAlert()
	{
		popAlert.GetComponent<Animator>().SetTrigger("popOut");
		Invoke("deletALert", 0.33f);
	}

	public void deletALert()
	{
		popAlert.SetActive(false);
	}

	//打开对应样式NPC窗口
	public void functionToOpenNPC(int NPCID)
	{
		//NPC image
		if (NPCID == 6)
		{
			// IDs 6 to 9 each show exactly one portrait; any other ID leaves the portraits as they
			// were.
			npc6.SetActive(true);
			npc7.SetActive(false);
			npc8.SetActive(false);
			npc9.SetActive(false);
		}
		else if (NPCID == 7)
		{
			npc6.SetActive(false);
			npc7.SetActive(true);
			npc8.SetActive(false);
			npc9.SetActive(false);
		}
		else if (NPCID == 8)
		{
			npc6.SetActive(false);
			npc7.SetActive(false);
			npc8.SetActive(true);
			npc9.SetActive(false);
		}
		else if (NPCID == 9)
		{
			npc6.SetActive(false);
			npc7.SetActive(false);
			npc8.SetActive(false);
			npc9.SetActive(true);
		}
		List<Dictionary<string, string>> temStoryArray = new List<Dictionary<string, string>>();
		foreach (Dictionary<string, string> tempDict in StoryArray)
		{
			// Keeps the current sex's story rows whose "NPC" column, parsed as an integer, matches
			// the chosen NPC.
			if (int.Parse(tempDict["NPC"]) == NPCID)
			{
				temStoryArray.Add(tempDict);
			}

		}
		NPCPanel.SetActive(true);
		NPCBG.GetComponent<RectTransform>().localScale = Vector3.zero;
		NPCPanel.GetComponent<Animator>().SetTrigger("popIn");
		// The earlier buttons go at frame end, after which only this NPC's buttons remain.
		for (int i = 0; i < NPCContent.transform.childCount; i++)
		{
			GameObject go = NPCContent.transform.GetChild(i).gameObject;
			Destroy(go);
		}
		// Same sizing as the CG grid: 160 units per row of three plus two spare rows.
		NPCContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 160 * (temStoryArray.Count / 3 + 2));
		foreach (Dictionary<string, string> tempDict in temStoryArray)
		{

			GameObject tempPhotoButton = Instantiate(preNPCButton);
			tempPhotoButton.transform.SetParent(NPCContent.transform);

			int eventid = int.Parse(tempDict["eventID"]);
			int ageID = int.Parse(tempDict["age"]);
			// Only events in the saved story list get the film sprite and a click handler; the
			// rest are created but do nothing when pressed.
			if (GameManager.Instance._player.playerForever._StoryArray.Contains(eventid.ToString()))
			{
				tempPhotoButton.GetComponent<Image>().sprite = Resources.Load("eventRes/btn_film2", typeof(Sprite)) as Sprite;
				tempPhotoButton.GetComponent<Button>().onClick.AddListener(delegate ()
				 {
					 fcuntonToevent(eventid, ageID);
				 });
			}

		}



	}

	/// <summary>
	/// 生产对应event新实例
	/// </summary>
	/// <param name="eventId"></param>
	public void fcuntonToevent(int eventId, int age)
	{
		Debug.Log("age is " + age);
		GameObject tempPre = Instantiate(preEvent);
		// The event ID is set on the new EventLayer before setStoryMode runs with the row's "age"
		// value.
		tempPre.GetComponent<EventLayer>()._eventID = eventId;
		tempPre.GetComponent<EventLayer>().setStoryMode(age, 2);
		Debug.Log("event IN");
	}
	/// <summary>
	/// 关闭NPCpanel
	/// </summary>
	public void functondeletNPC()
	{
		NPCPanel.GetComponent<Animator>().SetTrigger("popOut");
		Invoke("deleteNpc", 0.33f);
	}

	void deleteNpc()
	{
		NPCPanel.SetActive(false);
	}
	/// <summary>
	/// 放大CG
	/// </summary>
	/// <param name="CGID"></param>
	/// <param name="position"></param>
	public void functionBigCG(int CGID, Vector3 position)
	{
		Vector2 temposition;
		// Converts the button position to a point local to the canvas, using the canvas object's
		// Camera component, so the image starts over the pressed button.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(thisCanvas.transform as RectTransform, new Vector2(position.x, position.y), thisCanvas.GetComponent<Camera>(), out temposition);

		BGCGID = CGID;
		CGpanel.SetActive(true);
		CGBG.GetComponent<RectTransform>().localPosition = new Vector3(temposition.x, temposition.y, 0);
		// From there it tweens to the canvas centre over 0.5 seconds.
		CGBG.GetComponent<RectTransform>().DOLocalMove(Vector3.zero, 0.5f);
		CGBG.GetComponent<Image>().sprite = Resources.Load(string.Format("cg/cg_{0}", BGCGID), typeof(Sprite)) as Sprite;
		// The image is always shown at a fixed 1136 by 1136 size.
		CGBG.GetComponent<RectTransform>().sizeDelta = new Vector2(1136, 1136);
		CGpanel.GetComponent<Animator>().SetTrigger("bigCGIn");
	}

	/// <summary>
	/// 关闭CGbg
	/// </summary>
	public void functionDeleteBG()
	{
		CGpanel.GetComponent<Animator>().SetTrigger("bigCGOut");
		// The 0.4-second delay lets bigCGOut finish before the panel is hidden.
		Invoke("deleteBG", 0.4f);
	}

	void deleteBG()
	{
		CGBG.GetComponent<RectTransform>().localScale = Vector3.zero;
		CGpanel.SetActive(false);
	}
	public void functionSavePicture()
	{
		// Both save and share act on BGCGID, the image last enlarged.
		pridelio_Native.LocalsavePicture(BGCGID);
	}
	public void functionSharPicture()
	{
		pridelio_Native.Share(BGCGID);
	}
}
