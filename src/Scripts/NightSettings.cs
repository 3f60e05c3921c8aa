/*
 * Holds one set of tuning numbers for a night: fuel, four torches, oxygen, power and fans, the
 * bomb timer, blocks, pickaxe timing and a monster meter. The struct is serializable so Unity can
 * store and edit arrays of it, as PlayerPreferences does with five entries, and the constructor
 * fills in a baseline.
 */
using UnityEngine;
using System;

[Serializable]
public struct NightSettings
{
	public float fuelAmount;

	public float fuelAddIncrement;

	public float fuelExtraConsumptionMin;

	public float fuelExtraConsumptionMax;

	public float fuelExtraTreshold;

	/// <summary>
	/// Defaults to false, and the four per-torch start fuel, capacity and consumption fields all
	/// get equal values (100, 100 and 0.5), so the baseline gives no difference between torches
	/// either way.
	/// </summary>
	public bool torchVariedCapacities;

	public float torchStartFuel;

	public float torchStartFuel1;

	public float torchStartFuel2;

	public float torchStartFuel3;

	public float torchStartFuel4;

	public float torch1Capacity;

	public float torch1Consumption;

	public float torch2Capacity;

	public float torch2Consumption;

	public float torch3Capacity;

	public float torch3Consumption;

	public float torch4Capacity;

	public float torch4Consumption;

	public float torchOffDelayMin;

	public float torchOffDelayMax;

	public float torchOffChance;

	public float torchOffSecondChance;

	public float oxygenStartValue;

	public float oxygenCapacity;

	public float oxygenBaseUsage;

	public float oxygenGeneratedMin;

	public float oxygenGeneratedMax;

	public float oxygenYellowWarningTreshold;

	public float oxygenRedWarningTreshold;

	public float powerCapacity;

	public float powerStartDrainMin;

	public float powerStartDrainMax;

	public float powerRecharge;

	public float powerDrain;

	public float powerDrainIncrement;

	public float powerFanDrain;

	public float powerFanStartRatio;

	public float powerFanRatio;

	public float powerFanMax;

	public float fan1MaxSpeed;

	public float fan2MaxSpeed;

	public int bombTimer;

	public int totalBlocks;

	public int blockLives;

	public int blockCrackEffect;

	public float pickAxeHitSpeed;

	public float pickAxeAfterHitDelay;

	public float monsterMeterIncrement;

	public float monsterMeterTunnelsDecrement;

	public float monsterMeterTorchMinIncrement;

	public float monsterMeterTorchMaxIncrement;

	public float monsterMeterTorchTreshold;

	public float monsterMeterScareOff;

	public float monsterMeterScareOffBonus;

	public float monsterMeterScareOffDelay;

	public float monsterMeterScareTreshold;

	public float monsterMeterScareChance;

	public float monsterMeterScareTimer;

	/// <summary>
	/// A struct cannot declare a parameterless constructor in this form of C#, so the bool exists
	/// only to select this one and its value is never read; new NightSettings(false) gives the same
	/// numbers. default(NightSettings), or an array slot never filled, leaves every field at zero
	/// instead.
	/// </summary>
	public NightSettings(bool init)
	{
		fuelAmount = 2000f;
		fuelAddIncrement = 0.5f;
		fuelExtraConsumptionMin = 0f;
		fuelExtraConsumptionMax = 1f;
		fuelExtraTreshold = 70f;
		torchVariedCapacities = false;
		torchStartFuel = 100f;
		torchStartFuel1 = 100f;
		torchStartFuel2 = 100f;
		torchStartFuel3 = 100f;
		torchStartFuel4 = 100f;
		torch1Capacity = 100f;
		torch2Capacity = 100f;
		torch3Capacity = 100f;
		torch4Capacity = 100f;
		torch1Consumption = 0.5f;
		torch2Consumption = 0.5f;
		torch3Consumption = 0.5f;
		torch4Consumption = 0.5f;
		// The torch-off delay range (15 to 35) and the power start drain range (40 to 65) are
		// min/max pairs; keep each min at or below its max when editing.
		torchOffDelayMin = 15f;
		torchOffDelayMax = 35f;
		torchOffChance = 30f;
		torchOffSecondChance = 0f;
		oxygenStartValue = 100f;
		oxygenCapacity = 100f;
		oxygenBaseUsage = 0.5f;
		oxygenGeneratedMin = 1f;
		oxygenGeneratedMax = 3.5f;
		// The yellow threshold of 40 sits above the red one of 20, and both lie below the start
		// value and capacity of 100.
		oxygenYellowWarningTreshold = 40f;
		oxygenRedWarningTreshold = 20f;
		powerCapacity = 100f;
		powerStartDrainMin = 40f;
		powerStartDrainMax = 65f;
		powerRecharge = 2f;
		powerDrain = 1.25f;
		powerDrainIncrement = 0.05f;
		powerFanDrain = 0.4f;
		powerFanStartRatio = 0.35f;
		powerFanRatio = 0.6f;
		powerFanMax = 2f;
		fan1MaxSpeed = 10f;
		fan2MaxSpeed = 10f;
		bombTimer = 300;
		totalBlocks = 60;
		blockLives = 10;
		blockCrackEffect = 2;
		pickAxeHitSpeed = 0.3f;
		pickAxeAfterHitDelay = 0.3f;
		monsterMeterIncrement = 0.5f;
		monsterMeterTunnelsDecrement = 0.1f;
		monsterMeterTorchMinIncrement = 0.1f;
		monsterMeterTorchMaxIncrement = 1f;
		monsterMeterTorchTreshold = 80f;
		monsterMeterScareOff = 5f;
		monsterMeterScareOffBonus = 0f;
		monsterMeterScareOffDelay = 5f;
		monsterMeterScareTreshold = 90f;
		monsterMeterScareChance = 40f;
		monsterMeterScareTimer = 10f;
	}
}
