/*
 * Runs a Unity game's ads, screenshot sharing, audio and ambulance-mission behaviours, each as a
 * MonoBehaviour driven by Unity's lifecycle calls. AdsManager and AudioManager are reached through
 * lazily resolved static getInstance properties. AdsManager preloads AdMob and Chartboost
 * interstitials and rewarded videos, shows whichever is ready, and reports rewarded-video outcomes
 * through two static delegates. In a mission, CheckupPoint receives the parking notification and
 * walks the DoctorController to the patient (Effected) each frame. A trigger on the patient
 * (CheckupAction) then starts a timed checkup or a stretcher pickup, after which the doctor walks
 * back to a detector that switches itself off on arrival. Sound effects and music follow the
 * "sound" and "music" PlayerPrefs flags, which default to 1.
 */
using System.Collections;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// getInstance returns the most recently awakened AdsManager, because Awake overwrites the static
/// field without checking it; a second instance replaces the first instead of being destroyed as in
/// AudioManager.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public ShowToast showToast;
    /// <summary>
    /// Static reward callbacks shared by all instances; callers assign them before requesting a
    /// video. OnCompleteRewardVideo fires for a finished Unity Ads video and for a completed
    /// Chartboost rewarded video, while OnCancelRewardVideo fires only when a Unity Ads video is
    /// skipped.
    /// </summary>
    public static RewardVideoAction OnCancelRewardVideo;
    public static RewardVideoAction OnCompleteRewardVideo = null;
    public string adUnitId;
    public string TestDevicID;
    public string gameTitle;
    public string socialMessage;
    /// <summary>
    /// Show-on-load flags, set when a show request finds no ad ready and consumed by the next load
    /// or cache callback, which then shows the ad. Each is a single bool, so several requests
    /// before one load still produce one display.
    /// </summary>
    private bool admobShowOnLoad;
    private bool ChartboostShowOnLoad;
    private ShowOptions options;
    /// <summary>
    /// Private and only ever set to null in Start when empty, so Advertisement.Show always receives
    /// null from this class.
    /// </summary>
    private string zoneId;
    private bool isSignedInToPlayGames;
    private InterstitialAd Admobinterstitial;
    private static AdsManager _instance;

    public delegate void RewardVideoAction();

    /// <summary>
    /// On first access this searches the loaded scenes for an AdsManager and, if none exists, adds
    /// one to a new GameObject that is hidden from the hierarchy and not saved with the scene. A
    /// destroyed instance compares equal to null, so the next access searches again.
    /// </summary>
    public static AdsManager getInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<AdsManager>();
                if (_instance == null)
                {
                    GameObject holder = new GameObject();
                    holder.hideFlags = HideFlags.HideAndDontSave;
                    _instance = holder.AddComponent<AdsManager>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Chartboost reports through static events, so every handler added here is removed in
    /// OnDisable. Without that, a disabled component would keep receiving callbacks and a re-enable
    /// would subscribe twice.
    /// </summary>
    private void OnEnable()
    {
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
        Chartboost.willDisplayVideo += willDisplayVideo;
    }

    private void OnDisable()
    {
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
        Chartboost.willDisplayVideo -= willDisplayVideo;
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Must run before any Show method, because ShowAdmobInterstitial dereferences
    /// Admobinterstitial and ShowRewarededVideo passes options, and both are created here.
    /// </summary>
    private void Start()
    {
        if (string.IsNullOrEmpty(zoneId))
        {
            zoneId = null;
        }
        // The handlers are attached before the first LoadAd, so a load that completes or fails
        // quickly is still observed. Every request registers TestDevicID as a test device.
        Admobinterstitial = new InterstitialAd(adUnitId);
        Admobinterstitial.OnAdLoaded += HandleOnAdLoaded;
        Admobinterstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        Admobinterstitial.OnAdOpening += HandleOnAdOpened;
        Admobinterstitial.OnAdClosed += HandleOnAdClosed;
        Admobinterstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        Admobinterstitial.LoadAd(new AdRequest.Builder().AddTestDevice(TestDevicID).Build());
        // Both Chartboost formats are cached at the default location up front so the has-checks in
        // the show methods can succeed on first use.
        Chartboost.cacheInterstitial(CBLocation.Default);
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        options = new ShowOptions();
        options.resultCallback = HandleShowResult;
    }

    private void SignInCallback(bool success)
    {
        isSignedInToPlayGames = success;
    }

    /// <summary>
    /// Shows at once when an ad is loaded. Otherwise it arms admobShowOnLoad and requests a fresh
    /// ad, and HandleOnAdLoaded shows that ad when it arrives, possibly well after the player's
    /// action.
    /// </summary>
    public void ShowAdmobInterstitial()
    {
        if (Admobinterstitial.IsLoaded())
        {
            Admobinterstitial.Show();
        }
        else
        {
            admobShowOnLoad = true;
            Admobinterstitial.LoadAd(new AdRequest.Builder().AddTestDevice(TestDevicID).Build());
        }
    }

    /// <summary>
    /// Same deferred pattern as ShowAdmobInterstitial, with didCacheInterstitial consuming
    /// ChartboostShowOnLoad.
    /// </summary>
    public void ShowChartboostInterstitial()
    {
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else
        {
            ChartboostShowOnLoad = true;
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
    }

    /// <summary>
    /// Unity Ads is tried first and Chartboost is the fallback. If neither has a video ready, the
    /// call does nothing and neither reward delegate is invoked, so callers must not wait on a
    /// callback.
    /// </summary>
    public void ShowRewarededVideo()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show(zoneId, options);
        }
        else if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
        }
    }

    /// <summary>
    /// Result callback for Unity Ads, wired through options in Start. A failed show falls back to a
    /// cached Chartboost video, whose completion reaches OnCompleteRewardVideo through
    /// didCompleteRewardedVideo; if none is cached, the failure is only logged.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded");
                if (OnCompleteRewardVideo != null)
                {
                    OnCompleteRewardVideo();
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                if (OnCancelRewardVideo != null)
                {
                    OnCancelRewardVideo();
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                if (Chartboost.hasRewardedVideo(CBLocation.Default))
                {
                    Chartboost.showRewardedVideo(CBLocation.Default);
                }
                break;
        }
    }

    /// <summary>
    /// Requests a new ad on every failure, so a pending show-on-load request stays armed until some
    /// load succeeds.
    /// </summary>
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Interstitial Failed to load: " + args.Message);
        Admobinterstitial.LoadAd(new AdRequest.Builder().AddTestDevice(TestDevicID).Build());
    }

    private void HandleOnAdOpened(object sender, System.EventArgs args)
    {
    }

    /// <summary>
    /// Reloads after each close so the next ShowAdmobInterstitial normally finds an ad ready
    /// instead of deferring.
    /// </summary>
    private void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        Admobinterstitial.LoadAd(new AdRequest.Builder().AddTestDevice(TestDevicID).Build());
    }

    private void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
    }

    /// <summary>
    /// Loads come from Start, from the failure and close reloads, and from ShowAdmobInterstitial.
    /// Whichever load succeeds first while the flag is set shows the ad.
    /// </summary>
    private void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("Admob Ad Loaded");
        if (admobShowOnLoad)
        {
            admobShowOnLoad = false;
            Admobinterstitial.Show();
        }
    }

    private void didDisplayInterstitial(CBLocation location)
    {
    }

    /// <summary>
    /// The location argument is ignored; only the default location is shown, the only one this
    /// class caches.
    /// </summary>
    private void didCacheInterstitial(CBLocation location)
    {
        if (ChartboostShowOnLoad)
        {
            ChartboostShowOnLoad = false;
            Chartboost.showInterstitial(CBLocation.Default);
        }
    }

    private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
    }

    private void didDismissInterstitial(CBLocation location)
    {
    }

    /// <summary>
    /// Re-caches after each close so the next interstitial is ready when requested.
    /// </summary>
    private void didCloseInterstitial(CBLocation location)
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    private void didClickInterstitial(CBLocation location)
    {
    }

    /// <summary>
    /// Caching of the next rewarded video starts as soon as one is displayed; didCloseRewardedVideo
    /// caches again on close.
    /// </summary>
    private void didDisplayRewardedVideo(CBLocation location)
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    private void didCacheRewardedVideo(CBLocation location)
    {
    }

    private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
    }

    private void didDismissRewardedVideo(CBLocation location)
    {
    }

    private void didCloseRewardedVideo(CBLocation location)
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    private void didClickRewardedVideo(CBLocation location)
    {
    }

    /// <summary>
    /// The reward amount is not passed on; any completion simply fires OnCompleteRewardVideo.
    /// </summary>
    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        if (OnCompleteRewardVideo != null)
        {
            OnCompleteRewardVideo();
        }
    }

    private void willDisplayVideo(CBLocation location)
    {
    }

    public void LogResourceEvent()
    {
    }

    public void LogProgressionEvent()
    {
    }

    /// <summary>
    /// Appends a line break and a store page address built from Application.identifier to
    /// socialMessage, then shares that text with a fresh screenshot.
    /// </summary>
    public void ShareScreenshot()
    {
        ShareScreenshotWithText(socialMessage + "\n https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    /// <summary>
    /// CaptureScreenshot writes asynchronously under persistentDataPath on Android, so the share
    /// sheet opens only once the file exists. The name carries the local time to the second, so
    /// two shares within one second reuse the same file name.
    /// </summary>
    private void ShareScreenshotWithText(string text)
    {
        string fileName = "MineRio" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";
        string imagePath = Application.persistentDataPath + "/" + fileName;
        ScreenCapture.CaptureScreenshot(fileName);
        StartCoroutine(ShareWhenSaved(text, imagePath));
    }

    /// <summary>
    /// Checks once per frame until the captured file exists, then passes gameTitle as the url
    /// argument and an empty subject.
    /// </summary>
    private IEnumerator ShareWhenSaved(string text, string imagePath)
    {
        while (!System.IO.File.Exists(imagePath))
        {
            yield return null;
        }
        Share(text, imagePath, gameTitle, string.Empty);
    }

    private void Share(string shareText, string imagePath, string url, string subject = "")
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
        intent.Call<AndroidJavaObject>("setType", "image/png");
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, subject);
        currentActivity.Call("startActivity", chooser);
    }
}

