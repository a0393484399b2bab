/*
 * Builds the GameStart river field in code: the camera and its framing panels, the scenery
 * scripts, the pickup, effect, coin, platform and ship prefabs, the pools and managers that hold
 * them, the player, the log lane and the five docks. BuildGameStartField creates things in
 * dependency order: effects, pickups and coins exist before the PlatformManager, ShipPool,
 * CoinPool and CoinManager that are given them, and coin3 exists before the submarines that drop
 * it. The prefab helpers give a GameObject its sprite, collider and script, then pass it to
 * Prefab. Pickup and ShipPrefab leave that last step to their callers, so a script or an
 * AudioSource can be added first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// GameStart's play field: the player, the river's lanes, managers, pools, prefabs, docks and pirates.
// Lanes (world y): start -0.5487; ships -0.45, -0.35, -0.25 (twain -0.3, giant -0.29); LogLane -0.15;
// platforms -0.05, 0.05, 0.15; docks from 0.2 up (centre 0.45). Each UP step (0.0998) lands on the next lane.
//
// Objects made here that GameManager and UI fields need (BuildGameStartInterface wires them by GameObject.Find):
//   GameManager.player = "Player" (Player), os = "ObstacleManager" (ObstacleManager), pm = "PlatformManager" (PlatformManager)
//   GameManager.Dock1..Dock5 = "Dock1".."Dock5" (tk2dSprite, sprites "Dock Clock"/"Dock Coin")
//   GameManager.D1..D5 = "D1".."D5" (icon parents), D1Text..D5Text = "D1Text".."D5Text" (text parents)
//   GameManager.Dock1Text..Dock5Text = "Dock1Text".."Dock5Text" (tk2dTextMesh)
//   Player.gm must be set to the GameManager component (Player never looks it up itself).
//   MainMenu.camera = "Main Camera" (Camera).
// Found by the scripts themselves: Player, LogLane, Marvin, LogManager, PlatformManager, ObstacleManager, ShipPool,
//   CoinPool, CoinManager, Main Camera, Pirate1..5, DockFeedback1..5, Particles Dock Score, Particles Multiplier,
//   Particles Extra Life. Dock trigger colliders are "Dock1 Landing".."Dock5 Landing" (tag Dock).
public static partial class Levels {

	/// <summary>
	/// X positions of docks 1 to 5, read as DockX[i] for i from 0 to 4 by the dock loop to place
	/// each landing, icon, text, pirate and feedback text.
	/// </summary>
	static readonly float[] DockX = { -0.3919007f, -0.2135814f, -0.01608922f, 0.175679f, 0.3731715f };
	/// <summary>
	/// One shared y for every dock's icon parent, icon and text parent.
	/// </summary>
	const float DockIconY = 0.3252664f;

	/// <summary>
	/// Returns the same object it was given, so a creation call can be wrapped, as in
	/// Prefab(Particles(...).gameObject).
	/// </summary>
	static GameObject Prefab(GameObject go) {
		Host.MakePrefab(go);
		return go;
	}

	/// <summary>A thing that ShipPool parents to a ship: every direct child of a ship needs a renderer.</summary>
	static GameObject Fx(string name, float w, float h, bool emitter, params object[] clips) {
		// Effects are built at x 2, as are pickups, coins, platforms, ships and the river log.
		GameObject go = Obj(name, null, 2, 0, 0.899f);
		Sprite(go, w, h);
		if (emitter) go.AddComponent<ParticleEmitter>();
		// The clips arrive as loose name, length and loop triples. With none given, as for
		// PowerUpEffect, no animation is added. WaterFront passes "churn", 0.4f, true.
		if (clips.Length > 0) Anim(go, clips);
		return Prefab(go);
	}

	/// <summary>
	/// Sprite and collider have the same 0.06 size. Prefab is not called here, so callers add their
	/// script (ExtraLife, Molasses, Multiplier) before making the prefab, and the prefab carries
	/// it.
	/// </summary>
	static GameObject Pickup(string name, string tag) {
		GameObject go = Obj(name, null, 2, 0, 0.8f);
		Sprite(go, 0.06f, 0.06f);
		Box(go, 0.06f, 0.06f, tag);
		return go;
	}

	/// <summary>
	/// The collider is 95% of the sprite's width and 0.08 high against the sprite's 0.09. For
	/// example, IceSmall at 0.16 gets a 0.152 collider. The golden and coin flags take effect only
	/// together with sub.
	/// </summary>
	static GameObject PlatformPrefab(string name, float w, string tag = "Platform", bool ice = false, bool sink = false, bool golden = false, bool sub = false, GameObject coin = null) {
		GameObject go = Obj(name, null, 2, 0, 0.9f);
		Sprite(go, w, 0.09f);
		Box(go, w * 0.95f, 0.08f, tag);
		// A sinking platform gets two sprite names, its own with "0001" added (for example
		// "IceMedium0001") and "BrokenPlatform0002". Any other platform gets one sprite named
		// after the prefab.
		if (sink) Tk2dSprite(go, name + "0001", "BrokenPlatform0002");
		else Tk2dSprite(go, name);
		Log log = go.AddComponent<Log>();
		log.isIce = ice;
		log.willSink = sink;
		if (sink) {
			// The breaking animation plays once over 0.6 s on its own child. That child becomes
			// the Log's spriteAnim, so only sinking platforms have one.
			GameObject b = Obj("Breaking", go, 2, 0, 0.9f);
			Sprite(b, w, 0.09f);
			log.spriteAnim = Anim(b, "Breaking", 0.6f, false);
		}
		if (sub) {
			GameObject a = Obj("SubmarineAnim", go, 2, 0, 0.9f);
			Sprite(a, w, 0.09f);
			Submarine s = go.AddComponent<Submarine>();
			// Clip ids matter: surface ends are 1 and 2, dive ends are 4 and 5.
			s.anim = Anim(a, "submarine1", 1.2f, false, "surface", 0.5f, false, "GoldSurface", 0.5f, false,
				"GoldDive1", 1.2f, false, "submarine2", 0.5f, false, "GoldDive2", 0.5f, false);
			s.isGolden = golden;
			s.CoinPrefab = coin;
		}
		return Prefab(go);
	}

	/// <summary>
	/// The collider is 90% of the sprite's width and 85% of its height. PirateShip at 0.46 × 0.17
	/// gets 0.414 × 0.1445. A null tag skips the collider entirely, which only Balloon uses. The
	/// result is not yet a prefab.
	/// </summary>
	static GameObject ShipPrefab(string name, int pool, float w, float h, string tag = "Obstacle", bool smoke = false, float smokeX = 0, float smokeY = 0) {
		GameObject go = Obj(name, null, 2, 0, 0.9f);
		Sprite(go, w, h);
		if (tag != null) Box(go, w * 0.9f, h * 0.85f, tag);
		Ship s = go.AddComponent<Ship>();
		s.PoolIndex = pool;
		s.showParent = true;
		s.hasSmoke = smoke;
		// smokePos and smokePosY are the smoke's offsets from the ship. For the numbered ships
		// they come from the caller as −20% of the width and 0.02.
		s.smokePos = smokeX;
		s.smokePosY = smokeY;
		s.churnX = 0;
		s.churnTailX = 0;
		return go;
	}

	/// <summary>
	/// Value 1 gives the name "Coin". Other values append the number, giving "Coin2" and "Coin3".
	/// </summary>
	static GameObject CoinPrefab(int value, GameObject feedback, GameObject blast) {
		GameObject go = Obj("Coin" + (value == 1 ? "" : value.ToString()), null, 2, 0, 0.8811f);
		Sprite(go, 0.05f, 0.05f);
		Box(go, 0.05f, 0.05f);
		Audio(go);
		Coin c = go.AddComponent<Coin>();
		c.Value = value;
		c.away = Clip("coinAway");
		c.feedbackPrefab = feedback;
		c.coinBlastPrefab = blast;
		// The coin's own shimmer clip goes first in the clip list: "shimmer" for value 1 and
		// "shimmer3" for value 3. All three shimmers follow, so each coin's own clip appears
		// twice.
		string own = value == 1 ? "shimmer" : "shimmer" + value;
		GameObject a = Obj("Shine", go, 2, 0, 0.8811f);
		c.anim = Anim(a, own, 0.5f, false, "shimmer", 0.5f, false, "shimmer2", 0.5f, false, "shimmer3", 0.5f, false);
		Particles("Sparkle", go, 2, 0);
		return Prefab(go);
	}

	/// <summary>
	/// Makes a parent at (x, y) with n particle children named Star1 to Starn. It returns the
	/// parent and hands the children back through stars, so the caller can bind star1 to star3.
	/// </summary>
	static GameObject Stars(string name, int n, float x, float y, out GameObject[] stars) {
		GameObject go = Obj(name, null, x, y, 0.5f);
		stars = new GameObject[n];
		for (int i = 0; i < n; i++) stars[i] = Particles("Star" + (i + 1), go, x, y).gameObject;
		return go;
	}

	static void BuildGameStartField() {
		// ---- camera and background ----
		GameObject cam = Obj("Main Camera", null, 0, 0, -1f);
		Camera camera = cam.AddComponent<Camera>();
		// An orthographic size of 1 shows world y from −1 to 1. The four panels sit just past that
		// height and at x ±0.7.
		camera.orthographicSize = 1f;
		camera.nearClipPlane = 0.3f;
		cam.AddComponent<CameraShake>();
		AspectRatio ar = cam.AddComponent<AspectRatio>();
		ar.Top = Obj("Panel Top", null, 0, 1f);
		Sprite(ar.Top, 1.4f, 0.2f);
		ar.Bottom = Obj("Panel Bottom", null, 0, -1f);
		Sprite(ar.Bottom, 1.4f, 0.2f);
		ar.Left = Obj("Panel Left", null, -0.7f, 0);
		Sprite(ar.Left, 0.2f, 2f);
		ar.Right = Obj("Panel Right", null, 0.7f, 0);
		Sprite(ar.Right, 0.2f, 2f);
		ar.isGUI = false;

		GameObject fps = Obj("FPS", null, -0.6f, 0.95f);
		Sprite(fps, 0.1f, 0.03f);
		fps.AddComponent<tk2dTextMesh>();
		fps.AddComponent<FPS>();

		GameObject bruno = Obj("Bruno", null, -0.1f, 0.62f, 0.95f);
		Sprite(bruno, 0.06f, 0.08f);
		bruno.AddComponent<Bruno>();
		Anim(Obj("Bruno Walk", bruno, -0.1f, 0.62f, 0.95f), "walk", 0.6f, true).playAutomatically = true;

		GameObject pulse = Obj("Flag", null, 0.33f, 0.62f, 0.95f);
		Sprite(pulse, 0.05f, 0.1f);
		pulse.AddComponent<PulseScale>();

		Obj("Kongregate").AddComponent<Kongregate>().isKongregateEnabled = false;
		Obj("MessengerHelper").AddComponent<MessengerHelper>();
		GameObject cloud = Obj("Cloud", null, 0.2f, 0.7f, 0.95f);
		Sprite(cloud, 0.3f, 0.1f);
		cloud.AddComponent<Cloud>();
		Obj("ShipCycle").AddComponent<ShipCycle>();
		GameObject ov = Obj("overlay", null, 0, 0, 0.5f);
		Sprite(ov, 1.4f, 2f);
		ov.AddComponent<overlay>();
		Obj("GameStart").AddComponent<GameStart>();

		// ---- pick-ups and effects ----
		GameObject extraLife = Pickup("ExtraLife", "Life");
		extraLife.AddComponent<ExtraLife>();
		Prefab(extraLife);
		GameObject molasses = Pickup("Molasses", "Molasses");
		molasses.AddComponent<Molasses>();
		Prefab(molasses);
		GameObject[] mult = new GameObject[5];
		// The array is indexed by factor, so slots 0 and 1 stay null. Only mult[2] to mult[4] are
		// read later, by PlatformManager and ShipPool.
		for (int f = 2; f <= 4; f++) {
			mult[f] = Pickup("Multiplier" + f, "Multiplier");
			mult[f].AddComponent<Multiplier>().factor = f;
			Prefab(mult[f]);
		}
		GameObject powerUpFx = Fx("PowerUpEffect", 0.08f, 0.08f, true);
		GameObject waterFront = Fx("WaterFront", 0.05f, 0.06f, false, "churn", 0.4f, true);
		GameObject waterBack = Fx("WaterBack", 0.05f, 0.06f, false, "wake", 0.4f, true);
		GameObject bubble = Fx("ShipBubbles", 0.02f, 0.02f, true);
		GameObject bubble2 = Fx("ShipBubbles2", 0.02f, 0.02f, true);
		GameObject smoke = Fx("Smoke", 0.03f, 0.03f, true);

		// ---- coins ----
		GameObject feedback = Obj("CoinFeedback", null, 2, 0, 0);
		Sprite(feedback, 0.08f, 0.03f);
		feedback.AddComponent<tk2dTextMesh>();
		feedback.AddComponent<CoinFeedback>();
		Prefab(feedback);
		GameObject blast = Prefab(Particles("CoinBlast", null, 2, 0).gameObject);
		// All three coins share one feedback prefab and one blast prefab. CoinPool and CoinManager
		// are both given the same three coins.
		GameObject coin1 = CoinPrefab(1, feedback, blast), coin2 = CoinPrefab(2, feedback, blast), coin3 = CoinPrefab(3, feedback, blast);

		CoinPool cp = Obj("CoinPool").AddComponent<CoinPool>();
		cp.coinPrefab = coin1;
		cp.coin2Prefab = coin2;
		cp.coin3Prefab = coin3;
		CoinManager cm = Obj("CoinManager").AddComponent<CoinManager>();
		cm.coinPrefab = coin1;
		cm.coin2Prefab = coin2;
		cm.coin3Prefab = coin3;

		// ---- player ----
		GameObject p = Obj("Player", null, 0.001683425f, -0.5487206f, 0.9f);
		p.tag = "Player";
		// The root's sprite renderer is turned off. What is seen is the PlayerAnim child's
		// animation, with idle and huckIdle looping and the moves as 0.15 s one-shots.
		Sprite(p, 0.07f, 0.07f).enabled = false;
		Box(p, 0.06f, 0.06f);
		Tk2dSprite(p, "PlayerIdleSquid00", "Huck", "crossbones");
		Audio(p);
		Player player = p.AddComponent<Player>();
		GameObject pa = Obj("PlayerAnim", p, 0.001683425f, -0.5487206f, 0.9f);
		Sprite(pa, 0.07f, 0.07f);
		player.spriteAnim = Anim(pa, "idle", 0.8f, true, "huckIdle", 0.8f, true, "forward", 0.15f, false, "back", 0.15f, false,
			"left", 0.15f, false, "right", 0.15f, false, "huckForward", 0.15f, false, "huckBack", 0.15f, false,
			"huckMove", 0.15f, false, "drown", 1f, false, "teleport", 0.6f, false);
		player.bubble1 = Particles("Bubbles1", p, -0.02f, -0.56f);
		player.bubble2 = Particles("Bubbles2", p, 0f, -0.57f);
		player.bubble3 = Particles("Bubbles3", p, 0.02f, -0.56f);
		player.moveSound = Clip("swim");
		player.jumpSound = Clip("jump");
		player.hitSound = Clip("hit");
		player.drownSound = Clip("drown");
		player.teleportSound = Clip("teleport");
		player.respawnSound = Clip("respawn");
		player.phewSound = Clip("phew");
		player.goSound = Clip("go");

		// Marvin swims at y −0.17, just under the LogLane at −0.15.
		GameObject marvin = Obj("Marvin", null, 0, -0.17f, 0.91f);
		Sprite(marvin, 0.12f, 0.05f);
		Anim(marvin, "swim", 0.8f, true);
		player.Marvin = marvin.AddComponent<Marvin>();

		// ---- log lane ----
		GameObject lane = Obj("LogLane", null, 0, -0.15f, 0.92f);
		// The lane's collider is 2.2 wide, wider than the 1.4-wide panel frame, and it carries the
		// "Log" tag.
		Box(lane, 2.2f, 0.08f, "Log");
		// The RiverLog template sits off to the side at x 2 but keeps the lane's y of −0.15.
		GameObject logPrefab = Obj("RiverLog", null, 2, -0.15f, 0.92f);
		Sprite(logPrefab, 0.3f, 0.06f);
		logPrefab.AddComponent<Log>();
		Prefab(logPrefab);
		LogManager lm = Obj("LogManager").AddComponent<LogManager>();
		lm.logPrefab = logPrefab;
		player.logManager = lm;

		// ---- platforms (rows 0.15, 0.05, -0.05) ----
		PlatformManager pm = Obj("PlatformManager").AddComponent<PlatformManager>();
		// IceMedium and Crate are the only sinking platforms. LargeIce is the only one tagged
		// "PlatformIce" rather than "Platform". Both submarines drop coin3.
		pm.platformPrefab = PlatformPrefab("IceSmall", 0.16f, ice: true);
		pm.platform8Prefab = PlatformPrefab("IceMedium", 0.22f, ice: true, sink: true);
		pm.platform11Prefab = PlatformPrefab("IceLong", 0.28f, ice: true);
		pm.platform2Prefab = PlatformPrefab("WoodSmall", 0.18f);
		pm.platform3Prefab = PlatformPrefab("WoodMedium", 0.24f);
		pm.platform9Prefab = PlatformPrefab("Crate", 0.2f, sink: true);
		pm.largeWood1Prefab = PlatformPrefab("LargeWood1", 0.36f);
		pm.largeWood2Prefab = PlatformPrefab("LargeWood2", 0.4f);
		pm.platform4Prefab = PlatformPrefab("Submarine", 0.26f, sub: true, coin: coin3);
		pm.platform6Prefab = PlatformPrefab("GoldSubmarine", 0.26f, sub: true, golden: true, coin: coin3);
		pm.platform5Prefab = PlatformPrefab("Turtle", 0.22f);
		pm.platform7Prefab = PlatformPrefab("JellyRaft", 0.2f);
		pm.platform10Prefab = PlatformPrefab("LifeRaft", 0.24f);
		pm.platform12Prefab = PlatformPrefab("Barrel", 0.14f);
		pm.largeIcePrefab = PlatformPrefab("LargeIce", 0.38f, "PlatformIce", ice: true);
		pm.boxPrefab = PlatformPrefab("Box", 0.16f);
		pm.bearPrefab = PlatformPrefab("Bear", 0.26f);
		pm.lionPrefab = PlatformPrefab("Lion", 0.26f);
		pm.hippoPrefab = PlatformPrefab("Hippo", 0.3f);
		pm.jellyFishPrefab = PlatformPrefab("JellyFish", 0.2f);
		pm.mediumWoodPrefab = PlatformPrefab("MediumWood", 0.28f);
		pm.powerUpEffectPrefab = powerUpFx;
		pm.bubblePrefab = bubble;
		pm.ExtraLifePrefab = extraLife;
		pm.MolassesPrefab = molasses;
		pm.Multiplier2Prefab = mult[2];
		pm.Multiplier3Prefab = mult[3];
		pm.Multiplier4Prefab = mult[4];

		// ---- ships (rows -0.45, -0.35, -0.25) ----
		ShipPool sp = Obj("ShipPool").AddComponent<ShipPool>();
		float[] shipW = { 0.16f, 0.2f, 0.24f, 0.18f, 0.28f, 0.22f, 0.3f, 0.2f };
		GameObject[] ships = new GameObject[8];
		for (int i = 0; i < 8; i++)
			ships[i] = Prefab(ShipPrefab("Ship" + (i + 3), i, shipW[i], 0.07f, smoke: i % 2 == 1, smokeX: -shipW[i] * 0.2f, smokeY: 0.02f));
		sp.ship3Prefab = ships[0];
		sp.ship4Prefab = ships[1];
		sp.ship5Prefab = ships[2];
		sp.ship6Prefab = ships[3];
		sp.ship7Prefab = ships[4];
		sp.ship8Prefab = ships[5];
		sp.ship9Prefab = ships[6];
		sp.ship10Prefab = ships[7];
		// The special ships continue the pool indices from 8: PirateShip 8, RiverBoat 9,
		// PeregrineOne 10 and Balloon 11.
		sp.shipPiratePrefab = Prefab(ShipPrefab("PirateShip", 8, 0.46f, 0.17f, smoke: true, smokeX: 0.05f, smokeY: 0.05f));
		sp.riverBoatPrefab = Prefab(ShipPrefab("RiverBoat", 9, 0.5f, 0.17f, smoke: true, smokeX: -0.1f, smokeY: 0.06f));
		sp.GiantPrefab = Prefab(ShipPrefab("PeregrineOne", 10, 1.0f, 0.235f));
		// Balloon is built with no collider. It gets its AudioSource and "balloon" clip before
		// Prefab, so the prefab includes them.
		GameObject balloon = ShipPrefab("Balloon", 11, 0.08f, 0.1f, tag: null);
		Audio(balloon).clip = Clip("balloon");
		sp.BalloonPrefab = Prefab(balloon);
		sp.ExtraLifePrefab = extraLife;
		sp.MolassesPrefab = molasses;
		sp.Multiplier2Prefab = mult[2];
		sp.Multiplier3Prefab = mult[3];
		sp.Multiplier4Prefab = mult[4];
		sp.waterFrontPrefab = waterFront;
		sp.waterBackPrefab = waterBack;
		sp.smokePrefab = smoke;
		sp.powerUpEffectPrefab = powerUpFx;
		sp.bubblePrefab = bubble;
		sp.bubblePrefab2 = bubble2;
		// No fields are set on ObstacleManager here. The header lists it among the objects found
		// by name.
		Obj("ObstacleManager").AddComponent<ObstacleManager>();

		// ---- docks, their icons and texts, pirates, feedback ----
		for (int i = 0; i < 5; i++) {
			string n = (i + 1).ToString();
			float x = DockX[i];
			// Each dock's landing is a 0.1 × 0.5 trigger at y 0.45, tagged "Dock".
			Box(Obj("Dock" + n + " Landing", null, x, 0.45f, 0.9f), 0.1f, 0.5f, "Dock");
			float ix = i == 4 ? 0.3115545f : x; // FinishD5 puts dock 5's icon back at this x
			// Dn is the parent and Dockn is the icon sprite inside it, at the same spot. The icon
			// has the sprites "Dock Clock" and "Dock Coin".
			GameObject d = Obj("D" + n, null, ix, DockIconY, 0.85f);
			GameObject icon = Obj("Dock" + n, d, ix, DockIconY, 0.85f);
			Sprite(icon, 0.08f, 0.08f);
			Tk2dSprite(icon, "Dock Clock", "Dock Coin");
			GameObject dt = Obj("D" + n + "Text", null, x, DockIconY, 0.84f);
			// The Dockn text mesh is offset 0.03 right and 0.03 down from its DnText parent, which
			// sits one z step in front of the icon.
			Text("Dock" + n + "Text", dt, "", x + 0.03f, DockIconY - 0.03f);
			GameObject pirate = Obj("Pirate" + n, null, x, 0.41f, 0.86f);
			Anim(pirate, "idle", 1f, true, "jump", 0.5f, true, "walk", 0.6f, true);
			pirate.AddComponent<Pirate>();
			tk2dTextMesh fb = Text("DockFeedback" + n, null, "", x, 0.182908f);
			fb.gameObject.AddComponent<CoinFeedback>();
		}

		GameObject[] st;
		// st is reused. Each Stars call replaces the array before its elements are read, so each
		// particle script binds to its own stars.
		Stars("Particles Dock Score", 1, 0, 0.4915013f, out st).AddComponent<ScoreParticles>().star1 = st[0];
		MultiplierParticles mp = Stars("Particles Multiplier", 3, 0, 0.5727798f, out st).AddComponent<MultiplierParticles>();
		mp.star1 = st[0];
		mp.star2 = st[1];
		mp.star3 = st[2];
		LifeParticles lp = Stars("Particles Extra Life", 3, 0.01592962f, 0.8033324f, out st).AddComponent<LifeParticles>();
		lp.star1 = st[0];
		lp.star2 = st[1];
		lp.star3 = st[2];
	}
}
