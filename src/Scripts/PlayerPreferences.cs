/*
 * Keeps the player's saved progress and statistics for the whole session. Awake marks the object
 * to survive scene loads and reads every value from PlayerPrefs, and SavePrefs writes them back.
 * Each key and each value passes through AESKrypto before storage, so stored entries are encrypted
 * strings. Gameplay calls the Increase and Set methods, which bump a lifetime counter and a
 * matching pending counter, then the Send methods, which return at once unless isAutenthicated is
 * set; otherwise they may report through Functions and they zero the pending counter. Counters are
 * SecuredInt values, converted to and from int on every read and write.
 */
using UnityEngine;
using System;

public class PlayerPreferences : MonoBehaviour
{
	/// <summary>
	/// One entry per night index 0–4, matching the five cases in SetVictoryNight and SetDieNight.
	/// </summary>
	public NightSettings[] NightsSettings = new NightSettings[5];
	public bool isAutenthicated;

	/// <summary>
	/// currentNight is never loaded, so it starts at 0 each session; only savedProgress carries
	/// over how far the player got.
	/// </summary>
	private SecuredInt currentNight = 0;

	private SecuredInt savedProgress = 0;

	private int iapPurchased;

	private bool isFirstStart;

	private SecuredInt winCount = 0;

	private SecuredInt deathCount = 0;

	private SecuredInt deathCountBomb = 0;
	private SecuredInt escape1wins = 0;
	private SecuredInt escape1deaths = 0;
	private SecuredInt escape2wins = 0;
	private SecuredInt escape2deaths = 0;
	private SecuredInt escape3wins = 0;
	private SecuredInt escape3deaths = 0;
	private SecuredInt escape4wins = 0;
	private SecuredInt escape4deaths = 0;
	private SecuredInt escape5wins = 0;
	private SecuredInt escape5deaths = 0;
	private SecuredInt greenPeace = 0;
	private SecuredInt greenPeaceToUpdate = 0;
	private SecuredInt hospital = 0;
	private SecuredInt hospitalToUpdate = 0;
	private SecuredInt brokenBlocks = 0;
	private SecuredInt brokenBlocksToUpdate = 0;
	/// <summary>
	/// brokenBlocksCheck and firemanCheck are plain ints that are not saved; they count since the
	/// last send to throttle reporting.
	/// </summary>
	private int brokenBlocksCheck;
	private SecuredInt fireman = 0;
	private SecuredInt firemanToUpdate = 0;
	private int firemanCheck;
	private SecuredInt deathsToUpdate = 0;
	private SecuredInt deathsByBombToUpdate = 0;

	private bool isRetryAvailable = true;

	private bool isRated;

	private int lastSceneryIndex;
	private int lastKillScareIndex;

	public bool scareInfo = true;

	private bool isContinue;

	private bool isDigHintShowed;

	private bool updatingBlocks;

	private bool startCheck = true;

	/// <summary>
	/// Sized by the number of Achievements names, one flag per member; LoadData and SavePrefs store
	/// them under keys "A0", "A1" and so on.
	/// </summary>
	private bool[] achievementsReported = new bool[Enum.GetNames(typeof(Achievements)).Length];

	private int[] achievementStepsReported = new int[Enum.GetNames(typeof(Achievements)).Length];

	private void Awake()
	{
		// Without this the object and its loaded state would be destroyed with the scene.
		DontDestroyOnLoad(gameObject);
		LoadData();
	}

