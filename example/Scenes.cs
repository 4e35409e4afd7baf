// The example host: does the engine's part for the game's two scenes. It builds a scene's objects as
// the scene file would, runs the frames in real time, takes taps from stdin and prints the screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Shared clock for Frame and Wait. lastFrame holds the clock reading, in seconds, at the last
	/// frame; it starts at 0, so the first frame's delta is capped at a third of a second.
	/// </summary>
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double lastFrame;

	public static void Main(string[] args)
	{
		// "daily" needs the time URL as its second word. "nocheck" may appear anywhere after it
		// and turns ischeck off. Any other arguments print the usage and exit before any frame
		// runs.
		if (args.Length >= 2 && args[0] == "daily")
			Daily(args[1], !args.Contains("nocheck"));
		else if (args.Length >= 1 && args[0] == "gallery")
			Gallery();
		else
		{
			Console.WriteLine("usage: example daily TIME_URL [nocheck] | example gallery");
			return;
		}
		// Console.ReadLine blocks, so stdin is read on a background thread. That lets the main
		// loop keep running frames while no input has come.
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			for (string line; (line = Console.ReadLine()) != null;)
				lines.Add(line);
			// At end of input, CompleteAdding makes IsCompleted true once the queued lines are
			// taken, which ends the loop below.
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		// Half a second of frames runs before the first print, so the new scene's Start methods
		// and early routines have run by then.
		Wait(0.5);
		PrintScreen();
		while (!lines.IsCompleted)
		{
			// This waits up to 10 ms for a line. With none, one frame runs, so time keeps moving
			// at roughly 10 ms steps while idle.
			if (!lines.TryTake(out string line, 10))
			{
				Frame();
				continue;
			}
			Console.WriteLine("> " + line);
			try
			{
				// A blank line gives an empty array, so words[0] throws. The catch below reports
				// it instead of ending the host.
				Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				// Method.Invoke wraps a thrown exception in a TargetInvocationException, so the
				// inner exception's message is the useful one.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
			// One frame runs before printing, so the screen shows the command's effects after
			// behaviours have updated.
			Frame();
			PrintScreen();
		}
	}

	static void Command(string[] words)
	{
		// A missing second word throws IndexOutOfRangeException, which Main reports as an error.
		if (words[0] == "tap")
			Tap(words[1]);
		else if (words[0] == "wait")
			Wait(double.Parse(words[1]));
		else if (words[0] == "native")
		{
			// The lookup uses the exact public name. An unknown name leaves method null, and the
			// next line throws.
			MethodInfo method = typeof(pridelio_Native).GetMethod(words[1]);
			// Every word after the name is parsed as an int, so only int parameters can be passed.
			// Example: "native IAPBUY 2" calls IAPBUY(2). A wrong count or a non-number throws.
			object result = method.Invoke(null, words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
			if (method.ReturnType != typeof(void))
				Console.WriteLine(words[1] + " = " + result);
		}
		else
			Console.WriteLine("commands: tap NAME | tap PARENT/INDEX | wait SECONDS | native NAME [INT]");
	}

	/// <summary>Runs one frame with the real time since the last, at most a third of a second as in Unity.</summary>
	static void Frame()
	{
		// Example: if a command blocked for 2 s, this frame gets 0.333 s, not 2. lastFrame still
		// moves to now, so the lost time is dropped, not caught up.
		double now = clock.Elapsed.TotalSeconds;
		Engine.Frame((float)Math.Min(now - lastFrame, 1 / 3.0));
		lastFrame = now;
	}

	public static void Wait(double seconds)
	{
		// The do-while always runs at least one frame, even for 0 or negative seconds. Each pass
		// sleeps 10 ms, so Wait(1) gives about a hundred short frames.
		double end = clock.Elapsed.TotalSeconds + seconds;
		do
		{
			Frame();
			Thread.Sleep(10);
		} while (clock.Elapsed.TotalSeconds < end);
	}

	/// <summary>Taps an active object with an enabled Button, by its name or by its parent's name and index.</summary>
	public static void Tap(string name)
	{
		// "day3" gives a single part. "itemContent/1" picks child 1 of the first active object
		// named itemContent.
		string[] path = name.Split('/');
		// The first active match in creation order wins. An inactive object with that name is
		// skipped, so another active one may be chosen.
		GameObject target = Engine.objects.FirstOrDefault(o => o.name == path[0] && o.activeInHierarchy);
		if (target && path.Length > 1)
			target = int.Parse(path[1]) < target.transform.childCount ? target.transform.GetChild(int.Parse(path[1])).gameObject : null;
		Button button = target ? target.GetComponent<Button>() : null;
		// activeInHierarchy is checked again because a child picked by index may be inactive
		// itself or sit under an inactive parent.
		if (button && button.enabled && target.activeInHierarchy)
			button.onClick.Invoke();
		else
			Console.WriteLine("nothing to tap at " + name);
	}

	public static void PrintScreen()
	{
		// Roots are objects with no parent, the inactive prefab holder among them. ToList takes a
		// snapshot, so Screen always walks a fixed list of roots.
		foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToList())
			Console.Write(Screen(root, ""));
	}

	/// <summary>An active object that shows something, or holds one that does, and what it shows.</summary>
	static string Screen(GameObject g, string indent)
	{
		// Only activeSelf is checked. Recursion starts at the roots and stops at any inactive
		// object, so this matches activeInHierarchy.
		if (!g.activeSelf)
			return "";
		Text text = g.GetComponent<Text>();
		Image image = g.GetComponent<Image>();
		Button button = g.GetComponent<Button>();
		// Example: a Label with text "hi" under a tappable Button prints as `  alertText "hi"`
		// below `alert (tap)`. An Image shows only once it has a sprite.
		string shown = (text ? " \"" + text.text + "\"" : "") + (image && image.sprite ? " [" + image.sprite.name + "]" : "")
			+ (button && button.enabled ? " (tap)" : "");
		string children = string.Concat(Enumerable.Range(0, g.transform.childCount).Select(i => Screen(g.transform.GetChild(i).gameObject, indent + "  ")));
		// Objects that show nothing and hold nothing shown are left out. An empty holder with a
		// shown descendant keeps a bare name line so the nesting stays readable.
		return shown == "" && children == "" ? "" : indent + g.name + shown + "\n" + children;
	}

	static GameObject Node(string name, GameObject parent, bool active = true)
	{
		var g = new GameObject(name);
		// A null parent makes a root.
		g.transform.SetParent(parent ? parent.transform : null);
		// Pass false for objects the scene keeps hidden until a script shows them.
		g.SetActive(active);
		return g;
	}

	static GameObject Label(string name, GameObject parent, string text, bool active = true)
	{
		GameObject g = Node(name, parent, active);
		g.AddComponent<Text>().text = text;
		return g;
	}

	static GameObject Picture(string name, GameObject parent)
	{
		GameObject g = Node(name, parent);
		g.AddComponent<Image>();
		return g;
	}

	static GameObject Button(string name, GameObject parent, UnityAction onClick)
	{
		// Every tappable object is also a Picture, so it carries an Image beside its Button.
		GameObject g = Picture(name, parent);
		g.AddComponent<Button>().onClick.AddListener(onClick);
		return g;
	}

	static GameObject Popup(string name, GameObject parent)
	{
		// This starts inactive and carries an Animator.
		GameObject g = Node(name, parent, false);
		g.AddComponent<Animator>();
		return g;
	}

	/// <summary>The daily login scene: a menu button, the seven-day panel and the alert.</summary>
	public static SevenDayConnect Daily(string timeUrl, bool ischeck)
	{
		// The SevenDayConnect sits on the active root, so its Start runs on the first Engine.Frame
		// after this returns.
		GameObject canvas = Node("canvas", null);
		var seven = canvas.AddComponent<SevenDayConnect>();
		seven.timeHttpStr = timeUrl;
		seven.ischeck = ischeck;
		Button("menu", canvas, seven.openSeven);
		seven.sevenPanel = Popup("sevenPanel", canvas);
		seven.popBg = Node("popBg", seven.sevenPanel);
		seven.onlineVisible = Node("onlineVisible", seven.popBg);
		// Every public GameObject[] field of SevenDayConnect gets seven empty slots before the
		// loop below fills them. A field the loop never fills keeps nulls.
		foreach (FieldInfo field in typeof(SevenDayConnect).GetFields().Where(f => f.FieldType == typeof(GameObject[])))
			field.SetValue(seven, new GameObject[7]);
		for (int i = 0; i < 7; i++)
		{
			// Each iteration copies its own day (i + 1), so each button's lambda passes its own
			// number. Day 3 sits at index 2 of every array.
			int day = i + 1;
			seven.lineArray[i] = Picture("line" + day, seven.onlineVisible);
			GameObject button = seven.buttonsArray[i] = Button("day" + day, seven.onlineVisible, () => seven.functionDayes(day));
			seven.nomalbArray[i] = Node("nomalb" + day, button);
			seven.nomalIcon[i] = Picture("nomalIcon" + day, seven.nomalbArray[i]);
			seven.nomalCount[i] = Label("nomalCount" + day, seven.nomalbArray[i], "");
			// The chosen background and the texiao node start hidden, as do the gifts below.
			seven.choosBgArray[i] = Node("choosBg" + day, button, false);
			seven.choosIcon[i] = Picture("choosIcon" + day, seven.choosBgArray[i]);
			seven.chooseCount[i] = Label("chooseCount" + day, seven.choosBgArray[i], "");
			seven.daysName[i] = Label("daysName" + day, button, "第" + day + "天");
			seven.chooseTitles[i] = Picture("chooseTitle" + day, button);
			seven.texiao[i] = Node("texiao" + day, button, false);
		}
		seven.gift1 = Label("gift1", seven.onlineVisible, "outfit 205 on day 3", false);
		seven.gift2 = Label("gift2", seven.onlineVisible, "outfit 213 on day 7", false);
		seven.noConnectObj = Label("noConnect", seven.popBg, "网络连接失败");
		seven.quiteButton = Button("quit", seven.popBg, seven.functionQuit);
		seven.textPanel = Popup("textPanel", canvas);
		seven.textBG = Button("alert", seven.textPanel, seven.functionRemoveText);
		// The alert text is a child of the tappable alert, so tapping anywhere on it closes the
		// alert through functionRemoveText.
		seven.textPanelText = Label("alertText", seven.textBG, "");
		return seven;
	}

	/// <summary>The gallery scene, with its prefabs kept under an inactive holder.</summary>
	public static photoManager Gallery()
	{
		GameObject canvas = Node("canvas", null);
		var gallery = canvas.AddComponent<photoManager>();
		gallery.thisCanvas = canvas;
		gallery.BeganBg = Label("BeganBg", canvas, "gallery");
		gallery.buttonParent = Popup("buttonParent", canvas);
		// The index into this list is the value passed to functionChooseSex: 0 male, 1 female, 2
		// back.
		string[] sexes = { "male", "female", "back" };
		gallery.buttons = new GameObject[3];
		gallery.sheetText = new GameObject[3];
		gallery.sheetMaskText = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Copied per iteration so each lambda keeps its own index; the same holds for tab and
			// id below.
			int sex = i;
			gallery.buttons[i] = Button("sex" + i, gallery.buttonParent, () => gallery.functionChooseSex(sex));
			gallery.sheetText[i] = Label("sheetText" + i, gallery.buttons[i], sexes[i]);
			gallery.sheetMaskText[i] = Label("sheetMask" + i, gallery.buttons[i], "[" + sexes[i] + "]");
		}
		gallery.buttonSecondParent = Popup("buttonSecondParent", canvas);
		string[] tabs = { "story", "pictures", "endings", "back" };
		gallery.buttons2 = new GameObject[4];
		gallery.sheetMaskText2 = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			int tab = i;
			gallery.buttons2[i] = Button("tab" + i, gallery.buttonSecondParent, () => gallery.functionButton(tab));
			// Tab buttons carry their own Text as well as the mask label.
			gallery.buttons2[i].AddComponent<Text>().text = tabs[i];
			gallery.sheetMaskText2[i] = Label("tabMask" + i, gallery.buttons2[i], "[" + tabs[i] + "]");
		}
		Button("sexBack", gallery.buttonSecondParent, gallery.initSexPhoto);
		gallery.NPcButtonContent = Node("NPcButtonContent", canvas);
		// The NPC ids 6 to 9 are passed as they are, not as indexes from 0.
		for (int npc = 6; npc <= 9; npc++)
		{
			int id = npc;
			Button("openNPC" + npc, gallery.NPcButtonContent, () => gallery.functionToOpenNPC(id));
		}
		gallery.itemContent = Node("itemContent", canvas);
		gallery.NPCPanel = Popup("NPCPanel", canvas);
		gallery.NPCBG = Node("NPCBG", gallery.NPCPanel);
		gallery.npc6 = Label("npc6", gallery.NPCBG, "NPC 6");
		gallery.npc7 = Label("npc7", gallery.NPCBG, "NPC 7");
		gallery.npc8 = Label("npc8", gallery.NPCBG, "NPC 8");
		gallery.npc9 = Label("npc9", gallery.NPCBG, "NPC 9");
		gallery.NPCContent = Node("NPCContent", gallery.NPCBG);
		Button("closeNPC", gallery.NPCBG, gallery.functondeletNPC);
		gallery.CGpanel = Popup("CGpanel", canvas);
		gallery.CGBG = Button("CGBG", gallery.CGpanel, gallery.functionDeleteBG);
		gallery.buttonSave = Button("save", gallery.CGpanel, gallery.functionSavePicture);
		gallery.buttonshare = Button("share", gallery.CGpanel, gallery.functionSharPicture);
		gallery.popAlert = Popup("popAlert", canvas);
		gallery.popBg = Button("popBg", gallery.popAlert, gallery.functionDeletAlert);
		gallery.popText = Label("popText", gallery.popBg, "");
		// The holder is an inactive root. The prefabs' behaviours therefore never get Start or
		// Update, and Tap cannot reach them. Clones made from them have no parent and keep their
		// own activeSelf, so clones are live.
		GameObject prefabs = Node("prefabs", null, false);
		gallery.preButton = Button("preButton", prefabs, null);
		gallery.preButton.AddComponent<photoMenuItem>();
		gallery.preEndButton = Button("preEndButton", prefabs, null);
		// NameText points at the prefab's own "name" child. Instantiate repoints such references
		// at the matching child of each clone.
		gallery.preEndButton.AddComponent<photoMenuItem>().NameText = Label("name", gallery.preEndButton, "").GetComponent<Text>();
		gallery.preNPCButton = Button("preNPCButton", prefabs, null);
		gallery.preEvent = Label("preEvent", prefabs, "");
		gallery.preEvent.AddComponent<EventLayer>();
		return gallery;
	}
}