/// <summary>
/// Keeps the first instance: an AudioManager awakened later destroys its own GameObject in Awake.
/// Otherwise getInstance resolves lazily, as AdsManager's does.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource levelFailedAS;
    public AudioSource uiAS;
    public AudioSource levelCompletedAS;
    public AudioSource jumpAS;
    public AudioSource CounDownAS;
    public AudioSource dyingAS;
    public AudioSource jumpToSideAS;
    public AudioSource slideAS;
    public AudioSource musicAudioSource;
    public AudioClip racingMusic;
    public AudioClip TitleMusic;
    private static AudioManager _instance = null;
    private bool isMusicOn = true;

    public static AudioManager getInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<AudioManager>();
                if (_instance == null)
                {
                    GameObject holder = new GameObject();
                    holder.hideFlags = HideFlags.HideAndDontSave;
                    _instance = holder.AddComponent<AudioManager>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Turning music on restores full volume only while the "sound" preference is 1; with sound
    /// off, the flag changes but the volume stays where it was. Turning it off mutes at once
    /// regardless.
    /// </summary>
    public void UpdateMusic(bool turnon)
    {
        if (turnon)
        {
            isMusicOn = true;
            if (PlayerPrefs.GetInt("sound", 1) == 1)
            {
                musicAudioSource.volume = 1f;
            }
        }
        else
        {
            isMusicOn = false;
            musicAudioSource.volume = 0f;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so a duplicate still reads the music
    /// preference below before it goes away.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            isMusicOn = true;
        }
        else
        {
            isMusicOn = false;
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Effects play only while the "sound" preference is 1. NOCOINS, ONUPGRADE, TIMETRAVEL, ADDXP,
    /// ADDCOIN and ITEMUNLOCKED have no source here and stay silent.
    /// </summary>
    public void PlayEffect(SOUNDEFFECT effect)
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            switch (effect)
            {
                case SOUNDEFFECT.UITAP:
                    uiAS.Play();
                    break;
                case SOUNDEFFECT.SLIDE:
                    slideAS.Play();
                    break;
                case SOUNDEFFECT.JUMP:
                    jumpAS.Play();
                    break;
                case SOUNDEFFECT.NOCOINS:
                    break;
                case SOUNDEFFECT.ONUPGRADE:
                    break;
                case SOUNDEFFECT.DYING:
                    dyingAS.Play();
                    break;
                case SOUNDEFFECT.TIMETRAVEL:
                    break;
                case SOUNDEFFECT.COUNTDOWN:
                    CounDownAS.Play();
                    break;
                case SOUNDEFFECT.ADDXP:
                    break;
                case SOUNDEFFECT.ADDCOIN:
                    break;
                case SOUNDEFFECT.SIDEJUMP:
                    jumpToSideAS.Play();
                    break;
                case SOUNDEFFECT.ITEMUNLOCKED:
                    break;
                case SOUNDEFFECT.FAILED:
                    levelFailedAS.Play();
                    break;
                case SOUNDEFFECT.LEVELCOMPLETE:
                    levelCompletedAS.Play();
                    break;
            }
        }
    }

    /// <summary>
    /// A value of 0 fades to the title music; any other value fades to the racing music.
    /// </summary>
    public void ChangeMusic(int into)
    {
        if (into == 0)
        {
            StartCoroutine(FadeMusicFromRaceToTitle());
        }
        else
        {
            StartCoroutine(FadeMusicFromTitleToRace());
        }
    }

    /// <summary>
    /// With the "music" preference off, nothing changes, not even the clip. Otherwise volume falls
    /// 0.03 per step and rises 0.05 per step, each step waiting at least 0.01 s and so at least one
    /// frame. From 1.0 that is about 34 steps down and about 16 up to 0.8. AudioSource clamps
    /// volume to 0–1, so the down loop ends at exactly 0.
    /// </summary>
    private IEnumerator FadeMusicFromTitleToRace()
    {
        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            while (musicAudioSource.volume > 0f)
            {
                musicAudioSource.volume -= 0.03f;
                yield return new WaitForSeconds(0.01f);
            }
            musicAudioSource.clip = racingMusic;
            musicAudioSource.Play();
            while (musicAudioSource.volume < 0.8f)
            {
                musicAudioSource.volume += 0.05f;
                yield return new WaitForSeconds(0.01f);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Same as FadeMusicFromTitleToRace, but it swaps to TitleMusic and fades up to 1 in about 20
    /// steps of 0.05. The clamp holds the last step at 1 even if accumulated rounding leaves the
    /// sum just under.
    /// </summary>
    private IEnumerator FadeMusicFromRaceToTitle()
    {
        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            while (musicAudioSource.volume > 0f)
            {
                musicAudioSource.volume -= 0.03f;
                yield return new WaitForSeconds(0.01f);
            }
            musicAudioSource.clip = TitleMusic;
            musicAudioSource.Play();
            while (musicAudioSource.volume < 1f)
            {
                musicAudioSource.volume += 0.05f;
                yield return new WaitForSeconds(0.01f);
            }
        }
        yield return null;
    }
}

/// <summary>
/// Lifts a bar while its trigger reports a collider inside and lowers it back once the flag clears.
/// </summary>
public class BarrierController : MonoBehaviour
{
    public Transform barrierBar;
    public bool isVehicleDetected;
    public float speed;
    public float rotationAngle;

    /// <summary>
    /// Each enable snaps the bar to the lowered pose, discarding any lift in progress.
    /// </summary>
    private void OnEnable()
    {
        barrierBar.eulerAngles = new Vector3(359f, barrierBar.eulerAngles.y, barrierBar.eulerAngles.z);
    }

    private void Start()
    {
    }

    private void Update()
    {
        // eulerAngles.x is read back in the 0–360 range, so 359 is the lowered rest pose and
        // lifting means decreasing x. With no vehicle inside the trigger, the bar rotates by speed
        // each frame until x reaches 359 again, and stops there even when x reads back just under it.
        if (barrierBar.eulerAngles.x < 359f && !isVehicleDetected)
        {
            float angle = Mathf.Min(barrierBar.localRotation.eulerAngles.x + speed, 359f);
            barrierBar.eulerAngles = new Vector3(angle, barrierBar.eulerAngles.y, barrierBar.eulerAngles.z);
        }
        // Lifting: x drops by speed per frame while it is above 359 - rotationAngle. With speed 2
        // and rotationAngle 80, the bar goes 359, 357, … and stops at 279 after 40 frames. Both
        // directions move per frame, not per second, so their pace follows the frame rate.
        if (barrierBar.eulerAngles.x > 359f - rotationAngle && isVehicleDetected)
        {
            float angle = barrierBar.localRotation.eulerAngles.x - speed;
            barrierBar.eulerAngles = new Vector3(angle, barrierBar.eulerAngles.y, barrierBar.eulerAngles.z);
        }
    }

    /// <summary>
    /// Any collider sets the flag, not only vehicles.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        isVehicleDetected = true;
    }

    private void OnTriggerExit(Collider other)
    {
        isVehicleDetected = false;
    }
}

