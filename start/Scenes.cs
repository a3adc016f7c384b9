// The scenes that the engine would load from the game's scene files, built in code: the main
// scene, with every reference the scripts take from the inspector set, and three stand-in courses.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The AllScripts hub with its managers, the UI under one root, four bikes and the camera, all
	/// under the hub, which dontDestroy keeps across track loads.
	/// </summary>
	public static AllScripts MainScene()
	{
		GameObject hub = Node("AllScripts", null);
		AllScripts AS = hub.AddComponent<AllScripts>();
		// Add also sets the script's public AS field, if its type has one. Every script gets the
		// hub this way before the first Engine.Frame runs its Awake.
		AS.sim = Add<Simulation>(hub, AS);
		AS.EM = Add<EventManager>(hub, AS);
		AS.IM = Add<InterfaceManager>(hub, AS);
		AS.RM = Add<RiderManager>(hub, AS);
		AS.PD = Add<PlayerData>(hub, AS);
		AS.TM = Add<TrackManager>(hub, AS);
		AS.LS = Add<LocalSounds>(hub, AS);
		// Controls and dontDestroy are kept in no field; they only need to sit on the hub.
		Add<Controls>(hub, AS);
		Add<dontDestroy>(hub, AS);
		InterfaceManager IM = AS.IM;
		TrackManager TM = AS.TM;

		GameObject ui = Node("UI", hub);
		// Wire makes a child node named after each field. Parents must be wired first, because the
		// next lines read IM.mainPanel, IM.gamePanel and IM.gameHUD, which this call sets.
		Wire(IM, ui, "introPanel mainPanel loadTrackScreen gamePanel ControlCanvas trackTestLabel");
		Wire(AS, ui, "resetWarn");
		Wire(IM, IM.mainPanel, "mainMenu quickRaceMenu champRaceMenu");
		Wire(IM, IM.gamePanel, "trackIntroPanel gameHUD trackCut restartRace");
		Wire(IM, IM.gameHUD, "countD plapLab pRTLab pplaceLab");
		Wire(IM, IM.quickRaceMenu, "QRtiTrackName QRtiBL numLapsLab numOpsLab officialSet offLaps offOps");
		Wire(TM, IM.quickRaceMenu, "QRClass0Lab QRClass1Lab QRClass2Lab QRmxType QRsxType QRmenu1 QRmenu2 QRmenu3 QRmenu4 QRmenu5 QRmenu6 Selected");
		// A hidden panel also hides its children for activeInHierarchy. GameObject.Find skips
		// them, and their scripts get no Awake until the panel is shown.
		foreach (GameObject hidden in new[] { AS.resetWarn, IM.mainPanel, IM.mainMenu, IM.quickRaceMenu, IM.champRaceMenu, IM.trackIntroPanel, IM.trackCut, IM.restartRace, IM.officialSet, IM.offLaps, IM.offOps, TM.QRClass1Lab, TM.QRClass2Lab, TM.QRsxType })
		{
			hidden.SetActive(false);
		}
		// The click sound's AudioSource sits on its own node under the UI root.
		AS.LS.menuClick = Node("menuClick", ui);
		AS.LS.menuClick.AddComponent<AudioSource>();

		// 0 is the practice track; 1 is supercross, 2 and 3 motocross.
		string[] names = { "Test Track", "Little Loop", "Small Hills", "Fox Wood" };
		// Entries of laps, ops and facts match names by index; the practice track has 0 laps and 0
		// opponents.
		int[] laps = { 0, 4, 3, 5 };
		int[] ops = { 0, 3, 2, 3 };
		float[] facts = { 1, 0.9f, 0.95f, 1 };
		// Each track's entry goes under a menu: the practice track under mainMenu, the supercross
		// one under QRmenu2, and the motocross ones under QRmenu1.
		GameObject[] lists = { IM.mainMenu, TM.QRmenu2, TM.QRmenu1, TM.QRmenu1 };
		TM.QRMenuTracks = new QRmenuTrack[4];
		for (int i = 0; i < 4; i++)
		{
			QRmenuTrack track = TM.QRMenuTracks[i] = new QRmenuTrack { Laps = laps[i], Ops = ops[i], Fact = facts[i], Type = i == 1 ? 1 : 0 };
			track.root = Node("track" + i, lists[i]);
			// TrackNameLab and number must be UILabel fields, since their text is set next. Wire
			// gives each node a component of its field's type.
			Wire(track, track.root, "TrackNameLab number BT trophy locki");
			track.TrackNameLab.text = names[i];
			track.number.text = i.ToString();
		}

		string[] riders = { "PlayerBike", "Rival1", "Rival2", "Rival3" };
		GameObject[] bikes = new GameObject[4];
		Auto_[] autos = new Auto_[4];
		for (int i = 0; i < 4; i++)
		{
			// Bikes stand 3 apart on x at z = -10: PlayerBike at (0, 0, -10), Rival3 at (9, 0,
			// -10).
			GameObject bike = bikes[i] = Node(riders[i], hub, new Vector3(i * 3, 0, -10));
			GameObject frame = Node("frame", bike, bike.transform.position + new Vector3(0, 0.5f, 0));
			// The collider sits under frame, not on the bike. Engine walks up its parents to the
			// bike's Rigidbody, so trigger overlaps count for that bike.
			Node(riders[i] + "Collider", frame, frame.transform.position).AddComponent<Collider>();
			BikeManager models = bike.AddComponent<BikeManager>();
			// Eight models of each kind match the eight choices in RM.cOptions.
			models.bikes = Models("bike", frame);
			models.riders = Models("rider", frame);
			models.helmets = Models("helmet", frame);
			Rigidbody body = bike.AddComponent<Rigidbody>();
			// Mass 200 and drag 1 set the top speed on the ground. With abaccel 1, the 2500 force
			// adds 2500 * 0.02 / 200 = 0.25 per fixed step, and drag keeps 0.98 of the velocity.
			// Speed settles where v = (v + 0.25) * 0.98, about 12.25.
			body.mass = 200;
			body.drag = 1;
			autos[i] = Add<Auto_>(bike, AS);
			autos[i].AMS = bike.AddComponent<MxController>();
			// This must be set before the first frame, because MxController.Awake copies it into
			// initTorque.
			autos[i].AMS.m_FullTorqueOverAllWheels = 2500;
			autos[i].amPlayer = i == 0;
			autos[i].speed = 1;
		}
		// Only the player's controller gets a boost.
		autos[0].AMS.playerBoost = 1;
		autos[0].AMS.boostTorque = 4000;

		RiderManager RM = AS.RM;
		RM.pBikeObj = bikes[0];
		RM.o1BikeObj = bikes[1];
		RM.o2BikeObj = bikes[2];
		RM.o3BikeObj = bikes[3];
		RM.pBM = bikes[0].GetComponent<BikeManager>();
		RM.o1BM = bikes[1].GetComponent<BikeManager>();
		RM.o2BM = bikes[2].GetComponent<BikeManager>();
		RM.o3BM = bikes[3].GetComponent<BikeManager>();
		RM.o1BMx = autos[1].AMS;
		RM.o2BMx = autos[2].AMS;
		RM.o3BMx = autos[3].AMS;
		RM.cOptions = Enumerable.Range(0, 8).ToArray();
		RM.randRiderColors = 1;

		Simulation sim = AS.sim;
		sim.pAuto = autos[0];
		sim.o1auto = autos[1];
		sim.o2auto = autos[2];
		sim.o3auto = autos[3];
		sim.seekDist = 5;
		sim.rtimes = new[] { 0.2f, 0.5f, 0.8f };
		sim.useReactTimes = true;
		// The camera rides 6 behind the bike once SetUpRiders puts camTarget on it, looking ahead.
		sim.camTarget = Node("camTarget", hub);
		// The rig is a child of camTarget at the origin, so its world offset (0, 0.5, -6) is also
		// its local one. Moving camTarget carries the rig along.
		sim.camRig = Node("camRig", sim.camTarget, new Vector3(0, 0.5f, -6));
		sim.camRig.AddComponent<Camera>();
		AS.AC = sim.camRig.AddComponent<UnityStandardAssets.Cameras.AutoCam>();

		foreach (string scene in new[] { "SX_a_LittleLoop", "MX_SmallHills", "MX_FoxWood" })
		{
			// Each lambda captures its own scene name, since a foreach variable is fresh on every
			// pass. Engine.LoadScene calls the lambda when that name is loaded.
			Engine.scenes[scene] = () => Course(scene);
		}
		return AS;
	}

	/// <summary>
	/// A stand-in course: four start gates facing +z, a start straight (checkpoints 0 and 1, the
	/// holeshot) into a loop of checkpoints 2 to 7 that comes back to 2, the finish between 4 and 5,
	/// and a wall off to the side.
	/// </summary>
	static void Course(string name)
	{
		// The course root has no parent and is not kept, so the next scene load drops the whole
		// course.
		GameObject root = Node(name, null);
		Track track = root.AddComponent<Track>();
		track.holeGate = 1;
		track.loopTo = 2;
		track.lastGate = 5;
		Vector3[] points = { new(0, 0, 30), new(0, 0, 60), new(0, 0, 90), new(40, 0, 110), new(80, 0, 90), new(80, 0, 40), new(40, 0, 20), new(20, 0, 60) };
		track.cPoints = new GameObject[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			// The last checkpoint looks back to loopTo, not past the end. Checkpoint 7 at (20, 0,
			// 60) aims at checkpoint 2, (0, 0, 90), along (-20, 0, 30).
			Vector3 ahead = points[i + 1 < points.Length ? i + 1 : track.loopTo] - points[i];
			track.cPoints[i] = Trigger("checkpoint" + i, root, points[i], 6);
			// Yaw is atan2(x, z) in degrees. Checkpoint 0 aims along (0, 0, 30), which gives 0,
			// facing +z. Checkpoint 2 aims along (40, 0, 20), which gives about 63.4.
			track.cPoints[i].transform.rotation = Quaternion.Euler(0, MathF.Atan2(ahead.x, ahead.z) * 180 / MathF.PI, 0);
			track.cPoints[i].AddComponent<Renderer>();
			track.cPoints[i].AddComponent<ChkPt>();
		}
		// The start spots are 3 apart, centred on x = 0: -4.5, -1.5, 1.5 and 4.5, at z = 0.
		track.startLocs = Enumerable.Range(0, 4).Select(i => Node("startLoc" + i, root, new Vector3(i * 3 - 4.5f, 0, 0))).ToArray();
		track.gate = Node("gate", root, new Vector3(0, 0, 1));
		track.gate.AddComponent<Animation>();
		// The finish sphere at (80, 0, 65) lies on the straight from checkpoint 4, (80, 0, 90), to
		// checkpoint 5, (80, 0, 40).
		Trigger("finish", root, new Vector3(80, 0, 65), 6).AddComponent<FinishGate>();
		Trigger("wall", root, new Vector3(-30, 0, 45), 3).AddComponent<wall>();
	}

	static GameObject Node(string name, GameObject parent, Vector3 position = default)
	{
		GameObject node = new(name);
		// The parent is set before the position. The parent setter keeps the world position, and
		// the position setter then turns the given world point into a local one.
		node.transform.parent = parent?.transform;
		node.transform.position = position;
		return node;
	}

	static T Add<T>(GameObject node, AllScripts AS) where T : Component
	{
		T script = node.AddComponent<T>();
		// GetField finds only a public instance field named AS. Types without one are left as they
		// are.
		typeof(T).GetField("AS")?.SetValue(script, AS);
		return script;
	}

	/// <summary>Sets each named field to a new object under parent, with the field's component.</summary>
	static void Wire(object owner, GameObject parent, string fields)
	{
		foreach (string field in fields.Split(' '))
		{
			GameObject node = Node(field, parent);
			FieldInfo info = owner.GetType().GetField(field);
			// Every name must be a public field of owner's type. A GameObject field gets the node
			// itself; any other field gets a new component of its type, so that type must be a
			// Component.
			info.SetValue(owner, info.FieldType == typeof(GameObject) ? node : node.AddComponent(info.FieldType));
		}
	}

	static GameObject[] Models(string kind, GameObject frame) =>
		Enumerable.Range(0, 8).Select(i => Node(kind + i, frame, frame.transform.position)).ToArray();

	static GameObject Trigger(string name, GameObject parent, Vector3 position, float radius)
	{
		// The trigger is a sphere of the given radius around position, which the overlap test in
		// Engine.PhysicsStep uses.
		Collider collider = Node(name, parent, position).AddComponent<Collider>();
		collider.isTrigger = true;
		collider.radius = radius;
		return collider.gameObject;
	}
}