	private void LoadData()
	{
		// Each read passes "0" as the default, so a missing key yields 0 for ints and false for
		// bools, because Boolean.TryParse fails on "0".
		savedProgress = GetIntValue("savedProgress",true,"0");
		iapPurchased = GetIntValue("iapPurchased",true,"0");
		deathCount = GetIntValue("deathCount",true,"0");
		deathCountBomb = GetIntValue("deathCountBomb",true,"0");
		winCount = GetIntValue("winCount",true,"0");
		isRated = GetBoolValue("isRated",true,"0");
		isFirstStart = GetBoolValue("isFirstStart",true,"0");
		escape1wins = GetIntValue("escape1wins",true,"0");
		escape1deaths = GetIntValue("escape1deaths",true,"0");
		escape2wins = GetIntValue("escape2wins",true,"0");
		escape2deaths = GetIntValue("escape2deaths",true,"0");
		escape3wins = GetIntValue("escape3wins",true,"0");
		escape3deaths = GetIntValue("escape3deaths",true,"0");
		escape4wins = GetIntValue("escape4wins",true,"0");
		escape4deaths = GetIntValue("escape4deaths",true,"0");
		escape5wins = GetIntValue("escape5wins",true,"0");
		escape5deaths = GetIntValue("escape5deaths",true,"0");
		greenPeace = GetIntValue("greenPeace",true,"0");
		greenPeaceToUpdate = GetIntValue("greenPeaceToUpdate",true,"0");
		hospital = GetIntValue("hospital",true,"0");
		hospitalToUpdate = GetIntValue("hospitalToUpdate",true,"0");
		brokenBlocks = GetIntValue("brokenBlocks",true,"0");
		brokenBlocksToUpdate = GetIntValue("brokenBlocksToUpdate",true,"0");
		fireman = GetIntValue("fireman",true,"0");
		firemanToUpdate = GetIntValue("firemanToUpdate",true,"0");
		deathsToUpdate = GetIntValue("deathsToUpdate",true,"0");
		deathsByBombToUpdate = GetIntValue("deathsByBombToUpdate",true,"0");
		lastSceneryIndex = GetIntValue("lastSceneryIndex",true, "0");
		lastKillScareIndex = GetIntValue("lastKillScareIndex",true, "0");
		for(int i = 0; i < achievementsReported.Length; i++)
		{
			achievementsReported[i] = GetBoolValue("A" + i,true,"0");
		}
	}

	public void SavePrefs()
	{
		// Writes the larger of currentNight and savedProgress, so replaying an earlier night never
		// lowers saved progress; for example, current 1 with saved 3 stores 3.
		SetIntValue("savedProgress",currentNight > savedProgress ? currentNight : savedProgress);
		SetIntValue("iapPurchased",iapPurchased);
		SetBoolValue("isRated",isRated);
		SetBoolValue("isFirstStart",isFirstStart);
		SetIntValue("deathCount",deathCount);
		SetIntValue("deathCountBomb",deathCountBomb);
		SetIntValue("winCount",winCount);
		SetIntValue("escape1wins",escape1wins);
		SetIntValue("escape1deaths",escape1deaths);
		SetIntValue("escape2wins",escape2wins);
		SetIntValue("escape2deaths",escape2deaths);
		SetIntValue("escape3wins",escape3wins);
		SetIntValue("escape3deaths",escape3deaths);
		SetIntValue("escape4wins",escape4wins);
		SetIntValue("escape4deaths",escape4deaths);
		SetIntValue("escape5wins",escape5wins);
		SetIntValue("escape5deaths",escape5deaths);
		SetIntValue("greenPeace",greenPeace);
		SetIntValue("greenPeaceToUpdate",greenPeaceToUpdate);
		SetIntValue("hospital",hospital);
		SetIntValue("hospitalToUpdate",hospitalToUpdate);
		SetIntValue("brokenBlocks",brokenBlocks);
		SetIntValue("brokenBlocksToUpdate",brokenBlocksToUpdate);
		SetIntValue("fireman",fireman);
		SetIntValue("firemanToUpdate",firemanToUpdate);
		SetIntValue("deathsToUpdate",deathsToUpdate);
		SetIntValue("deathsByBombToUpdate",deathsByBombToUpdate);
		SetIntValue("lastSceneryIndex",lastSceneryIndex);
		SetIntValue("lastKillScareIndex",lastKillScareIndex);
		for(int i = 0; i < achievementsReported.Length; i++)
		{
			SetBoolValue("A" + i,achievementsReported[i]);
		}
		// Flushes to disk; the Set calls above only change PlayerPrefs in memory.
		PlayerPrefs.Save ();
	}

