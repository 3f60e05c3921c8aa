using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The game's three levels, built in code as their scenes would hold them: only the objects and values that the scripts
// reach, with blank placeholders for the art, the sounds and the models.
public static class Levels
{
	public static void Register()
	{
		EngineHost.RegisterLevel(0, BuildLoader);
		EngineHost.RegisterLevel(1, BuildMenu);
		EngineHost.RegisterLevel(2, BuildGame);
	}

	static void BuildLoader()
	{
		Make("Loader", null).AddComponent<Loader>();
		GameObject preferences = Make("PlayerPreferences", null);
		preferences.tag = "PlayerPreferences";
		PlayerPreferences playerPrefs = preferences.AddComponent<PlayerPreferences>();
		// the five nights: the code's values, but for what a night that can be played and won needs: a dig of four walls
		// (five breakable blocks each) that leaves time to tend the torches and the vent, Add Fuel that refills a torch in
		// a few seconds, a monster that torches kept burning and scares hold off, and more off for a scare that drives eyes away
		for (int i = 0; i < playerPrefs.NightsSettings.Length; i++)
		{
			NightSettings night = new NightSettings(true);
			night.totalBlocks = 20;
			night.blockLives = 5;
			night.blockCrackEffect = 1;
			night.fuelAddIncrement = 20f;
			night.monsterMeterIncrement = 0.25f;
			night.monsterMeterScareOffBonus = 5f;
			playerPrefs.NightsSettings[i] = night;
		}
		Make("GamePreferences", null).AddComponent<GamePreferences>();
	}

