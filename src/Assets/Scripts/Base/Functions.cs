using UnityEngine;
using System;

public static class Functions {
	public static float SinHighP(float x) {
		x -= 2f * Mathf.PI * Mathf.Floor((x + Mathf.PI) / (2f * Mathf.PI));
		float y = 1.27323954f * x - 0.405284735f * x * Mathf.Abs(x);
		return 0.225f * (y * Mathf.Abs(y) - y) + y;
	}

	public static void ReportAchievementProgress(Achievements achievement, double progress) {
		Social.ReportProgress(achievement.ToString(), progress, (bool success) => {
			if (success) {
				GameObject pp = GameObject.FindWithTag("PlayerPreferences");
				if (pp) {
					pp.GetComponent<PlayerPreferences>().AchievementsReported[(int)achievement] = true;
				}
			}
		});
	}

	public static void ReportScoreProgress(int score) {
		Social.ReportScore(score, LeaderboardId, (bool success) => {
			Debug.Log(success ? "Score reported" : "Failed to report score");
		});
	}

	public static void ShareToTwitter(string text) {
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(text));
	}

	public static void ShareToSocial(Soomla.Profile.Provider provider) {
		Soomla.Profile.SoomlaProfile.UpdateStatus(provider, ShareText);
	}

	public const string LeaderboardId = "cz.zalsalio.fns.escapes";
	public const string ShareText = "I escaped in the Five Nights Story! #FiveNightsStory";
}
