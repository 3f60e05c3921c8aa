/*
 * Static ad hooks: the AdColony and Vungle callback methods forward playback events to the three
 * static actions that callers subscribe to, and GetChartboostLocation maps a location name to a
 * Chartboost location. ShowVideolAd first checks the purchase flag on the object tagged
 * PlayerPreferences.
 */
using ChartboostSDK;
using UnityEngine;
using System;

namespace AssemblyCSharp
{
	public class Reklama : MonoBehaviour
	{
		public static string AdColonyZoneString = string.Empty;

		public static string Location = "Startup";

		public static Action OnVideoStarted;

		public static Action OnVideoWatched;

		public static Action OnVideoEnded;

		public static void Init()
		{
		}

		public static void ShowInterstitialAd(string location)
		{
		}

		public static void ShowVideolAd()
		{
			if (GameObject.FindWithTag("PlayerPreferences").GetComponent<PlayerPreferences>().IsIAPPurchased)
			{
				return;
			}
		}

		public static void AdColonyOnStarted()
		{
			if (OnVideoStarted != null)
			{
				OnVideoStarted();
			}
		}

		/// <summary>
		/// OnVideoEnded fires even when watched is false, while OnVideoWatched fires only when it
		/// is true.
		/// </summary>
		public static void AdColonyOnWatched(bool watched)
		{
			if (watched && OnVideoWatched != null)
			{
				OnVideoWatched();
			}
			if (OnVideoEnded != null)
			{
				OnVideoEnded();
			}
		}

		public static void VungleOnStarted()
		{
			if (OnVideoStarted != null)
			{
				OnVideoStarted();
			}
		}

		/// <summary>
		/// Both durations are ignored, so OnVideoWatched fires on every call that has a subscriber.
		/// </summary>
		public static void VungleOnWatched(double watchedDuration, double totalDuration)
		{
			if (OnVideoWatched != null)
			{
				OnVideoWatched();
			}
		}

		public static void VungleOnEnded()
		{
			if (OnVideoEnded != null)
			{
				OnVideoEnded();
			}
		}

		/// <summary>
		/// Only "Startup" and "GameOver" map to a location; any other name, including null, falls
		/// to the default case and throws.
		/// </summary>
		public static CBLocation GetChartboostLocation(string location)
		{
			switch (location)
			{
			case "Startup":
				return CBLocation.Startup;
			case "GameOver":
				return CBLocation.GameOver;
			default:
				throw new Exception("Chybka pico");
			}
		}

		public static string GetAdBuddizBindingLocation(string location)
		{
			return location;
		}
	}
}
