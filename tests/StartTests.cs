using System.IO;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void J1_StartLoadsTheMenuWithEverythingStarted()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			Assert.Equal(1, EngineHost.loadedLevel);
			Assert.Contains("[Flurry] Session started", s.Log);
			Assert.NotNull(StoreInfo.GetPurchasableItemWithProductId("cz.zalsalio.fns.continue"));
			Assert.True(s.Prefs.isAutenthicated);
			Assert.Equal(30, Application.targetFrameRate);
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, s.Prefs.GetStringValue("playerID"));
			Assert.Equal(1, PlayerPrefs.GetInt("Crashed", 0));
		}
	}

	[Fact]
	public void J2_ProgressSurvivesARestartEncrypted()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			s.Prefs.CurrentNight = 3;
			s.Prefs.WinCount = 3;
			s.Run("pause");
			Assert.Equal(0, PlayerPrefs.GetInt("Crashed", 1));
			Assert.DoesNotContain("savedProgress", File.ReadAllText(EngineHost.prefsPath));
			s.Restart();
			s.Run("wait 1");
			Assert.Equal(3, s.Prefs.SavedProgress);
			Assert.Equal(3, s.Prefs.WinCount);
			s.Prefs.WinCount = 4;
			s.Prefs.SetDieNight(true);
			s.Run("quit");
			s.Restart();
			Assert.Equal(4, s.Prefs.WinCount);
			Assert.Equal(1, s.Prefs.DeathCountBomb);
		}
	}

	[Fact]
	public void J3_ABombDeathIsReportedOnceWhileSignedIn()
	{
		using (Session s = new Session())
		{
			s.StartShortNight(1);
			s.Run("wait 3");
			Assert.True(s.Prefs.AchievementsReported[(int)Achievements.boom1]);
			Assert.Equal(1, s.Count("[Social] achievement boom1 progress 100"));
			s.Prefs.SetDieNight(true);
			Assert.Equal(1, s.Count("achievement boom1"));
		}
	}
}
