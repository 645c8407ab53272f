/*
 * Plays the main menu scene through the host and checks its menus, switches, daily reward and shop
 * against the log, the scene's UI objects and the saved encrypted record. Most tests enter through
 * Menu, which collects the first day's reward so that the reward menu is out of the way. Tests of
 * the reward itself call Host.Start directly and seed the "data" record with Token entries first.
 * Restart saves the prefs and resets the statics, so a check made after it shows what lasts into
 * the next run.
 */
using System;
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : HostTest
{
	/// <summary>
	/// Builds a daily-reward entry in the record's own form: the day's year, month and day joined
	/// by underscores with no zero padding, then the reward number and a closing @, so reward 4
	/// ends in _4@.
	/// </summary>
	static string Token(DateTime day, int n)
	{
		return "DailyRewards:" + day.Year + "_" + day.Month + "_" + day.Day + "_" + n + "@";
	}

	[Fact]
	public void StartUpAsksForTheSplashOnceAndShowsTheSavedSettings()
	{
		// A saved MusicAlert of 1 must come back as the ON icons checked below.
		PlayerPrefs.SetInt("MusicAlert", 1);
		Host.Start("MainMenu");
		// Loading MainMenu a second time must not ask for the splash again, so the log holds the
		// word once.
		Run("wait 0.1", "scene MainMenu", "wait 0.1");

		Assert.Single(Regex.Matches(Output, "splashScreen"));
		Assert.Equal("imgON_alert", Get<Image>("imgAlerts").sprite.name);
		Assert.Equal("imgON_music", Get<Image>("imgMusic").sprite.name);
		Assert.Equal("imgON", Get<Image>("imgSFX").sprite.name);
		Assert.True(Get<AudioSource>("music").isPlaying);
	}

	[Fact]
	public void PlayAsksForRoomSelectAndTheMenuStopsListening()
	{
		// Settings is clicked after Play to show that the menu answers no more clicks once it has
		// asked for room_select.
		Menu("click btnPlay", "click btnSettings");

		Assert.Contains("Scene 'room_select'", Output);
		Assert.False(Shown("MenuSettings"));
	}

	[Fact]
	public void TutorialTurnsItsThreePagesThenCloses()
	{
		// Settings is clicked while the tutorial is open and must stay hidden.
		Menu("click btnTutorial", "click btnSettings");
		Assert.True(Shown("MenuTutorial"));
		Assert.False(Shown("MenuSettings"));

		Image[] pages = { Get<Image>("imgTut1"), Get<Image>("imgTut2"), Get<Image>("imgTut3") };
		for (int page = 0; page < 3; page++)
		{
			// On each page only that page's image is fully opaque, and the third Next closes the
			// tutorial.
			Assert.Equal(new[] { page == 0, page == 1, page == 2 }, Array.ConvertAll(pages, p => p.color.a == 1f));
			Run("call btnTutorialNextClick");
		}
		Assert.False(Get<Animator>("MenuTutorial").GetBool("bShowMenu"));
		Assert.Contains("Ad: Back", Output);

		// The half-second wait lets the tutorial slide off, after which Settings answers again.
		Run("wait 0.5", "click btnSettings");
		Assert.False(Shown("MenuTutorial"));
		Assert.True(Shown("MenuSettings"));
	}

	[Fact]
	public void SettingsOpenAndClose()
	{
		Menu("click btnSettings");
		Assert.True(Shown("MenuSettings"));
		Assert.True(Get<Animator>("MenuSettings").GetBool("bShowMenu"));

		// The wait lets the menu leave, since Shown is true only while anchoredPosition.x is 0.
		Run("call btnSettingsCloseClick", "wait 0.5");
		Assert.False(Shown("MenuSettings"));
		Assert.Contains("Ad: Back", Output);

		// The menu that went answers no more clicks.
		Run("scene MainMenu", "wait 0.1", "click btnSettings");
		Assert.True(Shown("MenuSettings"));
	}

	[Fact]
	public void SwitchesTurnTheirIconsAndTheSoundAndLastToTheNextStart()
	{
		// Sound and music are switched off and the alert switch is pressed once, all before
		// Restart.
		Menu("click btnSettings", "call btnSoundClick", "call btnMusicClick", "call btnAlertsClick");
		Assert.False(Get<AudioSystem>("AUDIO").FXEnabled);
		Assert.False(Get<AudioSource>("music").isPlaying);

		Restart("MainMenu");
		// Clicking Like shows whether the button sound plays, which must not happen while sound is
		// off.
		Run("click btnLike");
		Assert.Equal("imgOFF", Get<Image>("imgSFX").sprite.name);
		Assert.Equal("imgOFF_music", Get<Image>("imgMusic").sprite.name);
		Assert.Equal("imgON_alert", Get<Image>("imgAlerts").sprite.name);
		Assert.False(Get<AudioSource>("music").isPlaying);
		Assert.False(Get<AudioSource>("btnClick").isPlaying);

		// Turning music and sound back on must start both the music and the click sound.
		Run("call btnMusicClick", "call btnSoundClick", "click btnLike");
		Assert.True(Get<AudioSource>("music").isPlaying);
		Assert.True(Get<AudioSource>("btnClick").isPlaying);
	}

	[Fact]
	public void FacebookLogsInAsTheUserAndOut()
	{
		Menu("click btnSettings", "call btnFBClick");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(Environment.UserName, Get<FB_Utils>("FB").UserName);

		// Reloading the scene must show the login in the label and turn the button into LOG OUT.
		Run("scene MainMenu", "wait 0.1");
		Assert.Equal("LOGGED IN AS USER: " + Environment.UserName, Get<Text>("lblFB").text);
		Assert.Equal("LOG OUT", Get<Text>("btnFBtext").text);

		Run("call btnFBClick");
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void LikeAndMoreGamesOpenTheirPages()
	{
		Menu("click btnLike", "click btnMoreGames");

		Assert.Contains("OpenURL: https://www.facebook.com/pages/Example-Studio/000000000000000", Output);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Example+Studio", Output);
	}

	[Fact]
	public void ShopAnswersUnpaid()
	{
		Menu();
		// The record is read before the shop calls, so the equality below shows that no unpaid
		// purchase wrote to it.
		string record = Record;
		Run("call btnShopClick", "call btnRestoreClick", "call btnBuyRemoveAdsClick", "call btnBuyUnlockAllItemsClick", "call btnShopCloseClick", "wait 0.5");

		// Restore, Remove Ads and Unlock All each log one unpaid line.
		Assert.Equal(3, Regex.Matches(Output, "not paid, no purchase made").Count);
		Assert.Equal(record, Record);
		Assert.False(MenuItems.bAllItemsUnlocked);
		Assert.False(Shown("MenuShop"));
	}

	[Fact]
	public void DailyRewardOpensOnTheFirstStartOnlyAndCollectClosesIt()
	{
		Host.Start("MainMenu");
		Run("wait 0.1");
		Assert.Equal(1, DailyRewards.nagrada);
		Assert.True(Shown("MenuDailyRewards"));
		// A first start leaves only today's entry with reward 1 in the record.
		Assert.Equal(Token(DateTime.Today, 1), Record);

		Run("call btnCollectClick", "wait 0.5");
		Assert.False(Shown("MenuDailyRewards"));

		// A second start on the same day keeps reward 1 and does not open the menu.
		Restart("MainMenu");
		Run("wait 0.1");
		Assert.Equal(1, DailyRewards.nagrada);
		Assert.False(Shown("MenuDailyRewards"));
	}

	[Fact]
	public void DailyRewardADayLaterIsTheNextAndUnlocksItsItem()
	{
		PlayerPrefs.SetString("data", Crypto.EncryptStringAES("AllItems" + Token(DateTime.Today.AddDays(-1), 3), Globals.UnlockKey));
		new MenuItems();
		Host.Start("MainMenu");
		Run("wait 0.1");

		// Yesterday's reward 3 becomes 4, the entry is rewritten for today after the kept AllItems
		// part, and reward 4 unlocks M01_04 while M01_05 stays locked.
		Assert.Equal(4, DailyRewards.nagrada);
		Assert.True(Shown("MenuDailyRewards"));
		Assert.Equal("AllItems" + Token(DateTime.Today, 4), Record);
		Assert.False(MenuItems.mitd["M01_04"].Locked);
		Assert.True(MenuItems.mitd["M01_05"].Locked);
	}

	[Fact]
	public void DailyRewardStopsAfterTheSixth()
	{
		string record = Token(DateTime.Today.AddDays(-1), 6);
		PlayerPrefs.SetString("data", Crypto.EncryptStringAES(record, Globals.UnlockKey));
		Host.Start("MainMenu");
		Run("wait 0.1");

		// After the sixth reward the count stays 6, the menu stays closed and the record is left
		// as it was.
		Assert.Equal(6, DailyRewards.nagrada);
		Assert.False(Shown("MenuDailyRewards"));
		Assert.Equal(record, Record);
	}

	[Fact]
	public void BackKeyClosesTheOpenMenusInOrderThenShowsTheExitAd()
	{
		Menu("call btnShopClick", "call btnSettingsClick", "call btnTutorialClick", "call showDailyRewards");
		// Each Escape closes the next menu in this list, and the exit ad must wait until all four
		// are closed.
		foreach (string menu in new[] { "MenuShop", "MenuSettings", "MenuTutorial", "MenuDailyRewards" })
		{
			Run("key Escape");
			Assert.False(Get<Animator>(menu).GetBool("bShowMenu"));
			Run("wait 0.5");
			Assert.False(Shown(menu));
		}
		Assert.DoesNotContain("Ad: Exit", Output);

		Run("key Escape");
		Assert.Contains("Ad: Exit", Output);
	}

	[Fact]
	public void DebugPanelResetsThePrefsAndWritesTheRecords()
	{
		Menu("call ResetPlayerPrefs");
		Assert.False(PlayerPrefs.HasKey("MusicAlert"));
		Assert.False(PlayerPrefs.HasKey("data"));

		Run("call UnlockAll");
		Assert.Equal("AllItems", Record);

		// The finished-rewards record must give reward 7 and no menu at the next start.
		Run("call DailyRewardAllFinished");
		Restart("MainMenu");
		Run("wait 0.1");
		Assert.Equal(7, DailyRewards.nagrada);
		Assert.False(Shown("MenuDailyRewards"));
	}
}