	public void CheckAllAchievements()
	{
		// startCheck makes this run once for the object's lifetime, sending whatever is still
		// pending from earlier sessions.
		if(startCheck)
		{
			startCheck = false;
			SendOxygenAtZero();
			SendOxygenAtMax();
			SendBrokenBlocks();
			SendDieNight(false,false);
			SendFireman();
		}
	}

	public void IncreaseOxygenAtZero()
	{
		greenPeace = greenPeace + 1;
		greenPeaceToUpdate = greenPeaceToUpdate + 1;
		SendOxygenAtZero();
	}

	public void SendOxygenAtZero()
	{
		if (!isAutenthicated)
		{
			return;
		}
		// greenpeace1 is sent once the count is above zero and its reported flag is unset; when
		// authenticated, the pending count is cleared either way.
		if (greenPeace > 0 && !achievementsReported[(int)Achievements.greenpeace1])
		{
			Functions.ReportAchievementProgress(Achievements.greenpeace1, 100.0);
		}
		greenPeaceToUpdate = 0;
	}

	public void IncreaseOxygenAtMax()
	{
		hospital = hospital + 1;
		hospitalToUpdate = hospitalToUpdate + 1;
		SendOxygenAtMax();
	}

	public void SendOxygenAtMax()
	{
		if (!isAutenthicated)
		{
			return;
		}
		hospitalToUpdate = 0;
	}

	public void IncreaseBrokenBlock(bool forceUpdate = false)
	{
		brokenBlocks = brokenBlocks + 1;
		brokenBlocksCheck++;
		brokenBlocksToUpdate = brokenBlocksToUpdate + 1;
		// "Greater than 10" means the eleventh increment after a reset sends, unless forceUpdate
		// sends sooner.
		if (brokenBlocksCheck > 10 || forceUpdate)
		{
			brokenBlocksCheck = 0;
			SendBrokenBlocks();
		}
	}

	public void SendBrokenBlocks()
	{
		if (!isAutenthicated)
		{
			return;
		}
		brokenBlocksToUpdate = 0;
	}

	public void IncreaseFireman(float amount)
	{
		// Fractions round up on each call: amounts of 0.2 and 1.5 add 1 and 2. A send happens once
		// the running total passes 100, for example at 101.
		int addedFuel = Mathf.CeilToInt(amount);
		fireman = fireman + addedFuel;
		firemanCheck += addedFuel;
		firemanToUpdate = firemanToUpdate + addedFuel;
		if (firemanCheck > 100)
		{
			firemanCheck = 0;
			SendFireman();
		}
	}

	public void SendFireman()
	{
		if (!isAutenthicated)
		{
			return;
		}
		firemanToUpdate = 0;
	}

	public void SetVictoryNight()
	{
		// Nights outside 0–4 skip the per-night tally but still count toward the totals below.
		switch (currentNight)
		{
		case 0:
			escape1wins = escape1wins + 1;
			break;
		case 1:
			escape2wins = escape2wins + 1;
			break;
		case 2:
			escape3wins = escape3wins + 1;
			break;
		case 3:
			escape4wins = escape4wins + 1;
			break;
		case 4:
			escape5wins = escape5wins + 1;
			break;
		}
		// Sent before CurrentNight advances, so the achievement matches the night just won.
		// Winning night 0 reports achievement index 0, then CurrentNight becomes 1 and
		// savedProgress becomes at least 1.
		SendVictoryNight();
		CurrentNight = currentNight + 1;
		WinCount = winCount + 1;
		if (isAutenthicated)
		{
			// Posts the lifetime win count, taken after the increment, as the score.
			Functions.ReportScoreProgress(winCount);
		}
		savedProgress = currentNight > savedProgress ? currentNight : savedProgress;
	}

