// Stand-in for the Flurry Analytics plug-in (Analytics): events are printed, nothing is sent to Flurry.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					Object[] found = Object.FindObjectsOfType(typeof(T));
					if (found != null && found.Length > 0)
					{
						instance = found[0] as T;
					}
					if (instance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						instance = go.AddComponent<T>();
						DontDestroyOnLoad(go);
					}
				}
				return instance;
			}
		}
	}

	public class Flurry : MonoSingleton<Flurry>
	{
		public void StartSession(string apiKey1, string apiKey2)
		{
			Debug.Log("[Flurry] Session started (keys " + apiKey1 + ", " + apiKey2 + ")");
		}

		public void LogEvent(string eventName)
		{
			Debug.Log("[Flurry] Event: " + eventName);
		}

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			List<string> pairs = new List<string>();
			if (parameters != null)
			{
				foreach (KeyValuePair<string, string> pair in parameters)
				{
					pairs.Add(pair.Key + "=" + pair.Value);
				}
			}
			Debug.Log("[Flurry] Event: " + eventName + " (" + string.Join(", ", pairs) + ")");
		}
	}
}