	static void BuildMenu()
	{
		Camera("Main Camera", new Vector3(0f, 1.6f, -4f));

		GameObject menuObject = Make("Menu", null);
		menuObject.tag = "MenuController";
		Menu menu = menuObject.AddComponent<Menu>();
		AudioSource menuAudio = Audio(menuObject, "menuAmbience", 60f);
		menuAudio.loop = true;
		menuAudio.Play();
		menu.fireExtinguish = Clip("fireExtinguish", 2f);
		menu.introAmbience = Clip("introAmbience", 20f);
		menu.introZombie1 = Clip("introZombie1", 3f);
		menu.introZombie2 = Clip("introZombie2", 3f);
		menu.iapPurchased = Clip("iapPurchased", 1f);

		// the torch in the dark, the wind that gusts at it and the eyes behind it
		GameObject torch = Make("Torch", null);
		torch.transform.position = new Vector3(0f, 1.5f, 0f);
		menu.torchAudio = Audio(torch, "torchFire", 10f);
		menu.torchAudio.loop = true;
		menu.torchAudio.Play();
		ParticleSystem fire = torch.AddComponent<ParticleSystem>();
		torch.AddComponent<Renderer>();
		torch.AddComponent<SortParticleLayer>().sortLayer = SortLayers.ui;
		LightFlicker flicker = Flicker(Make("TorchLight", torch.transform));
		menu.wind = MakeWind(null, new ParticleSystem[] { fire }, new LightFlicker[] { flicker }, new Torch[0]);
		menu.eyes = MakeEyes(new Vector3[] { new Vector3(-2f, 1.5f, 6f), new Vector3(2f, 1.5f, 6f) });

		Transform canvas = MakeUI("Canvas", null, typeof(Canvas)).transform;
		Text title = MakeText("title", canvas, "FIVE NIGHTS STORY");
		title.alignment = TextAnchor.UpperCenter;
		title.gameObject.AddComponent<LetterSpacing>().spacing = 10f;

		menu.menuGUI = Group("menuGUI", canvas, true);
		Transform main = menu.menuGUI.transform;
		MakeButton("OnClickStartNewGame", main, "NEW GAME", menu.OnClickStartNewGame);
		Transform continueGame = MakeButton("OnClickContinueGame", main, null, menu.OnClickContinueGame).transform;
		menu.continueText = MakeText("continueText", continueGame, "CONTINUE");
		menu.continueNightText = MakeText("continueNightText", continueGame, "");
		menu.continueIAPText = MakeText("continueIAPText", continueGame, "(UNLOCK IN THE STORE)");
		menu.continueButton = MakeButton("continueButton", main, "CONTINUE", menu.OnClickContinueGame).gameObject;
		menu.storeButton = MakeButton("storeButton", main, "STORE", menu.OnClickStore).gameObject;
		menu.rateUsButton = MakeButton("rateUsButton", main, "RATE US", menu.OnClickRateUs).gameObject;
		MakeButton("OnClickHelp", main, "HELP", menu.OnClickHelp);
		MakeButton("OnClickDifficultyEasy", main, "EASY", menu.OnClickDifficultyEasy);
		MakeButton("OnClickGameCenter", main, "GAME CENTER", menu.OnClickGameCenter);
		MakeButton("OnClickLeaderboard", main, "LEADERBOARD", menu.OnClickLeaderboard);
		menu.buttonAchievementsIOS = MakeButton("buttonAchievementsIOS", main, "ACHIEVEMENTS", menu.OnClickGameCenter).gameObject;
		menu.buttonAchievementsAndroid = MakeButton("buttonAchievementsAndroid", main, "ACHIEVEMENTS", menu.OnClickGameCenter).gameObject;
		menu.buttonLeaderboardsAndroid = MakeButton("buttonLeaderboardsAndroid", main, "LEADERBOARD", menu.OnClickLeaderboard).gameObject;
		MakeButton("OnClickQuit", main, "QUIT", menu.OnClickQuit);
		menu.infoToggle = MakeToggle("infoToggle", main, "SCARE INFO", true);
		menu.infoToggle.onValueChanged.AddListener(delegate { menu.OnClickInfo(); });
		menu.introToggle = MakeToggle("introToggle", main, "INTRO", false);
		menu.introToggle.gameObject.SetActive(false);

		menu.pauseGUI = Group("pauseGUI", canvas, false);
		MakeText("quitQuestion", menu.pauseGUI.transform, "DO YOU REALLY WANT TO QUIT?");
		MakeButton("OnClickButtonCancelQuit", menu.pauseGUI.transform, "CANCEL", menu.OnClickButtonCancelQuit);
		MakeButton("OnClickButtonAcceptQuit", menu.pauseGUI.transform, "QUIT", menu.OnClickButtonAcceptQuit);

		menu.iapGUI = Group("iapGUI", canvas, false);
		Transform store = menu.iapGUI.transform;
		menu.descriptionText = MakeText("descriptionText", store, "Continue from the last escape you reached");
		menu.iapPriceText = MakeText("iapPriceText", store, "$0.99");
		menu.buyButton = MakeButton("ButtonBuy", store, null, menu.OnClickBuyIAP).gameObject;
		MakeText("Text", menu.buyButton.transform, "BUY");
		menu.restoreButton = MakeButton("ButtonRestore", store, null, menu.OnClickRestoreIAP).gameObject;
		MakeText("Text", menu.restoreButton.transform, "RESTORE");
		MakeButton("OnClickBackIAP", store, "BACK", menu.OnClickBackIAP);

		menu.helpGUI = Group("helpGUI", canvas, false);
		MakeText("helpText", menu.helpGUI.transform, "Keep the four torches burning, keep the air coming and dig your way out before the bomb's timer runs out.");
		MakeButton("OnClickBackHelp", menu.helpGUI.transform, "BACK", menu.OnClickBackHelp);

		menu.difficultyGUI = Group("difficultyGUI", canvas, false);
		MakeButton("OnClickBackDifficulty", menu.difficultyGUI.transform, "BACK", menu.OnClickBackDifficulty);

		// the intro story
		menu.faderGame = MakeUI("faderGame", canvas).AddComponent<RawImage>();
		menu.faderGame.color = new Color(0f, 0f, 0f, 0f);
		menu.faderGame.gameObject.SetActive(false);
		AudioSource typing = Audio(Make("typing", null), "typing", 1f);
		string[] story = {
			"Five of us went down the mine that night.",
			"Then the tunnel fell in behind us.",
			"The others were gone.",
			"Four torches.",
			"One vent.",
			"A pickaxe and a bomb.",
			"And something in the dark, watching." };
		menu.introText = new Text[story.Length];
		for (int i = 0; i < story.Length; i++)
		{
			menu.introText[i] = MakeText("introText" + (i + 1), canvas, story[i]);
			TypeWriter writer = menu.introText[i].gameObject.AddComponent<TypeWriter>();
			writer.text = menu.introText[i];
			writer.myAudio = typing;
			writer.typeClips = new AudioClip[] { Clip("type", 0.1f) };
			writer.letterPause = 0.05f;
			menu.introText[i].gameObject.SetActive(false);
		}
		menu.introImage = MakeUI("introImage", canvas).AddComponent<Image>();
		menu.introImage.color = new Color(1f, 1f, 1f, 0f);
		menu.introImage.gameObject.SetActive(false);
		menu.introBubble = MakeUI("introBubble", canvas, typeof(CanvasGroup)).AddComponent<Image>();
		MakeText("bubbleText", menu.introBubble.transform, "I'M COMING FOR YOU.");
		menu.introBubble.gameObject.SetActive(false);
		menu.tapText = MakeUI("tapText", canvas).AddComponent<Touchable>();
		menu.tapText.text = "TAP TO CONTINUE";
		menu.tapText.gameObject.SetActive(false);

		menu.faderLoading = MakeUI("faderLoading", canvas);
		MakeText("loadingText", menu.faderLoading.transform, "LOADING");
		GameTips tips = menu.faderLoading.AddComponent<GameTips>();
		tips.myText = MakeText("tipText", menu.faderLoading.transform, "TIP: ");
		tips.tips = new string[] {
			"Hold the vent's button, but not for too long.",
			"A torch that runs low calls the monster.",
			"Leave the dig room before the bomb goes off." };
		menu.faderLoading.SetActive(false);
	}