	public void SendVictoryNight()
	{
		if (!isAutenthicated)
		{
			return;
		}
		// currentNight both indexes achievementsReported and is cast to Achievements, so it must
		// be a valid index into that enum.
		if (!achievementsReported[currentNight])
		{
			Functions.ReportAchievementProgress((Achievements)(int)currentNight, 100.0);
		}
	}

	public void SetDieNight(bool byBomb = false)
	{
		switch (currentNight)
		{
		case 0:
			escape1deaths = escape1deaths + 1;
			break;
		case 1:
			escape2deaths = escape2deaths + 1;
			break;
		case 2:
			escape3deaths = escape3deaths + 1;
			break;
		case 3:
			escape4deaths = escape4deaths + 1;
			break;
		case 4:
			escape5deaths = escape5deaths + 1;
			break;
		}
		// Bomb deaths and other deaths go to separate lifetime and pending counters; TotalDeaths
		// adds the two lifetime counts.
		if (!byBomb)
		{
			DeathCount = deathCount + 1;
			deathsToUpdate = deathsToUpdate + 1;
		}
		else
		{
			DeathCountBomb = deathCountBomb + 1;
			deathsByBombToUpdate = deathsByBombToUpdate + 1;
		}
		SendDieNight(byBomb, false);
	}

	public void SendDieNight(bool byBomb = false, bool onlyCheck = false)
	{
		if (!isAutenthicated)
		{
			return;
		}
		// Only a bomb death that is not a check triggers boom1, so the startup call and non-bomb
		// calls report nothing.
		if (byBomb && !onlyCheck && !achievementsReported[(int)Achievements.boom1])
		{
			Functions.ReportAchievementProgress(Achievements.boom1, 100.0);
		}
	}

