using System.Collections.Generic;
using AssemblyCSharp;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void J4_NewGamePutsOutTheTorchAndStartsEscapeOne()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1", "click OnClickStartNewGame", "wait 2");
			Assert.False(s.Menu.torchAudio.isPlaying);
			Assert.Equal(0f, s.Menu.wind.affectedLF[0].originalIntensity);
			Assert.DoesNotContain("OnClickStartNewGame", s.Screen());
			s.Run("wait 7");
			Assert.Equal(2, EngineHost.loadedLevel);
			Assert.Contains("nightLabel: ESCAPE 1", s.Screen());
		}
	}

	[Fact]
	public void J4_TheIntroStoryIsWrittenAtATapAndGoesOnAtTheNext()
	{
		using (Session s = new Session())
		{
			s.Prefs.DeathCount = 1;
			s.Run("wait 1");
			s.Menu.introText[2].GetComponent<TypeWriter>().SetInstaText();
			s.Run("toggle introToggle", "click OnClickStartNewGame", "wait 6");
			Assert.Equal(1, EngineHost.loadedLevel);
			string typing = s.Screen();
			Assert.Contains("introText1: Five of us went down the mine that night.", typing);
			Assert.Contains("introText2: Then", typing);
			Assert.DoesNotContain("introText2: Then the tunnel fell in behind us.", typing);
			s.Run("wait 3");
			Assert.Contains("introText3: The others were gone.", s.Screen());
			s.Run("tap", "wait 0.1");
			Assert.Contains("introText7: And something in the dark, watching.", s.Screen());
			s.Run("wait 10");
			string monster = s.Screen();
			Assert.Contains("introImage", monster);
			Assert.Contains("bubbleText: I'M COMING FOR YOU.", monster);
			Assert.Contains("tapText: TAP TO CONTINUE", monster);
			s.Run("tap", "wait 1");
			Assert.Equal(2, EngineHost.loadedLevel);
		}
	}

	[Fact]
	public void J5_ContinueOpensTheStoreUnlessBought()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1", "click OnClickContinueGame", "wait 1");
			Assert.Contains("descriptionText", s.Screen());
			s.Prefs.IsIAPPurchased = true;
			s.Prefs.SavedProgress = 2;
			s.Run("click OnClickBackIAP", "wait 1", "click OnClickContinueGame", "wait 9");
			Assert.Equal(2, EngineHost.loadedLevel);
			Assert.Contains("nightLabel: ESCAPE 3", s.Screen());
		}
	}

	[Fact]
	public void J6_TheStoreScreenLinksToTheStoresAndGoesBack()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1", "click OnClickContinueGame", "wait 1");
			Assert.Equal("$0.99", s.Menu.iapPriceText.text);
			string store = s.Screen();
			Assert.Contains("descriptionText: Only in iOS and Android version", store);
			Assert.Contains("Text: App Store", store);
			s.Run("click ButtonBuy", "click ButtonRestore", "click OnClickBackIAP", "wait 1");
			Assert.Contains("Application.OpenURL https://itunes.apple.com/us/app/five-nights-story/", s.Log);
			Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=cz.zalsalio.fivenights", s.Log);
			Assert.Contains("OnClickStartNewGame: NEW GAME", s.Screen());
		}
	}

	[Fact]
	public void J7_AMarketPurchaseUnlocksTheContinueAndIsSaved()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			StoreEvents.OnMarketPurchase((PurchasableVirtualItem)MyStoreAssets.CONTINUE, "", new Dictionary<string, string>());
			s.Run("wait 1");
			Assert.Contains("continueNightText: (ESCAPE 1)", s.Screen());
			Assert.Equal("PURCHASED", s.Menu.iapGUI.transform.FindChild("ButtonBuy").GetComponentsInChildren<Text>(true)[0].text);
			s.Restart();
			Assert.True(s.Prefs.IsIAPPurchased);
		}
	}

	[Fact]
	public void J8_QuitAsksFirstAndAcceptQuits()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1", "key Escape", "wait 1");
			Assert.Contains("quitQuestion", s.Screen());
			s.Run("key Escape", "wait 1");
			Assert.DoesNotContain("quitQuestion", s.Screen());
			s.Run("click OnClickQuit", "wait 1", "click OnClickButtonCancelQuit", "wait 1");
			Assert.Contains("OnClickStartNewGame", s.Screen());
			s.Run("click OnClickQuit", "wait 1", "click OnClickButtonAcceptQuit");
			Assert.True(s.Player.Quit);
			Assert.Contains("Application.Quit", s.Log);
		}
	}

	[Fact]
	public void J9_HelpScreenAndBack()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1", "click OnClickHelp", "wait 1");
			Assert.Contains("helpText", s.Screen());
			Assert.DoesNotContain("OnClickStartNewGame", s.Screen());
			s.Run("click OnClickBackHelp", "wait 1");
			Assert.DoesNotContain("helpText", s.Screen());
			s.Run("click OnClickDifficultyEasy", "wait 1");
			Assert.Contains("OnClickBackDifficulty: BACK", s.Screen());
		}
	}

	[Fact]
	public void J10_TheInfoToggleSetsScareInfoAndTheIntroToggleShowsAfterAGame()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			Assert.DoesNotContain("introToggle", s.Screen());
			s.Run("toggle infoToggle");
			Assert.False(s.Prefs.scareInfo);
			s.Prefs.WinCount = 1;
			s.Run("click OnClickStartNewGame", "wait 9", "click OnClickButtonPause", "click OnClickButtonQuit", "wait 1");
			Assert.Contains("introToggle: INTRO", s.Screen());
			Assert.False(s.Menu.introToggle.isOn);
		}
	}

	[Fact]
	public void J11_GameCenterAndLeaderboardSignIn()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			s.Prefs.isAutenthicated = false;
			s.Run("click OnClickGameCenter");
			Assert.True(s.Prefs.isAutenthicated);
			s.Prefs.isAutenthicated = false;
			s.Run("click OnClickLeaderboard");
			Assert.True(s.Prefs.isAutenthicated);
		}
	}

	[Fact]
	public void J12_GustsFlickerTheTorchAndEyesAppear()
	{
		using (Session s = new Session())
		{
			s.UntilLevel(1);
			s.Menu.wind.windTimeoutMin = s.Menu.wind.windTimeoutMax = 0.5f;
			s.Menu.eyes.spawnTimeoutMin = s.Menu.eyes.spawnTimeoutMax = 0.5f;
			s.Menu.eyes.chanceToSpawn = 100f;
			Eyes prefab = s.Menu.eyes.eyesPrefabs[0].GetComponent<Eyes>();
			prefab.showTimeoutMin = prefab.showTimeoutMax = 0.5f;
			s.Run("wait 2");
			Assert.True(s.Menu.wind.windEmmiter.emit);
			Assert.NotEqual(1f, s.Menu.wind.affectedLF[0].originalIntensity);
			Eyes eyes = (Eyes)Object.FindObjectsOfType(typeof(Eyes))[0];
			Assert.True(eyes.eyes[0].material.GetColor("_Color").a > 0f);
		}
	}
}