public class BusStop : MonoBehaviour
{
    public bool isThisLevelCompletePoint;
    public STOPTYPE stopType;
    public GameObject parkingPoint;
    public Transform[] passengerSpawnPoints;
    public int busStopIndex;

    private void Awake()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Every stop type other than NONE shows the parking point. isThisLevelCompletePoint is always
    /// cleared, so a caller making this the level end must set it after this call.
    /// </summary>
    public void SetBusStop(STOPTYPE stoptype)
    {
        stopType = stoptype;
        isThisLevelCompletePoint = false;
        switch (stopType)
        {
            case STOPTYPE.BOTH:
                parkingPoint.SetActive(true);
                break;
            case STOPTYPE.PICKUPPOINT:
                parkingPoint.SetActive(true);
                break;
            case STOPTYPE.DESTINATION:
                parkingPoint.SetActive(true);
                break;
            case STOPTYPE.NONE:
                parkingPoint.SetActive(false);
                break;
        }
    }
}

/// <summary>
/// Sits under an Effected object. A collider tagged "doctor" starts that patient's checkup once;
/// isCheckingUp blocks repeats until Effected.OnEnable resets it.
/// </summary>
public class CheckupAction : MonoBehaviour
{
    private Effected effected;

    private void Awake()
    {
        effected = GetComponentInParent<Effected>();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("doctor") && !effected.isCheckingUp)
        {
            effected.isCheckingUp = true;
            // Stops CheckupPoint.Update from walking the doctor before the checkup coroutine
            // starts.
            effected.thizCheckupPoint.isMovingToPatient = false;
            effected.thizCheckupPoint.StartCheckup();
        }
    }
}