	/// <summary>
	/// With a default, the encrypted key is looked up and the stored string is compared to the
	/// plain default. A match is taken as no stored value, and the default itself is parsed;
	/// otherwise the stored string is decrypted and parsed. A failed parse leaves 0, because
	/// TryParse sets its out value to zero.
	/// </summary>
	public int GetIntValue(string stringKey, bool hasDefaultValue = false, string defaultValue = "0")
	{
		int value = 0;
		if (hasDefaultValue)
		{
			string stored = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
			if (stored.Equals(defaultValue))
			{
				Int32.TryParse(defaultValue, out value);
			}
			else
			{
				Int32.TryParse(new AESKrypto().Decrypt(stored), out value);
			}
		}
		else
		{
			Int32.TryParse(new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey))), out value);
		}
		return value;
	}

	/// <summary>
	/// Uses the same lookup as GetIntValue; stored bools are the "True"/"False" text written by
	/// SetBoolValue, which Boolean.TryParse accepts.
	/// </summary>
	public bool GetBoolValue(string stringKey, bool hasDefaultValue = false, string defaultValue = "0")
	{
		bool value = false;
		if (hasDefaultValue)
		{
			string stored = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
			if (stored.Equals(defaultValue))
			{
				Boolean.TryParse(defaultValue, out value);
			}
			else
			{
				Boolean.TryParse(new AESKrypto().Decrypt(stored), out value);
			}
		}
		else
		{
			Boolean.TryParse(new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey))), out value);
		}
		return value;
	}

	public float GetFloatValue(string stringKey, bool hasDefaultValue = false, string defaultValue = "0")
	{
		float value = 0;
		if (hasDefaultValue)
		{
			string stored = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
			if (stored.Equals(defaultValue))
			{
				Single.TryParse(defaultValue, out value);
			}
			else
			{
				Single.TryParse(new AESKrypto().Decrypt(stored), out value);
			}
		}
		else
		{
			Single.TryParse(new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey))), out value);
		}
		return value;
	}


	/// <summary>
	/// Unlike the other getters, this returns the default "-1" as it is, without parsing it.
	/// </summary>
	public string GetStringValue(string stringKey, bool hasDefaultValue = false, string defaultValue = "-1")
	{
		if (hasDefaultValue)
		{
			string stored = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
			if (stored.Equals(defaultValue))
			{
				return defaultValue;
			}
			return new AESKrypto().Decrypt(stored);
		}
		return new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey)));
	}

	/// <summary>
	/// Keys are encrypted the same way on write and on read, so a Get finds a Set entry only if
	/// AESKrypto.Encrypt gives the same output for the same key each time.
	/// </summary>
	public void SetIntValue(string stringKey, int value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value.ToString()));
	}

	public void SetBoolValue(string stringKey, bool value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value.ToString()));
	}

	public void SetFloatValue(string stringKey, float value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value.ToString()));
	}

	public void SetStringValue(string stringKey, string value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value));
	}

	public int CurrentNight
	{
		get
		{
			return currentNight;
		}
		set
		{
			currentNight = value;
		}
	}

	public int SavedProgress
	{
		get
		{
			return savedProgress;
		}
		set
		{
			savedProgress = value;
		}
	}

	public bool IsIAPPurchased
	{
		get
		{
			// Stored as 1 or 0 in an int field so it persists through SetIntValue; any other
			// loaded number reads as false.
			return (iapPurchased == 1) ? true : false;
		}
		set
		{
			iapPurchased = (value ? 1 : 0);
		}
	}

	public bool IsFirstStart
	{
		get
		{
			return isFirstStart;
		}
		set
		{
			isFirstStart = value;
		}
	}

	public int DeathCount
	{
		get
		{
			return deathCount;
		}
		set
		{
			deathCount = value;
		}
	}

	public int DeathCountBomb
	{
		get
		{
			return deathCountBomb;
		}
		set
		{
			deathCountBomb = value;
		}
	}

	public int WinCount
	{
		get
		{
			return winCount;
		}
		set
		{
			winCount = value;
		}
	}

	public bool IsRated
	{
		get
		{
			return isRated;
		}
		set
		{
			isRated = value;
		}
	}

	public bool IsRetryAvailable
	{
		get
		{
			return isRetryAvailable;
		}
		set
		{
			isRetryAvailable = value;
		}
	}

	public int LastSceneryIndex
	{
		get
		{
			return lastSceneryIndex;
		}
		set
		{
			lastSceneryIndex = value;
		}
	}

	/// <summary>
	/// Returns the live array, so callers can mark achievements as reported in place; assigning a
	/// new array changes how many A-keys SavePrefs writes.
	/// </summary>
	public bool[] AchievementsReported
	{
		get
		{
			return achievementsReported;
		}
		set
		{
			achievementsReported = value;
		}
	}

	/// <summary>
	/// Neither loaded nor saved, so these values last only for the session.
	/// </summary>
	public int[] AchievementStepsReported
	{
		get
		{
			return achievementStepsReported;
		}
		set
		{
			achievementStepsReported = value;
		}
	}

	public int TotalDeaths
	{
		get
		{
			return DeathCount + DeathCountBomb;
		}
	}

	public int GreenPeaceToUpdate
	{
		get
		{
			return greenPeaceToUpdate;
		}
		set
		{
			greenPeaceToUpdate = value;
		}
	}

	public int HospitalToUpdate
	{
		get
		{
			return hospitalToUpdate;
		}
		set
		{
			hospitalToUpdate = value;
		}
	}

	public int FiremanToUpdate
	{
		get
		{
			return firemanToUpdate;
		}
		set
		{
			firemanToUpdate = value;
		}
	}

	public int BrokenBlocksToUpdate
	{
		get
		{
			return brokenBlocksToUpdate;
		}
		set
		{
			brokenBlocksToUpdate = value;
		}
	}

	public int LastKillScareIndex
	{
		get
		{
			return lastKillScareIndex;
		}
		set
		{
			lastKillScareIndex = value;
		}
	}
}
