// Stand-in for the RateUs plug-in: the rating dialog is printed instead of shown; no store page is opened.
using UnityEngine;

public static class RateUs
{
	public static void StartAppdown()
	{
		Debug.Log("[RateUs] App start noted");
	}

	public static void AddNotification(string title, string message, string cancelText, string rateText)
	{
		Debug.Log("[RateUs] Dialog \"" + title + "\": " + message + " [" + cancelText + "] [" + rateText + "]");
	}
}