public class CheckupPoint : MonoBehaviour
{
    public Effected effected;
    public DoctorController doctorController;
    public INJURYTYPE injuryType;
    public DOCTORSTATES doctorActionType;
    public StopHere stopPoint;
    public Transform patientPoint;
    public bool isLevelCompletePoint;
    public float checkupDuration;
    public bool isMovingToPatient;
    public bool isMovingToAmbulance;
    /// <summary>
    /// The patient's local position, captured in Awake and restored with the reparenting on every
    /// enable to undo a previous stretcher move.
    /// </summary>
    private Vector3 effectedDefaultPosition;
    /// <summary>
    /// Units per frame for MoveTowards; at 60 fps, 0.09 is about 5.4 units per second.
    /// </summary>
    private float doctorWalkSpeed = 0.09f;
    /// <summary>
    /// The patient's local offset on the stretcher bed once reparented to it.
    /// </summary>
    private Vector3 effectedLayingOnStretcherPos = new Vector3(-0.396f, 0.569f, -0.14f);

    private void OnEnable()
    {
        isMovingToPatient = false;
        isMovingToAmbulance = false;
        stopPoint.gameObject.SetActive(true);
        if (effected != null)
        {
            effected.transform.parent = transform;
            effected.transform.localPosition = effectedDefaultPosition;
        }
    }

