/*
 * Tests the main menu, the character shop and the level choice by building each component on a
 * fresh scene from SceneTest and running one engine frame before asserting. Results are read back
 * from the MoPubAds loaded and shown lists, from PlayerPrefs and from the Application fields.
 * Static state, such as those lists and PlayerSelection.SelectCount, lasts for the whole test, so
 * a second Menu() call in a test sees what the first one left.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// Each call adds a new wired MainMenu, so calling it twice in one test acts like coming back
	/// to the menu.
	/// </summary>
	static MainMenu Menu ()
	{
		MainMenu menu = Wire (Make ("Menu").AddComponent<MainMenu> ());
		Engine.Frame ();
		return menu;
	}

	[Fact]
	public void MenuStartLoadsTheAdsShowsTheBannerAndGrantsStartingCoinsOnce ()
	{
		Menu ();
		// Assert.Equal on sequences also checks order: the banner first, then the three
		// interstitials.
		Assert.Equal (new[] { MoPubAds._bannerAdUnitId, MoPubAds._interstitialOnGpEndId, MoPubAds._interstitialOnExit, MoPubAds._interstitialOnSelectionId }, MoPubAds.loaded);
		Assert.Equal (new[] { MoPubAds._bannerAdUnitId }, MoPubAds.shown);
		// With no saved cash, the menu grants 200; the second menu below keeps the 50 set in
		// between.
		Assert.Equal (200, PlayerPrefs.GetInt ("CashPref"));
		PlayerPrefs.SetInt ("CashPref", 50);
		Menu ();
		Assert.Equal (50, PlayerPrefs.GetInt ("CashPref"));
	}

	[Fact]
	public void GameEndAdShowsOnlyWhenTheMenuIsReachedAgainAfterPlay ()
	{
		// The play button alone shows no game-end ad; the ad only appears on the menu that is
		// built after it.
		Menu ().btn_play ();
		Assert.DoesNotContain (MoPubAds._interstitialOnGpEndId, MoPubAds.shown);
		Menu ();
		Assert.Contains (MoPubAds._interstitialOnGpEndId, MoPubAds.shown);
	}

	[Fact]
	public void MenuButtonsOpenTheirScenesAndLinks ()
	{
		MainMenu menu = Menu ();
		menu.btn_play ();
		Assert.Equal (1, Application.loadedLevel);
		menu.begin ();
		Assert.Equal ("levelSelection", Application.loadedLevelName);
		menu.more_apps ();
		Assert.StartsWith ("https://play.google.com/store/apps/developer", Application.openedURL);
		menu.feedback ();
		Assert.StartsWith ("mailto:", Application.openedURL);
	}

	[Fact]
	public void EscapeOpensTheExitDialogueOnceNoRestoresTheMenuYesQuits ()
	{
		MainMenu menu = Menu ();
		// Escape is pressed on two frames, yet Assert.Single below expects exactly one exit ad.
		Input.PressKey (KeyCode.Escape);
		Engine.Frame ();
		Input.PressKey (KeyCode.Escape);
		Engine.Frame ();
		Assert.True (menu.exitDialogue.activeSelf);
		Assert.False (menu.play.activeSelf || menu.exitBtn.activeSelf || menu.moreapps.activeSelf);
		Assert.Single (MoPubAds.shown, MoPubAds._interstitialOnExit);
		menu.btn_no ();
		Assert.False (menu.exitDialogue.activeSelf);
		Assert.True (menu.play.activeSelf && menu.exitBtn.activeSelf && menu.removeAdsBtn.activeSelf);
		menu.btn_yes ();
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void RemovingAdsTakesDiamondsAndStopsTheAds ()
	{
		MainMenu menu = Menu ();
		menu.removeAds ();
		Assert.True (menu.removeAdsDialogue.activeSelf);
		Assert.False (menu.play.activeSelf);
		menu.RemoveAdNo ();
		Assert.False (menu.removeAdsDialogue.activeSelf);
		// 150 diamonds less the 100 that removing ads costs leaves the expected 50.
		PlayerPrefs.SetInt ("Diamonds", 150);
		menu.removeAds ();
		menu.RemoveAdYes ();
		Assert.Equal (50, PlayerPrefs.GetInt ("Diamonds"));
		Assert.False (menu.removeAdsDialogue.activeSelf);
		Assert.True (menu.play.activeSelf);
		// Once ads are removed, leaving does not show the exit interstitial.
		menu.Exit ();
		Assert.DoesNotContain (MoPubAds._interstitialOnExit, MoPubAds.shown);
	}

	static PlayerSelection Shop ()
	{
		PlayerSelection shop = Wire (Make ("Shop").AddComponent<PlayerSelection> ());
		// Three cars give selection indexes 0 to 2.
		shop.Players = new[] { Make ("Car0"), Make ("Car1"), Make ("Car2") };
		shop.buyText = Make ("Price").AddComponent<Text> ();
		shop.coins = Make ("Coins").AddComponent<Text> ();
		Engine.Frame ();
		return shop;
	}

	[Fact]
	public void ShopBrowsesWithinTheCharactersAndBuysOne ()
	{
		PlayerPrefs.SetInt ("CashPref", 300);
		PlayerSelection shop = Shop ();
		// At index 0, "left" stays at 0; three "right" presses from there stop at 2.
		shop.SelectionBtn ("left");
		Engine.Frame ();
		Assert.Equal (0, PlayerSelection.SelectCount);
		Assert.False (shop.leftBtn.activeSelf);
		Assert.True (shop.rightBtn.activeSelf);
		for (int i = 0; i < 3; i++)
			shop.SelectionBtn ("right");
		Engine.Frame ();
		Assert.Equal (2, PlayerSelection.SelectCount);
		Assert.False (shop.rightBtn.activeSelf);
		Assert.True (shop.Players[2].activeSelf && !shop.Players[0].activeSelf);
		shop.SelectionBtn ("left");
		Engine.Frame ();
		// At index 1 with 300 coins, buying leaves 100 and sets Player2Buy, since the key number
		// is index plus one.
		shop.BuyButton ();
		Engine.Frame ();
		Assert.Equal ("100", shop.coins.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("Player2Buy"));
		Assert.Equal ("Bought", shop.buyText.text);
		shop.DeactivateObject (shop.BuyBtn);
		Assert.False (shop.BuyBtn.activeSelf);
		shop.ActivateObject (shop.BuyBtn);
		Assert.True (shop.BuyBtn.activeSelf);
		shop.ChangeScene (3);
		Assert.Equal (3, Application.loadedLevel);
	}

	/// <summary>
	/// Each row gives the character index, coins, owned flag, expected price text, and whether Buy
	/// and Select are shown; for example, 199 coins for character 1 hides Buy.
	/// </summary>
	[Theory]
	[InlineData (0, 0, 0, "Free", false, true)]
	[InlineData (1, 200, 0, "200 ", true, false)]
	[InlineData (1, 199, 0, "200", false, false)]
	[InlineData (1, 0, 1, "Bought", false, true)]
	[InlineData (2, 500, 0, "500", true, false)]
	[InlineData (2, 499, 0, "500", false, false)]
	[InlineData (2, 0, 1, "Bought", false, true)]
	public void ShopShowsThePriceAndBuyOrSelect (int character, int coins, int bought, string price, bool buy, bool select)
	{
		PlayerPrefs.SetInt ("CashPref", coins);
		PlayerPrefs.SetInt ("Player" + (character + 1) + "Buy", bought);
		PlayerSelection shop = Shop ();
		// SelectCount is set after the shop's first frame, so the next frame updates the display
		// for this character.
		PlayerSelection.SelectCount = character;
		Engine.Frame ();
		Assert.Equal (price, shop.buyText.text);
		Assert.Equal (buy, shop.BuyBtn.activeSelf);
		Assert.Equal (select, shop.SelectBtn.activeSelf);
	}

	[Fact]
	public void LevelChoiceStoresTheLevelAndOpensTheNextScene ()
	{
		// With scene 2 loaded, choosing a level loads scene 3.
		Application.loadedLevel = 2;
		Make ("Levels").AddComponent<LevelSelection> ().SelectLevel (7);
		Assert.Equal (7, LevelSelection.LevelSelect);
		Assert.Equal (3, Application.loadedLevel);
	}
}
