/*
 * Builds the whole game scene in code and keeps a name-to-object table that the command reader
 * looks objects up in. Every object passes through the untyped Add, which parents it, places it at
 * world height 0, applies a tag and an active flag, and registers its name, so each name can be
 * held only once. The typed Add puts one component on the new object, and Stop and
 * BuildRescueMission are helpers the constructor calls for parking goals. Art gives each asset
 * field a fresh named object on every call, so two calls with one name give two distinct objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the scene file would hold it: the root is built inactive,
/// every field wired, then the root is activated, as Unity loads a scene. Missing art is a named
/// placeholder. Every object has a unique name; the README lists the ones a command addresses.
/// </summary>
public class Scene
{
	/// <summary>
	/// The root itself is never put in the table, so no command can address it; Program's plain
	/// show lists its direct active children as what is on screen.
	/// </summary>
	public readonly GameObject root = new GameObject ("Scene");
	/// <summary>
	/// A repeated name makes Dictionary.Add throw while the scene is being built, and a missing
	/// name makes the indexer throw KeyNotFoundException, which Program reports as "cannot do
	/// that".
	/// </summary>
	readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject> ();

	public GameObject this[string name] => objects[name];
	/// <summary>
	/// An unknown name throws from the table lookup before GetComponent runs.
	/// </summary>
	public T Get<T> (string name) where T : Component => objects[name].GetComponent<T> ();

	public Scene ()
	{
		// Keeping the root off means the objects added below are not active in the hierarchy until
		// the final SetActive(true), whatever their own flags are.
		root.SetActive (false);

		// Audio and ads come first: the other scripts ask for them when they are enabled.
		AudioManager audio = Add<AudioManager> ("Audio", root);
		// Each sound is its own child object of Audio, so its name must be unique across the whole
		// scene, like every other Add.
		AudioSource Sound (string name, string clip)
		{
			AudioSource source = Add<AudioSource> (name, audio.gameObject);
			source.clip = Art<AudioClip> (clip);
			return source;
		}
		audio.uiAS = Sound ("uiAS", "ui_tap");
		audio.levelFailedAS = Sound ("levelFailedAS", "level_failed");
		audio.levelCompletedAS = Sound ("levelCompletedAS", "level_completed");
		audio.jumpAS = Sound ("jumpAS", "jump");
		audio.CounDownAS = Sound ("CounDownAS", "countdown");
		audio.dyingAS = Sound ("dyingAS", "dying");
		audio.jumpToSideAS = Sound ("jumpToSideAS", "jump_to_side");
		audio.slideAS = Sound ("slideAS", "slide");
		audio.TitleMusic = Art<AudioClip> ("title_music");
		audio.racingMusic = Art<AudioClip> ("racing_music");
		// The music source starts with its own title_music placeholder, which is a different
		// object from audio.TitleMusic because Art makes a new object on every call.
		audio.musicAudioSource = Sound ("Music", "title_music");

		AdsManager ads = Add<AdsManager> ("Ads", root);
		// This toast component is shared: selection.showToast is given the same instance further
		// down.
		ShowToast toast = ads.gameObject.AddComponent<ShowToast> ();
		ads.showToast = toast;
		ads.adUnitId = "admob-interstitial-unit";
		ads.TestDevicID = "TEST-DEVICE";
		ads.gameTitle = "Car Parking";
		ads.socialMessage = "Can you park it before the clock runs out?";

		// The pre-game camera is a bare object with no component, shared by the title, the
		// selection screen and gameplay as their titleCamera or preGameCamera.
		GameObject preGameCamera = Add ("PreGameCamera", root);

		// The streets around the levels.
		TraficSignalController signal = Add<TraficSignalController> ("TrafficSignal", root, 10, 10);
		// The collider lets a command name TrafficSignal as a Collider argument, since Program's
		// Argument takes it through GetComponent<Collider>; the other colliders added in this
		// constructor serve the same purpose.
		signal.gameObject.AddComponent<Collider> ();
		signal.lightSwitchInterval = 5;
		signal.redLight1 = Add<MeshRenderer> ("RedLight1", signal.gameObject, 10, 10);
		signal.orangeLight1 = Add<MeshRenderer> ("OrangeLight1", signal.gameObject, 10, 10);
		signal.greenLight1 = Add<MeshRenderer> ("GreenLight1", signal.gameObject, 10, 10);
		signal.redLight2 = Add<MeshRenderer> ("RedLight2", signal.gameObject, 10, 10);
		signal.orangeLight2 = Add<MeshRenderer> ("OrangeLight2", signal.gameObject, 10, 10);
		signal.greenLight2 = Add<MeshRenderer> ("GreenLight2", signal.gameObject, 10, 10);
		signal.redLightMat = Art<Material> ("red_light");
		signal.orangeLightMat = Art<Material> ("orange_light");
		signal.greenLightMat = Art<Material> ("green_light");
		signal.noLightMat = Art<Material> ("no_light");

		BarrierController barrier = Add<BarrierController> ("Barrier", root, -10, 10);
		barrier.gameObject.AddComponent<Collider> ();
		// The bar is a child placed at the barrier's own spot, and the script is given only its
		// transform.
		barrier.barrierBar = Add ("BarrierBar", barrier.gameObject, -10, 10).transform;
		barrier.speed = 2;
		barrier.rotationAngle = 80;

		Add<TextureBias> ("Road", root).roadTexture = Art<Texture> ("road");

		// Title, with its settings panel and background levels. The panel is active at load, ahead of
		// the title, so that it applies the saved settings before TitleHandler.OnEnable hides it.
		SettingsHandler settings = Add<SettingsHandler> ("Settings", root);
		TitleHandler title = Add<TitleHandler> ("Title", root);
		title.preGameCamera = preGameCamera;
		title.titleUI = Add ("TitlePanel", title.gameObject);
		title.allLevel = new[] { Add ("Background1", title.gameObject), Add ("Background2", title.gameObject), Add ("Background3", title.gameObject) };
		settings.popupAnimator = settings.gameObject.AddComponent<Animator> ();
		// Settings and title share the one TitlePanel object.
		settings.titleUI = title.titleUI;
		settings.soundBtn = Add<Image> ("SoundButton", settings.gameObject);
		settings.steeringControls = Add<Image> ("WheelButton", settings.gameObject);
		settings.arrowControls = Add<Image> ("ArrowButton", settings.gameObject);
		settings.steeringSelected = Art<Sprite> ("steering_selected");
		settings.steering = Art<Sprite> ("steering");
		settings.arrow = Art<Sprite> ("arrow");
		settings.arrowSelected = Art<Sprite> ("arrow_selected");
		settings.soundOn = Art<Sprite> ("sound_on");
		settings.soundOff = Art<Sprite> ("sound_off");
		title.settingsUI = settings.gameObject;

		// Selection screen: the vehicle and the twelve level buttons.
		SelectionHandler selection = Add<SelectionHandler> ("Selection", root, active: false);
		selection.popupAnimator = selection.gameObject.AddComponent<Animator> ();
		// Unlike settings.titleUI, which is the TitlePanel, this is the whole Title object.
		selection.titleUI = title.gameObject;
		selection.preGameCamera = preGameCamera;
		selection.showToast = toast;
		selection.vehiclePrice = 200;
		title.selectionScene = selection.gameObject;

		// Gameplay: the car, the clock, the popups and the missions.
		GameManager game = Add<GameManager> ("GamePlay", root, active: false);
		game.selectionUI = selection;
		selection.gamePlay = game.gameObject;
		game.titleCamera = preGameCamera;
		game.drivingCamera = Add<RCC_Camera> ("DrivingCamera", game.gameObject, active: false);
		game.gamePlayUI = Add ("GameplayUI", game.gameObject);
		game.timeText = Add<Text> ("TimeText", game.gamePlayUI);
		CurrentLevelPopUp levelPopUp = Add<CurrentLevelPopUp> ("LevelPopUp", game.gamePlayUI);
		levelPopUp.currentLevel = Add<Text> ("LevelPopUpText", levelPopUp.gameObject);

		// The car is tagged "Player" and sits at the origin, the same spot as CarStart below.
		RCC_CarControllerV3 car = Add<RCC_CarControllerV3> ("Car", game.gameObject, tag: "Player");
		car.gameObject.AddComponent<Collider> ();
		Add<SteeringWheel> ("SteeringWheel", car.gameObject).turnSpeed = 90;
		foreach (string entry in new[] { "EntryLeft", "EntryRight" }) {
			// The entry points sit one unit to each side of the car, at world x -1 and 1, and
			// share the tag "EntryPoint".
			GameObject entryPoint = Add (entry, car.gameObject, entry == "EntryLeft" ? -1 : 1, 0, "EntryPoint");
			entryPoint.AddComponent<Collider> ();
			entryPoint.AddComponent<VehicleEntrance> ();
		}
		game.playerCar = car;
		game.carInitialPos = Add ("CarStart", game.gameObject).transform;

		game.parkingGround = Add<MeshRenderer> ("ParkingGround", game.gameObject);
		game.parkingGround.material = Art<Material> ("ground");
		// Level N's texture is at index N-1, for example ground5 at index 4; the parking ground's
		// own material is a separate "ground" placeholder.
		game.groundTextures = new Texture[12];
		for (int level = 1; level <= 12; level++) {
			game.groundTextures[level - 1] = Art<Texture> ("ground" + level);
		}

		LevelCompleteHandler complete = Add<LevelCompleteHandler> ("LevelComplete", game.gameObject, active: false);
		complete.gameObject.AddComponent<Animator> ();
		complete.gameManager = game.gameObject;
		complete.titleScene = title.gameObject;
		complete.earned = Add<Text> ("EarnedText", complete.gameObject);
		complete.totalEarned = Add<Text> ("TotalEarnedText", complete.gameObject);
		complete.timeBonus = Add<Text> ("TimeBonusText", complete.gameObject);
		complete.timeTaken = Add<Text> ("TimeTakenText", complete.gameObject);
		game.levelCompleteUI = complete.gameObject;

		LevelFailedHandler failed = Add<LevelFailedHandler> ("LevelFailed", game.gameObject, active: false);
		failed.gameObject.AddComponent<Animator> ();
		failed.gameManager = game.gameObject;
		failed.titleScene = title.gameObject;
		failed.LevelFailedUI = failed.gameObject;
		failed.detailedTxt = Add<Text> ("FailedText", failed.gameObject);
		// levelFailedUI holds the handler component, whereas levelCompleteUI above holds a
		// GameObject.
		game.levelFailedUI = failed;

		// Mission N is at index N-1 and starts off; level 2 is the rescue mission, and the other
		// eleven levels each get a parking stop at the same world spot, (0, 30).
		game.allMissions = new MissionHandler[12];
		for (int level = 1; level <= 12; level++) {
			MissionHandler mission = Add<MissionHandler> ("Mission" + level, game.gameObject, active: false);
			game.allMissions[level - 1] = mission;
			if (level == 2) {
				BuildRescueMission (mission.gameObject, car.gameObject);
			} else {
				LevelHandler parking = mission.gameObject.AddComponent<LevelHandler> ();
				parking.stopPoint = Stop ("Stop" + level, "Detector" + level, mission.gameObject, 0, 30);
				parking.stopPoint.currentLevelObj = parking;
			}
		}

		// Button N is at index N-1 and carries UILevel with thizLevel N plus a LockN child; under
		// the inactive Selection screen the buttons stay off until that screen is shown.
		Button[] levelButtons = new Button[12];
		for (int level = 1; level <= 12; level++) {
			UILevel button = Add<UILevel> ("Level" + level, selection.gameObject);
			levelButtons[level - 1] = button.gameObject.AddComponent<Button> ();
			button.thizLevel = level;
			button.lockedState = Add ("Lock" + level, button.gameObject);
			button.gameManager = game.gameObject;
		}
		selection.levelButtons = levelButtons;

		// A bus stop and a passenger waiting at it.
		BusStop busStop = Add<BusStop> ("BusStop", game.gameObject, 20, 5);
		busStop.parkingPoint = Add ("BusStopParking", busStop.gameObject, 20, 3);
		Passenger passenger = Add<Passenger> ("Passenger", game.gameObject, 6, 4, "Passenger");
		passenger.gameObject.AddComponent<Collider> ();
		passenger.pAnimator = passenger.gameObject.AddComponent<Animator> ();
		passenger.walkSpeed = 2;
		passenger.lifeTime = 3;
		passenger.payableFair = 20;
		passenger.startPoint = busStop;
		passenger.destination = busStop;

		// Only objects whose own flag is true and whose ancestors are all active come on here;
		// Selection, GamePlay, DrivingCamera, LevelComplete, LevelFailed and every mission stay
		// off.
		root.SetActive (true);
	}

	// Level 2: park at the patient, the doctor lays them on the stretcher, then park at the hospital.
	void BuildRescueMission (GameObject mission, GameObject car)
	{
		RescueMission rescue = mission.AddComponent<RescueMission> ();
		rescue.missionIndex = 2;

		// The doctor starts at (2, 18), the same spot as DoctorReturn, and the doctor's stretcher
		// is one unit ahead of it in z.
		DoctorController doctor = Add<DoctorController> ("Doctor", mission, 2, 18, "doctor");
		doctor.gameObject.AddComponent<Animator> ();
		doctor.gameObject.AddComponent<Collider> ();
		doctor.stretcherBed = Add ("Stretcher", doctor.gameObject, 2, 19);
		DoctorInitialPoint doctorReturn = Add<DoctorInitialPoint> ("DoctorReturn", mission, 2, 18);
		doctorReturn.gameObject.AddComponent<Collider> ();
		doctor.initialDetectorPoint = doctorReturn.gameObject;

		CheckupPoint patient = Add<CheckupPoint> ("Patient", mission, 0, 20);
		patient.doctorController = doctor;
		// The patient stop asks the doctor to move the stretcher, while the hospital stop asks for
		// no doctor action and is the one that completes the level.
		patient.doctorActionType = DOCTORSTATES.MOVINGSTRETCHER;
		patient.checkupDuration = 2;
		patient.stopPoint = Stop ("PatientStop", "PatientDetector", patient.gameObject, 0, 20);
		patient.stopPoint.checkupPoint = patient;
		// PatientPoint, Injured and CheckupAction all share the spot (4, 22), beside the patient's
		// stop at (0, 20).
		patient.patientPoint = Add ("PatientPoint", patient.gameObject, 4, 22).transform;
		Effected injured = Add<Effected> ("Injured", patient.gameObject, 4, 22);
		injured.thizCheckupPoint = patient;
		injured.eAnimator = injured.gameObject.AddComponent<Animator> ();
		injured.currentState = EFFECTEDANIM.SERIOUSPAIN;
		injured.bodyMat = Art<Material> ("injured_body");
		injured.maleBlack = Art<Texture> ("male_black");
		injured.maleRed = Art<Texture> ("male_red");
		injured.maleBlue = Art<Texture> ("male_blue");
		injured.femaleWhite = Art<Texture> ("female_white");
		injured.femaleRed = Art<Texture> ("female_red");
		injured.femaleBlue = Art<Texture> ("female_blue");
		Add<CheckupAction> ("CheckupAction", injured.gameObject, 4, 22).gameObject.AddComponent<Collider> ();
		patient.effected = injured;
		doctorReturn.mycheckupPoint = patient;

		CheckupPoint hospital = Add<CheckupPoint> ("Hospital", mission, 0, 60);
		hospital.doctorController = doctor;
		hospital.isLevelCompletePoint = true;
		hospital.doctorActionType = DOCTORSTATES.NONE;
		hospital.stopPoint = Stop ("HospitalStop", "HospitalDetector", hospital.gameObject, 0, 60);
		hospital.stopPoint.checkupPoint = hospital;

		// The objectives are in play order: the patient first, then the hospital.
		rescue.missionObjectives = new[] { patient, hospital };
		Add<DoctorCamera> ("DoctorCamera", mission, 0, 15).player = car;
	}

	// A stop needing three distinct detectors, named prefix-0 to prefix-2.
	StopHere Stop (string name, string detectorPrefix, GameObject parent, float x, float z)
	{
		// accuracy equals the number of detectors made below; each detector's pdIndex runs from 0
		// to 2, and the detectors sit one unit apart around the stop, for example Stop5 at (0, 30)
		// gets Detector5-0 at (-1, 30), Detector5-1 at (0, 30) and Detector5-2 at (1, 30).
		StopHere stop = Add<StopHere> (name, parent, x, z);
		stop.accuracy = 3;
		for (int a = 0; a < 3; a++) {
			ParkingDetector detector = Add<ParkingDetector> (detectorPrefix + "-" + a, stop.gameObject, x + a - 1, z);
			detector.pdIndex = a;
			detector.myStop = stop;
		}
		return stop;
	}

	GameObject Add (string name, GameObject parent, float x = 0, float z = 0, string tag = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent.transform;
		// Parenting comes first, and position is a world value, so x and z are world coordinates
		// whatever the parent's place; for example, RedLight1 at (10, 10) under the signal at (10,
		// 10) gets the local position (0, 0, 0).
		go.transform.position = new Vector3 (x, 0, z);
		if (tag != null) {
			go.tag = tag;
		}
		go.SetActive (active);
		// The name is registered last, so a duplicate throws only after the new object already
		// exists under its parent.
		objects.Add (name, go);
		return go;
	}

	T Add<T> (string name, GameObject parent, float x = 0, float z = 0, string tag = null, bool active = true) where T : Component
	{
		// The component is added after SetActive, so inactive objects and objects under the
		// inactive root get it while they are off.
		return Add (name, parent, x, z, tag, active).AddComponent<T> ();
	}

	/// <summary>
	/// Each call builds a new placeholder through the parameterless constructor, and only its name
	/// is set.
	/// </summary>
	static T Art<T> (string name) where T : Object, new()
	{
		return new T { name = name };
	}
}
