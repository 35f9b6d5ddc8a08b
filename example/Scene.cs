/*
 * Builds the game's object tree in code on top of the stub engine. Build resets the engine and
 * sets loading so Awake is held back. It then creates the ground, the zombie and bullet prefabs,
 * spawn points and goals, the player's yaw–pitch–rifle chain, the camera crane, the UI labels and
 * a GameManager whose fields point at all of these, and finally EndLoad wakes everything.
 * BuildPerf follows the same reset, load and EndLoad order for a single object. Every helper uses
 * Make: it creates a named object under an optional parent at a local position, and the helper
 * then adds components.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, as the scene file would: every object named after its role and
/// every field wired. Art is blank: zombies are box colliders with placeholder clips.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Parent null makes a root object, and the position is local, so SpawnPoint2 ends up at z 30
	/// relative to Spawn. The parent is set before localPosition so the offset is taken from the
	/// new parent.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	static Transform Point (string name, float x, float z)
	{
		Transform t = Make (name, null, x, 0, z).transform;
		// A yaw of 180 turns the point to face down -z.
		t.rotation = Quaternion.Euler (0, 180, 0);
		return t;
	}

	/// <summary>
	/// The clip holds nothing but its name.
	/// </summary>
	static AudioClip Clip (string name) { return new AudioClip { name = name }; }

	static UILabel Label (string name, GameObject parent, string text = "")
	{
		UILabel label = Make (name, parent.transform).AddComponent<UILabel> ();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Adds alpha and position tweens to a plain label; it is used for the kill, penalty and
	/// plus-time messages.
	/// </summary>
	static UILabel Message (string name, GameObject parent)
	{
		UILabel label = Label (name, parent);
		label.gameObject.AddComponent<TweenAlpha> ();
		label.gameObject.AddComponent<TweenPosition> ();
		return label;
	}

	/// <summary>
	/// Arguments are y before x. For example, Arm at y 1.2, x 0.35, 0.15 wide and 0.6 tall spans x
	/// 0.275 to 0.425 and y 0.9 to 1.5, and is 0.3 deep.
	/// </summary>
	static void Part (GameObject zombie, string tag, float y, float x, float width, float height)
	{
		GameObject part = Make (tag, zombie.transform, x, y, 0);
		part.tag = tag;
		// The layer is copied from the zombie, so Part must run after the zombie's layer is set,
		// as it does in ZombiePrefab.
		part.layer = zombie.layer;
		part.AddComponent<BoxCollider> ().size = new Vector3 (width, height, 0.3f);
	}

	static Zombie ZombiePrefab ()
	{
		GameObject go = Make ("Zombie");
		// NameToLayer looks the name up in TagManager.asset and gives -1 if it is not listed.
		go.layer = LayerMask.NameToLayer ("Zombie");
		Zombie zombie = go.AddComponent<Zombie> ();
		zombie.head = Clip ("head");
		zombie.body = Clip ("body");
		zombie.arm = Clip ("arm");
		zombie.leg = Clip ("leg");
		go.AddComponent<CharacterController> ();
		Animation animation = go.AddComponent<Animation> ();
		// Animation.Play returns false for any name not added, so these "Zomb_" clips, each 1
		// second long, are the only ones the zombie can play.
		foreach (string clip in "Crawl Shot1 Shot2 Die1 Die2 Die3 Run Walk Flyback GetUp Idle1".Split (' '))
			animation.AddClip ("Zomb_" + clip, 1);
		Part (go, "Head", 1.7f, 0, 0.3f, 0.3f);
		Part (go, "Body", 1.15f, 0, 0.5f, 0.7f);
		Part (go, "Arm", 1.2f, 0.35f, 0.15f, 0.6f);
		Part (go, "Leg", 0.4f, 0, 0.4f, 0.8f);
		// Marked as a prefab, it stays out of the scene and is only copied by Engine.Clone, which
		// gives fresh copies of its parts and scripts.
		Engine.Prefab (go);
		return zombie;
	}

	public static void Build ()
	{
		Engine.Reset ();
		// Loading stays true until EndLoad at the end of Build, so no script wakes while fields
		// are still unset.
		Engine.loading = true;
		// The box is 1 high with its centre at y -0.5, so its top is at y 0, where SimpleMove sets
		// characters down.
		Make ("Ground", null, 0, -0.5f).AddComponent<BoxCollider> ().size = new Vector3 (200, 1, 200);

		Zombie zombie = ZombiePrefab ();
		GameObject bulletPrefab = Make ("Bullet");
		bulletPrefab.AddComponent<Rigidbody> ();
		bulletPrefab.AddComponent<bullet> ();
		Engine.Prefab (bulletPrefab);

		// Zombies come from behind each other down the line x = 0 and walk to goals on it.
		GameObject spawnPoints = Make ("Spawn");
		// Spawn points at z 25, 30 and 35 lie beyond both goals at z 6 and 12.
		Make ("SpawnPoint1", spawnPoints.transform, 0, 0, 25);
		Make ("SpawnPoint2", spawnPoints.transform, 0, 0, 30);
		Make ("SpawnPoint3", spawnPoints.transform, 0, 0, 35);
		Spawn spawn = spawnPoints.AddComponent<Spawn> ();
		spawn.prefabList = new List<Zombie> { zombie };
		spawn.femaleZombieList = new List<GameObject> ();
		spawn.maleZombieList = new List<GameObject> ();
		GameObject goals = Make ("GoalList");
		Make ("Goal1", goals.transform, 0, 0, 6);
		Make ("Goal2", goals.transform, 0, 0, 12);
		goals.AddComponent<GoalList> ();

		// The player's rig: the rifle stands at head height, looking down +z.
		GameObject player = Make ("Player");
		player.AddComponent<CameraShake> ();
		// Because of the hierarchy, turning Yaw carries Pitch and Rifle with it, while turning
		// Pitch carries only Rifle.
		GameObject yaw = Make ("Yaw", player.transform, 0, 1.7f);
		yaw.AddComponent<Yaw> ();
		GameObject pitch = Make ("Pitch", yaw.transform);
		pitch.AddComponent<Pitch> ();
		GameObject rifleObject = Make ("Rifle", pitch.transform);
		Rifle rifle = rifleObject.AddComponent<Rifle> ();
		rifle.bullet = bulletPrefab;
		rifleObject.AddComponent<Light> ().enabled = false;
		rifleObject.AddComponent<AudioSource> ().clip = Clip ("shot");

		// Both cameras sit at the crane's own position, since they have zero local offset.
		GameObject craneObject = Make ("Crane", null, 0, 6, -20);
		CameraCrane crane = craneObject.AddComponent<CameraCrane> ();
		crane.maincam = Make ("MainCamera", craneObject.transform).AddComponent<Camera> ();
		crane.maincam.tag = "MainCamera";
		crane.maincam.gameObject.AddComponent<ClickScreenShot> ();
		crane.scopeCam = Make ("ScopeCamera", craneObject.transform).AddComponent<Camera> ();
		// Against the default 60, a fov of 15 narrows the ray spread in ScreenPointToRay from tan
		// 30° ≈ 0.577 to tan 7.5° ≈ 0.132, about 4.4 times closer.
		crane.scopeCam.fieldOfView = 15;
		// PlayerView sits at head height 0.3 behind the player. AimView, as a child of the rifle,
		// follows both yaw and pitch.
		crane.player = Make ("PlayerView", player.transform, 0, 1.7f, -0.3f).transform;
		crane.aim = Make ("AimView", rifleObject.transform, 0, 0, 0.3f).transform;
		// TitleView at x 0 faces the title points at x ±2. ModeSelectView at x 20 is centred on
		// the mode points at x 17, 20 and 23.
		crane.title = Make ("TitleView", null, 0, 1.6f, -10).transform;
		crane.modeSelect = Make ("ModeSelectView", null, 20, 1.6f, -10).transform;

		GameObject ui = Make ("UI Root");
		GameObject titleLabels = Make ("TitleLabels", ui.transform);
		Label ("GameStartLabel", titleLabels, "GAME START");
		Label ("RankingLabel", titleLabels, "RANKING");
		GameObject modeSelectLabels = Make ("ModeSelectLabels", ui.transform);
		Label ("TimeAttackLabel", modeSelectLabels, "TIME ATTACK");
		Label ("KillCountLabel", modeSelectLabels, "KILL COUNT");
		Label ("QuickShotLabel", modeSelectLabels, "QUICK SHOT");
		GameObject playUI = Make ("PlayUI", ui.transform);
		GameObject resultWindow = Make ("ResultWindow", ui.transform);
		GameObject suspendDialog = Make ("SuspendDialog", ui.transform);
		Label ("PauseLabel", suspendDialog, "PAUSE");
		GameObject fire = Make ("Fire", ui.transform);
		fire.AddComponent<PullTrigger> ().rifle = rifle;
		GameObject scope = Make ("Scope", ui.transform);
		// ScopeZoom is 1 unit ahead of the crane in the crane's local space.
		scope.AddComponent<CameraMove> ().ToP = Make ("ScopeZoom", craneObject.transform, 0, 0, 1);

		GameObject managerObject = Make ("GameManager");
		GameManager gm = managerObject.AddComponent<GameManager> ();
		gm.countDown = managerObject.AddComponent<AudioSource> ();
		gm.info = Label ("Info", ui);
		gm.TitleLabels = titleLabels;
		gm.ModeSelectLabels = modeSelectLabels;
		gm.ResultWindow = resultWindow;
		gm.newRecordMessage = Label ("NewRecordMessage", resultWindow, "NEW RECORD!");
		gm.SuspendDialog = suspendDialog;
		gm.playUI = playUI;
		gm.countDownLabel = Label ("CountDownLabel", ui);
		gm.countDownLabel.gameObject.AddComponent<TweenAlpha> ();
		gm.timeLabel = Label ("TimeLabel", playUI);
		gm.killLabel = Label ("KillLabel", playUI);
		gm.No1Label = Label ("No1Label", resultWindow);
		gm.No2Label = Label ("No2Label", resultWindow);
		gm.No3Label = Label ("No3Label", resultWindow);
		gm.killMessage = Message ("KillMessage", ui);
		gm.penaltyMessage = Message ("PenaltyMessage", ui);
		gm.plusTimeMessage = Message ("PlusTimeMessage", ui);
		gm.remainingTimeMessage = Label ("RemainingTimeMessage", ui);
		gm.remainingTimeMessage.gameObject.AddComponent<TweenColor> ();
		gm.GameOverLabel = Label ("GameOverLabel", ui, "GAME OVER");
		// Both lights are roots, outside the UI tree.
		gm.selectionForLight = Make ("SelectionLight").AddComponent<Light> ();
		gm.scopeLight = Make ("ScopeLight").AddComponent<Light> ();
		gm.showSuspendDialogButton = Make ("Pause", ui.transform);
		gm.aim = scope;
		gm.fire = fire;
		gm.player = player;
		// All menu points stand on z -5: the title ones 4 apart and the mode ones 3 apart.
		gm.gameStart = Point ("GameStartPoint", -2, -5);
		gm.ranking = Point ("RankingPoint", 2, -5);
		gm.TimeAttackPosition = Point ("TimeAttackPoint", 17, -5);
		gm.KillCountPosition = Point ("KillCountPoint", 20, -5);
		gm.QuickShotPosition = Point ("QuickShotPoint", 23, -5);
		gm.unityads = Make ("UnityAdDisplay").AddComponent<UnityAdDisplay> ();
		gm.modeSelect = Clip ("modeSelect");
		gm.start = Clip ("start");
		gm.five = Clip ("five");
		gm.four = Clip ("four");
		gm.three = Clip ("three");
		gm.two = Clip ("two");
		gm.one = Clip ("one");
		gm.go = Clip ("go");
		gm.kill = Clip ("kill");
		gm.gameover = Clip ("gameover");
		gm.highScore = Clip ("highScore");
		gm.interstitial = Make ("Interstitial").AddComponent<Interstitial> ();
		gm.interstitial.interstitialID = "interstitial-unit";
		gm.interstitial.bannerID = "banner-unit";
		gm.spawn = spawn;
		gm.cc = crane;
		gm.gplb = Make ("GooglePlayLeaderBoard").AddComponent<GooglePlayLeaderBoard> ();
		gm.gplb.leaderBoardList = new List<GooglePlayLeaderBoard.NameID> ();
		// Each id is built from its mode name, for example "leaderboard-TimeAttack".
		// currentLeaderBoard holds a name, not an id.
		foreach (string mode in new[] { "TimeAttack", "KillCount", "QuickShot" })
			gm.gplb.leaderBoardList.Add (new GooglePlayLeaderBoard.NameID { name = mode, id = "leaderboard-" + mode });
		gm.gplb.achievementList = new List<GooglePlayLeaderBoard.NameID> { new GooglePlayLeaderBoard.NameID { name = "FirstKill", id = "achievement-FirstKill" } };
		gm.gplb.currentLeaderBoard = "TimeAttack";
		gm.gplb.currentachievement = "FirstKill";

		// The tools are built before EndLoad so they are woken with the rest.
		BuildTools ();
		Engine.EndLoad ();
	}

	/// <summary>The sensors, NavWalk and EzPointer, away from the game's field.</summary>
	static void BuildTools ()
	{
		// These objects sit at x -20 and -40, away from the field that spans x 0 to 23.
		SensorValue sensorValue = Make ("SensorValue").AddComponent<SensorValue> ();
		sensorValue.target = Make ("SensorTarget");
		sensorValue.isAutoRotate = true;
		SensorUser user = Make ("SensorUser").AddComponent<SensorUser> ();
		user.sensor = sensorValue;
		SensorUser temporary = Make ("TempSensorUser").AddComponent<SensorUser> ();
		temporary.sensor = sensorValue;
		// The temporary user reads the Angle type and does not register at Start; it waits for the
		// message Use.
		temporary.type = SensorValue.UseSensorType.Angle;
		temporary.temporary = true;

		SensorController controller = Make ("SensorController").AddComponent<SensorController> ();
		controller.enablePitchSetDefault = true;
		controller.enableRollSetDefault = true;
		controller.isAutoRotate = true;

		GameObject walker = Make ("Walker", null, -20, 0, -10);
		walker.AddComponent<NavMeshAgent> ();
		// The walker starts at z -10, and its next point is 10 units ahead along +z.
		walker.AddComponent<NavWalk> ().nextPoint = new Vector3 (-20, 0, 0);

		GameObject pointer = Make ("EzPointer", null, -40, 0, 0);
		EzPointer ez = pointer.AddComponent<EzPointer> ();
		ez.usePrimitive = true;
		ez.primitive = PrimitiveType.Cube;
		ez.assignTagName = "RoadPoint";
		ez.rotation = new Vector3 (0, 45, 0);
		ez.addScale = new Vector3 (0, 1, 0);
		ez.AutoHeight = true;
		ez.insertPrefab = GameObject.CreatePrimitive (PrimitiveType.Sphere);
		ez.insertPrefab.name = "Marker";
		// The sphere exists only to be copied, so it is marked as a prefab.
		Engine.Prefab (ez.insertPrefab);
		// Road is at local y 3, so each cube below at local y -2.5 lands at world y 0.5.
		GameObject road = Make ("Road", pointer.transform, 0, 3, 0);
		road.tag = "RoadPoint";
		// Three cubes step 2 in x and z: local (0,-2.5,10), (2,-2.5,12), (4,-2.5,14), which is
		// world x -40, -38, -36.
		for (int i = 0; i < 3; i++) {
			Transform point = GameObject.CreatePrimitive (PrimitiveType.Cube).transform;
			point.parent = road.transform;
			point.localPosition = new Vector3 (2 * i, -2.5f, 10 + 2 * i);
		}
	}

	/// <summary>The performance example: its cubes and the FPS graph on one object.</summary>
	public static void BuildPerf ()
	{
		Engine.Reset ();
		Engine.loading = true;
		GameObject perf = Make ("Performance");
		// The graph and the breakdown share one object.
		perf.AddComponent<FPSGraphC> ();
		perf.AddComponent<FPSExamplePerformanceBreakdown> ();
		Engine.EndLoad ();
	}
}

/// <summary>
/// The example's user of SensorValue: hands itself in with SetUser at Start (a temporary one on
/// the message Use) and can be dropped with the message Drop.
/// </summary>
public class SensorUser : MonoBehaviour, IAxisRotation
{
	public SensorValue sensor;
	public SensorValue.UseSensorType type;
	public bool temporary;
	public float input_Pitch { get; set; }
	public float input_Roll { get; set; }
	public float input_Yaw { get; set; }

	void Start ()
	{
		// A temporary user registers only when it receives the message Use.
		if (!temporary)
			Use ();
	}

	/// <summary>
	/// The user hands its own type and temporary flag to the sensor with itself.
	/// </summary>
	void Use () { sensor.SetUser (this, type, temporary); }
	/// <summary>
	/// Destroys the whole object, not just this component.
	/// </summary>
	void Drop () { Destroy (gameObject); }
}
