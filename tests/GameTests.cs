using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void J13_TheNightStartsWithItsSettingsInANewRoom()
	{
		using (Session s = new Session())
		{
			s.Prefs.LastSceneryIndex = 0;
			s.Prefs.NightsSettings[0].torch1Capacity = 50f;
			s.Prefs.NightsSettings[0].monsterMeterIncrement = 0.25f;
			s.Prefs.NightsSettings[0].blockLives = 3;
			s.Prefs.NightsSettings[0].bombTimer = 100;
			s.Prefs.NightsSettings[0].torchOffChance = 12f;
			s.StartNight();
			Assert.False(s.Exists("room1(Clone)"));
			Assert.True(s.Exists("room" + (s.Prefs.LastSceneryIndex + 1) + "(Clone)"));
			Assert.True(s.Exists("scenery" + (s.Prefs.LastSceneryIndex + 1) + "(Clone)"));
			Assert.Equal(50f, s.Game.torch1.fuelCapacity);
			Assert.Equal(0.25f, s.Game.monsterController.monsterMeterIncrement);
			Assert.Equal(3, s.Game.blockController.blockLives);
			Assert.Equal(12f, s.Game.wind.windChance);
			Assert.Equal(Rooms.tunnels, s.Game.CurrentRoom);
			Assert.False(s.Exists("introHandsPivot"));
			Assert.Contains("nightLabel: ESCAPE 1", s.Screen());
			Assert.Contains("bombTimerLabel: 1:3", s.Screen());
		}
	}

	[Fact]
	public void J14_TheTunnelsTheVentAndTheDigAreReachedAndLeft()
	{
		using (Session s = new Session())
		{
			s.StartNight();
			s.Game.cameraTransitions.tunnel3.rotation = Quaternion.Euler(0f, 90f, 0f);
			s.Run("tap 3", "wait 3");
			Assert.Equal(Rooms.tunnel3, s.Game.CurrentRoom);
			Assert.True(Vector3.Distance(Camera.main.transform.position, s.Game.cameraTransitions.tunnel3.position) < 0.1f);
			Assert.True(Quaternion.Angle(Camera.main.transform.rotation, s.Game.cameraTransitions.tunnel3.rotation) < 0.01f);
			s.Run("click OnClickButtonTunnelsRoom", "wait 2", "click OnClickButtonVentRoom", "wait 2");
			Assert.Equal(Rooms.vent, s.Game.CurrentRoom);
			s.Run("key Escape", "wait 2", "click OnClickButtonDigRoom", "wait 2");
			Assert.Equal(Rooms.dig, s.Game.CurrentRoom);
			s.Run("key Escape", "wait 2");
			Assert.Equal(Rooms.tunnels, s.Game.CurrentRoom);
			s.Run("key Escape");
			Assert.True(s.Game.IsPaused);
		}
	}

	[Fact]
	public void J15_HoldingAddFuelMovesTheReserveIntoTheTorchAndRelightsIt()
	{
		using (Session s = new Session())
		{
			s.Prefs.NightsSettings[0].fuelAmount = 10f;
			s.Prefs.NightsSettings[0].fuelAddIncrement = 5f;
			s.Prefs.NightsSettings[0].torch1Capacity = 200f;
			s.Prefs.NightsSettings[0].torch1Consumption = 0f;
			s.StartNight();
			s.Game.torch1.TurnOff(true);
			s.Run("tap 1", "wait 2");
			string before = s.Screen();
			Assert.Contains("fuelSegment9", before);
			Assert.Contains("Torch1/smoke", before);
			Assert.DoesNotContain("Torch1/fire", before);
			float fuel = s.Game.torch1.GetFuel();
			// the first press with the torch above 95 fades the button's hint; its release still reaches it
			s.Run("press buttonAddFuel", "wait 3", "release buttonAddFuel", "wait 1");
			Assert.False(s.Game.fuelScale.enabled);
			Assert.False(s.Game.torch1.IsWinded);
			Assert.True(s.Game.torch1.GetFuel() > fuel + 5f);
			string after = s.Screen();
			Assert.DoesNotContain("fuelSegment9", after);
			Assert.DoesNotContain("fuelSegment0", after);
			Assert.Contains("Torch1/fire", after);
			Assert.Contains("Torch1/torchLight", after);
		}
	}

	[Fact]
	public void J16_GustsPutOutTorchesTwoAtMost()
	{
		using (Session s = new Session())
		{
			for (int i = 0; i < 5; i++)
			{
				s.Prefs.NightsSettings[i].torchOffChance = 100f;
				s.Prefs.NightsSettings[i].torchOffDelayMin = s.Prefs.NightsSettings[i].torchOffDelayMax = 5f;
			}
			s.StartNight();
			s.Run("wait 40");
			Torch[] torches = { s.Game.torch1, s.Game.torch2, s.Game.torch3, s.Game.torch4 };
			int winded = System.Array.FindAll(torches, t => t.IsWinded).Length;
			Assert.Equal(2, winded);
			Assert.All(System.Array.FindAll(torches, t => t.IsWinded), t => Assert.False(t.myLight.GetComponent<Light>().enabled));
			Assert.Equal(2, s.Screen().Split("/fire").Length - 1);
		}
	}

	[Fact]
	public void J17_TheVentMakesAirUntilItsEngineOverloads()
	{
		using (Session s = new Session())
		{
			s.StartNight();
			s.Run("click OnClickButtonVentRoom", "wait 2");
			float oxygen = s.Game.CurrentOxygen;
			s.Run("hold ventStartButton", "wait 2");
			Assert.True(s.Game.CurrentOxygen > oxygen);
			Assert.NotEqual(Quaternion.identity, s.Game.fanMachine.fan1.localRotation);
			s.Run("wait 8");
			Assert.Contains("ventOverloaded: ENGINE OVERLOADED", s.Screen());
			s.Run("up", "wait 5");
			Assert.DoesNotContain("ventOverloaded", s.Screen());
		}
	}

	[Fact]
	public void J18_DiggingBreaksWallsDeeperUntilTheBombIsSet()
	{
		using (Session s = new Session())
		{
			s.Prefs.NightsSettings[0].totalBlocks = 10;
			s.Prefs.NightsSettings[0].blockLives = 2;
			s.Prefs.NightsSettings[0].blockCrackEffect = 1;
			s.StartNight();
			s.Run("click OnClickButtonDigRoom", "wait 2");
			Vector3 start = Camera.main.transform.position;
			s.DigWall();
			s.Run("wait 2");
			Assert.Equal(5, s.Game.blockController.currentBlockProgress);
			Assert.Equal(2.62867f, Camera.main.transform.position.z - start.z, 2);
			Assert.False(s.Game.bombController.IsSet);
			// the last wall breaks and the player leaves in the same frame
			for (int i = 0; i < 5; i++)
				s.Run("hold Block" + i, "wait 1.5");
			s.Run("hold Block5");
			for (int frame = 0; frame < 90 && s.Game.blockController.currentBlockProgress < 10; frame++)
				s.Run("wait 0.01");
			s.Run("click OnClickButtonTunnelsRoom", "up", "wait 3");
			Assert.Empty(EngineHost.exceptions);
			Assert.True(Vector3.Distance(Camera.main.transform.position, s.Game.cameraTransitions.tunnels.position) < 0.1f);
			s.Run("click OnClickButtonDigRoom", "wait 3");
			Assert.True(s.Game.bombController.IsSet);
			string screen = s.Screen();
			Assert.DoesNotContain("digHintText", screen);
			Assert.Contains("BombController/bomb/bombLight _Emission", screen);
		}
	}

	[Fact]
	public void J19_TheBombTimerCountsDownAndWarnsAt20Seconds()
	{
		using (Session s = new Session())
		{
			s.Prefs.NightsSettings[0].bombTimer = 28;
			s.StartNight();
			Assert.Contains("bombTimerLabel: 0:2", s.Screen());
			Assert.DoesNotContain("digRedWarning", s.Screen());
			s.Run("wait 6");
			Assert.Contains("digRedWarning", s.Screen());
		}
	}

	[Fact]
	public void J19_NoBombAtZeroIsAnAvalancheAndABombDeath()
	{
		using (Session s = new Session())
		{
			s.StartShortNight(6);
			s.Run("wait 5");
			Assert.True(s.Game.IsEnd);
			Assert.False(s.Game.IsWin);
			Assert.Contains("escape: ESCAPE 1", s.Screen());
			Assert.Equal(1, s.Prefs.DeathCountBomb);
			Assert.Equal(0, s.Prefs.DeathCount);
		}
	}

	[Fact]
	public void J19_BesideTheSetBombIsDeath()
	{
		using (Session s = new Session())
		{
			s.StartShortNight(20);
			s.Run("click OnClickButtonDigRoom", "wait 2");
			s.DigWall();
			Assert.True(s.Game.bombController.IsSet);
			s.Run("wait 10");
			Assert.False(s.Game.IsWin);
			Assert.Contains("escape: ESCAPE 1", s.Screen());
			Assert.Equal(1, s.Prefs.DeathCountBomb);
		}
	}

	[Fact]
	public void J19_AwayFromTheSetBombIsTheEscape()
	{
		using (Session s = new Session())
		{
			s.StartShortNight(20);
			s.Escape();
			Assert.True(s.Game.IsWin);
			Assert.True(s.Game.dustStorm.emit);
			string victory = s.Screen();
			Assert.Contains("escapeNumber: 1", victory);
			Assert.Contains("escapeNumberNext: 2", victory);
			Assert.Equal(1, s.Prefs.WinCount);
			Assert.Contains("[Social] score 1 on", s.Log);
		}
	}

	[Fact]
	public void J20_AboveTheThresholdTheMonsterKills()
	{
		using (Session s = new Session())
		{
			s.Prefs.NightsSettings[0].monsterMeterScareTreshold = 0f;
			s.Prefs.NightsSettings[0].monsterMeterScareTimer = 0.5f;
			s.Prefs.NightsSettings[0].monsterMeterScareChance = 100f;
			s.StartNight();
			s.Run("wait 4");
			Assert.True(s.Game.IsEnd);
			Assert.Contains("gameOverText: YOU DIED", s.Screen());
			Assert.Equal(1, s.Prefs.DeathCount);
		}
	}

	[Fact]
	public void J20_AmbientScaresComeAndGo()
	{
		using (Session s = new Session())
		{
			s.Prefs.NightsSettings[0].monsterMeterScareChance = 100f;
			s.Run("wait 1", "click OnClickStartNewGame");
			s.UntilLevel(2);
			s.Game.monsterController.ambientScareDelayMin = s.Game.monsterController.ambientScareDelayMax = 1f;
			s.Run("wait 8");
			Monster glimpse = (Monster)Object.FindObjectsOfType(typeof(Monster))[0];
			Assert.True(glimpse.IsReadyToScare);
			s.Run("wait 2.1");
			Assert.False(glimpse);
			Assert.False(s.Game.IsEnd);
		}
	}

	[Fact]
	public void J20_TheScareButtonLowersTheMeterAndShowsTheHands()
	{
		using (Session s = new Session())
		{
			s.StartNight();
			// the second Scare fades the button's hint; the third still reaches it
			s.Run("tap 2", "wait 2", "click buttonScare", "wait 1.1", "click buttonScare", "wait 6");
			s.Game.monsterController.monsterMeter = 50f;
			s.Run("click buttonScare");
			Assert.True(s.Game.monsterController.monsterMeter < 46f);
			Assert.Contains("Main Camera/hands", s.Screen());
			s.Run("wait 1.1");
			Assert.False(s.Game.hands.activeSelf);
		}
	}

	// Into the game level, with eyes at tunnel 1's spot every half second that show after half a second for the given time.
	static Eyes EyesEveryHalfSecond(Session s, float showDuration)
	{
		s.Run("wait 1", "click OnClickStartNewGame");
		s.UntilLevel(2);
		EyesController eyes = s.Game.eyesController;
		eyes.eyesSpawn = new Transform[] { eyes.eyesSpawn[0] };
		eyes.spawnTimeoutMin = eyes.spawnTimeoutMax = 0.5f;
		eyes.chanceToSpawn = 100f;
		Eyes prefab = eyes.eyesPrefabs[0].GetComponent<Eyes>();
		prefab.showTimeoutMin = prefab.showTimeoutMax = 0.5f;
		prefab.showDurationMin = prefab.showDurationMax = showDuration;
		return prefab;
	}

	[Fact]
	public void J21_EyesAppearAndAScareInTheirTunnelDrivesThemAway()
	{
		using (Session s = new Session())
		{
			Eyes prefab = EyesEveryHalfSecond(s, 60f);
			s.Run("wait 6", "tap 1", "wait 2");
			Eyes shown = (Eyes)Object.FindObjectsOfType(typeof(Eyes))[0];
			Assert.True(shown.eyes[0].material.GetColor("_Color").a > 0.9f);
			s.Game.monsterController.monsterMeter = 50f;
			prefab.showTimeoutMin = prefab.showTimeoutMax = 60f;
			s.Run("click buttonScare", "wait 1.1");
			Assert.False(shown);
			Assert.True(s.Game.monsterController.monsterMeter < 42f);
			// eyes that have not shown yet go too
			s.Run("wait 1");
			Eyes waiting = (Eyes)Object.FindObjectsOfType(typeof(Eyes))[0];
			s.Run("click buttonScare", "wait 0.1");
			Assert.False(waiting);
		}
	}

	[Fact]
	public void J21_EyesFadeOutOnceAfterTheirLastShow()
	{
		using (Session s = new Session())
		{
			EyesEveryHalfSecond(s, 1f);
			s.Run("wait 0.6");
			Eyes first = (Eyes)Object.FindObjectsOfType(typeof(Eyes))[0];
			float last = 0f;
			bool fading = false;
			for (int frame = 0; first && frame < 150; frame++)
			{
				float alpha = first.eyes[0].material.GetColor("_Color").a;
				fading |= alpha < last;
				Assert.False(fading && alpha > last);
				last = alpha;
				s.Run("wait 0.01");
			}
			Assert.False(first);
		}
	}

	[Fact]
	public void J22_PauseFreezesTimeAndSound()
	{
		using (Session s = new Session())
		{
			s.StartNight();
			AudioSource torchFire = s.Game.torch1.GetComponent<AudioSource>();
			Assert.True(torchFire.isPlaying);
			s.Run("click OnClickButtonPause");
			Assert.Equal(0f, Time.timeScale);
			Assert.False(torchFire.isPlaying);
			string timer = s.Game.bombTimerLabel.text;
			s.Run("wait 3", "click OnClickButtonHelp");
			Assert.Equal(timer, s.Game.bombTimerLabel.text);
			Assert.Contains("helpText", s.Screen());
			s.Run("click OnClickButtonBackHelp", "click OnClickButtonResume");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(torchFire.isPlaying);
			s.Run("click OnClickButtonPause", "click OnClickButtonQuit", "wait 0.1");
			Assert.Equal(1, EngineHost.loadedLevel);
		}
	}

	[Fact]
	public void J23_GameOverOffersTheMenuButNoRetryOnTheFirstNight()
	{
		using (Session s = new Session())
		{
			s.StartShortNight(6);
			s.Run("wait 5");
			string over = s.Screen();
			Assert.Contains("escape: ESCAPE 1", over);
			Assert.DoesNotContain("buttonRetry", over);
			s.Run("click buttonMenu", "wait 0.1");
			Assert.Equal(1, EngineHost.loadedLevel);
		}
	}

	[Fact]
	public void J24_TheLevelsFirstNightIsWonAndContinueIsTheNextNight()
	{
		using (Session s = new Session())
		{
			s.StartNight();
			s.WinNight();
			Assert.True(s.Game.IsWin);
			Assert.Contains("escapeNumberNext: 2", s.Screen());
			s.Run("click OnClickButtonContinue", "wait 6");
			Assert.Equal(2, EngineHost.loadedLevel);
			Assert.Contains("nightLabel: ESCAPE 2", s.Screen());
		}
	}

	[Fact]
	public void J25_SharingTellsTheEscapeNumber()
	{
		using (Session s = new Session())
		{
			s.StartShortNight(20);
			s.Escape();
			s.Run("click OnClickButtonTwitter", "click OnClickButtonFacebook");
			Assert.Contains("Application.OpenURL https://twitter.com/intent/tweet?text=Ha%21%20I%20did%20it%21%20Escape%201%20in", s.Log);
			Assert.Contains("[SoomlaProfile] Would share status to facebook", s.Log);
		}
	}
}