	static void BuildGame()
	{
		// the camera, with the pivot that the pickaxe hangs on and the player's hands
		Camera camera = Camera("Main Camera", new Vector3(0f, 1.6f, -2f));
		BoxCollider cameraCollider = camera.gameObject.AddComponent<BoxCollider>();
		cameraCollider.enabled = false;
		camera.gameObject.AddComponent<CaptureScreen>();
		Transform cameraPivot = Make("cameraPivot", camera.transform).transform;

		GameObject gameObject = Make("Game", null);
		gameObject.tag = "GameController";
		Game game = gameObject.AddComponent<Game>();
		game.hands = Make("hands", camera.transform);
		game.hands.transform.localPosition = new Vector3(0f, -0.2f, 0.6f);
		game.hands.AddComponent<MeshRenderer>();
		game.hands.SetActive(false);

		// the rooms: the tunnels room faces the four tunnels, the vent is to the left and the dig to the right, each out of
		// the others' view
		CameraTransitions transitions = Make("CameraTransitions", null).AddComponent<CameraTransitions>();
		game.cameraTransitions = transitions;
		transitions.mainCamera = camera.transform;
		transitions.tunnels = Point("tunnels", null, new Vector3(0f, 1.6f, 0f));
		transitions.tunnel1 = Point("tunnel1", null, new Vector3(-3f, 1.6f, 8f));
		transitions.tunnel2 = Point("tunnel2", null, new Vector3(-1f, 1.6f, 8f));
		transitions.tunnel3 = Point("tunnel3", null, new Vector3(1f, 1.6f, 8f));
		transitions.tunnel4 = Point("tunnel4", null, new Vector3(3f, 1.6f, 8f));
		transitions.ventMachine = Point("ventMachine", null, new Vector3(-30f, 1.6f, 0f));
		transitions.dig = Point("dig", null, new Vector3(30f, 1.6f, 0f));
		transitions.digPoints = new Transform[] { Point("0", transitions.dig, Vector3.zero), Point("1", transitions.dig, new Vector3(0f, 0f, 2.62867f)) };
		transitions.digExplodedPoints = new Transform[] { Point("exploded1", transitions.dig, new Vector3(0f, 0f, 40f)), Point("exploded2", transitions.dig, new Vector3(0f, 0f, 42.62867f)) };

		GameObject tunnelColliders = Make("tunnelButtonColliders", null);
		game.tunnelButtonColliders = tunnelColliders;
		game.torch1 = MakeTorch(1, new Vector3(-3f, 1.6f, 11f), game);
		game.torch2 = MakeTorch(2, new Vector3(-1f, 1.6f, 11f), game);
		game.torch3 = MakeTorch(3, new Vector3(1f, 1.6f, 11f), game);
		game.torch4 = MakeTorch(4, new Vector3(3f, 1.6f, 11f), game);
		for (int i = 1; i <= 4; i++)
		{
			GameObject tunnel = Make(i.ToString(), tunnelColliders.transform);
			tunnel.layer = 8;
			tunnel.transform.position = new Vector3(i * 2f - 5f, 1.6f, 6f);
			tunnel.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2f, 0.5f);
		}
		Torch[] torches = { game.torch1, game.torch2, game.torch3, game.torch4 };
		game.eyesController = MakeEyes(new Vector3[] { new Vector3(-3f, 1.6f, 14f), new Vector3(-1f, 1.6f, 14f), new Vector3(1f, 1.6f, 14f), new Vector3(3f, 1.6f, 14f) });