    /// <summary>
    /// Without a patient, the doctor is not deactivated here and no default position is stored.
    /// </summary>
    private void Awake()
    {
        if (effected != null)
        {
            doctorController.gameObject.SetActive(false);
            effectedDefaultPosition = effected.transform.localPosition;
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// isMovingToPatient takes precedence over isMovingToAmbulance. In both cases the doctor's
    /// height is pinned to doctorInitialPoint.y after MoveTowards, so it walks level. On the return
    /// it faces the stop point while heading to its initial point.
    /// </summary>
    private void Update()
    {
        Transform doctor = doctorController.transform;
        if (isMovingToPatient)
        {
            doctor.LookAt(patientPoint.position);
            doctor.position = Vector3.MoveTowards(doctor.position, patientPoint.position, doctorWalkSpeed);
            doctor.position = new Vector3(doctor.position.x, doctorController.doctorInitialPoint.y, doctor.position.z);
        }
        else if (isMovingToAmbulance)
        {
            doctor.LookAt(stopPoint.transform.position);
            doctor.position = Vector3.MoveTowards(doctor.position, doctorController.doctorInitialPoint, doctorWalkSpeed);
            doctor.position = new Vector3(doctor.position.x, doctorController.doctorInitialPoint.y, doctor.position.z);
        }
    }

    /// <summary>
    /// With no doctor action, a level-complete point ends the level at once; with an action, the
    /// doctor is sent out after 1.5 s. A NONE action on a point that is not level-complete only
    /// hides the stop.
    /// </summary>
    public void OnCompleteParkingHere()
    {
        stopPoint.gameObject.SetActive(false);
        if (isLevelCompletePoint && doctorActionType == DOCTORSTATES.NONE)
        {
            GameManager.getInstance.OnLevelComplete();
        }
        else if (doctorActionType != DOCTORSTATES.NONE)
        {
            Invoke("MoveToPatient", 1.5f);
        }
    }

    public void MoveToPatient()
    {
        isMovingToPatient = true;
        // Enabling runs DoctorController.OnEnable, which puts the doctor back at its initial point
        // and hides the detector before Update starts moving it.
        doctorController.gameObject.SetActive(true);
    }

    /// <summary>
    /// The detector at the doctor's start point is shown again so DoctorInitialPoint can switch
    /// itself off when the doctor arrives.
    /// </summary>
    public void MoveBackToAmbulance()
    {
        isMovingToAmbulance = true;
        doctorController.initialDetectorPoint.SetActive(true);
    }

    public void StartCheckup()
    {
        StartCoroutine(StartCheckupEvent());
    }

    /// <summary>
    /// CHECKING plays the checkup for whole seconds: with checkupDuration 2.5, the loop runs at 0,
    /// 1 and 2, about 3 s. Every other action, INSPECTING included, puts the patient on the
    /// stretcher. Either way the doctor then walks back.
    /// </summary>
    private IEnumerator StartCheckupEvent()
    {
        if (doctorActionType == DOCTORSTATES.CHECKING)
        {
            float duration = 0f;
            doctorController.SetDoctorState(doctorActionType);
            while (duration < checkupDuration)
            {
                duration++;
                yield return new WaitForSeconds(1f);
            }
            doctorController.SetDoctorState(DOCTORSTATES.WALKING);
        }
        else
        {
            // Reparenting first makes the local position and rotation below relative to the
            // stretcher, so the patient moves with it.
            effected.transform.parent = doctorController.stretcherBed.transform;
            effected.SetEffectedAnimation(EFFECTEDANIM.LAYINGBREATHLESS);
            effected.transform.localPosition = effectedLayingOnStretcherPos;
            effected.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
            doctorController.SetDoctorState(DOCTORSTATES.MOVINGSTRETCHER);
        }
        isMovingToPatient = false;
        MoveBackToAmbulance();
        yield return null;
    }
}

public class CurrentLevelPopUp : MonoBehaviour
{
    public Text currentLevel;

    /// <summary>
    /// Shows the "currentlevel" preference, defaulting to 1, and hides itself 4 s after each
    /// enable.
    /// </summary>
    private void OnEnable()
    {
        currentLevel.text = "Level " + PlayerPrefs.GetInt("currentlevel", 1);
        Invoke("DisablePopUp", 4f);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void DisablePopUp()
    {
        gameObject.SetActive(false);
    }
}

public class DestinationPointer : MonoBehaviour
{
    public Transform currentDestination;

    private void Start()
    {
    }

    private void Update()
    {
    }
}

public class DoctorCamera : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;

    /// <summary>
    /// Aims at the player only once, in Awake; nothing shown here re-aims it later.
    /// </summary>
    private void Awake()
    {
        transform.LookAt(player.transform);
    }

    private void Start()
    {
    }

    private void LateUpdate()
    {
    }
}

public class DoctorController : MonoBehaviour
{
    public GameObject initialDetectorPoint;
    public DOCTORSTATES doctorCurrentState;
    private Animator doctorAnimator;
    public GameObject stretcherBed;
    public Vector3 doctorInitialPoint;

    /// <summary>
    /// Hides the detector so the doctor, starting on top of it, does not trip it. The doctor then
    /// returns to its initial point and replays the stored state's animation.
    /// </summary>
    private void OnEnable()
    {
        initialDetectorPoint.SetActive(false);
        transform.position = doctorInitialPoint;
        stretcherBed.SetActive(false);
        SetDoctorState(doctorCurrentState);
    }

    /// <summary>
    /// Records the doctor's scene position as doctorInitialPoint, replacing any inspector value,
    /// and moves the detector there.
    /// </summary>
    private void Awake()
    {
        doctorAnimator = GetComponent<Animator>();
        doctorInitialPoint = transform.position;
        initialDetectorPoint.transform.position = doctorInitialPoint;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// The stretcher is hidden first, so only MOVINGSTRETCHER shows it. States without a case, such
    /// as NONE, are still stored but leave the current animation playing.
    /// </summary>
    public void SetDoctorState(DOCTORSTATES state)
    {
        stretcherBed.SetActive(false);
        doctorCurrentState = state;
        switch (state)
        {
            case DOCTORSTATES.CHECKING:
                doctorAnimator.Play("treating2");
                break;
            case DOCTORSTATES.INSPECTING:
                doctorAnimator.Play("treating");
                break;
            case DOCTORSTATES.MOVINGSTRETCHER:
                doctorAnimator.Play("pushingstretcher");
                stretcherBed.SetActive(true);
                break;
            case DOCTORSTATES.WALKING:
                doctorAnimator.Play("walking");
                break;
        }
    }
}

public class DoctorInitialPoint : MonoBehaviour
{
    public CheckupPoint mycheckupPoint;

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Switches itself off on contact with the doctor; CheckupPoint.MoveBackToAmbulance reactivates
    /// it.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("doctor"))
        {
            gameObject.SetActive(false);
        }
    }
}

public class Effected : MonoBehaviour
{
    public Material bodyMat;
    public CheckupPoint thizCheckupPoint;
    public GENDER pGender;
    public int pIndex;
    public Animator eAnimator;
    public float lifeTime;
    public bool isCheckingUp;
    public EFFECTEDANIM currentState;
    public Texture maleBlue;
    public Texture maleRed;
    public Texture maleBlack;
    public Texture femaleBlue;
    public Texture femaleRed;
    public Texture femaleWhite;

    private void OnEnable()
    {
        isCheckingUp = false;
        // Random.Range with int bounds excludes the maximum, so the index is 0–3. On 3, or for any
        // other gender, the material keeps its current texture.
        int textureIndex = Random.Range(0, 4);
        if (pGender == GENDER.MALE)
        {
            switch (textureIndex)
            {
                case 0:
                    bodyMat.mainTexture = maleBlack;
                    break;
                case 1:
                    bodyMat.mainTexture = maleRed;
                    break;
                case 2:
                    bodyMat.mainTexture = maleBlue;
                    break;
            }
        }
        else if (pGender == GENDER.FEMALE)
        {
            switch (textureIndex)
            {
                case 0:
                    bodyMat.mainTexture = femaleWhite;
                    break;
                case 1:
                    bodyMat.mainTexture = femaleRed;
                    break;
                case 2:
                    bodyMat.mainTexture = femaleBlue;
                    break;
            }
        }
        // currentState survives a disable, so a patient left on the stretcher comes back in
        // LAYINGBREATHLESS.
        SetEffectedAnimation(currentState);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void DisablePassenger()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the three listed states update currentState and the animator; any other value is
    /// ignored.
    /// </summary>
    public void SetEffectedAnimation(EFFECTEDANIM panim)
    {
        switch (panim)
        {
            case EFFECTEDANIM.MILDPAIN:
                currentState = EFFECTEDANIM.MILDPAIN;
                eAnimator.Play("injuredidle");
                break;
            case EFFECTEDANIM.SERIOUSPAIN:
                currentState = EFFECTEDANIM.SERIOUSPAIN;
                eAnimator.Play("writhinginpain");
                break;
            case EFFECTEDANIM.LAYINGBREATHLESS:
                currentState = EFFECTEDANIM.LAYINGBREATHLESS;
                eAnimator.Play("laying");
                break;
        }
    }
}
