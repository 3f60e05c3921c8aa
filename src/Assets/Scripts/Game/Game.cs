/*
 * Runs one round of a survival game scene. Awake picks a room and scenery prefab pair that differs
 * from the previous round, and InitData copies the current night's settings into this component
 * and its helper controllers. Each frame, Update advances the shared oxygen, engine power, fan
 * power and fuel values, sends mouse or touch input to the handler for the current room, and
 * refreshes the bars of the room on screen. Every room change goes through SetGUI and its
 * SetGUIUpdate coroutine, which holds isOnTransition while one canvas fades out and the next fades
 * in. The round ends through BombExploded, Scared or the victory path, which all call SetEnd; the
 * end screens then offer retry, continue, quit and share buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Analytics;
using AssemblyCSharp;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Any value above -1 in these two fields overrides the room-based fog end distance or lerp
    /// speed chosen in FogCheck. At -1 or below, the room defaults apply.
    /// </summary>
    public float customFogTarget = -1;
    public float customFogTargetSpeed = -1;
    public CanvasGroup fader;
    public CanvasGroup mainGUI;
    public CanvasGroup tunnelsRoomGUI;
    public CanvasGroup tunnelRoomGUI;
    public CanvasGroup ventRoomGUI;
    public CanvasGroup digRoomGUI;
    public CanvasGroup gameOverGUI;
    public CanvasGroup victoryGUI;
    public CanvasGroup pauseGUI;
    public CanvasGroup helpGUI;
    public GameObject buttonAddFuel;
    public GameObject buttonScare;
    public GameObject buttonRetry;
    public GameObject buttonMenu;
    public CanvasGroup digHint;
    /// <summary>
    /// AvalancheEndUpdate removes each entry as it drops the block. After one avalanche the list is
    /// empty, so a later run drops nothing.
    /// </summary>
    public List<Transform> avalancheBlocks = new List<Transform> ();
    public Canvas addFuelHintCanvas;
    public Text escape;
    public Text escapeNumber;
    public Text escapeNumberNext;
    public Text nightLabel;
    public Text scareLabel;
    public Text bombTimerLabel;
    public Text ventOverloaded;
    public Image victoryImage, escapeNum1, escapeNum2;
    public RawImage faderImage;
    /// <summary>
    /// Every Image in these four warning arrays must carry a ScalePulseUIObject and a SmoothShake
    /// component. WarningCheck, SetDigYellowWarning, SetDigRedWarning and CheckStressWarning fetch
    /// both components with GetComponent and use them without checking.
    /// </summary>
    public Image[] ventYellowWarning;
    public Image[] ventRedWarning;
    public Image[] digRedWarning;
    public Image[] digYellowWarning;
    public SmoothShake bombImageShake;
    public ScalePulseUIObject bombImageScale;
    public Transform tunnelTransform;
    public Transform tunnelExplodedTransform;
    public Transform ventStartButton;
	/// <summary>
	/// These colliders sit on the layer that the input raycasts test (mask 1&lt;&lt;8).
	/// SetGUIUpdate enables them only while the tunnels hub or vent GUI is shown, so clicks
	/// elsewhere do not reach them.
	/// </summary>
	public GameObject tunnelButtonColliders;
	public GameObject ventButtonColliders;
    public Wind wind;
    public Torch torch1;
    public Torch torch2;
    public Torch torch3;
    public Torch torch4;
    public GameObject escapeTorch;
    /// <summary>
    /// DebrisFall releases these bodies one at a time by clearing isKinematic. Bodies that are
    /// already non-kinematic are skipped.
    /// </summary>
    public Rigidbody[] debris;
    public ParticleEmitter dustStorm;
    public GameObject hands;
    public GameObject[] avalancheGround;
    public GameObject avalancheGroundUp;
    /// <summary>
    /// lastRoom and currentRoom change only when SetGUIUpdate runs with state true. targetRoom is a
    /// hand-off slot: SetGUI writes it and the coroutine reads it before its first yield. Because
    /// nested SetGUI calls overwrite it, read it only at the start of the coroutine.
    /// </summary>
    private Rooms lastRoom = Rooms.none;
    private Rooms currentRoom;
    private Rooms targetRoom;
    /// <summary>
    /// Holds the overlay state on top of the room: none while playing, pause while the pause menu
    /// is up, and help while the help page covers the pause menu. Update and the Escape key use it
    /// to tell which overlay to close.
    /// </summary>
    private Rooms extraRoom = Rooms.none;
    private PlayerPreferences playerPrefs;
    private bool isMouse;
    private bool isOnTransition;
    private bool isAddingFuel;
    private bool isStartingEngine;
    private bool isEngineRunning;
    private bool isEngineOverloaded;
    private bool tapDigHintShowed;
    /// <summary>
    /// FadeScareHint increments this on every scare click and fades the hint only when the count
    /// reaches exactly 2, so the hint disappears on the second click.
    /// </summary>
    private int tapScareHintShowState = 0;
    /// <summary>
    /// Indexed by torch MyID minus one, so each torch's MyID must be 1 to 4. After an entry is set,
    /// CheckFuelHint shows the add-fuel button for that torch only while its fuel is low.
    /// </summary>
    private bool[] tapFuelHintShowed = new bool[4];
    private bool shouldShowDigHint = true;
    private bool shouldShowDigWarning = true;
    private float digHintTimer;
    /// <summary>
    /// InitData overwrites this field and most of the oxygen and power tuning fields below from the
    /// night settings. Their inspector defaults therefore apply only until Awake runs. fuelAmount
    /// also serves as the full scale of the fuel bar.
    /// </summary>
    public float fuelAmount = 1000;
    /// <summary>
    /// A single pool shared by all four torches. AddFuel moves fuel out of it into whichever torch
    /// belongs to the current tunnel.
    /// </summary>
    private float currentFuel;
    public float fuelAddIncrement = 0.5f;
    public float fuelExtraConsumptionMin;
    public float fuelExtraConsumptionMax = 1;
    public float fuelExtraTreshold = 70;
    public FanMachine fanMachine;
    public PickAxe pickAxe;
    public BlockController blockController;
    public BombController bombController;
    public MonsterController monsterController;
    public EyesController eyesController;
    public ScalePulseUIObject fuelScale;
    public Image[] fuelSegments;
    private bool isReadyToSetBomb;
    public float oxygenCapacity = 100;
    public float oxygenBaseUsage = 0.5f;
    public float oxygenGeneratedMin = 1;
    public float oxygenGeneratedMax = 3.5f;
    public GameObject[] oxygenSegments;
    /// <summary>
    /// Update lowers this every frame by oxygenBaseUsage and raises it while the fan runs. It is
    /// clamped to 0..oxygenCapacity only on the frames when the fan is generating oxygen.
    /// </summary>
    private float currentOxygen;
    public float powerCapacity = 100;
    public float powerStartDrainMin = 40;
    public float powerStartDrainMax = 65;
    public float powerRecharge = 2;
    public float powerDrain = 1.25f;
    public float powerDrainIncrement = 0.05f;
    public float powerFanDrain = 0.4f;
    /// <summary>
    /// powerFanStartRatio converts the random start drain into an instant fan boost. For example, a
    /// drain of 50 at ratio 0.35 adds 50/100*0.35 = 0.175. powerFanRatio scales the per-second fan
    /// gain while the button is held, and powerFanMax caps the fan power.
    /// </summary>
    public float powerFanStartRatio = 0.35f;
    public float powerFanRatio = 0.6f;
    public float powerFanMax = 2;
    public GameObject[] powerSegments;
    private float currentPower;
    /// <summary>
    /// Fan power level, kept between 0 and powerFanMax. Oxygen generation interpolates between
    /// oxygenGeneratedMin and oxygenGeneratedMax by this value, so 1 gives the maximum rate and
    /// values above 1 go past it.
    /// </summary>
    private float currentFanPower;
    /// <summary>
    /// Grows by powerDrainIncrement on every frame the engine button is held, not per second. The
    /// per-second drain therefore keeps rising the longer the button stays down. Releasing the
    /// button or an overload resets it to 0.
    /// </summary>
    private float currentPowerDrainIncrement;
    /// <summary>
    /// Holds the random lump of power taken on the first frame of a press. The first frame after
    /// release refunds it once, so a short tap costs only the drain accumulated while held.
    /// </summary>
    private float lastPowerStartDrain;
    private bool isEnd;
    private bool isWin;
    private bool isGame;
    private bool isPaused;
    private Transform mainCamera;
    private Vector3 ventStartButtonOrigPos;
    private Vector3 ventStartButtonPush = new Vector3(0, 0, -0.25f);
    /// <summary>
    /// Once a torch's fuel hint has been dismissed, CheckFuelHint shows the add-fuel button again
    /// only while that torch's fuel is below this value.
    /// </summary>
    private float fuelHintShowLimit = 40;
    private bool maxOxygen;
    private bool zeroOxygen;
    private bool digYellowWarningActive;
    private bool digRedWarningActive;
    private bool oxygenYellowWarningActive;
    private bool oxygenRedWarningActive;
    /// <summary>
    /// Oxygen bands for WarningCheck. Above the yellow threshold no warning shows. Between the two
    /// thresholds the yellow warning shows. At or below the red threshold only the red warning
    /// shows, and the oxygen bar also flashes red.
    /// </summary>
    private float oxygenYellowWarningTreshold;
    private float oxygenRedWarningTreshold;
    private float digYWTimer;
    private float digRWTimer;
    private float oxyYWTimer;
    private float oxyRWTimer;
    /// <summary>
    /// When variedStartFuel is true, RefillTorches gives each torch its own start amount,
    /// torchStartFuel1 to torchStartFuel4. Otherwise every torch gets torchStartFuel.
    /// </summary>
    private bool variedStartFuel;
    private float torchStartFuel;
    private float torchStartFuel1;
    private float torchStartFuel2;
    private float torchStartFuel3;
    private float torchStartFuel4;
    private Text buttonAddFuelText;
    private Text buttonScareText;
    private Image[] buttonAddFuelImages;
    private Image[] buttonScareImages;
    private string buttonScareTextString;
    private string buttonAddFuelTextString;
    /// <summary>
    /// This is the material shared by the oxygen segments, so every renderer using it changes
    /// colour together. OnDestroy writes the neutral colour back so the red flash does not carry
    /// over past this scene.
    /// </summary>
    private Material oxygenSegmentMaterial;
    /// <summary>
    /// Blend factor from 0 to 1 between white and red for the oxygen bar. During the red warning it
    /// ping-pongs. Afterwards it climbs back toward 1 to fade the bar to white.
    /// </summary>
    private float oxygenSegmentMaterialT;
    public Transform[] roomPrefabs;
    public Transform[] sceneryPrefabs;
    private int roomIndex;
    public CameraTransitions cameraTransitions;

    /// <summary>
    /// Parallel lists: entry i of audioSourcesTimes is the playback time of audioSources[i] when
    /// pause was pressed. OnClickButtonResume replays the sources in that order and then clears
    /// both lists.
    /// </summary>
    private List<AudioSource> audioSources = new List<AudioSource>();
    private List<float> audioSourcesTimes = new List<float>();

    /// <summary>
    /// Runs before Start. It prepares scene references, chooses the level prefabs and loads the
    /// night settings, so that Start's RefillTorches uses values InitData has already set.
    /// </summary>
    void Awake ()
    {
        mainCamera = Camera.main.transform;
        // VentStartButtonPushReturn eases the vent start button back to this rest position, and
        // OnPressStartEngineButton pushes it away from here by ventStartButtonPush.
        ventStartButtonOrigPos = ventStartButton.position;

        // On desktop and in the editor, Update routes input to MouseManager; on other devices it
        // uses TouchManager.
        if (SystemInfo.deviceType == DeviceType.Desktop || Application.isEditor)
            isMouse = true;

        // The scene must contain an object tagged PlayerPreferences that has the component;
        // otherwise this throws. Night index, scenery history, retry and statistics all come from
        // it.
        playerPrefs = GameObject.FindWithTag ("PlayerPreferences").GetComponent<PlayerPreferences> ();

        // Redraws at most 30 times while the draw equals the previous round's index. With a single
        // prefab, the loop gives up and reuses index 0. roomPrefabs and sceneryPrefabs are indexed
        // together, so both arrays must be the same length.
        roomIndex = UnityEngine.Random.Range (0, roomPrefabs.Length);
        int count = 0;
        while (playerPrefs.LastSceneryIndex == roomIndex && count++ < 30)
            roomIndex = UnityEngine.Random.Range (0, roomPrefabs.Length);
        playerPrefs.LastSceneryIndex = roomIndex;

        Instantiate (roomPrefabs [roomIndex]);
        Instantiate (sceneryPrefabs [roomIndex]);

        // Cached once from the first segment. UpdateOxygenBarEffect tints this shared material
        // rather than giving each segment its own.
        oxygenSegmentMaterial = oxygenSegments [0].renderer.sharedMaterial;
        buttonAddFuelImages = buttonAddFuel.GetComponentsInChildren<Image> (true);
        // The FuelHint and ScareHint children must exist. Their starting texts are saved so that
        // SetAddFuelButtonState can restore the text after FadeFuelHint blanks it.
        buttonAddFuelText = buttonAddFuel.transform.FindChild ("FuelHint").GetComponent<Text> ();
        buttonAddFuelTextString = buttonAddFuelText.text;
        buttonScareImages = buttonScare.GetComponentsInChildren<Image> (true);
        buttonScareText = buttonScare.transform.FindChild ("ScareHint").GetComponent<Text> ();
        buttonScareTextString = buttonScareText.text;

        InitData ();

		// Both collider groups stay off until SetGUIUpdate shows the tunnels hub or the vent room.
		// This stops raycasts from hitting them during the intro.
		tunnelButtonColliders.SetActive (false);
		ventButtonColliders.SetActive (false);

        // Fades the full-screen fader from opaque to clear over one second, then deactivates it
        // through deactivateAtEnd.
        CrossFadeAlphaCanvasGroup (fader, 1, 0, 1, true, true, true);
    }

    /// <summary>
    /// Copies one night's tuning into this component and the torches, fan, bomb, blocks, pickaxe,
    /// monster and wind. CurrentNight must be a valid index into NightsSettings.
    /// </summary>
    void InitData ()
    {
        NightSettings ns = playerPrefs.NightsSettings [playerPrefs.CurrentNight];
        // CurrentNight counts from 0 while the label counts from 1, so night 0 shows ESCAPE 1.
        nightLabel.text = "ESCAPE " + (playerPrefs.CurrentNight + 1);
        variedStartFuel = ns.torchVariedCapacities;
        torchStartFuel = ns.torchStartFuel;
        torchStartFuel1 = ns.torchStartFuel1;
        torchStartFuel2 = ns.torchStartFuel2;
        torchStartFuel3 = ns.torchStartFuel3;
        torchStartFuel4 = ns.torchStartFuel4;
        torch1.fuelCapacity = ns.torch1Capacity;
        torch1.fuelConsumption = ns.torch1Consumption;
        torch2.fuelCapacity = ns.torch2Capacity;
        torch2.fuelConsumption = ns.torch2Consumption;
        torch3.fuelCapacity = ns.torch3Capacity;
        torch3.fuelConsumption = ns.torch3Consumption;
        torch4.fuelCapacity = ns.torch4Capacity;
        torch4.fuelConsumption = ns.torch4Consumption;
        fuelAmount = ns.fuelAmount;
        fuelAddIncrement = ns.fuelAddIncrement;
        fuelExtraConsumptionMin = ns.fuelExtraConsumptionMin;
        fuelExtraConsumptionMax = ns.fuelExtraConsumptionMax;
        fuelExtraTreshold = ns.fuelExtraTreshold;
        oxygenCapacity = ns.oxygenCapacity;
        oxygenBaseUsage = ns.oxygenBaseUsage;
        oxygenGeneratedMin = ns.oxygenGeneratedMin;
        oxygenGeneratedMax = ns.oxygenGeneratedMax;
        oxygenYellowWarningTreshold = ns.oxygenYellowWarningTreshold;
        oxygenRedWarningTreshold = ns.oxygenRedWarningTreshold;
        powerCapacity = ns.powerCapacity;
        powerStartDrainMin = ns.powerStartDrainMin;
        powerStartDrainMax = ns.powerStartDrainMax;
        powerRecharge = ns.powerRecharge;
        powerDrain = ns.powerDrain;
        powerDrainIncrement = ns.powerDrainIncrement;
        powerFanDrain = ns.powerFanDrain;
        powerFanStartRatio = ns.powerFanStartRatio;
        powerFanRatio = ns.powerFanRatio;
        powerFanMax = ns.powerFanMax;
        fanMachine.fan1MaxSpeed = ns.fan1MaxSpeed;
        fanMachine.fan2MaxSpeed = ns.fan2MaxSpeed;
        
        // Each round starts with a full fuel pool and full engine power, and with oxygen at the
        // night's own start value, which may be less than capacity.
        currentFuel = fuelAmount;
        currentOxygen = ns.oxygenStartValue;
        currentPower = powerCapacity;
        bombController.bombTimer = ns.bombTimer;
        // The number of blocks to break before the bomb stage. DestroyedBlocks compares
        // currentBlockProgress against it.
        blockController.targetBlockProgress = ns.totalBlocks;
        blockController.blockLives = ns.blockLives;
        blockController.blockCrackEffect = ns.blockCrackEffect;
        pickAxe.hitSpeed = ns.pickAxeHitSpeed;
        pickAxe.afterHitDelay = ns.pickAxeAfterHitDelay;
        monsterController.monsterMeterIncrement = ns.monsterMeterIncrement;
        monsterController.monsterMeterScareChance = ns.monsterMeterScareChance;
        monsterController.monsterMeterScareOff = ns.monsterMeterScareOff;
        monsterController.monsterMeterScareOffBonus = ns.monsterMeterScareOffBonus;
        monsterController.monsterMeterScareOffDelay = ns.monsterMeterScareOffDelay;
        monsterController.monsterMeterScareTimer = ns.monsterMeterScareTimer;
        monsterController.monsterMeterScareTreshold = ns.monsterMeterScareTreshold;
        monsterController.monsterMeterTorchMaxIncrement = ns.monsterMeterTorchMaxIncrement;
        monsterController.monsterMeterTorchMinIncrement = ns.monsterMeterTorchMinIncrement;
        monsterController.monsterMeterTorchTreshold = ns.monsterMeterTorchTreshold;
        monsterController.monsterMeterTunnelsDecrement = ns.monsterMeterTunnelsDecrement;
        wind.windChance = ns.torchOffChance;
        wind.windTimeoutMin = ns.torchOffDelayMin;
        wind.windTimeoutMax = ns.torchOffDelayMax;
        // The scare percentage label is only visible when the player preference enables it.
        // UpdateScareLabel keeps it disabled otherwise.
        scareLabel.enabled = playerPrefs.scareInfo;
    }

    /// <summary>
    /// Start runs after every Awake, so the start fuel values InitData copied are ready here.
    /// </summary>
    void Start ()
    {
        RefillTorches ();
    }

	/// <summary>
	/// Begins play: it moves the camera to the tunnels hub, draws the fuel and oxygen bars once,
	/// fades in the main GUI and opens the hub GUI through SetGUI. It also starts the monster.
	/// </summary>
	public void StartGame ()
	{
		isGame = true;
		cameraTransitions.GoToTarget (Rooms.tunnels);
		UpdateFuelBarEffect ();
		UpdateOxygenBarEffect ();
		CrossFadeAlphaCanvasGroup (mainGUI, 0, 1, 0.5f, true, false);
		SetGUI (Rooms.tunnels, true);
		monsterController.SetActive (true);
	}

    /// <summary>
    /// Uses Torch.AddFuel, so each torch gets this amount added to whatever it already holds rather
    /// than being set to it.
    /// </summary>
    void RefillTorches ()
    {
        torch1.AddFuel (variedStartFuel ? torchStartFuel1 : torchStartFuel);
        torch2.AddFuel (variedStartFuel ? torchStartFuel2 : torchStartFuel);
        torch3.AddFuel (variedStartFuel ? torchStartFuel3 : torchStartFuel);
        torch4.AddFuel (variedStartFuel ? torchStartFuel4 : torchStartFuel);
    }

    /// <summary>
    /// Per-frame order: the help-close check, fog, then, while neither ended nor paused, warnings,
    /// oxygen drain, input, engine power, oxygen generation and bar refresh. Power is settled
    /// before generation, so a press on this frame feeds the fan on this same frame.
    /// </summary>
    void Update ()
    {
        // While paused, Escape only closes the help page. The branch further down is skipped
        // because isPaused is true.
        if (isPaused && extraRoom == Rooms.help && Input.GetKey (KeyCode.Escape))
            OnClickButtonBackHelp ();

        // Fog keeps easing after the round ends, so the victory and none rooms still reach their
        // wider fog distance.
        if (!isPaused)
        {
            // Fog
            FogCheck ();
        }

        if (!isEnd && !isPaused)
        {
            // Warnings
            WarningCheck ();
            UpdateScareLabel ();
            
            // Oxygen drain
            if (currentOxygen > 0)
            {
                // Drains oxygenBaseUsage per second. For example, 0.5 per second empties 100 units
                // in 200 seconds when the fan is off.
                currentOxygen -= oxygenBaseUsage * Time.deltaTime;
                
                // maxOxygen is cleared below 90 but set again only above 99. This gap means one
                // full tank is counted only once, instead of once for every small dip near the
                // top.
                if (currentOxygen < 90 && maxOxygen)
                    maxOxygen = false;
            }
            else if (!zeroOxygen)
            {
                zeroOxygen = true;
                playerPrefs.IncreaseOxygenAtZero ();
            }
            
            // Input is ignored during a room transition. Buttons and the Escape key cannot start a
            // second SetGUI while one is still running.
            if (!isOnTransition)
            {
                if (isMouse)
                    MouseManager ();
                else
                    TouchManager ();

                // Escape backs out one level: from a tunnel, the vent or the dig room it returns
                // to the hub, and from the hub it opens the pause menu.
                if (Input.GetKey (KeyCode.Escape))
                {
                    if (currentRoom == Rooms.tunnels)
                        OnClickButtonPause ();
                    else if (currentRoom == Rooms.tunnel1 || currentRoom == Rooms.tunnel2 || currentRoom == Rooms.tunnel3 || currentRoom == Rooms.tunnel4)
                        OnClickButtonTunnelsRoom ();
                    else if (currentRoom == Rooms.vent || currentRoom == Rooms.dig)
                        OnClickButtonTunnelsRoom ();
                    
                    if (extraRoom == Rooms.help)
                        OnClickButtonBackHelp ();
                }
            }

            // Logic when pressing start button
            if (isStartingEngine)
            {
                // First frame of a press: it takes a random lump between powerStartDrainMin and
                // powerStartDrainMax plus one unscaled powerDrain. For example, capacity 100, a
                // roll of 50 and drain 1.25 leave 48.75 power and add 0.175 fan power at a ratio
                // of 0.35. If the power would reach 0 or below, the engine overloads instead.
                if (!isEngineOverloaded)
                {
                    if (!isEngineRunning)
                    {
                        lastPowerStartDrain = UnityEngine.Random.Range (powerStartDrainMin, powerStartDrainMax);
                        currentPower -= lastPowerStartDrain + powerDrain;
                        
                        if (currentPower <= 0)
                        {
                            EngineOverload ();
                        }
                        else
                        {
                            // The EngineStart boost runs only when the fan has fully stopped, so
                            // re-pressing while the fan still spins gets no extra ramp.
                            if (currentFanPower <= 0)
                                StartCoroutine (EngineStart ());
                            
                            currentFanPower += lastPowerStartDrain / 100f * powerFanStartRatio;
                            isEngineRunning = true;
                        }
                    }
                    else
                    {
                        // While the button is held, power falls by powerDrain plus the growing
                        // increment each second, and the fan gains powerDrain*powerFanRatio each
                        // second. At 60 frames per second with an increment of 0.05, the extra
                        // drain reaches 3 per second after one second of holding.
                        currentPower -= (powerDrain + currentPowerDrainIncrement) * Time.deltaTime;
                        currentFanPower += powerDrain * Time.deltaTime * powerFanRatio;
                        currentFanPower = Mathf.Clamp (currentFanPower, 0, powerFanMax);
                        currentPower = Mathf.Clamp (currentPower, 0, powerCapacity);
                        currentPowerDrainIncrement += powerDrainIncrement;
                        
                        // The check compares against exactly 0, which works only because the clamp
                        // above forces any negative power to 0.
                        if (currentPower == 0)
                            EngineOverload ();
                    }
                }
            }
            else if (!isEngineOverloaded)
            {
                // First frame after release: the start lump is refunded once, clamped to capacity.
                // Later frames recharge by powerRecharge per second until capacity is reached. The
                // refund and the recharge are both skipped while the engine is overloaded.
                if (lastPowerStartDrain > 0)
                {
                    currentPower = Mathf.Clamp (currentPower + lastPowerStartDrain, 0, powerCapacity);
                    lastPowerStartDrain = 0;
                }
                else if (currentPower < powerCapacity)
                {
                    currentPower += powerRecharge * Time.deltaTime;
                }
            }
            
            // Oxygen generation if fan system is running
            if (currentFanPower > 0)
            {
                // For example, with a generation range of 1 to 3.5 and fan power 0.175, oxygen
                // rises by 1 + 2.5*0.175 = 1.4375 per second. That is on top of the separate base
                // drain.
                currentOxygen += (oxygenGeneratedMin + (oxygenGeneratedMax - oxygenGeneratedMin) * currentFanPower) * Time.deltaTime;
                currentOxygen = Mathf.Clamp (currentOxygen, 0, oxygenCapacity);
                
                if (currentOxygen > 99 && !maxOxygen)
                {
                    maxOxygen = true;
                    playerPrefs.IncreaseOxygenAtMax ();
                }
                
                if (currentOxygen > 15)
                    zeroOxygen = false;
                
                // The fan winds down only while the button is released. At powerFanDrain 0.4, a
                // fan power of 0.175 lasts about 0.44 seconds.
                if (!isStartingEngine)
                {
                    currentFanPower -= powerFanDrain * Time.deltaTime;
                    currentFanPower = Mathf.Clamp (currentFanPower, 0, powerFanMax);
                }
                
                fanMachine.UpdateFans (currentFanPower);
            }

            // Bars are refreshed only for the room on screen. The fuel bar changes only while fuel
            // is being added, so it is also redrawn on entering the hub and at StartGame.
            if (currentRoom == Rooms.vent)
            {
                UpdateOxygenBarEffect ();
                UpdatePowerBarEffect ();
            }
            else if (currentRoom == Rooms.tunnel1 || currentRoom == Rooms.tunnel2 || currentRoom == Rooms.tunnel3 || currentRoom == Rooms.tunnel4)
            {
                if (isAddingFuel)
                {
                    AddFuel ();
                    UpdateFuelBarEffect ();
                }
            }
        }
    }

    /// <summary>
    /// Writes back the doubled-white colour (2,2,2), which is what UpdateOxygenBarEffect produces
    /// at a full white blend. The shared material then does not stay tinted red.
    /// </summary>
    void OnDestroy ()
    {
        oxygenSegmentMaterial.SetVector ("_Color", new Vector3 (2, 2, 2));
    }

    /// <summary>
    /// The default color is the zero vector, so the fader is tinted black unless a colour such as
    /// Vector3.one for white is passed.
    /// </summary>
    public void SetFader (bool fadeIn = true, float duration = 1, float delay = 0, Vector3 color = new Vector3())
    {
        StartCoroutine (FaderOffDelay (fadeIn, duration, delay, color));
    }

    /// <summary>
    /// Applies the tint at once, waits delay, and then fades the fader in (0 to 1) or out (1 to 0).
    /// After a fade-out it also deactivates the fader object. After a fade-in the fader stays
    /// active and opaque.
    /// </summary>
    IEnumerator FaderOffDelay (bool fadeIn, float duration, float delay, Vector3 color)
    {
        fader.gameObject.SetActive (true);
        Color c = faderImage.color;
        c.r = color.x;
        c.g = color.y;
        c.b = color.z;
        faderImage.color = c;
        yield return new WaitForSeconds (delay);
        
        if (fadeIn)
            CrossFadeAlphaCanvasGroup (fader, 0, 1, duration, true, true);
        else
            CrossFadeAlphaCanvasGroup (fader, 1, 0, duration, true, true);
        
        yield return new WaitForSeconds (delay);
        
        if (!fadeIn)
            fader.gameObject.SetActive (false);
    }

    /// <summary>
    /// Eases the fog end distance toward a target chosen by room: 10 in the tunnels, 35 in the
    /// victory or none state, and 20 otherwise. The custom target and speed fields override these
    /// values.
    /// </summary>
    void FogCheck ()
    {
        // Check currentRoom, set target value
        float target = 20;
        float speed = 0.1f;

        if (customFogTarget > -1)
            target = customFogTarget;
        else
        {
            switch (currentRoom)
            {
                case Rooms.tunnel1:
                case Rooms.tunnel2:
                case Rooms.tunnel3:
                case Rooms.tunnel4:
                    target = 10;
                    break;
                case Rooms.victory:
				case Rooms.none:
                    target = 35;
                    speed = 0.02f;
                    break;
                default:
                    target = 20;
                    break;
            }
        }

        if (customFogTargetSpeed > -1)
            speed = customFogTargetSpeed;

        // The Lerp moves a fixed fraction per frame, not per second. Going from 20 to 10 at 0.1
        // gives 19, then 18.1, then 17.29, and so on. Once the value is within 0.1 of the target
        // it snaps to the target so the check above stops firing.
        if (target != RenderSettings.fogEndDistance)
        {
            RenderSettings.fogEndDistance = Mathf.Lerp (RenderSettings.fogEndDistance, target, speed);
            if (Mathf.Abs (target - RenderSettings.fogEndDistance) < 0.1f)
                RenderSettings.fogEndDistance = target;
        }
    }

    public void UpdateBombTimerLabel (string time)
    {
        bombTimerLabel.text = time;
    }

    /// <summary>
    /// Formats the monster meter to two decimals, so 12.5 becomes "12.50%". If the setting is off,
    /// the label is disabled instead.
    /// </summary>
    public void UpdateScareLabel ()
    {
        if (playerPrefs.scareInfo)
            scareLabel.text = monsterController.monsterMeter.ToString ("F2") + "%";
        else
            scareLabel.enabled = false;
    }

    /// <summary>
    /// For 20 frames after a cold start, this repeats the same drain and fan gain that Update
    /// applies while the engine runs. The early ramp is doubled on those frames and is not clamped
    /// here.
    /// </summary>
    IEnumerator EngineStart ()
    {
        for (int i = 0; i < 20; ++i)
        {
            currentPower -= (powerDrain + currentPowerDrainIncrement) * Time.deltaTime;
            currentFanPower += powerDrain * Time.deltaTime * powerFanRatio;
            yield return 0;
        }
    }

    /// <summary>
    /// Empties power and clears the start lump so no refund happens, then releases the button. It
    /// logs an analytics event, routes the video ad callbacks to the overload handlers and shows
    /// the ad. Overloaded keeps the engine locked for five seconds.
    /// </summary>
    void EngineOverload ()
    {
        isEngineOverloaded = true;
        isEngineRunning = false;
        currentPowerDrainIncrement = 0;
        lastPowerStartDrain = 0;
        currentPower = 0;
        OnReleaseStartEngineButton ();
        UpdatePowerBarEffect ();
        Dictionary<string, string> eventBody = new Dictionary<string, string> ();
        eventBody ["Level"] = "ESCAPE " + (playerPrefs.CurrentNight + 1);
        Analytics.Flurry.Instance.LogEvent ("Overload - Zobrazeni reklamy", eventBody);

        Reklama.OnVideoStarted = onVideoAdStarted;
        Reklama.OnVideoWatched = onVideoAdWatched;
        Reklama.OnVideoEnded = onVideoAdEndedOvercharge;
        Reklama.ShowVideolAd();
        
        StartCoroutine (Overloaded ());
    }

    /// <summary>
    /// While isEngineOverloaded is true, OnPressStartEngineButton returns early and Update skips
    /// recharging. Power therefore stays at 0 for these five seconds unless the ad-watched callback
    /// refills it.
    /// </summary>
    IEnumerator Overloaded ()
    {
        ventOverloaded.gameObject.SetActive (true);
        yield return new WaitForSeconds (5);
        ventOverloaded.gameObject.SetActive (false);
        isEngineOverloaded = false;
    }

    /// <summary>
    /// Moves fuelAddIncrement per second from the shared pool into the current tunnel's torch. The
    /// pool is checked only for being above zero, so the last frame can take it slightly negative.
    /// The pool is charged before the torch call, whatever amount the torch accepts.
    /// </summary>
    void AddFuel ()
    {
        if (currentFuel > 0)
        {
            currentFuel -= fuelAddIncrement * Time.deltaTime;
            playerPrefs.IncreaseFireman (fuelAddIncrement * Time.deltaTime);
        }
        else
            return;
        
        switch (currentRoom)
        {
            case Rooms.tunnel1:
                torch1.AddFuel (fuelAddIncrement * Time.deltaTime);
                break;
            case Rooms.tunnel2:
                torch2.AddFuel (fuelAddIncrement * Time.deltaTime);
                break;
            case Rooms.tunnel3:
                torch3.AddFuel (fuelAddIncrement * Time.deltaTime);
                break;
            case Rooms.tunnel4:
                torch4.AddFuel (fuelAddIncrement * Time.deltaTime);
                break;
        }
    }

    /// <summary>
    /// Runs every unpaused frame before the round ends. It keeps the dig hint, dig warnings and
    /// oxygen warnings in step with time, the bomb timer and the current oxygen.
    /// </summary>
    void WarningCheck ()
    {
        // If the dig room has not been opened within 15 seconds, the yellow dig warning comes on.
        // OnClickButtonDigRoom clears shouldShowDigHint, which stops this timer.
        if (shouldShowDigHint)
        {
            digHintTimer += Time.deltaTime;
            
            if (digHintTimer >= 15)
            {
                shouldShowDigHint = false;
                SetDigYellowWarning (true);
            }
        }

        if (digYellowWarningActive)
            digYWTimer += Time.deltaTime;

        if (digRedWarningActive)
            digRWTimer += Time.deltaTime;

        // Fires once: when the bomb timer drops to 20 or below before a bomb is set, the yellow
        // dig warning becomes the red one.
        if (shouldShowDigWarning && !bombController.IsSet && bombController.bombTimer <= 20)
        {
            shouldShowDigWarning = false;
            SetDigYellowWarning (false);
            SetDigRedWarning (true);
        }

        // For example, with thresholds of 40 and 20, oxygen at 30 shows yellow only, and oxygen at
        // 15 clears yellow and shows red. Each band timer is reset to 0 when its warning is
        // removed.
        if (currentOxygen < oxygenYellowWarningTreshold)
        {
            if (currentOxygen > oxygenRedWarningTreshold)
            {
                if (!oxygenYellowWarningActive)
                {
                    oxygenYellowWarningActive = true;
                    
                    foreach (Image img in ventYellowWarning)
                    {
                        img.enabled = true;
                        img.GetComponent<ScalePulseUIObject> ().enabled = true;
                        SmoothShake ss = img.GetComponent<SmoothShake> ();
                        
                        if (!ss.enabled)
                            ss.enabled = true;
                        
                        if (oxyYWTimer > 7.5f)
                            ss.InstantActive ();
                    }
                }
                
                // This band timer measures how long the yellow warning has been showing.
                // CheckStressWarning reads it after each room transition and makes long-running
                // warnings shake at once.
                if (oxygenYellowWarningActive)
                    oxyYWTimer += Time.deltaTime;
            }
            else
            {
                if (oxygenYellowWarningActive)
                {
                    oxygenYellowWarningActive = false;
                    oxyYWTimer = 0;
                    
                    foreach (Image img in ventYellowWarning)
                    {
                        img.enabled = false;
                        img.GetComponent<ScalePulseUIObject> ().enabled = false;
                        img.GetComponent<SmoothShake> ().enabled = false;
                    }
                }
                
                if (!oxygenRedWarningActive)
                {
                    oxygenRedWarningActive = true;
                    
                    foreach (Image img in ventRedWarning)
                    {
                        img.enabled = true;
                        img.GetComponent<ScalePulseUIObject> ().enabled = true;
                        SmoothShake ss = img.GetComponent<SmoothShake> ();
                        
                        if (!ss.enabled)
                            ss.enabled = true;
                        
                        if (oxyRWTimer > 7.5f)
                            ss.InstantActive ();
                    }
                }
                
                if (oxygenRedWarningActive)
                    oxyRWTimer += Time.deltaTime;
            }
        }
        else
        {
            if (oxygenYellowWarningActive)
            {
                oxygenYellowWarningActive = false;
                oxyYWTimer = 0;
                
                foreach (Image img in ventYellowWarning)
                {
                    img.enabled = false;
                    img.GetComponent<ScalePulseUIObject> ().enabled = false;
                    img.GetComponent<SmoothShake> ().enabled = false;
                }
            }
            
            if (oxygenRedWarningActive)
            {
                oxygenRedWarningActive = false;
                oxyRWTimer = 0;
                
                foreach (Image img in ventRedWarning)
                {
                    img.enabled = false;
                    img.GetComponent<ScalePulseUIObject> ().enabled = false;
                    img.GetComponent<SmoothShake> ().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Before the player has pressed add-fuel in this tunnel, the button always shows. After that,
    /// it shows only while the torch has less than fuelHintShowLimit fuel. This must run in a
    /// tunnel room, because GetActiveTorch returns null elsewhere.
    /// </summary>
    void CheckFuelHint ()
    {
        if (tapFuelHintShowed [GetActiveTorch ().MyID - 1])
        {
            if (GetActiveTorch ().fuel < fuelHintShowLimit)
            {
                SetAddFuelButtonState (true);
            }
            else
                SetAddFuelButtonState (false);
        }
        else
            SetAddFuelButtonState (true);
    }

    /// <summary>
    /// Showing restores alpha to 1, because FadeFuelHint leaves the canvas group at 0. It also
    /// re-enables the images and restores the saved hint text. Hiding disables the images and
    /// blanks the text but leaves alpha unchanged.
    /// </summary>
    void SetAddFuelButtonState (bool state)
    {
        if (state)
        {
            buttonAddFuel.GetComponent<CanvasGroup> ().alpha = 1;
            
            foreach (Image img in buttonAddFuelImages)
                img.enabled = true;
            
            buttonAddFuelText.text = buttonAddFuelTextString;
        }
        else
        {
            foreach (Image img in buttonAddFuelImages)
                img.enabled = false;
            
            buttonAddFuelText.text = string.Empty;
        }
    }

    /// <summary>
    /// Segment i is lit while fuel exceeds i/n of the full amount. For example, with 1000 fuel, 10
    /// segments and 450 left, segments 0 to 4 are lit (thresholds 0 to 400). Fades start only from
    /// an alpha of exactly 0 or 1, so a segment still fading is left alone.
    /// </summary>
    void UpdateFuelBarEffect ()
    {
        for (int i = 0; i < fuelSegments.Length; i++)
        {
            if (currentFuel > fuelAmount * i / fuelSegments.Length)
            {
                if (fuelSegments [i].color.a == 0)
                    fuelSegments [i].CrossFadeAlpha (1, 0.25f, false);
            }
            else
            {
                if (fuelSegments [i].color.a == 1)
                    fuelSegments [i].CrossFadeAlpha (0, 0.25f, false);
            }
        }
    }

    /// <summary>
    /// Lights segments the same way as the fuel bar, using oxygenCapacity. Below the red threshold
    /// the shared material ping-pongs between white and red over a 0.8 second cycle; for example,
    /// Time.time 0.2 gives a blend of 0.5. Colours are doubled before being written to _Color.
    /// </summary>
    void UpdateOxygenBarEffect ()
    {
        for (int i = 0; i < oxygenSegments.Length; i++)
        {
            if (currentOxygen > oxygenCapacity * i / oxygenSegments.Length)
            {
                if (!oxygenSegments [i].activeSelf)
                    oxygenSegments [i].SetActive (true);
                
                if (currentOxygen < oxygenRedWarningTreshold)
                {
                    oxygenSegmentMaterialT = Mathf.PingPong (Time.time, 0.4f) / 0.4f;
                    Color c = Color.Lerp (Color.white, Color.red, oxygenSegmentMaterialT);
                    oxygenSegmentMaterial.SetVector ("_Color", new Vector3 (c.r * 2, c.g * 2, c.b * 2));
                }
                else if (oxygenSegmentMaterialT < 1)
                {
                    oxygenSegmentMaterialT += Time.deltaTime;
                    Color c = Color.Lerp (Color.red, Color.white, oxygenSegmentMaterialT);
                    oxygenSegmentMaterial.SetVector ("_Color", new Vector3 (c.r * 2, c.g * 2, c.b * 2));
                }
            }
            else
            {
                if (oxygenSegments [i].activeSelf)
                    oxygenSegments [i].SetActive (false);
            }
        }
    }

    /// <summary>
    /// Sets every segment's active state on every call. Power 48.75 out of 100 on 10 segments
    /// lights segments 0 to 4.
    /// </summary>
    void UpdatePowerBarEffect ()
    {
        for (int i = 0; i < powerSegments.Length; i++)
        {
            if (currentPower > powerCapacity * i / powerSegments.Length)
                powerSegments [i].SetActive (true);
            else
                powerSegments [i].SetActive (false);
        }
    }

    /// <summary>
    /// Called once the current set of blocks has been broken. If more blocks remain, the next set
    /// is reactivated and the camera steps forward. Otherwise the pickaxe is put away, the bomb is
    /// armed and the red dig warning is cleared, because the bomb is now set.
    /// </summary>
    public void DestroyedBlocks ()
    {
        if (blockController.currentBlockProgress < blockController.targetBlockProgress)
        {
            blockController.ResetActiveStates ();
            blockController.SetActive (true);
            cameraTransitions.AdvanceDigPosition ();
        }
        else
        {
            cameraTransitions.AdvanceDigPosition ();
            isReadyToSetBomb = true;
            pickAxe.SetActive (false);
            bombController.SetActive (true);
            bombController.SetBomb ();
            SetDigRedWarning (false);
        }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||. The player loses when the bomb is set and the camera is in
    /// the dig room within bombKillDistance, or when the bomb was never set. effectOnly only plays
    /// the avalanche. Any other case, meaning a set bomb with the player outside the dig room or
    /// far enough away, is a win.
    /// </summary>
    public void BombExploded (bool effectOnly = false)
    {
        if (bombController.IsSet && currentRoom == Rooms.dig && Vector3.Distance (mainCamera.position, bombController.transform.position) < bombController.bombKillDistance || !bombController.IsSet || effectOnly)
        {
            if (!effectOnly)
            {
                SetEnd ();
                playerPrefs.SetDieNight (true);
            }
            
            StartCoroutine (AvalancheEndUpdate (effectOnly));
        }
        else
        {
            CameraShake (2, 0.02f);
            isWin = true;
            SetEnd ();
            // Swaps the intact tunnel for its exploded position and moves the exploded marker to
            // the origin. The dust storm and escape torch then open the exit that
            // OnClickButtonDigRoom uses after the end.
            tunnelTransform.position = tunnelExplodedTransform.position;
            tunnelExplodedTransform.position = Vector3.zero;
            dustStorm.gameObject.SetActive (true);
            dustStorm.emit = true;
            escapeTorch.SetActive (true);
            bombController.Stop ();
            blockController.ClearBlocks ();
            cameraTransitions.SetEndDigPoints ();
            SetDigRedWarning (true, false);
        }
    }

    /// <summary>
    /// Freezes play: isEnd stops Update's simulation and input, the pickaxe, monster and bomb stop,
    /// and held buttons are released. Room transitions are cancelled only on a loss, so the victory
    /// path's transitions keep running.
    /// </summary>
    public void SetEnd ()
    {
        isEnd = true;
        pickAxe.SetActive (false);
        monsterController.SetActive (false);
        bombController.Stop ();
        
        // StopCoroutine with a name stops every SetGUIUpdate started by name. That is why SetGUI
        // starts it by string rather than by IEnumerator.
        if (!isWin)
            StopCoroutine ("SetGUIUpdate");
        
        if (isAddingFuel)
            OnReleaseAddTorchFuel ();
        
        if (isEngineRunning)
            OnReleaseStartEngineButton ();
    }

    public void CameraVictoryEnd ()
    {
        playerPrefs.SetVictoryNight ();
        SetGUI (Rooms.victory);
        CrossFadeAlphaCanvasGroup (mainGUI, 1, 0, 0.5f, false, false);
    }

    public void CameraDeadEnd ()
    {
        SetGUI (Rooms.gameover);
    }

    /// <summary>
    /// Only the first scare counts, because later calls see isEnd already set.
    /// keepCameraTransitions decides whether the camera can still move after death.
    /// </summary>
    public void Scared (bool keepCameraTransitions = false)
    {
        if (!isEnd)
        {
            SetEnd ();
            cameraTransitions.IsActive = keepCameraTransitions;
            SetGUI (Rooms.none);
            CrossFadeAlphaCanvasGroup (mainGUI, 1, 0, 0.5f, false, false);
            playerPrefs.SetDieNight (false);
        }
    }

    public void FreezeCamera ()
    {
        cameraTransitions.IsActive = false;
    }

    public void KillScareEnded ()
    {
        CameraDeadEnd ();
    }

    /// <summary>
    /// Activates only the object named AvalancheGrounds. Unparenting it and clearing its rotation
    /// leaves it level in world space, independent of the object it hung from.
    /// </summary>
    public void SetAvalancheGround ()
    {
        foreach (GameObject go in avalancheGround)
        {
            if (go.name.Equals ("AvalancheGrounds"))
            {
                go.transform.parent = null;
                go.transform.rotation = Quaternion.identity;
                go.SetActive (true);
            }
        }
    }

    /// <summary>
    /// Releases a random kinematic debris body every 0.1 to 0.2 seconds with small random force and
    /// torque. It loops until the component stops its coroutines. After all bodies are released it
    /// just polls once per frame.
    /// </summary>
    IEnumerator DebrisFall ()
    {
        while (true)
        {
            int rnd = UnityEngine.Random.Range (0, debris.Length);
            
            if (debris [rnd].isKinematic)
            {
                debris [rnd].isKinematic = false;
                debris [rnd].AddRelativeForce (Vector3.down * UnityEngine.Random.value);
                debris [rnd].AddRelativeTorque (Vector3.down * UnityEngine.Random.value);
                yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.2f));
            }
            else
                yield return 1;
        }
    }

    /// <summary>
    /// Death and avalanche sequence: it shakes the camera, freezes camera transitions, and for a
    /// real death fades to black and clears every room GUI. It drops the floor pieces, settles the
    /// camera onto the ground, and rains avalancheBlocks down around the view. The game-over screen
    /// opens only after the last block falls.
    /// </summary>
    IEnumerator AvalancheEndUpdate (bool effectOnly)
    {
        CameraShake (2, 0.02f, IsInTunnels ());
        cameraTransitions.IsActive = false;
        
        if (!effectOnly)
        {
            SetFader (true, 1.5f, 1.5f);
            StopCoroutine ("SetGUIUpdate");
            SetGUI (Rooms.none);
            CrossFadeAlphaCanvasGroup (mainGUI, 1, 0, 0.5f, false, false);
        }
        
        // Fallback camera target one unit below the current position, used when the downward ray
        // finds no ground within 100 units. Otherwise the camera settles one unit above the hit
        // point.
        Vector3 camPosition = mainCamera.position + Vector3.down * 1;
        
        if (IsInTunnels ())
            avalancheGroundUp.SetActive (true);

        foreach (GameObject go in avalancheGround)
        {
            go.transform.parent = null;
            go.transform.rotation = Quaternion.identity;
            go.SetActive (true);
        }
        
        RaycastHit rayHit;
        
        if (Physics.Raycast (mainCamera.position, Vector3.down, out rayHit, 100))
            camPosition = rayHit.point + Vector3.up * 1;

        StartCoroutine (DeathCameraUpdate (camPosition));
        
        while (avalancheBlocks.Count > 0)
        {
            int rand = UnityEngine.Random.Range (0, avalancheBlocks.Count);
            Transform block = avalancheBlocks [rand];
            // Each block appears 3.5 to 4.15 units above the camera, 0.5 to 3.35 ahead and up to
            // 1.5 to either side. It is then handed to physics, so the blocks fall into view in
            // random order.
            block.position = mainCamera.position + Vector3.up * UnityEngine.Random.Range (3.5f, 4.15f) + mainCamera.forward * UnityEngine.Random.Range (0.5f, 3.35f) + mainCamera.right * UnityEngine.Random.Range (-1.5f, 1.5f);
            block.rigidbody.isKinematic = false;
            avalancheBlocks.RemoveAt (rand);
            yield return new WaitForSeconds (UnityEngine.Random.Range (0.05f, 0.15f));
        }
        
        if (!effectOnly)
            SetGUI (Rooms.gameover);
    }

    /// <summary>
    /// Moves the camera 15% of the remaining distance each frame for two seconds. It then enables a
    /// BoxCollider that must already be on the camera.
    /// </summary>
    IEnumerator DeathCameraUpdate (Vector3 pos)
    {
        float t = 0;
        
        while (t < 2)
        {
            t += Time.deltaTime;
            mainCamera.position = Vector3.Lerp (mainCamera.position, pos, 0.15f);
            yield return 0;
        }
        
        mainCamera.GetComponent<BoxCollider> ().enabled = true;
    }

    public void CameraShake (float shakeInt, float decrease, bool constraintX = false, bool restore = false)
    {
        StartCoroutine (CameraShakeUpdate (shakeInt, decrease, constraintX, restore));
    }

    /// <summary>
    /// The amplitude falls by decrease every frame: 2 with 0.02 gives 100 frames of shake. With
    /// constraintX, a pitch between 0 and 20 degrees is forced to 0. Without restore, the loop ends
    /// when the amplitude drops below 0. With restore, it keeps easing back to the original
    /// rotation at 5% per frame until ten scaled seconds have passed.
    /// </summary>
    IEnumerator CameraShakeUpdate (float shakeInt, float decrease, bool constraintX, bool restore)
    {
        Quaternion originalRot = mainCamera.localRotation;

        float timeout = Time.time + 10;

        while (true)
        {
            if (shakeInt < 0)
            {
                if (restore == false) break;
            }
            else
            {
                shakeInt -= decrease;
                Vector3 rotation = mainCamera.localRotation.eulerAngles;
                rotation.x += UnityEngine.Random.Range (-shakeInt, shakeInt);
                if (constraintX)
                    rotation.x = rotation.x > 0 && rotation.x < 20 ? 0 : rotation.x;
                rotation.y += UnityEngine.Random.Range (-shakeInt, shakeInt);
                mainCamera.localRotation = Quaternion.Euler (rotation.x, rotation.y, rotation.z);
            }
                
            if (restore)
            {
                mainCamera.localRotation = Quaternion.Slerp (mainCamera.localRotation, originalRot, 0.05f);
                if (timeout < Time.time) break;
            }

            yield return 0;
        }
    }

    void CrossFadeAlphaCanvasGroup (CanvasGroup cg, float from, float to, float duration, bool active = true, bool immediate = true, bool deactivateAtEnd = false)
    {
        StartCoroutine (CrossFadeAlphaCanvasGroupCoroutine (cg, from, to, duration, active, immediate, deactivateAtEnd));
    }

    /// <summary>
    /// immediate applies the active state before the fade, and otherwise it is applied after the
    /// fade. deactivateAtEnd hides the object afterwards either way. Pause and resume pass duration
    /// 0, because at timeScale 0 deltaTime is 0 and a timed fade would never advance. A 0.5 second
    /// fade takes about 30 frames at 60 per second.
    /// </summary>
    IEnumerator CrossFadeAlphaCanvasGroupCoroutine (CanvasGroup cg, float from, float to, float duration, bool active = true, bool immediate = true, bool deactivateAtEnd = false)
    {
        cg.alpha = from;
        
        if (active && immediate)
            cg.gameObject.SetActive (true);
        else if (immediate)
            cg.gameObject.SetActive (false);
        
        if (duration == 0)
            cg.alpha = to;
        else
        {
            float t = 0;
            
            while (t < 1)
            {
                yield return 0;
                t += Time.deltaTime / duration;
                cg.alpha = Mathf.Lerp (from, to, t);
            }
        }
        
        if (!immediate)
        {
            if (active)
                cg.gameObject.SetActive (true);
            else
                cg.gameObject.SetActive (false);
        }
        
        if (deactivateAtEnd)
            cg.gameObject.SetActive (false);
    }

    /// <summary>
    /// StartCoroutine runs SetGUIUpdate up to its first yield straight away, so the coroutine reads
    /// targetRoom before any later SetGUI call can overwrite it.
    /// </summary>
    void SetGUI (Rooms room, bool state = true)
    {
        targetRoom = room;
        StartCoroutine ("SetGUIUpdate", state);
    }

    /// <summary>
    /// With state true it makes targetRoom current and starts a nested state-false call that fades
    /// out the previous room. With state false it only hides one room. isOnTransition, set by the
    /// incoming call, is cleared by the outgoing room's fade-out after its waits, which normally
    /// come to 0.5 seconds.
    /// </summary>
    IEnumerator SetGUIUpdate (bool state = true)
    {
        if (state)
        {
            isOnTransition = true;
            lastRoom = currentRoom;
            currentRoom = targetRoom;
        }
        
        switch (targetRoom)
        {
            case Rooms.tunnels:
                if (state)
                {
                    SetGUI (lastRoom, false);
                    torch1.TurnOn ();
                    torch2.TurnOn ();
                    torch3.TurnOn ();
                    torch4.TurnOn ();
                    // Coming back from the dig room adds 0.25 seconds per 6 blocks broken. For
                    // example, progress 12 makes 0.5 + 0.5 = 1 second, which matches the dig
                    // room's own fade-out delay below, so the hub buttons appear when the camera
                    // has come back.
                    yield return new WaitForSeconds (0.5f + (lastRoom == Rooms.dig ? blockController.currentBlockProgress / 6f * 0.25f : 0));
					tunnelButtonColliders.SetActive (true);
                    CrossFadeAlphaCanvasGroup (tunnelsRoomGUI, 0, 1, 0.1f);
                }
                else
                {
                    CrossFadeAlphaCanvasGroup (tunnelsRoomGUI, 1, 0, 0.1f, false, false);
					tunnelButtonColliders.SetActive (false);
                    yield return new WaitForSeconds (0.2f);
                    
                    // currentRoom already holds the destination here. Leaving the hub for the vent
                    // or dig room darkens all four torches. For a single tunnel,
                    // TurnOffTorchesForTunnel darkens only the other three.
                    if (currentRoom == Rooms.vent || currentRoom == Rooms.dig)
                    {
                        torch1.TurnOff (false);
                        torch2.TurnOff (false);
                        torch3.TurnOff (false);
                        torch4.TurnOff (false);
                    }
                    
                    yield return new WaitForSeconds (0.3f);
                    isOnTransition = false;
                }
                break;
            case Rooms.tunnel1:
            case Rooms.tunnel2:
            case Rooms.tunnel3:
            case Rooms.tunnel4:
                if (state)
                {
                    SetGUI (lastRoom, false);
                    yield return new WaitForSeconds (0.25f);
                    TurnOffTorchesForTunnel (currentRoom);
                    yield return new WaitForSeconds (0.25f);
                    // The add-fuel hint canvas moves under the active torch's uiPivot and is
                    // zeroed locally, so it sits on that torch.
                    addFuelHintCanvas.gameObject.SetActive (true);
                    addFuelHintCanvas.transform.SetParent (GetActiveTorch ().uiPivot);
                    addFuelHintCanvas.transform.localPosition = Vector3.zero;
                    CheckFuelHint ();
                    yield return 0;
                    CrossFadeAlphaCanvasGroup (tunnelRoomGUI, 0, 1, 0.1f);
                }
                else
                {
                    CrossFadeAlphaCanvasGroup (tunnelRoomGUI, 1, 0, 0.1f, false, false);
                    addFuelHintCanvas.gameObject.SetActive (false);
                    yield return new WaitForSeconds (0.5f);
                    isOnTransition = false;
                }
                break;
            case Rooms.vent:
                if (state)
                {
                    SetGUI (lastRoom, false);
                    yield return new WaitForSeconds (0.5f);
					ventButtonColliders.SetActive (true);
                    CrossFadeAlphaCanvasGroup (ventRoomGUI, 0, 1, 0.1f);
                }
                else
                {
                    CrossFadeAlphaCanvasGroup (ventRoomGUI, 1, 0, 0.1f, false, false);
					ventButtonColliders.SetActive (false);
                    yield return new WaitForSeconds (0.5f);
                    isOnTransition = false;
                }
                break;
            case Rooms.dig:
                if (state)
                {
                    SetGUI (lastRoom, false);
                    yield return new WaitForSeconds (0.5f + blockController.currentBlockProgress / 6f * 0.25f);
                    CrossFadeAlphaCanvasGroup (digRoomGUI, 0, 1, 0.1f);
                }
                
                // Runs for both states, so entering the dig room enables and leaving disables the
                // block-breaking tools, or the bomb once every block is broken.
                if (blockController.currentBlockProgress < blockController.targetBlockProgress)
                {
                    pickAxe.SetActive (state);
                    blockController.SetActive (state);
                }
                else
                    bombController.SetActive (state);
                
                if (!state)
                {
                    CrossFadeAlphaCanvasGroup (digRoomGUI, 1, 0, 0.1f, false, false);
                    yield return new WaitForSeconds (0.5f);
                    yield return new WaitForSeconds (blockController.currentBlockProgress / 6f * 0.25f);
                    isOnTransition = false;
                }
                break;
            case Rooms.gameover:
                if (state)
                {
                    SetGUI (lastRoom, false);
                    yield return new WaitForSeconds (0.5f);
                    CrossFadeAlphaCanvasGroup (gameOverGUI, 0, 1, 0.35f);
                    // Appends the 1-based night number to whatever the escape label already says.
                    escape.text += (playerPrefs.CurrentNight + 1);
                    
                    // Retry is hidden for players with the purchase and on the first night.
                    // Otherwise a single stored retry is consumed here. Once it is used, only the
                    // menu button pulses.
                    if (playerPrefs.IsIAPPurchased || playerPrefs.CurrentNight == 0)
                    {
                        buttonRetry.SetActive (false);
                        buttonMenu.GetComponent<ScalePulseUIObject> ().enabled = true;
                        buttonMenu.GetComponent<Animator> ().enabled = true;
                    }
                    else if (playerPrefs.IsRetryAvailable)
                    {
                        playerPrefs.IsRetryAvailable = false;
                        buttonRetry.GetComponent<ScalePulseUIObject> ().enabled = true;
                        buttonMenu.GetComponent<Animator> ().enabled = true;
                    }
                    else
                    {
                        buttonRetry.SetActive (false);
                        buttonMenu.GetComponent<ScalePulseUIObject> ().enabled = true;
                    }

                    Reklama.ShowInterstitialAd("GameOver");
                }
                else
                {
                    CrossFadeAlphaCanvasGroup (gameOverGUI, 1, 0, 0.1f, false, false);
                    yield return new WaitForSeconds (0.5f);
                    isOnTransition = false;
                }
                break;
            case Rooms.victory:
                if (state)
                {
                    SetGUI (lastRoom, false);
                    yield return new WaitForSeconds (0.5f);
                    torch1.TurnOff (false);
                    torch2.TurnOff (false);
                    torch3.TurnOff (false);
                    torch4.TurnOff (false);

                    // Nights before index 5 show the escape number moving from the current night
                    // to the next. Later nights play the final victory image with a white flash
                    // and swap the victory canvas's Escape child for its Victory child.
                    if (playerPrefs.CurrentNight < 5)
                    {
                        SetFader (true, 0.35f);
                        escapeNumber.text = playerPrefs.CurrentNight.ToString ();
                        escapeNumberNext.text = (playerPrefs.CurrentNight + 1).ToString ();
                        CrossFadeAlphaCanvasGroup (victoryGUI, 0, 1, 0.35f);
                        yield return new WaitForSeconds (1.5f);
                    }
                    else
                    {
                        CrossFadeAlphaCanvasGroup (victoryImage.GetComponent<CanvasGroup> (), 0, 1, 1f);
                        yield return new WaitForSeconds (2.5f);
                        SetFader (true, 0.35f, 0, Vector3.one);
                        yield return new WaitForSeconds (0.5f);
                        CrossFadeAlphaCanvasGroup (victoryImage.GetComponent<CanvasGroup> (), 1, 0, 1f);
                        victoryGUI.transform.FindChild ("Escape").gameObject.SetActive (false);
                        victoryGUI.transform.FindChild ("Victory").gameObject.SetActive (true);
                        CrossFadeAlphaCanvasGroup (victoryGUI, 0, 1, 0.35f);
                    }

                    if (playerPrefs.CurrentNight < 5)
                    {
                        escapeNumber.GetComponent<MoveUIObject>().enabled = true;
                        escapeNum1.gameObject.SetActive (true);
                        escapeNum2.gameObject.SetActive (true);
                        escapeNumberNext.gameObject.SetActive (true);
                        escapeNumberNext.GetComponent<MoveUIObject> ().enabled = true;
                    }

                    // The rating prompt appears once, when the win count is exactly 2, and IsRated
                    // stops it from coming back.
                    if (playerPrefs.WinCount == 2 && !playerPrefs.IsRated)
                    {
                        playerPrefs.IsRated = true;
                        RateUs.AddNotification ("Rate Us", "Are you scared too much? Tell us about it!", "Cancel", "Rate now");
                    }
                }
                else
                {
                    CrossFadeAlphaCanvasGroup (victoryGUI, 1, 0, 0.1f, false, false);
                    yield return new WaitForSeconds (0.5f);
                    isOnTransition = false;
                }
                break;
            case Rooms.none:
                if (state)
                {
                    SetGUI (Rooms.tunnels, false);
                    SetGUI (Rooms.tunnel1, false);
                    SetGUI (Rooms.tunnel2, false);
                    SetGUI (Rooms.tunnel3, false);
                    SetGUI (Rooms.tunnel4, false);
                    SetGUI (Rooms.dig, false);
                    SetGUI (Rooms.vent, false);
                    SetGUI (Rooms.gameover, false);
                    SetGUI (Rooms.victory, false);
                    yield return new WaitForSeconds (0.5f);
                }
                else
                {
                    yield return new WaitForSeconds (0.5f);
                    isOnTransition = false;
                }
                break;
        }
        
        // Runs at the end of every transition, incoming or outgoing, so warnings that have lasted
        // past 7.5 seconds start shaking again after any room change.
        CheckStressWarning ();
    }

    void TurnOffTorchesForTunnel (Rooms tunnel)
    {
        if (tunnel == Rooms.tunnel1)
        {
            torch2.TurnOff (false);
            torch3.TurnOff (false);
            torch4.TurnOff (false);
        }
        else if (tunnel == Rooms.tunnel2)
        {
            torch1.TurnOff (false);
            torch3.TurnOff (false);
            torch4.TurnOff (false);
        }
        else if (tunnel == Rooms.tunnel3)
        {
            torch1.TurnOff (false);
            torch2.TurnOff (false);
            torch4.TurnOff (false);
        }
        else if (tunnel == Rooms.tunnel4)
        {
            torch1.TurnOff (false);
            torch2.TurnOff (false);
            torch3.TurnOff (false);
        }
    }

    /// <summary>
    /// Eases the button 20% of the way back each frame for up to one second. A new press ends the
    /// loop early, but the last line still snaps it to rest; holding the button then pushes it
    /// again on the next press frame.
    /// </summary>
    IEnumerator VentStartButtonPushReturn ()
    {
        float t = 0;
        
        while (t < 1 && !isStartingEngine)
        {
            ventStartButton.position = Vector3.Lerp (ventStartButton.position, ventStartButtonOrigPos, 0.2f);
            t += Time.deltaTime;
            yield return 0;
        }
        
        ventStartButton.position = ventStartButtonOrigPos;
    }

    /// <summary>
    /// Fades only while the button is visible, so repeated presses do not replay the fade. It
    /// leaves the canvas alpha at 0, which SetAddFuelButtonState(true) later restores.
    /// </summary>
    IEnumerator FadeFuelHint ()
    {
        if (buttonAddFuelImages [0].enabled)
        {
            CrossFadeAlphaCanvasGroup (buttonAddFuel.GetComponent<CanvasGroup> (), 1, 0, 0.35f);
            yield return new WaitForSeconds (0.35f);
            
            foreach (Image img in buttonAddFuelImages)
                img.enabled = false;
            
            buttonAddFuelText.text = string.Empty;
        }
    }

    IEnumerator FadeScareHint ()
    {
        tapScareHintShowState++;
        
        if (tapScareHintShowState > 1 && tapScareHintShowState < 3)
        {
            CrossFadeAlphaCanvasGroup (buttonScare.GetComponent<CanvasGroup> (), 1, 0, 0.35f);
            yield return new WaitForSeconds (0.35f);
            
            foreach (Image img in buttonScareImages)
                img.enabled = false;
            
            buttonScareText.text = string.Empty;
        }
    }

    /// <summary>
    /// Blocks all room input for one second while the hands are shown, by borrowing isOnTransition.
    /// </summary>
    IEnumerator ScareHands ()
    {
        isOnTransition = true;
        hands.SetActive (true);
        yield return new WaitForSeconds (1);
        isOnTransition = false;
        hands.SetActive (false);
    }

    IEnumerator FadeDigHint ()
    {
        CrossFadeAlphaCanvasGroup (digHint, 1, 0, 0.35f);
        yield return new WaitForSeconds (0.35f);
        digHint.gameObject.SetActive (false);
    }

    /// <summary>
    /// The toggle runs only when state differs from the current flag. An already-enabled
    /// SmoothShake is left untouched when showing, and every shake is disabled when hiding.
    /// </summary>
    void SetDigYellowWarning (bool state)
    {
        if ((!state && digYellowWarningActive) || (state && !digYellowWarningActive))
        {
            digYellowWarningActive = state;
            
            foreach (Image img in digYellowWarning)
            {
                img.enabled = state;
                img.GetComponent<ScalePulseUIObject> ().enabled = state;
                SmoothShake ss = img.GetComponent<SmoothShake> ();
                
                if ((state && !ss.enabled) || !state)
                    ss.enabled = state;
            }
        }
    }

    /// <summary>
    /// shakeBomb false shows the red warning without animating the bomb image. The win path in
    /// BombExploded uses this.
    /// </summary>
    void SetDigRedWarning (bool state, bool shakeBomb = true)
    {
        if ((!state && digRedWarningActive) || (state && !digRedWarningActive))
        {
            digRedWarningActive = state;
            
            foreach (Image img in digRedWarning)
            {
                img.enabled = state;
                img.GetComponent<ScalePulseUIObject> ().enabled = state;
                SmoothShake ss = img.GetComponent<SmoothShake> ();
                
                if ((state && !ss.enabled) || !state)
                    ss.enabled = state;
            }
            bombImageShake.enabled = state && shakeBomb;
            bombImageScale.enabled = state && shakeBomb;
        }
    }

    /// <summary>
    /// For each warning shown longer than 7.5 seconds, it calls InstantActive on the SmoothShake of
    /// each visible image.
    /// </summary>
    void CheckStressWarning ()
    {
        if (oxygenYellowWarningActive && oxyYWTimer > 7.5f)
        {
            foreach (Image img in ventYellowWarning)
            {
                if (img.enabled)
                {
                    SmoothShake ss = img.GetComponent<SmoothShake> ();
                    ss.InstantActive ();
                }
            }
        }
        
        if (oxygenRedWarningActive && oxyRWTimer > 7.5f)
        {
            foreach (Image img in ventRedWarning)
            {
                if (img.enabled)
                {
                    SmoothShake ss = img.GetComponent<SmoothShake> ();
                    ss.InstantActive ();
                }
            }
        }
        
        if (digYellowWarningActive && digYWTimer > 7.5f)
        {
            foreach (Image img in digYellowWarning)
            {
                if (img.enabled)
                {
                    SmoothShake ss = img.GetComponent<SmoothShake> ();
                    ss.InstantActive ();
                }
            }
        }
        
        if (digRedWarningActive && digRWTimer > 7.5f)
        {
            foreach (Image img in digRedWarning)
            {
                if (img.enabled)
                {
                    SmoothShake ss = img.GetComponent<SmoothShake> ();
                    ss.InstantActive ();
                }
            }
        }
    }

    /// <summary>
    /// Tunnel buttons react to a click; the pickaxe and engine respond to a held button. All
    /// raycasts test only layer 8 (mask 1&lt;&lt;8).
    /// </summary>
    void MouseManager ()
    {
        if (currentRoom == Rooms.tunnels && !isEnd)
        {
            if (Input.GetMouseButtonDown (0))
            {
                Ray clickRay = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit clickHit;
                
                if (Physics.Raycast (clickRay, out clickHit, 1000, 1<<8))
                {
                    int colliderNumber;
                    // Tunnel colliders are identified by their names, 1 to 4. A name that does not
                    // parse leaves 0, which matches no tunnel, so the click is ignored.
                    int.TryParse (clickHit.collider.name, out colliderNumber);
                    
                    if (colliderNumber == 1)
                        OnClickButtonTunnel1 ();
                    else if (colliderNumber == 2)
                        OnClickButtonTunnel2 ();
                    else if (colliderNumber == 3)
                        OnClickButtonTunnel3 ();
                    else if (colliderNumber == 4)
                        OnClickButtonTunnel4 ();
                }
            }
        }
        else if (currentRoom == Rooms.dig) // If is in dig room
        {
            // While the button is held, a hit is made whenever the pickaxe is ready, so holding
            // over a block keeps digging. When progress reaches exactly 7, the dig hint fades
            // once.
            if (Input.GetMouseButton (0) && pickAxe.IsReadyToHit ())
            {
                Ray clickRay = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit clickHit;
                
                if (Physics.Raycast (clickRay, out clickHit, 1000, 1<<8))
                {
                    Block b = clickHit.collider.GetComponentInParent<Block> ();
                    
                    if (blockController.IsBlockActive (b))
                    {
                        pickAxe.HitBlock (b);
                        
                        if (!tapDigHintShowed && blockController.currentBlockProgress == 7)
                        {
                            tapDigHintShowed = true;
                            StartCoroutine (FadeDigHint ());
                        }
                    }
                }
            }
        }
        else if (currentRoom == Rooms.vent && !isEnd)
        {
            // Holding over any layer-8 collider presses the engine button. Only letting go of the
            // mouse releases it. Moving off the collider while still holding does neither.
            if (Input.GetMouseButton (0))
            {
                Ray clickRay = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit clickHit;
                
                if (Physics.Raycast (clickRay, out clickHit, 1000, 1<<8))
                    OnPressStartEngineButton ();
            }
            else if (isStartingEngine)
            {
                OnReleaseStartEngineButton ();
            }
        }
    }

    /// <summary>
    /// Mirrors MouseManager for touch. The hub reacts only to touches that have just begun, and
    /// each branch stops at the first touch whose ray hits something.
    /// </summary>
    void TouchManager ()
    {
        if (currentRoom == Rooms.tunnels && !isEnd)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch (i).phase == TouchPhase.Began)
                {
                    if (Camera.main != null)
                    {
                        RaycastHit rayHit;
                        
                        if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.GetTouch (i).position), out rayHit, 1000, 1<<8))
                        {
                            int colliderNumber;
                            int.TryParse (rayHit.collider.name, out colliderNumber);
                            
                            if (colliderNumber == 1)
                                OnClickButtonTunnel1 ();
                            else if (colliderNumber == 2)
                                OnClickButtonTunnel2 ();
                            else if (colliderNumber == 3)
                                OnClickButtonTunnel3 ();
                            else if (colliderNumber == 4)
                                OnClickButtonTunnel4 ();
                            
                            break;
                        }
                    }
                }
            }
        }
        else if (currentRoom == Rooms.dig) // If is in dig room
        {
            if (pickAxe.IsReadyToHit ())
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Camera.main != null)
                    {
                        RaycastHit rayHit;
                        
                        if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.GetTouch (i).position), out rayHit, 1000, 1<<8))
                        {
                            Block b = rayHit.collider.GetComponentInParent<Block> ();
                            
                            if (blockController.IsBlockActive (b))
                            {
                                pickAxe.HitBlock (b);
                                
                                if (!tapDigHintShowed && blockController.currentBlockProgress == 7)
                                {
                                    tapDigHintShowed = true;
                                    StartCoroutine (FadeDigHint ());
                                }
                            }
                            
                            break;
                        }
                    }
                }
            }
        }
        else if (currentRoom == Rooms.vent && !isEnd)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                // Any began, stationary or moving touch over the button keeps the engine pressed.
                // The engine is released only when no fingers remain on the screen.
                if (Input.GetTouch (i).phase == TouchPhase.Began || Input.GetTouch (i).phase == TouchPhase.Stationary || Input.GetTouch (i).phase == TouchPhase.Moved)
                {
                    if (Camera.main != null)
                    {
                        RaycastHit rayHit;
                        
                        if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.GetTouch (i).position), out rayHit, 1000, 1<<8))
                        {
                            OnPressStartEngineButton ();
                            break;
                        }
                    }
                }
            }
            
            if (Input.touchCount == 0 && isStartingEngine)
                OnReleaseStartEngineButton ();
        }
    }

    /// <summary>
    /// The tunnel and room buttons below do nothing during a transition. Each sends both the GUI
    /// and the camera to the destination.
    /// </summary>
    public void OnClickButtonTunnelsRoom ()
    {
        if (isOnTransition)
            return;
        
        UpdateFuelBarEffect ();
        SetGUI (Rooms.tunnels);
        cameraTransitions.GoToTarget (Rooms.tunnels);
    }

    public void OnClickButtonTunnel1 ()
    {
        if (isOnTransition)
            return;
        
        SetGUI (Rooms.tunnel1);
        cameraTransitions.GoToTarget (Rooms.tunnel1);
    }

    public void OnClickButtonTunnel2 ()
    {
        if (isOnTransition)
            return;
        
        SetGUI (Rooms.tunnel2);
        cameraTransitions.GoToTarget (Rooms.tunnel2);
    }

    public void OnClickButtonTunnel3 ()
    {
        if (isOnTransition)
            return;
        
        SetGUI (Rooms.tunnel3);
        cameraTransitions.GoToTarget (Rooms.tunnel3);
    }

    public void OnClickButtonTunnel4 ()
    {
        if (isOnTransition)
            return;
        
        SetGUI (Rooms.tunnel4);
        cameraTransitions.GoToTarget (Rooms.tunnel4);
    }

    /// <summary>
    /// Before the end it opens the dig room. After the end, which is the win path, it hides every
    /// GUI, starts the falling debris and, on night index 4, fades to white after two seconds. In
    /// both cases the camera moves to the dig position and the dig hint is cleared for good.
    /// </summary>
    public void OnClickButtonDigRoom ()
    {
        if (isOnTransition)
            return;

        if (!isEnd)
            SetGUI (Rooms.dig);
        else
        {
            if (playerPrefs.CurrentNight == 4)
                SetFader (true, 1, 2, Vector3.one);
            
            SetGUI (Rooms.none);
            StartCoroutine (DebrisFall ());
        }

        shouldShowDigHint = false;
        SetDigYellowWarning (false);
        cameraTransitions.GoToTarget (Rooms.dig);
    }

    public void OnClickButtonVentRoom ()
    {
        if (isOnTransition)
            return;
        
        UpdateOxygenBarEffect ();
        SetGUI (Rooms.vent);
        cameraTransitions.GoToTarget (Rooms.vent);
    }

    /// <summary>
    /// On the first night, the hint for a torch is dismissed only when the torch holds more than 95
    /// fuel at the press. On later nights the first press dismisses it. Either way the hint fades
    /// out.
    /// </summary>
    public void OnPressAddTorchFuel ()
    {
        if (isOnTransition)
            return;
        
        isAddingFuel = true;
        fuelScale.enabled = true;
        Torch torch = GetActiveTorch ();
        
        if (playerPrefs.CurrentNight == 0)
        {
            if (torch.GetFuel () > 95)
            {
                tapFuelHintShowed [torch.MyID - 1] = true;
                StartCoroutine (FadeFuelHint ());
            }
        }
        else
        {
            tapFuelHintShowed [torch.MyID - 1] = true;
            StartCoroutine (FadeFuelHint ());
        }
    }

    public void OnReleaseAddTorchFuel ()
    {
        isAddingFuel = false;
        fuelScale.enabled = false;
    }

    /// <summary>
    /// Overload blocks both the button motion and the press. During a transition the button still
    /// moves visually but the engine does not start. Each call moves the button 20% closer to the
    /// pushed position.
    /// </summary>
    public void OnPressStartEngineButton ()
    {
        if (isEngineOverloaded)
            return;
        
        ventStartButton.position = Vector3.Lerp (ventStartButton.position, ventStartButtonOrigPos + ventStartButtonPush, 0.2f);
        
        if (isOnTransition)
            return;
        
        isStartingEngine = true;
    }

    /// <summary>
    /// Clears running and the drain increment, so the next press rolls a new start lump. Update
    /// refunds the previous lump on the next frame.
    /// </summary>
    public void OnReleaseStartEngineButton ()
    {
        isStartingEngine = false;
        isEngineRunning = false;
        currentPowerDrainIncrement = 0;
        StartCoroutine (VentStartButtonPushReturn ());
    }

    /// <summary>
    /// Only works in a tunnel room, because GetActiveTorch is null elsewhere. VanishEyes reports
    /// whether eyes were cleared in front of this torch, and LowerScare uses that to choose its
    /// effect.
    /// </summary>
    public void OnClickButtonScare ()
    {
        if (isOnTransition)
            return;
        
        bool scareEyes = eyesController.VanishEyes (GetActiveTorch ().MyID - 1);
        monsterController.LowerScare (scareEyes);
        StartCoroutine (ScareHands ());
        StartCoroutine (FadeScareHint ());
    }

    /// <summary>
    /// Records and pauses every audio source that is playing, shows the pause GUI instantly and
    /// hides the current room's GUI. It then freezes time with timeScale 0. Zero-length fades are
    /// used because timed fades cannot advance at timeScale 0.
    /// </summary>
    public void OnClickButtonPause ()
    {
        UnityEngine.Object[] pausableSources = GameObject.FindObjectsOfType (typeof(AudioSource));
        
        foreach (UnityEngine.Object item in pausableSources)
        {
            AudioSource a = (AudioSource)item;
            
            if ((a != null) && (a.enabled == true) && (a.isPlaying == true))
            {
                audioSources.Add (a);
                audioSourcesTimes.Add (a.time);
                a.Pause ();
            }
        }

        CrossFadeAlphaCanvasGroup (pauseGUI, 0, 1, 0, true, true);
        
        if (currentRoom == Rooms.dig)
            CrossFadeAlphaCanvasGroup (digRoomGUI, 1, 0, 0, false, true);
        else if (currentRoom == Rooms.tunnel1 || currentRoom == Rooms.tunnel2 || currentRoom == Rooms.tunnel3 || currentRoom == Rooms.tunnel4)
            CrossFadeAlphaCanvasGroup (tunnelRoomGUI, 1, 0, 0, false, true);
        else if (currentRoom == Rooms.tunnels)
            CrossFadeAlphaCanvasGroup (tunnelsRoomGUI, 1, 0, 0, false, true);
        else if (currentRoom == Rooms.vent)
            CrossFadeAlphaCanvasGroup (ventRoomGUI, 1, 0, 0, false, true);

        isPaused = true;
        extraRoom = Rooms.pause;
        Time.timeScale = 0;
    }

    public void OnClickButtonResume ()
    {
        isPaused = false;
        extraRoom = Rooms.none;
        Time.timeScale = 1;
        
        // Sources destroyed during the pause compare false and are skipped. Play starts each
        // source again, and its recorded time then sets the resume position.
        for (int i = 0; i < audioSources.Count; i++)
        {
            if (audioSources [i])
            {
                audioSources [i].Play ();
                audioSources [i].time = audioSourcesTimes [i];
            }
        }
        
        audioSources.Clear ();
        audioSourcesTimes.Clear ();
        CrossFadeAlphaCanvasGroup (pauseGUI, 1, 0, 0, false, true);
        
        if (currentRoom == Rooms.dig)
            CrossFadeAlphaCanvasGroup (digRoomGUI, 0, 1, 0, true, true);
        else if (currentRoom == Rooms.tunnel1 || currentRoom == Rooms.tunnel2 || currentRoom == Rooms.tunnel3 || currentRoom == Rooms.tunnel4)
            CrossFadeAlphaCanvasGroup (tunnelRoomGUI, 0, 1, 0, true, true);
        else if (currentRoom == Rooms.tunnels)
            CrossFadeAlphaCanvasGroup (tunnelsRoomGUI, 0, 1, 0, true, true);
        else if (currentRoom == Rooms.vent)
            CrossFadeAlphaCanvasGroup (ventRoomGUI, 0, 1, 0, true, true);
    }

    public void OnClickButtonHelp ()
    {
        CrossFadeAlphaCanvasGroup (helpGUI, 0, 1, 0, true, true);
        extraRoom = Rooms.help;
    }

    public void OnClickButtonBackHelp ()
    {
        extraRoom = Rooms.pause;
        CrossFadeAlphaCanvasGroup (helpGUI, 1, 0, 0, false, true);
    }

    /// <summary>
    /// timeScale is global and survives scene loads, so every path that leaves the scene resets it
    /// to 1 first.
    /// </summary>
    public void OnClickButtonQuit ()
    {
        Time.timeScale = 1;
        Application.LoadLevel (1);
    }

    public void OnClickButtonRetry ()
    {
        Time.timeScale = 1;

        Reklama.OnVideoStarted = onVideoAdStarted;
        Reklama.OnVideoWatched = null;
        Reklama.OnVideoEnded = onVideoAdEnded;
        Reklama.ShowVideolAd();

        // The level loads right after the video ad is requested, without waiting for the ad
        // callbacks.
        Application.LoadLevel (2);
    }

    public void OnClickButtonContinue ()
    {
        Time.timeScale = 1;
        
        // Nights before index 5 go on to scene 2. After that, Continue behaves like Quit.
        if (playerPrefs.CurrentNight < 5)
            Application.LoadLevel (2);
        else
            OnClickButtonQuit ();
    }

    public void OnClickButtonTwitter ()
    {
        Flurry.Instance.LogEvent ("Twitter Share");
        // The shared message uses CurrentNight as stored, without the +1 the in-game labels add.
        string url = "Ha! I did it! Escape " + GameObject.FindWithTag ("PlayerPreferences").GetComponent<PlayerPreferences> ().CurrentNight + " in the Five Nights Story ! #FiveNightsStory " + (Application.platform == RuntimePlatform.Android ? "https://play.google.com/store/apps/details?id=com.example.fivenights" : "https://apps.example/fivenights");
        Functions.ShareToTwitter (url);
    }

    public void OnClickButtonFacebook ()
    {
        Flurry.Instance.LogEvent ("Facebook Share");
        Functions.ShareToSocial(Soomla.Profile.Provider.FACEBOOK);
    }

    /// <summary>
    /// Returns null outside the four tunnel rooms. Callers that read MyID or fuel from it must only
    /// run in a tunnel.
    /// </summary>
    Torch GetActiveTorch ()
    {
        if (currentRoom == Rooms.tunnel1)
            return torch1;
        else if (currentRoom == Rooms.tunnel2)
            return torch2;
        else if (currentRoom == Rooms.tunnel3)
            return torch3;
        else if (currentRoom == Rooms.tunnel4)
            return torch4;
        
        return null;
    }

    public bool IsInTunnelOrTunnels ()
    {
        return currentRoom == Rooms.tunnels || currentRoom == Rooms.tunnel1 || currentRoom == Rooms.tunnel2 || currentRoom == Rooms.tunnel3 || currentRoom == Rooms.tunnel4;
    }

    /// <summary>
    /// Unlike IsInTunnelOrTunnels, this excludes the hub. AvalancheEndUpdate uses it to decide the
    /// shake's pitch constraint and the raised avalanche ground.
    /// </summary>
    public bool IsInTunnels ()
    {
        return currentRoom == Rooms.tunnel1 || currentRoom == Rooms.tunnel2 || currentRoom == Rooms.tunnel3 || currentRoom == Rooms.tunnel4;
    }

    public float CurrentOxygen {
        get {
            return currentOxygen;
        }
    }

    public Rooms CurrentRoom {
        get {
            return currentRoom;
        }
    }

    public bool IsPaused {
        get {
            return isPaused;
        }
    }

    public bool IsEnd {
        get {
            return isEnd;
        }
    }

    public bool IsWin {
        get {
            return isWin;
        }
    }

    public bool IsGame {
        get {
            return isGame;
        }
    }

    void OnApplicationQuit ()
    {
        Flurry.Instance.LogEvent ("Aplikace Ukoncena");
    }

    void OnApplicationPause (bool pauseStatus)
    {
        if (pauseStatus)
            Flurry.Instance.LogEvent ("Aplikace Zastavena");
    }
		
    /// <summary>
    /// Setting isPaused freezes the simulation in Update without changing timeScale, so the round
    /// stands still while the ad plays.
    /// </summary>
    void onVideoAdStarted(){
        isPaused = true;
    }

    /// <summary>
    /// Refills power at once and hides the overload label. The press lockout still lasts until the
    /// Overloaded coroutine clears isEngineOverloaded.
    /// </summary>
    void onVideoAdWatched(){
        currentPower = powerCapacity;
        ventOverloaded.gameObject.SetActive (false);
    }

    /// <summary>
    /// Calls OnClickButtonResume as well as clearing the flag. This resets timeScale and replays
    /// any audio recorded by a pause, which leaves the lists empty.
    /// </summary>
    void onVideoAdEndedOvercharge(){
        isPaused = false;
        OnClickButtonResume();
    }

    /// <summary>
    /// Used on the retry path. The scene is already being reloaded, so only the pause flag is
    /// cleared.
    /// </summary>
    void onVideoAdEnded(){
        isPaused = false;
    }
}