		GameObject ventColliders = Make("ventButtonColliders", null);
		game.ventButtonColliders = ventColliders;
		GameObject ventStart = Make("ventStartButton", ventColliders.transform);
		ventStart.layer = 8;
		ventStart.transform.position = new Vector3(-30f, 1.3f, 2f);
		ventStart.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.2f);
		game.ventStartButton = ventStart.transform;
		Material oxygenMaterial = new Material("oxygenSegment");
		game.oxygenSegments = new GameObject[10];
		game.powerSegments = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			game.oxygenSegments[i] = Make("oxygenSegment" + i, null);
			game.oxygenSegments[i].transform.position = new Vector3(-30.6f, 1.1f + i * 0.1f, 2.5f);
			game.oxygenSegments[i].AddComponent<MeshRenderer>().sharedMaterial = oxygenMaterial;
			game.powerSegments[i] = Make("powerSegment" + i, null);
			game.powerSegments[i].transform.position = new Vector3(-29.4f, 1.1f + i * 0.1f, 2.5f);
			game.powerSegments[i].AddComponent<MeshRenderer>();
		}
		FanMachine fans = Make("FanMachine", null).AddComponent<FanMachine>();
		fans.transform.position = new Vector3(-30f, 2.4f, 3.5f);
		fans.fan1 = Point("fan1", fans.transform, new Vector3(-0.6f, 0f, 0f));
		fans.fan1.gameObject.AddComponent<MeshRenderer>();
		fans.fan2 = Point("fan2", fans.transform, new Vector3(0.6f, 0f, 0f));
		fans.fan2.gameObject.AddComponent<MeshRenderer>();
		fans.fanStartClip = Clip("fanStart", 1f);
		fans.fanStopClip = Clip("fanStop", 1f);
		fans.myLoopAudio = Audio(Make("fanLoop", fans.transform), "fanLoop", 5f);
		fans.myClickAudio = Audio(Make("fanClick", fans.transform), null, 0f);
		game.fanMachine = fans;

		// the dig: a wall of six blocks, the top middle one rock that does not break, a dig step and a half ahead of the
		// camera, so that the bomb set where the last wall stood is still in front of it once it has stepped in; the
		// pickaxe and the bomb
		BlockController wall = Make("BlockController", null).AddComponent<BlockController>();
		wall.transform.position = transitions.dig.position + new Vector3(0f, 0f, 2.62867f * 2f + 1.5f);
		for (int i = 0; i < 6; i++)
		{
			GameObject block = Make("Block" + i, wall.transform);
			block.layer = 8;
			block.transform.localPosition = new Vector3((i % 3 - 1) * 0.55f, i < 3 ? 0f : 0.55f, 0f);
			block.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			Block b = block.AddComponent<Block>();
			b.myID = i;
			b.isBreakable = i != 4;
			b.blockFace = Make("blockFace", block.transform).AddComponent<MeshRenderer>();
			b.blockFace.transform.localPosition = new Vector3(0f, 0f, -0.25f);
			wall.blocks[i] = b;
		}
		game.blockController = wall;
		PickAxe pickAxe = Make("PickAxe", null).AddComponent<PickAxe>();
		pickAxe.cameraPivot = cameraPivot;
		pickAxe.myPivot = Make("pickAxeModel", pickAxe.transform).transform;
		pickAxe.hitPivot = Make("hitPivot", pickAxe.myPivot).transform;
		pickAxe.hitPivot.localPosition = new Vector3(0f, 0f, 1f);
		pickAxe.hitCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, -0.3f), new Keyframe(1f, 1f));
		for (int i = 0; i < 6; i++)
		{
			pickAxe.pivotPositions[i] = new Vector3((i % 3 - 1) * 0.55f, i < 3 ? -0.2f : 0.35f, 0.8f);
			pickAxe.pivotRotations[i] = new Vector3(0f, (i % 3 - 1) * 15f, 0f);
			pickAxe.pivotTargetXRotations[i] = 60f;
		}
		pickAxe.idlePosition = new Vector3(0.3f, -0.4f, 0.6f);
		pickAxe.breakableHitEffect = HitEffect("breakableHitEffect");
		pickAxe.unbreakableHitEffect = HitEffect("unbreakableHitEffect");
		game.pickAxe = pickAxe;

		BombController bomb = Make("BombController", null).AddComponent<BombController>();
		bomb.bomb = Make("bomb", bomb.transform);
		MaterialBlink blink = bomb.bomb.AddComponent<MaterialBlink>();
		blink.renderers = new MeshRenderer[] { Make("bombLight", bomb.bomb.transform).AddComponent<MeshRenderer>() };
		blink.shaderProperty = "_Emission";
		blink.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
		bomb.bomb.SetActive(false);
		game.bombController = bomb;
		game.tunnelTransform = Point("tunnel", null, transitions.dig.position + new Vector3(0f, 0f, 40f));
		game.tunnelExplodedTransform = Point("tunnelExploded", null, new Vector3(0f, -50f, 0f));
		game.escapeTorch = Make("escapeTorch", null);
		game.escapeTorch.SetActive(false);
		game.dustStorm = Make("dustStorm", null).AddComponent<ParticleEmitter>();
		game.dustStorm.gameObject.SetActive(false);
		game.debris = new Rigidbody[3];
		for (int i = 0; i < game.debris.Length; i++)
		{
			game.debris[i] = Make("debris" + i, transitions.dig).AddComponent<Rigidbody>();
			game.debris[i].isKinematic = true;
		}
		for (int i = 0; i < 4; i++)
		{
			Rigidbody rock = Make("avalancheBlock" + i, null).AddComponent<Rigidbody>();
			rock.isKinematic = true;
			game.avalancheBlocks.Add(rock.transform);
		}
		game.avalancheGround = new GameObject[] { Make("AvalancheGrounds", null), Make("AvalancheRocks", null) };
		GameObject floor = Make("floor", null);
		floor.transform.position = new Vector3(0f, -0.5f, 0f);
		floor.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
		foreach (GameObject ground in game.avalancheGround)
			ground.SetActive(false);
		game.avalancheGroundUp = Make("avalancheGroundUp", null);
		game.avalancheGroundUp.SetActive(false);

		game.roomPrefabs = new Transform[3];
		game.sceneryPrefabs = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			game.roomPrefabs[i] = Prefab(Make("room" + (i + 1), null));
			game.sceneryPrefabs[i] = Prefab(Make("scenery" + (i + 1), null));
		}

		MonsterController monsters = Make("MonsterController", null).AddComponent<MonsterController>();
		monsters.myAudio = Audio(monsters.gameObject, null, 0f);
		monsters.ambientClips = new AudioClip[] { Clip("ambient1", 4f), Clip("ambient2", 4f) };
		monsters.scarePrefabs = new Transform[] { MonsterPrefab("monsterGlimpse1", false), MonsterPrefab("monsterGlimpse2", false) };
		monsters.killPrefabs = new Transform[] { MonsterPrefab("monsterKill1", true), MonsterPrefab("monsterKill2", true) };
		game.monsterController = monsters;

		// the interface
		Transform canvas = MakeUI("Canvas", null, typeof(Canvas)).transform;
		game.mainGUI = Group("mainGUI", canvas, false);
		Transform mainGUI = game.mainGUI.transform;
		game.nightLabel = MakeText("nightLabel", mainGUI, "ESCAPE");
		game.nightLabel.alignment = TextAnchor.UpperCenter;
		game.nightLabel.gameObject.AddComponent<LetterSpacing>().spacing = 10f;
		game.bombTimerLabel = MakeText("bombTimerLabel", mainGUI, "");
		GameObject bombImage = MakeUI("bombImage", mainGUI);
		bombImage.AddComponent<Image>();
		game.bombImageShake = Shake(bombImage);
		game.bombImageScale = bombImage.GetComponent<ScalePulseUIObject>();
		game.scareLabel = MakeText("scareLabel", mainGUI, "");
		MakeButton("OnClickButtonPause", mainGUI, "PAUSE", game.OnClickButtonPause);

		game.tunnelsRoomGUI = Group("tunnelsRoomGUI", mainGUI, false);
		Transform ventButton = MakeButton("OnClickButtonVentRoom", game.tunnelsRoomGUI.transform, "VENT", game.OnClickButtonVentRoom).transform;
		game.ventYellowWarning = new Image[] { Warning("ventYellowWarning", ventButton) };
		game.ventRedWarning = new Image[] { Warning("ventRedWarning", ventButton) };
		Transform digButton = MakeButton("OnClickButtonDigRoom", game.tunnelsRoomGUI.transform, "DIG", game.OnClickButtonDigRoom).transform;
		game.digYellowWarning = new Image[] { Warning("digYellowWarning", digButton) };
		game.digRedWarning = new Image[] { Warning("digRedWarning", digButton) };

		game.tunnelRoomGUI = Group("tunnelRoomGUI", mainGUI, false);
		Transform tunnelGUI = game.tunnelRoomGUI.transform;
		MakeButton("OnClickButtonTunnelsRoom", tunnelGUI, "BACK", game.OnClickButtonTunnelsRoom);
		game.buttonAddFuel = MakeUI("buttonAddFuel", tunnelGUI, typeof(CanvasGroup));
		game.buttonAddFuel.AddComponent<Image>();
		HoldButton addFuel = game.buttonAddFuel.AddComponent<HoldButton>();
		addFuel.onPress.AddListener(game.OnPressAddTorchFuel);
		addFuel.onRelease.AddListener(game.OnReleaseAddTorchFuel);
		MakeText("FuelHint", game.buttonAddFuel.transform, "HOLD TO ADD FUEL");
		game.buttonScare = MakeButton("buttonScare", tunnelGUI, null, game.OnClickButtonScare).gameObject;
		game.buttonScare.AddComponent<CanvasGroup>();
		game.buttonScare.AddComponent<Image>();
		MakeText("ScareHint", game.buttonScare.transform, "TAP TO SCARE IT AWAY");
		game.fuelScale = MakeUI("fuelBar", tunnelGUI).AddComponent<ScalePulseUIObject>();
		game.fuelScale.enabled = false;
		game.fuelSegments = new Image[10];
		for (int i = 0; i < game.fuelSegments.Length; i++)
			game.fuelSegments[i] = MakeUI("fuelSegment" + i, game.fuelScale.transform).AddComponent<Image>();

		game.ventRoomGUI = Group("ventRoomGUI", mainGUI, false);
		MakeButton("OnClickButtonTunnelsRoom", game.ventRoomGUI.transform, "BACK", game.OnClickButtonTunnelsRoom);
		game.ventOverloaded = MakeText("ventOverloaded", game.ventRoomGUI.transform, "ENGINE OVERLOADED");
		UIFollow follow = game.ventOverloaded.gameObject.AddComponent<UIFollow>();
		follow.canvasRectT = (RectTransform)canvas;
		follow.objectToFollow = ventStart.transform;
		game.ventOverloaded.gameObject.SetActive(false);

		game.digRoomGUI = Group("digRoomGUI", mainGUI, false);
		MakeButton("OnClickButtonTunnelsRoom", game.digRoomGUI.transform, "BACK", game.OnClickButtonTunnelsRoom);
		game.digHint = Group("digHint", game.digRoomGUI.transform, true);
		MakeText("digHintText", game.digHint.transform, "HOLD ON THE WALL TO DIG");

		game.gameOverGUI = Group("gameOverGUI", canvas, false);
		game.escape = MakeText("escape", game.gameOverGUI.transform, "ESCAPE ");
		MakeText("gameOverText", game.gameOverGUI.transform, "YOU DIED");
		game.buttonRetry = MakeButton("buttonRetry", game.gameOverGUI.transform, "RETRY", game.OnClickButtonRetry).gameObject;
		game.buttonRetry.AddComponent<ScalePulseUIObject>().enabled = false;
		game.buttonMenu = MakeButton("buttonMenu", game.gameOverGUI.transform, "MENU", game.OnClickButtonQuit).gameObject;
		game.buttonMenu.AddComponent<ScalePulseUIObject>().enabled = false;
		game.buttonMenu.AddComponent<Animator>().enabled = false;

		game.victoryGUI = Group("victoryGUI", canvas, false);
		Transform escaped = MakeUI("Escape", game.victoryGUI.transform).transform;
		MakeText("escapeText", escaped, "ESCAPE");
		game.escapeNumber = MakeText("escapeNumber", escaped, "");
		game.escapeNumber.gameObject.AddComponent<MoveUIObject>().offset = new Vector3(0f, 100f, 0f);
		game.escapeNumber.GetComponent<MoveUIObject>().enabled = false;
		game.escapeNumberNext = MakeText("escapeNumberNext", escaped, "");
		game.escapeNumberNext.transform.localPosition = new Vector3(0f, -100f, 0f);
		game.escapeNumberNext.gameObject.AddComponent<MoveUIObject>().offset = new Vector3(0f, 100f, 0f);
		game.escapeNumberNext.GetComponent<MoveUIObject>().enabled = false;
		game.escapeNumberNext.gameObject.SetActive(false);
		game.escapeNum1 = MakeUI("escapeNum1", escaped).AddComponent<Image>();
		game.escapeNum1.gameObject.SetActive(false);
		game.escapeNum2 = MakeUI("escapeNum2", escaped).AddComponent<Image>();
		game.escapeNum2.gameObject.SetActive(false);
		GameObject victory = MakeUI("Victory", game.victoryGUI.transform);
		MakeText("victoryText", victory.transform, "YOU ESCAPED THE MINE");
		victory.SetActive(false);
		MakeButton("OnClickButtonContinue", game.victoryGUI.transform, "CONTINUE", game.OnClickButtonContinue);
		MakeButton("OnClickButtonTwitter", game.victoryGUI.transform, "TWITTER", game.OnClickButtonTwitter);
		MakeButton("OnClickButtonFacebook", game.victoryGUI.transform, "FACEBOOK", game.OnClickButtonFacebook);
		game.victoryImage = MakeUI("victoryImage", canvas, typeof(CanvasGroup)).AddComponent<Image>();
		game.victoryImage.GetComponent<CanvasGroup>().alpha = 0f;

		game.pauseGUI = Group("pauseGUI", canvas, false);
		MakeButton("OnClickButtonResume", game.pauseGUI.transform, "RESUME", game.OnClickButtonResume);
		MakeButton("OnClickButtonHelp", game.pauseGUI.transform, "HELP", game.OnClickButtonHelp);
		MakeButton("OnClickButtonQuit", game.pauseGUI.transform, "QUIT", game.OnClickButtonQuit);
		game.helpGUI = Group("helpGUI", canvas, false);
		MakeText("helpText", game.helpGUI.transform, "Torches keep the monster away. The vent makes air. Dig until the bomb is set, then get away from it.");
		MakeButton("OnClickButtonBackHelp", game.helpGUI.transform, "BACK", game.OnClickButtonBackHelp);

		RawImage windFader = MakeUI("fader", canvas).AddComponent<RawImage>();
		windFader.color = new Color(0f, 0f, 0f, 0f);
		windFader.gameObject.SetActive(false);
		ParticleSystem[] fires = Array.ConvertAll(torches, t => t.myParticles);
		LightFlicker[] lights = Array.ConvertAll(torches, t => t.myLight);
		game.wind = MakeWind(windFader, fires, lights, torches);

		ExplosionLight flash = MakeUI("explosionLight", canvas).AddComponent<ExplosionLight>();
		flash.myLightImage = flash.gameObject.AddComponent<Image>();
		flash.myLightImage.enabled = false;
		flash.lightFlashCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 1f), new Keyframe(1f, 0f));
		flash.destroyOnFinish = false;
		flash.disableOnFinish = true;
		bomb.explosionLight = flash;

		game.addFuelHintCanvas = Make("addFuelHintCanvas", null, typeof(RectTransform)).AddComponent<Canvas>();
		MakeText("addFuelHint", game.addFuelHintCanvas.transform, "+");
		game.addFuelHintCanvas.gameObject.SetActive(false);

		game.fader = Group("fader", canvas, true);
		game.faderImage = MakeUI("faderImage", game.fader.transform).AddComponent<RawImage>();
		game.faderImage.color = Color.black;

		IntroAnimation intro = Make("IntroAnimation", null).AddComponent<IntroAnimation>();
		intro.cameraStartPivot = Point("cameraStartPivot", null, new Vector3(0f, 1.6f, -2f));
		intro.introHandsPivot = Point("introHandsPivot", intro.cameraStartPivot, new Vector3(0f, -0.2f, 0.5f));
		intro.introHandsPivot.gameObject.AddComponent<MeshRenderer>();
		intro.introAudio = Audio(intro.gameObject, "introBreath", 4f);
	}

	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.SetParent(parent, false);
		return go;
	}

	static GameObject MakeUI(string name, Transform parent, params Type[] components)
	{
		GameObject go = Make(name, parent, typeof(RectTransform));
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	static Transform Point(string name, Transform parent, Vector3 localPosition)
	{
		Transform point = Make(name, parent).transform;
		point.localPosition = localPosition;
		return point;
	}

	static Camera Camera(string name, Vector3 position)
	{
		GameObject go = Make(name, null);
		go.tag = "MainCamera";
		go.transform.position = position;
		return go.AddComponent<Camera>();
	}

	static Text MakeText(string name, Transform parent, string words)
	{
		Text text = MakeUI(name, parent).AddComponent<Text>();
		text.text = words;
		return text;
	}

	static CanvasGroup Group(string name, Transform parent, bool active)
	{
		GameObject go = MakeUI(name, parent);
		go.SetActive(active);
		return go.AddComponent<CanvasGroup>();
	}

	// A button named after its field or the handler it calls, its label a text of the same name.
	static Button MakeButton(string name, Transform parent, string label, UnityAction onClick)
	{
		Button button = MakeUI(name, parent).AddComponent<Button>();
		button.onClick.AddListener(onClick);
		if (label != null)
			MakeText(name, button.transform, label);
		return button;
	}

	static Toggle MakeToggle(string name, Transform parent, string label, bool isOn)
	{
		Toggle toggle = MakeUI(name, parent).AddComponent<Toggle>();
		toggle.isOn = isOn;
		MakeText(name, toggle.transform, label);
		return toggle;
	}

	static Image Warning(string name, Transform parent)
	{
		GameObject go = MakeUI(name, parent);
		Image image = go.AddComponent<Image>();
		image.enabled = false;
		Shake(go);
		return image;
	}

	static SmoothShake Shake(GameObject go)
	{
		ScalePulseUIObject pulse = go.AddComponent<ScalePulseUIObject>();
		pulse.enabled = false;
		SmoothShake shake = go.AddComponent<SmoothShake>();
		shake.scalePulse = pulse;
		shake.idleShake = new Vector3(4f, 4f, 0f);
		shake.idleShakeX = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, -1f), new Keyframe(1f, 0f));
		shake.idleShakeY = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
		shake.minScaleFactor = 1f;
		shake.maxScaleFactor = 1.2f;
		shake.enabled = false;
		return shake;
	}

	static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static AudioSource Audio(GameObject go, string clip, float seconds)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		if (clip != null)
			source.clip = Clip(clip, seconds);
		return source;
	}

	static Transform Prefab(GameObject root)
	{
		EngineHost.MakePrefab(root);
		return root.transform;
	}

	static Transform MonsterPrefab(string name, bool kill)
	{
		GameObject monster = Make(name, null);
		monster.AddComponent<Monster>().isKillScare = kill;
		Make("monsterModel", monster.transform).AddComponent<MeshRenderer>();
		return Prefab(monster);
	}

	static ParticleSystem HitEffect(string name)
	{
		GameObject effect = Make(name, null);
		effect.AddComponent<SelfDestruct>().timeToLive = 1f;
		Prefab(effect);
		return effect.AddComponent<ParticleSystem>();
	}

	static LightFlicker Flicker(GameObject go)
	{
		go.AddComponent<Light>();
		LightFlicker flicker = go.AddComponent<LightFlicker>();
		flicker.originalIntensity = 1f;
		flicker.amplitude = 0.1f;
		flicker.baseValue = 1f;
		GameObject echo = Make("echoLight", go.transform);
		echo.AddComponent<Light>();
		flicker.echoLight = echo.AddComponent<EchoLight>();
		flicker.echoLight.sourceLight = go.GetComponent<Light>();
		flicker.echoLight.intensityRatio = 0.5f;
		return flicker;
	}

	static Torch MakeTorch(int id, Vector3 position, Game game)
	{
		GameObject go = Make("Torch" + id, null);
		go.transform.position = position;
		Audio(go, "torchFire", 10f).loop = true;
		Torch torch = go.AddComponent<Torch>();
		torch.fireIgnite = Clip("fireIgnite", 1f);
		torch.fireExtinguish = Clip("fireExtinguish", 2f);
		torch.myLight = Flicker(Make("torchLight", go.transform));
		torch.myParticles = Make("fire", go.transform).AddComponent<ParticleSystem>();
		torch.myParticlesSmoke = Burst(Make("smoke", go.transform), 2f);
		torch.myParticlesIgnite = Burst(Make("ignite", go.transform), 0.5f);
		torch.uiPivot = Point("uiPivot", go.transform, new Vector3(0f, 0.5f, -0.5f));
		return torch;
	}

	// A particle system that the scripts play once: it does not play on awake nor loop.
	static ParticleSystem Burst(GameObject go, float duration)
	{
		ParticleSystem burst = go.AddComponent<ParticleSystem>();
		burst.playOnAwake = false;
		burst.loop = false;
		burst.duration = duration;
		burst.startLifetime = 1f;
		return burst;
	}

	static Wind MakeWind(RawImage fader, ParticleSystem[] fires, LightFlicker[] lights, Torch[] torches)
	{
		Wind wind = Make("Wind", null).AddComponent<Wind>();
		wind.windZones = new GameObject[2];
		for (int i = 0; i < wind.windZones.Length; i++)
		{
			wind.windZones[i] = Make("windZone" + (i + 1), wind.transform);
			wind.windZones[i].AddComponent<WindZone>();
			wind.windZones[i].AddComponent<WindzoneController>().windMain = i + 1f;
			wind.windZones[i].SetActive(false);
		}
		wind.windEmmiter = Make("windEmmiter", wind.transform).AddComponent<ParticleEmitter>();
		wind.affectedPS = fires;
		wind.affectedLF = lights;
		wind.affectedTorches = torches;
		wind.torchOff = torches.Length > 0;
		wind.windPivots = Array.ConvertAll(fires, ps => ps.transform);
		wind.emmiterPivots = wind.windPivots;
		wind.fader = fader;
		wind.myAudio = Audio(wind.gameObject, "wind", 20f);
		return wind;
	}

	static EyesController MakeEyes(Vector3[] spots)
	{
		EyesController controller = Make("EyesController", null).AddComponent<EyesController>();
		controller.eyesSpawn = new Transform[spots.Length];
		for (int i = 0; i < spots.Length; i++)
		{
			controller.eyesSpawn[i] = Point("eyesSpawn" + (i + 1), controller.transform, spots[i]);
			controller.eyesSpawn[i].gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1f, 0.5f);
		}
		GameObject prefab = Make("Eyes", null);
		Eyes eyes = prefab.AddComponent<Eyes>();
		Material eyeMaterial = new Material("eye");
		eyes.eyes = new MeshRenderer[2];
		eyes.eyeUp = new Animator[2];
		eyes.eyeDown = new Animator[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject eye = Make("eye" + (i + 1), prefab.transform);
			eyes.eyes[i] = eye.AddComponent<MeshRenderer>();
			eyes.eyes[i].sharedMaterial = eyeMaterial;
			eyes.eyeUp[i] = Make("eyeUp", eye.transform).AddComponent<Animator>();
			eyes.eyeDown[i] = Make("eyeDown", eye.transform).AddComponent<Animator>();
		}
		controller.eyesPrefabs = new Transform[] { Prefab(prefab) };
		return controller;
	}
}
