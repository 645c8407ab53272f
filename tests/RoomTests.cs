/*
 * Plays the interior scene through the host and checks the item catalogue, placing, dragging,
 * saving and sharing against the scene's objects, the data folder and the log. A group's buttons
 * are built in scrollContent. A clicked button places an item named by a running number, a star
 * and the key, such as 0*M03_01, which Find, Get and Touches look up by name. Touches compares
 * collider bounds to tell where an item came to rest. Saved room data goes to rd0.dat, with a
 * picture under CAPTURE, and Restart checks that both come back in a new run.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomTests : HostTest
{
	static Transform Find(string name)
	{
		return GameObject.Find(name).transform;
	}

	/// <summary>
	/// Compares the two colliders' bounding boxes, not their exact shapes.
	/// </summary>
	static bool Touches(string item, string collider)
	{
		return Get<Collider2D>(item).bounds.Intersects(Get<Collider2D>(collider).bounds);
	}

	[Fact]
	public void GroupShowsItsButtonsWithTheAdSecondAndAnotherGroupReusesThem()
	{
		Room("call btnGroupSelected M03");
		Transform list = Find("scrollContent");
		// The native ad's button sits second, after the group's first item.
		List<string> expected = new List<string> { "M03_01", "nativePref(Clone)" };
		for (int i = 2; i <= 30; i++)
			expected.Add("M03_" + i.ToString("00"));
		List<string> names = new List<string>();
		for (int i = 0; i < list.childCount; i++)
			names.Add(list.GetChild(i).name);
		Assert.Equal(expected, names);
		Assert.Equal(1f, Get<Image>("M03_04").color.a);
		// A faded button is a locked item, and clicking it below places nothing.
		Assert.True(Get<Image>("M03_05").color.a < 1f);

		Run("click M03_05", "wait 0.1");
		Assert.Null(GameObject.Find("0*M03_05"));

		Run("call btnMainMenu");
		Assert.True(Shown("MeniGrupe"));
		// Leaving the group moves all 30 buttons from the list into HiddenBtns.
		Assert.Equal(0, list.childCount);
		Assert.Equal(30, Find("HiddenBtns").childCount);

		Run("call btnGroupSelected M01");
		// M01 takes 9 children: 8 item buttons reused from the 30 hidden ones, which leaves 22,
		// plus the native ad.
		Assert.Equal(9, list.childCount);
		Assert.Equal(22, Find("HiddenBtns").childCount);
		Assert.Equal("btnM01_01", Get<Image>("M01_01").sprite.name);
		Assert.True(Get<Image>("M01_06").color.a < 1f);

		MenuItems.bAllItemsUnlocked = true;
		// RefreshLocked must clear the fade once the group is opened again.
		MenuItems.RefreshLocked();
		Run("call btnMainMenu", "call btnGroupSelected M01");
		Assert.Equal(1f, Get<Image>("M01_06").color.a);
	}

	[Fact]
	public void ScrollMovesOverTheNextFramesAndStaysWithinItsEnds()
	{
		Room("call btnGroupSelected M03", "call btnScrollRight");
		ScrollRect scroll = Get<ScrollRect>("ScrollMeni");
		float first = scroll.horizontalNormalizedPosition;
		Run("wait 1");
		// The first step has begun but is still at least 0.1 short of where it stands a second
		// later, so the scroll runs over frames.
		Assert.InRange(first, 0.001f, scroll.horizontalNormalizedPosition - 0.1f);

		// With the first step, six steps to the right reach the end and stay at 1, and five to the
		// left come back to 0.
		for (int i = 0; i < 5; i++)
			Run("call btnScrollRight", "wait 1");
		Assert.Equal(1f, scroll.horizontalNormalizedPosition);
		for (int i = 0; i < 5; i++)
			Run("call btnScrollLeft", "wait 1");
		Assert.Equal(0f, scroll.horizontalNormalizedPosition);
	}

	[Fact]
	public void PlacedItemStandsOnTheFloorWhereItsButtonIsAndTheNewestInFront()
	{
		// Each wait lets the newly placed item settle before the next click.
		Room("call btnGroupSelected M03", "click M03_01", "wait 1", "click M03_02", "wait 1");
		Transform first = Find("0*M03_01");

		Assert.Equal(Find("M03_01").position.x, first.position.x);
		Assert.True(Touches("0*M03_01", "floorCollider"));
		// The newer item has the smaller z, which puts it in front.
		Assert.True(Find("1*M03_02").position.z < first.position.z);
	}

	// Every Wall and Ceiling item is locked, so the test unlocks the catalogue itself.
	[Theory]
	[InlineData("M03_01", 640, 432, "floorCollider", "bottomCollider")]
	[InlineData("M03_06", 640, 144, "wallCollider", "floorCollider")]
	[InlineData("M03_06", 136, 432, "wallCollider", "leftWallCollider")]
	[InlineData("M03_29", 640, 252, "wallCollider", "middleCollider")]
	[InlineData("M03_11", 640, 360, "ceilingCollider", "menuCollider")]
	[InlineData("M03_12", 640, 36, "floorCollider", "bottomCollider")]
	[InlineData("M03_30", 640, 612, "ceilingCollider", "floorCollider")]
	public void DroppedItemSettlesByItsRoomPosition(string key, int x, int y, string on, string clearOf)
	{
		Room();
		MenuItems.bAllItemsUnlocked = true;
		MenuItems.RefreshLocked();
		// The drag's two numbers are the drop point, and the two-second wait lets the item settle
		// there.
		Run("call btnGroupSelected M03", "click " + key, "wait 1", "drag 0*" + key + " " + x + " " + y, "wait 2");

		// The item must meet the collider named in on and stay clear of the one in clearOf, so
		// M03_06 dropped at y 144 must meet wallCollider and not floorCollider.
		Assert.True(Touches("0*" + key, on));
		Assert.False(Touches("0*" + key, clearOf));
	}

	[Fact]
	public void FiftyFirstItemIsRefusedWithTheAlert()
	{
		Room("call btnGroupSelected M03");
		for (int i = 0; i < 50; i++)
			Run("click M03_01");
		Assert.False(Shown("Alert"));

		// The 51st click is refused: the items are numbered 0 to 49 and no 50* appears.
		Run("click M03_01");
		Assert.True(Shown("Alert"));
		Assert.NotNull(GameObject.Find("49*M03_01"));
		Assert.Null(GameObject.Find("50*M03_01"));

		Run("call btnAlertOKClick");
		Assert.False(Shown("Alert"));
		// A further refused click brings the alert back, and Escape must close it without leaving
		// the room through the loading scene.
		Run("click M03_01", "key Escape", "wait 0.5");
		Assert.False(Shown("Alert"));
		Assert.DoesNotContain("Loading scene loading", Output);
	}

	[Fact]
	public void TilesChangeTheWallAndTheFloor()
	{
		// M07 buttons change the wall and M08 buttons change the floor, and each edited sprite
		// takes the clicked key as its name.
		Room("call btnGroupSelected M07", "click M07_02", "call btnMainMenu", "call btnGroupSelected M08", "click M08_03");

		Assert.Equal("M07_02", Get<SpriteRenderer>("wallEdit").sprite.name);
		Assert.Equal("M08_03", Get<SpriteRenderer>("floorEdit").sprite.name);
	}

	[Fact]
	public void DraggedItemSettlesInFrontAndTheBinDeletesIt()
	{
		Room("call btnGroupSelected M03", "click M03_01", "wait 1", "click M03_02", "wait 1", "drag 0*M03_01 900 500", "wait 1");
		Transform first = Find("0*M03_01");
		Assert.Equal(3.611, first.position.x, 3);
		Assert.True(Touches("0*M03_01", "floorCollider"));
		Assert.True(first.position.z < Find("1*M03_02").position.z);
		// A dragged item comes to rest in front of the newer one and ends on layer 8.
		Assert.Equal(8, first.gameObject.layer);

		GameObject second = GameObject.Find("1*M03_02");
		// The drop point 65, 360 lies on the bin, which deletes the item and starts its animation
		// and sound.
		Run("drag 1*M03_02 65 360");
		// == here is the Object operator, which is true for a destroyed object as well as for
		// null.
		Assert.True(second == null);
		Assert.True(Get<Animator>("collDELETE").GetBool("tDelete"));
		Assert.True(Get<AudioSource>("delete").isPlaying);

		// An item grabbed while it still settles goes, and the others settle.
		Run("click M03_03", "click M03_04", "drag 3*M03_04 65 360", "wait 1");
		// Numbers are not reused after a deletion, so the third placed item is 2* even though 1*
		// is gone.
		Assert.True(Touches("2*M03_03", "floorCollider"));
		Assert.DoesNotContain("MissingReferenceException", Output);
	}

	[Fact]
	public void RoomIsSavedOnBackAndLoadedAtTheNextStart()
	{
		Room("call btnGroupSelected M03", "click M03_01", "wait 1", "call btnMainMenu", "call btnGroupSelected M07", "click M07_02",
			"call btnMainMenu", "call btnGroupSelected M08", "click M08_03");
		// The position is read before leaving, and the next run must put the item back exactly
		// there.
		Vector3 stood = Find("0*M03_01").position;
		Run("call btnBackClick", "wait 0.5");

		Restart("interior");
		Assert.Equal(stood, Find("0*M03_01").position);
		Assert.Equal("M07_02", Get<SpriteRenderer>("wallEdit").sprite.name);
		Assert.Equal("M08_03", Get<SpriteRenderer>("floorEdit").sprite.name);
	}

	[Fact]
	public void RoomIsSavedOnPause()
	{
		Room("call btnGroupSelected M03", "click M03_01", "wait 1", "pause");
		Assert.True(File.Exists(dataPath + "/CAPTURE/rd0.png"));

		Restart("interior");
		Assert.NotNull(GameObject.Find("0*M03_01"));
	}

	[Fact]
	public void RoomFileHoldingAnotherTypeIsRefused()
	{
		// The file holds a list of strings instead of the room's own type, and loading must log
		// the refusal.
		using (FileStream file = File.Create(dataPath + "/rd0.dat"))
			new BinaryFormatter().Serialize(file, new List<string> { "M03_01" });
		Room("wait 0.1");

		Assert.Contains("Unexpected type in room data", Output);
	}

	[Fact]
	public void BackKeyGoesToRoomSelectThroughTheLoadingAd()
	{
		// Escape saves the room and its picture first, and opens the loading scene whose ad runs
		// only after a further second.
		Room("key Escape", "wait 0.5");
		Assert.True(File.Exists(dataPath + "/rd0.dat"));
		Assert.True(File.Exists(dataPath + "/CAPTURE/rd0.png"));
		Assert.NotNull(GameObject.Find("AdInLoading"));
		Assert.DoesNotContain("Ad in loading", Output);

		Run("wait 1");
		Assert.Contains("Ad in loading: Back", Output);
		Assert.Contains("Scene 'room_select'", Output);
	}

	[Fact]
	public void PhotoOpensTheShareMenuAndTheBackKeyClosesIt()
	{
		Room("call btnShareRoomClick");
		// 0x89 is the first byte of the PNG signature.
		Assert.Equal(0x89, File.ReadAllBytes(dataPath + "/CAPTURE/room.png")[0]);
		Assert.True(Shown("MenuShare"));
		Assert.Equal(576f, Get<Image>("capturedImage").sprite.rect.height);

		Run("key Escape", "wait 0.5");
		Assert.False(Shown("MenuShare"));
		Assert.DoesNotContain("Loading scene loading", Output);
	}

	[Fact]
	public void PictureMovesToTheGalleryOrTellsItCouldNot()
	{
		// With no photo taken yet, saving reports the problem; after a photo, room.png moves into
		// Gallery.
		Room("call btnSaveCick");
		Assert.Equal("PROBLEM WITH SAVING PICTURE.", Get<Text>("txtInfo").text);

		Run("key Escape", "call btnShareRoomClick", "call btnSaveCick");
		Assert.Equal("PICTURE SAVED SUCCESSFULLY!", Get<Text>("txtInfo").text);
		Assert.Single(Directory.GetFiles(dataPath + "/Gallery", "room_*.png"));
		Assert.False(File.Exists(dataPath + "/CAPTURE/room.png"));
		Assert.False(Shown("MenuShare"));
		Assert.DoesNotContain("Loading scene loading", Output);
	}

	[Fact]
	public void SendHandsThePictureToTheShareSheet()
	{
		Room("call btnShareRoomClick", "call btnSendCick");

		Assert.Contains("Share: " + dataPath + "/CAPTURE/room.png", Output);
		Assert.False(Shown("MenuShare"));
	}

	[Fact]
	public void FacebookShareLogsInFirstThenPostsThePhoto()
	{
		// The first press only logs in, and the second one posts and shows the info menu.
		Room("call btnShareRoomClick", "call btnFBShareCick");
		Assert.True(FB.IsLoggedIn);
		Assert.False(Shown("MenuInfo"));

		Run("call btnFBShareCick");
		Assert.True(Shown("MenuInfo"));
		Assert.Equal("PICTURE SHARED SUCCESSFULLY!", Get<Text>("txtInfo").text);
		Assert.False(Shown("MenuShare"));

		Run("call btnInfoOKClick");
		Assert.False(Shown("MenuInfo"));
	}

	[Fact]
	public void RoomShopAnswersUnpaidAndCloses()
	{
		Room("call btnRestoreClick", "call btnBuyRemoveAdsClick", "call btnBuyUnlockAllItemsClick");
		Assert.Equal(3, Regex.Matches(Output, "not paid, no purchase made").Count);
		// No unpaid button may write the record.
		Assert.False(PlayerPrefs.HasKey("data"));

		// The menu is put on screen by hand so that the close call has something to close.
		Get<RectTransform>("MenuShop").anchoredPosition = Vector2.zero;
		Run("call btnCloseShop");
		Assert.False(Shown("MenuShop"));
	}

	[Fact]
	public void NativeAdShowsLogsItsImpressionAndReloadsOnClick()
	{
		Room("call btnGroupSelected M03", "wait 0.1");
		Assert.StartsWith("Test ad", Get<Text>("title").text);
		Assert.Equal("Install", Get<Text>("callToAction").text);
		Assert.NotNull(Get<Image>("coverImage").sprite);
		Assert.Single(Regex.Matches(Output, "logged impression"));

		Run("click coverImage");
		// A click removes the ad's content and collapses its button to zero width until the reload
		// 0.3 seconds later.
		Assert.Null(GameObject.Find("coverImage"));
		Assert.Equal(0f, Get<LayoutElement>("nativePref(Clone)").preferredWidth);
		Run("wait 0.3");
		Assert.NotNull(GameObject.Find("coverImage"));

		// Each impression reloads the ad a minute later.
		Run("wait 125");
		Assert.Equal(4, Regex.Matches(Output, "logged impression").Count);
	}

	[Fact]
	public void NativeAdIsGoneOnceAdsAreRemoved()
	{
		PlayerPrefs.SetString("data", Crypto.EncryptStringAES("RemoveAds", Globals.UnlockKey));
		Room("call btnGroupSelected M03");

		// With ads removed the list holds only the 30 items, and no native ad loads.
		Assert.Equal(30, Find("scrollContent").childCount);
		Assert.DoesNotContain("NativeAd loaded", Output);
	}
}
