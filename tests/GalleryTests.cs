/*
 * Tests of the gallery scene built by Scenes.Gallery. A new class instance is made for each test,
 * so every test starts from unlocked CGs 1 and 11, story 101, and one run frame. Tab taps a tab
 * and returns the CGIDs of the built items in child order. The tests then tap items, panels and
 * closers by name and check what is active, the sprites, and the host output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GalleryTests : SceneTest
{
	readonly photoManager gallery;

	public GalleryTests()
	{
		Profile._CGArray.AddRange(new[] { "1", "11" });
		Profile._StoryArray.Add("101");
		gallery = Scenes.Gallery();
		// One frame runs every Start in the scene before the first tap.
		Engine.Frame(0.01f);
	}

	GameObject Item(int index) => gallery.itemContent.transform.GetChild(index).gameObject;

	/// <summary>Opens a tab and runs a frame, so the old items are gone and the new ones started.</summary>
	int[] Tab(int tab)
	{
		Scenes.Tap("tab" + tab);
		// The extra frame lets the old items' destruction and the new items' Start happen before
		// they are read.
		Engine.Frame(0.01f);
		return Enumerable.Range(0, gallery.itemContent.transform.childCount).Select(i => Item(i).GetComponent<photoMenuItem>().CGID).ToArray();
	}

	[Fact]
	public void OpensOnTheFemaleStoryTab()
	{
		Assert.False(gallery.isMale);
		Assert.True(gallery.sheetMaskText2[0].activeSelf);
		Assert.True(gallery.NPcButtonContent.activeSelf);
		Assert.False(gallery.itemContent.activeSelf);
		Assert.False(gallery.buttonSave.activeSelf);
		Assert.Contains("[host] HideBannerAD", output.ToString());
	}

	[Fact]
	public void ChoosingASexShowsItsRows()
	{
		Scenes.Tap("sexBack");
		Assert.True(gallery.BeganBg.activeSelf);
		Scenes.Tap("sex0");
		Assert.Same(gallery.buttons[0].transform, gallery.buttonParent.transform.GetChild(0));
		// After choosing male, the pictures tab lists 4, 5 and 6, where the female default lists
		// 1, 2 and 3.
		Assert.Equal(new[] { 4, 5, 6 }, Tab(1));
	}

	[Fact]
	public void TabsBuildTheItemsOfTheirTable()
	{
		Assert.Equal(new[] { 1, 2, 3 }, Tab(1));
		Assert.Equal("cgicon_1", Item(0).GetComponent<Image>().sprite.name);
		// Item 1 (CG 2) has no sprite, while the unlocked CG 1 has its icon.
		Assert.Null(Item(1).GetComponent<Image>().sprite);
		Assert.Equal(480, gallery.itemContent.GetComponent<RectTransform>().sizeDelta.y);
		Assert.Equal(new[] { 11, 12 }, Tab(2));
		Assert.Equal("离别", Item(1).GetComponent<photoMenuItem>().NameText.text);
	}

	[Fact]
	public void UnlockedItemOpensTheBigPictureAndLockedOneTheHint()
	{
		// With the list scrolled to y 300, the big picture opens at y 300 and has moved to 0 after
		// 0.6 s.
		gallery.itemContent.transform.localPosition = new Vector3(0, 300, 0);
		Tab(1);
		Scenes.Tap("itemContent/0");
		Assert.Equal("cg_1", gallery.CGBG.GetComponent<Image>().sprite.name);
		Assert.Equal(300, gallery.CGBG.transform.localPosition.y);
		Run(0.6f);
		Assert.Equal(Vector3.zero, gallery.CGBG.transform.localPosition);
		Scenes.Tap("CGBG");
		Run(0.5f);
		Assert.False(gallery.CGpanel.activeSelf);
		Scenes.Tap("itemContent/1");
		Assert.Equal("完成第二章解锁", gallery.popText.GetComponent<Text>().text);
		Scenes.Tap("popBg");
		Run(0.4f);
		Assert.False(gallery.popAlert.activeSelf);
	}

	[Fact]
	public void NpcListShowsOnlyThatNpcsEventsAndReplaysUnlockedOnes()
	{
		Scenes.Tap("openNPC6");
		Assert.True(gallery.npc6.activeSelf);
		Assert.Equal(2, gallery.NPCContent.transform.childCount);
		Scenes.Tap("NPCContent/1");
		// Only item 0 is unlocked, so only that tap leaves a single preEvent clone.
		Scenes.Tap("NPCContent/0");
		Assert.Equal("放学后的天台", Assert.Single(Engine.objects, o => o.name == "preEvent(Clone)").GetComponent<Text>().text);
		Scenes.Tap("openNPC7");
		Engine.Frame(0.01f);
		Assert.False(gallery.npc6.activeSelf);
		Assert.Equal(1, gallery.NPCContent.transform.childCount);
		Scenes.Tap("closeNPC");
		Run(0.4f);
		Assert.False(gallery.NPCPanel.activeSelf);
	}

	[Fact]
	public void OpenedPictureIsSavedAndSharedThroughTheHost()
	{
		Tab(2);
		Scenes.Tap("itemContent/0");
		gallery.functionSavePicture();
		Scenes.Tap("share");
		Assert.Contains("[host] IsavePicture 11", output.ToString());
		Assert.Contains("[host] Share", output.ToString());
	}

	[Fact]
	public void BackLeavesForTheStartScene()
	{
		// loadedScene is cleared before each tap, so each assertion sees only that tap's load.
		SceneManager.loadedScene = null;
		Scenes.Tap("tab3");
		Assert.Equal("startScene", SceneManager.loadedScene);
		SceneManager.loadedScene = null;
		Scenes.Tap("sexBack");
		Scenes.Tap("sex2");
		Assert.Equal("startScene", SceneManager.loadedScene);
	}
}
