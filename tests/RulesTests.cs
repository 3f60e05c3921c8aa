using System;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void AESKryptoRoundTripsAndNamesTheSameKeyTheSameWay()
	{
		AESKrypto krypto = new AESKrypto();
		Assert.Equal("savedProgress", krypto.Decrypt(krypto.Encrypt("savedProgress")));
		Assert.Equal(krypto.Encrypt("savedProgress"), new AESKrypto().Encrypt("savedProgress"));
		Assert.NotEqual(krypto.Encrypt("savedProgress"), krypto.Encrypt("winCount"));
		Assert.Equal("", krypto.Decrypt(""));
	}

	[Fact]
	public void SinHighPStaysWithinTwoThousandthsOfTheSine()
	{
		for (float x = 0f; x <= 2f * Mathf.PI; x += 0.01f)
			Assert.InRange(Functions.SinHighP(x) - Math.Sin(x), -0.002, 0.002);
	}

	[Theory]
	[InlineData(1, 3, 3)]
	[InlineData(4, 3, 4)]
	public void SavingKeepsTheHigherOfCurrentAndSavedProgress(int current, int saved, int kept)
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			s.Prefs.SavedProgress = saved;
			s.Prefs.CurrentNight = current;
			s.Run("pause");
			s.Restart();
			Assert.Equal(kept, s.Prefs.SavedProgress);
		}
	}

	static void DieOnNightTwo(Session s)
	{
		s.Run("click OnClickStartNewGame", "wait 1");
		s.Prefs.CurrentNight = 1;
		s.Run("wait 14");
	}

	[Fact]
	public void RetryIsOfferedOncePerRunAndNotOnceBought()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			s.Prefs.NightsSettings[1].bombTimer = 1;
			DieOnNightTwo(s);
			Assert.Contains("escape: ESCAPE 2", s.Screen());
			s.Run("click buttonRetry", "wait 14");
			Assert.Equal(2, EngineHost.loadedLevel);
			Assert.DoesNotContain("buttonRetry", s.Screen());
			s.Run("click buttonMenu", "wait 1");
			s.Prefs.IsRetryAvailable = true;
			s.Prefs.IsIAPPurchased = true;
			DieOnNightTwo(s);
			Assert.DoesNotContain("buttonRetry", s.Screen());
		}
	}

	[Theory]
	[InlineData(60f, false, false)]
	[InlineData(30f, true, false)]
	[InlineData(15f, false, true)]
	public void OxygenWarningsFollowTheirThresholds(float oxygen, bool yellow, bool red)
	{
		using (Session s = new Session())
		{
			s.Prefs.NightsSettings[0].oxygenStartValue = oxygen;
			s.StartNight();
			Assert.Equal(yellow, s.Game.ventYellowWarning[0].enabled);
			Assert.Equal(red, s.Game.ventRedWarning[0].enabled);
		}
	}

	[Fact]
	public void TorchesBurnFasterWhenOxygenIsLow()
	{
		float[] burnt = new float[2];
		float[] oxygen = { 100f, 10f };
		for (int i = 0; i < 2; i++)
		{
			using (Session s = new Session())
			{
				s.Prefs.NightsSettings[0].oxygenStartValue = oxygen[i];
				s.StartNight();
				float fuel = s.Game.torch1.GetFuel();
				s.Run("wait 5");
				burnt[i] = fuel - s.Game.torch1.GetFuel();
			}
		}
		Assert.Equal(2.5f, burnt[0], 1);
		Assert.True(burnt[1] > burnt[0] + 3f);
	}

	[Fact]
	public void TheMonsterMeterRisesWithDarkTorchesAndFallsInTheTunnelsRoom()
	{
		using (Session s = new Session())
		{
			s.Prefs.NightsSettings[0].monsterMeterIncrement = 0f;
			s.Prefs.NightsSettings[0].monsterMeterTunnelsDecrement = 1f;
			s.StartNight();
			MonsterController monster = s.Game.monsterController;
			monster.monsterMeter = 10f;
			s.Run("wait 2");
			Assert.True(monster.monsterMeter < 9f);
			s.Run("click OnClickButtonVentRoom", "wait 2");
			monster.monsterMeter = 10f;
			s.Run("wait 2");
			Assert.Equal(10f, monster.monsterMeter);
			s.Game.torch1.TurnOff(true);
			s.Game.torch2.TurnOff(true);
			s.Run("wait 2");
			Assert.True(monster.monsterMeter > 11f);
		}
	}

	[Fact]
	public void BlocksBreakAfterTheirLivesAndUnbreakableOnesNever()
	{
		using (Session s = new Session())
		{
			s.Prefs.NightsSettings[0].blockLives = 3;
			s.Prefs.NightsSettings[0].blockCrackEffect = 2;
			s.StartNight();
			Block[] blocks = s.Game.blockController.blocks;
			for (int i = 0; i < 10; i++)
				blocks[4].Hit();
			Assert.True(blocks[4].gameObject.activeSelf);
			blocks[0].Hit();
			Assert.Equal(0f, blocks[0].blockFace.material.GetColor("_Crack").r);
			blocks[0].Hit();
			Assert.Equal(1f, blocks[0].blockFace.material.GetColor("_Crack").r);
			Assert.True(blocks[0].gameObject.activeSelf);
			blocks[0].Hit();
			Assert.False(blocks[0].gameObject.activeSelf);
			Assert.Equal(1, s.Game.blockController.currentBlockProgress);
			Vector3 wall = s.Game.blockController.transform.position;
			foreach (Block b in new[] { blocks[1], blocks[2], blocks[3], blocks[5] })
			{
				for (int i = 0; i < 3; i++)
					b.Hit();
			}
			Assert.Equal(5, s.Game.blockController.currentBlockProgress);
			Assert.Equal(wall.z + 2.62867f, s.Game.blockController.transform.position.z, 3);
			Assert.True(blocks[0].gameObject.activeSelf);
		}
	}

	[Fact]
	public void AchievementsAreReportedOnlyWhileSignedInAndOnlyOnce()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			s.Prefs.isAutenthicated = false;
			s.Prefs.IncreaseOxygenAtZero();
			Assert.Equal(0, s.Count("achievement greenpeace1"));
			s.Prefs.isAutenthicated = true;
			s.Prefs.IncreaseOxygenAtZero();
			s.Prefs.IncreaseOxygenAtZero();
			Assert.Equal(1, s.Count("achievement greenpeace1"));
		}
	}

	[Fact]
	public void TheDigWarningComesAfter15SecondsAwayFromTheDig()
	{
		using (Session s = new Session())
		{
			s.StartNight();
			s.Run("wait 8");
			Assert.DoesNotContain("digYellowWarning", s.Screen());
			s.Run("wait 6");
			Assert.Contains("digYellowWarning", s.Screen());
			s.Run("click OnClickButtonDigRoom", "wait 2", "click OnClickButtonTunnelsRoom", "wait 2");
			Assert.DoesNotContain("digYellowWarning", s.Screen());
		}
	}

	[Fact]
	public void TheFifthEscapeIsTheFinalVictoryAndTheSecondWinAsksForARating()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			s.Prefs.WinCount = 1;
			NightSettings night = s.Prefs.NightsSettings[4];
			night.totalBlocks = 5;
			night.blockLives = night.blockCrackEffect = 1;
			night.bombTimer = 20;
			s.Prefs.NightsSettings[4] = night;
			s.Run("click OnClickStartNewGame", "wait 1");
			s.Prefs.CurrentNight = 4;
			s.Run("wait 8");
			s.Escape();
			s.Run("wait 5");
			Assert.Contains("victoryText: YOU ESCAPED THE MINE", s.Screen());
			Assert.Contains("[RateUs] Dialog \"Rate Us\"", s.Log);
			s.Run("click OnClickButtonContinue", "wait 0.1");
			Assert.Equal(1, EngineHost.loadedLevel);
		}
	}
}
