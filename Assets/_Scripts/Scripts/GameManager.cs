/*
 * Runs one train level from scene start to scene change. Awake activates the level and train
 * objects chosen by GameData, builds the carriage queue and starts the countdown, and Start then
 * applies the speed limit and the first camera pose. During play, other scripts call the static
 * instance to add carriages, collect currency, reduce health, crash or post messages, and some
 * messages start speed-limit or horn tasks worth XP. When the countdown runs out, a "save me"
 * panel either grants 30 more seconds after a rewarded video or gives way to the failed page. The
 * isPageThere flag keeps a second end page from opening while one is up, and the menu and reload
 * coroutines show a loading bar before they load the next scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using UnityEngine.UI;
using System.Collections.Generic;
using ZenFulcrum.Track;
using System.Text;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GameManager to wake is the one other scripts reach; StartTimer
    /// also goes through it.
    /// </summary>
    public static GameManager instance;
    public bool offControl, isTutorail;

    public GameObject clickObj, bigCollider, crashClip, pausePage, pauseBtn, RatePanel, saveObj, levelFailedPage,
                    levelCompletePage, loadingObj, hand, brakeHande, saveMeFade;
    /// <summary>
    /// trainsObj and WheelsObj are indexed by GameData.GetCurrentTrainNo(), stars by the earned
    /// star count (0 to 2), and carraigeObj holds inactive templates that AddToTrain clones.
    /// </summary>
    public GameObject[] trainsObj, WheelsObj, stars,
        carraigeObj, hideIngameContentObj;
    /// <summary>
    /// Indexed by GameData.Level() in SetLevel, so it needs one entry for every level number that
    /// can be stored.
    /// </summary>
    public LevelObj[] levelObj;
    public AudioSource hornSource, trainSource;
    public Text inDollarTxt, inGesTxt, messageTxt, timerText, xpText, stopsText, loadingText, speedText,
                speedLimitText, currentXpPoint_Com, totalXpPoints, coinsEarnTxt_Com;
    public Image healthInt, saveMeFillBar, loadingImage;
    /// <summary>
    /// A non-null handle means that routine is running; LoadSaveMe, StopButtonEnter and SaveKnow
    /// check or clear these so the same routine is not started twice.
    /// </summary>
    Coroutine trainRoutine, saveMeRoutine;
    public TrackCart[] allCart;
    [HideInInspector]
    public int currentXp;
    public int currentstops;
    /// <summary>
    /// lastQNo is the index in carraigeQ of the vehicle a new carriage hooks onto. maxSliderValue
    /// turns slider steps into the displayed speed, and speedLimit is compared with that speed.
    /// </summary>
    int dollarTaken, gemsTaken, lastQNo, targetXpPoint = 500, noOfStops = 1, maxSliderValue = 6, speedLimit;

    public Slider speedSlider;
    /// <summary>
    /// currentHealth is on a 0 to 100 scale to match the fill bar. _startTime, levelTime and
    /// currentTime drive the countdown in TimerHandler.
    /// </summary>
    float currentHealth = 100, hornStartTime, currentLevelBonus,
    clickTime, _startTime, currentTime, levelTime = 60;
    public float reduceHealthBy = 10;
    /// <summary>
    /// Colliders in colObjToIgnore are set to ignore each collider in colObjForIgnore, and also
    /// every new carriage.
    /// </summary>
    public Collider[] colObjToIgnore, colObjForIgnore;

    /// <summary>
    /// Element 0 is always trainAsQ, the engine, and each later element is a carriage in coupling
    /// order.
    /// </summary>
    public List<GameObject> carraigeQ;
    public GameObject trainAsQ;
    /// <summary>
    /// Set just before a rewarded video is requested; OnCallBackVideo reads it to decide what the
    /// reward does.
    /// </summary>
    string rewardType = string.Empty;
    /// <summary>
    /// Pending message task such as "Horn", "SpeedLimit" or "SpeedLimitEnd"; the empty string means
    /// no task is pending.
    /// </summary>
    string typeOfMessage;

    [HideInInspector]
    public bool stopTimer = true;
    /// <summary>
    /// isPageThere is true while an end page, the save-me panel or a loading screen is shown, and
    /// it makes later end-of-level calls return early.
    /// </summary>
    bool isLimitBreak, isHornEnter, isPageThere, isClickByReward;

    /// <summary>
    /// Speed limit carried by the current SpeedLimit message; 0 tells the running CheckSpeedLimit
    /// loop to stop.
    /// </summary>
    int typeValue;
    Coroutine msgRoutine, resetMsgRoutine, hornRoutine;
    GameObject currentCam, _trainCam;
    /// <summary>
    /// Static, so it survives scene reloads and counts level completions across levels for the rate
    /// prompt.
    /// </summary>
    static public int rateCount;

    /// <summary>
    /// The order matters: SetLevel must run before anything uses the level, SetQ before AddToTrain,
    /// SetTimer before StartTimer, and SetMaxSpeed before CheckSpeedSlider so the first speed shown
    /// uses the train's multiplier.
    /// </summary>
    void Awake()
    {
        AudioListener.volume = 1;
        instance = this;
        TestPref();
        SetQ();
        IgnoreCollision();
        AdListernerToSlider();
        SetTimer();
        StartTimer();
        UpdateCurrency();
        UpdateCurrentStop();
        SetMaxSpeed();
        SetTargetXp();
        UpdateXpPoint();
        CheckSpeedSlider();
    }

    void SetMaxSpeed()
    {
        // Integer division: a train speed of 120 gives 6, so slider step 10 shows 60. A speed
        // under 20 gives 0.
        maxSliderValue = GameData.GetTrainSpeed(GameData.GetCurrentTrainNo()) /20;
    }

    void TestPref()
    {
        SetLevel();
    }

    /// <summary>
    /// Only the side effect of isClickable matters here: the click sound and the debounce
    /// timestamp.
    /// </summary>
    public void OnClick()
    {
        if (!isClickable())
            return;
    }

    /// <summary>
    /// Runs after every Awake, so GameData level and train values are already in use.
    /// SetStartingVal runs SetTimer a second time without restarting the clock.
    /// </summary>
    void Start()
    {
        HideBanner();
        HideGplus();
        SetStartingVal();
        UpdateCurrency();
        SetSpeedLimit();
        SetTrains();
        UpdateSpeedLimitText(speedLimit);
        SwitchCameraTo(1);
        allCart = FindObjectsOfType<TrackCart>();
    }

    void SetTargetXp()
    {
        switch (GameData.Level())
        {
            case 1:
                targetXpPoint = 100;
                break;
            case 2:
                targetXpPoint = 350;
                break;
            case 3:
                targetXpPoint = 600;
                break;
            case 4:
                targetXpPoint = 800;
                break;
            case 5:
                targetXpPoint = 1000;
                break;
            case 6:
                targetXpPoint = 100;
                break;
            case 7:
                targetXpPoint = 800;
                break;
            case 8:
                targetXpPoint = 350;
                break;
            case 9:
                targetXpPoint = 500;
                break;
            case 10:
                targetXpPoint = 800;
                break;
            case 11:
                targetXpPoint = 100;
                break;
            case 12:
                targetXpPoint = 350;
                break;
            case 13:
                break;
            case 14:
                targetXpPoint = 800;
                break;
            case 15:
                targetXpPoint = 800;
                break;
            default:
                targetXpPoint = 100;
                break;
        }

    }

    /// <summary>
    /// Limits are in displayed speed units, the slider value times maxSliderValue. Levels 6 and 11
    /// and above fall to the default of 80.
    /// </summary>
    void SetSpeedLimit()
    {
        switch (GameData.Level())
        {
            case 0:
            case 1:
            case 2:
                speedLimit = 60;
                break;
            case 3:
                speedLimit = 70;
                break;
            case 4:
                speedLimit = 80;
                break;
            case 5:
                speedLimit = 100;
                break;
            case 7:
            case 8:
                speedLimit = 100;
                break;
            case 9:
            case 10:
                speedLimit = 120;
                break;
            default:
                speedLimit = 80;
                break;
        }
    }

    void SetLevel()
    {
        levelObj[GameData.Level()].levelObj.SetActive(true);
    }

    void SetTrains()
    {
        trainsObj[GameData.GetCurrentTrainNo()].SetActive(true);
        // A missing wheel entry is allowed and is simply skipped.
        if (WheelsObj[GameData.GetCurrentTrainNo()])
        {
            WheelsObj[GameData.GetCurrentTrainNo()].SetActive(true);
        }
    }

    void SetStartingVal()
    {
        GameData.SetIsFrom("Com");
        SetTimer();
    }

    public void UpdateCurrency()
    {
        inDollarTxt.text = GameData.GetTotalDollar() + string.Empty;
        inGesTxt.text = GameData.GetTotalGems() + string.Empty;
    }

    /// <summary>
    /// Detaches the main camera so it stops following the train, then gives each collider under the
    /// current train its own Rigidbody so the parts fall apart under physics.
    /// </summary>
    public void EnableDummyCollider()
    {
        if (bigCollider)
        {
            bigCollider.SetActive(true);
        }
        if (Camera.main)
        {
            Camera.main.transform.parent = null;
        }
        var col = trainsObj[GameData.GetCurrentTrainNo()].transform.GetComponentsInChildren<Collider>();
        foreach (var item in col)
        {
            item.transform.gameObject.AddComponent<Rigidbody>();
        }
    }

    /// <summary>
    /// Saves the new total right away, so coins picked up survive a failed level. dollarTaken only
    /// tallies this run.
    /// </summary>
    public void DollarTaken(int by)
    {
        GameData.SetDollar(GameData.GetTotalDollar() + by);
        dollarTaken += by;
    }

    public void GemsTaken(int by)
    {
        GameData.SetGems(GameData.GetTotalGems() + by);
        gemsTaken += by;
    }

    void SetQ()
    {
        carraigeQ = new List<GameObject>();
        carraigeQ.Add(trainAsQ);
    }

    /// <summary>
    /// Clones the template, puts the clone beside the template in the hierarchy and places it
    /// behind the last queued vehicle. It sits 3.0 units back from the engine and 2.2 units back
    /// from a carriage. For example, the first call uses lastQNo 0 and offsets the clone by z -3
    /// from the engine, and the second call offsets it by -2.2 from that first carriage.
    /// </summary>
    public void AddToTrain(int carriageNo)
    {
        GameObject carriageObj = Instantiate(carraigeObj[carriageNo]);
        carriageObj.transform.parent = carraigeObj[carriageNo].transform.parent.transform;
        if (lastQNo == 0)
        {
            carriageObj.transform.position = carraigeQ[lastQNo].transform.position + new Vector3(0, 0, -3.0f);
        }
        else
        {
            carriageObj.transform.position = carraigeQ[lastQNo].transform.position + new Vector3(0, 0, -2.2f);
        }
        carraigeQ.Add(carriageObj);
        carriageObj.SetActive(true);
        // Coupling uses lastQNo before it is incremented, so the joint links to the vehicle just
        // ahead.
        AttachToLastQ(lastQNo, carriageObj);
        IgnoreCollisionByCarriage(carriageObj.GetComponent<Collider>());
        lastQNo++;
    }

    void IgnoreCollisionByCarriage(Collider _fromcol)
    {
        foreach (Collider item in colObjToIgnore)
        {
            Physics.IgnoreCollision(item, _fromcol);
        }
    }

    void AttachToLastQ(int lastQ, GameObject carriageObj)
    {
        // The new cart starts on the same track piece as the vehicle ahead. Both objects need
        // TrackCart, and the clone also needs a ConfigurableJoint while the vehicle ahead needs a
        // Rigidbody.
        carriageObj.GetComponent<TrackCart>().CurrentTrack = carraigeQ[lastQ].GetComponent<TrackCart>().CurrentTrack;
        carriageObj.GetComponent<ConfigurableJoint>().connectedBody = carraigeQ[lastQ].GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Index 0 is the engine, which is never given a joint here, so it is skipped.
    /// </summary>
    void RemoveLastQConfigurableJoint()
    {
        if (lastQNo != 0)
            Destroy(carraigeQ[lastQNo].GetComponent<ConfigurableJoint>());
    }

    /// <summary>
    /// In GameData mode 0 the cross-collision ignores are not set up.
    /// </summary>
    void IgnoreCollision()
    {
        if (GameData.GetMode() == 0)
            return;
        foreach (Collider colTrain in colObjForIgnore)
        {
            foreach (Collider colFromCarriage in colObjToIgnore)
            {
                Physics.IgnoreCollision(colFromCarriage, colTrain);
            }
        }
    }

    public void UpdateXpPoint()
    {
        xpText.text = string.Empty + currentXp;
    }

    public void UpdateCurrentStop()
    {
        stopsText.text = currentstops + "/" + noOfStops + string.Empty;
    }

    /// <summary>
    /// Turns the limit text red and sets the animator's Index to 1 when the current speed is over
    /// the given limit. With slider 10 and multiplier 6, the speed is 60, so a limit of 50 shows
    /// red.
    /// </summary>
    public void UpdateSpeedLimitText(int limt)
    {
        speedLimitText.text = string.Empty + limt;
        // The cast applies to the slider value before the multiply, so a value of 9.7 counts as 9
        // steps.
        int newVal = (int)speedSlider.value * maxSliderValue;
        if (newVal > limt)
        {
            speedLimitText.color = Color.red;
            speedLimitText.GetComponent<Animator>().SetInteger("Index", 1);
        }
        else
        {
            speedLimitText.color = Color.white;
            speedLimitText.GetComponent<Animator>().SetInteger("Index", 0);
        }
    }

    /// <summary>
    /// Passes an empty task type, so any pending message task is replaced by none.
    /// </summary>
    public void ChangeSpeedLimit(int val)
    {
        speedLimit = val;
        ShowMessage("Speed Limit Change", string.Empty, 0);
        UpdateSpeedLimitText(speedLimit);
    }

    void AdListernerToSlider()
    {
        // The listener ignores the value it is passed and rereads the slider in CheckSpeedSlider.
        speedSlider.onValueChanged.AddListener(delegate (float a)
        {
            CheckSpeedSlider();
        });
    }

    void CheckSpeedSlider()
    {
        int newVal = (int)speedSlider.value * maxSliderValue;
        speedText.text = string.Empty + ((int)speedSlider.value) * maxSliderValue;
        if (PlayerPrefs.GetString("Music") != "Off")
        {
            // Multiplying and then dividing by maxSliderValue cancels out, so val is the slider
            // value times the slider's maxValue. With value 5 and maxValue 20, val is 100 and the
            // volume is 1.
            float val = (speedSlider.value * maxSliderValue) / maxSliderValue * speedSlider.maxValue;
            trainSource.volume = val / 100;
        }
        else
        {
            trainSource.volume = 0;
        }
        if (newVal > speedLimit)
        {
            speedLimitText.color = Color.red;
            speedLimitText.GetComponent<Animator>().SetInteger("Index", 1);
        }
        else
        {
            speedLimitText.color = Color.white;
            speedLimitText.GetComponent<Animator>().SetInteger("Index", 0);
        }
    }

    /// <summary>
    /// With the default of 10 per hit, the sixth hit brings the bar to 0.4 and turns it red, and
    /// the tenth hit reaches 0 and fails the level.
    /// </summary>
    public void ReduceHealth()
    {
        currentHealth -= reduceHealthBy;
        healthInt.fillAmount = currentHealth / 100.0f;
        if (healthInt.fillAmount <= 0.4f)
        {
            healthInt.color = Color.red;
        }
        if (currentHealth <= 0)
        {
            LevelFailedByGhost();
        }
    }

    /// <summary>
    /// The countdown is the only per-frame work.
    /// </summary>
    void Update()
    {
        TimerHandler();
    }

    public void HideInGameContent()
    {
        for (int i = 0; i < hideIngameContentObj.Length; i++)
        {
            hideIngameContentObj[i].SetActive(false);
        }
    }

    public void ShowInGameContent()
    {
        for (int i = 0; i < hideIngameContentObj.Length; i++)
        {
            hideIngameContentObj[i].SetActive(true);
        }
    }

    void SetUpBonusBaseOnTime()
    {
        float timeConsume = currentTime / levelTime;
        float bonus = (timeConsume) * currentLevelBonus;
    }

    /// <summary>
    /// Adds 100 XP for finishing, then adds this run's XP to the saved total. Stars come from
    /// integer percent of targetXpPoint: above 75 gives 3, above 60 gives 2, otherwise 1. Each star
    /// is worth 100 coins. For example, 250 XP plus 100 is 350 against a target of 500, which is 70
    /// percent, 2 stars and 200 coins.
    /// </summary>
    void SetTextForLevelComPanel()
    {
        currentXp += 100;

        currentXpPoint_Com.text = ": " + currentXp;
        GameData.SetTotalXp(GameData.GetTotalXp() + currentXp);
        totalXpPoints.text = ": " + GameData.GetTotalXp();
        int xpPercent = (currentXp * 100) / targetXpPoint;
        int star = 0;
        if (xpPercent > 75)
            star = 3;
        else if (xpPercent > 60)
            star = 2;
        else
            star = 1;

        // The stars array needs at least three entries.
        for (int i = 0; i < star; i++)
        {
            stars[i].SetActive(true);
        }

        int val = (star * 100);
        GameData.SetCoins(GameData.GetCoins() + val);
        coinsEarnTxt_Com.text = ": " + val;
    }

    public void OnLevelCompleteCheck()
    {
        if (isPageThere)
            return;
        CheckConditionForCompletion();
    }

    void CheckConditionForCompletion()
    {
        LoadLevelComplete();
    }

    /// <summary>
    /// isPageThere is set before the page opens so later failure or save-me calls return early. The
    /// ad calls are staggered: the banner ad after 0.15 s, the banner after 0.7 s and the full ad
    /// after a random 1.45 to 1.65 s.
    /// </summary>
    void LoadLevelComplete()
    {
        if (isPageThere)
            return;
        if (PlayerPrefs.GetString("Sound") != "On")
        {
            levelCompletePage.GetComponent<AudioSource>().enabled = false;
        }
        trainSource.volume = 0;
        UnlockAch();
        HideInGameContent();
        GameData.SetStarted();

        Invoke("ShowCBannerAds", 0.15f);
        StartCoroutine(ShowAd("levelcom", 1.45f, 1.65f));
        Invoke("ShowBanner", 0.7f);
        isPageThere = true;
        SetUpBonusBaseOnTime();
        // Runs before SubmitScore fires 0.25 s later, so the submitted total already includes this
        // level's XP.
        SetTextForLevelComPanel();
        levelCompletePage.SetActive(true);
        // Unlocks Level()+1 before the increment below, which is the next level.
        UnlockLevel();
        Invoke("SubmitScore", 0.25f);

        // The page is activated first because GetComponentsInChildren skips inactive objects by
        // default.
        AnimateEachObjInChild(levelCompletePage);
        // The stored level stops advancing at 20, so completing level 20 leaves it at 20.
        if (GameData.Level() < 20)
            GameData.SetLevel(GameData.Level() + 1);
    }

    void ShowCBannerAds()
    {
        if (JAllCalls.instance)
        {
            JAllCalls.instance.ShowBannerAd();
        }
    }

    /// <summary>
    /// Sets the "In" bool on every active Animator under the parent; the Out variant clears it to
    /// play the exit animation.
    /// </summary>
    void AnimateEachObjInChild(GameObject parentObj)
    {
        Animator[] obj = parentObj.GetComponentsInChildren<Animator>();
        foreach (var item in obj)
        {
            item.SetBool("In", true);
        }
    }

    void AnimateEachObjOutChild(GameObject parentObj)
    {
        Animator[] obj = parentObj.GetComponentsInChildren<Animator>();
        foreach (var item in obj)
        {
            item.SetBool("In", false);
        }
    }

    void ShowGPlus()
    {
    }

    /// <summary>
    /// Reward handler for the video ad. Clearing rewardType afterwards means a second callback with
    /// no new request does nothing.
    /// </summary>
    public void OnCallBackVideo()
    {

        switch (rewardType)
        {
            case "SaveTime":
                SaveKnow();
                break;
            case "Coins":
                GameData.SetCoins(GameData.GetCoins() + 250);
                PopUpManager.instance.SetMessage(PopUpManager.TypeOfButton.yesNo, PopUpManager.TypeOfMessage.GetCoins_Succ);
                break;
            default:
                break;
        }
        rewardType = string.Empty;
    }

    public void ShowUnityReward()
    {
        isClickByReward = true;
            if (JAllCalls.instance)
            {
                JAllCalls.instance.ShowRewardedVideo();
            }
    }

    /// <summary>
    /// In the editor no video plays, so the reward callback runs at once.
    /// </summary>
    public void OnWatchToGetCoins()
    {
        rewardType = "Coins";
        ShowUnityReward();
        if (Application.isEditor)
        {
            OnCallBackVideo();
        }
    }

    void HideGplus()
    {
    }

    /// <summary>
    /// Waits a random time between xval and yval seconds, then forwards the same bounds to the ad
    /// call.
    /// </summary>
    IEnumerator ShowAd(string at, float xval, float yval)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(xval, yval));
        if (JAllCalls.instance)
        {
            JAllCalls.instance.ShowAdAt(at, xval, yval);
        }
    }

    void ShowCBigAds()
    {
        if (JAllCalls.instance)
        {
            JAllCalls.instance.ShowBigAd();
        }
    }

    void ShowBanner()
    {
        if (JAllCalls.instance)
        {
            JAllCalls.instance.ShowBanner();
        }
    }

    void HideBanner()
    {
        if (JAllCalls.instance)
        {
            JAllCalls.instance.HideBanner();
        }
    }

    void ChooseRandomAds()
    {
        // Integer Random.RandomRange excludes the upper bound, so k is 0, 1 or 2, and 0 falls to
        // the default level-complete ad.
        int k = UnityEngine.Random.RandomRange(0, 3);
        switch (k)
        {
            case 1:
                StartCoroutine(ShowAd("levelcom", 0f, 0.45f));
                break;
            case 2:
                StartCoroutine(ShowAd("gamewin", 0f, 0.45f));
                break;
            case 3:
                StartCoroutine(ShowAd("levelfail", 0f, 0.45f));
                break;
            default:
                StartCoroutine(ShowAd("levelcom", 0f, 0.45f));
                break;
        }
        Invoke("ShowBanner", 0.45f);

    }

    void UnlockLevel()
    {
        GameData.UnLockLevel(GameData.Level() + 1);
    }

    void UnlockAch()
    {
        if (JAllCalls.instance)
        {
            JAllCalls.instance.UnlockAchievment(0);
        }
    }

    public void SubmitScore()
    {
        if (JAllCalls.instance)
        {
            JAllCalls.instance.SubmitScore(GameData.GetTotalXp());
        }
    }

    void ShowAch()
    {
        if (JAllCalls.instance)
        {
            JAllCalls.instance.ShowAchievement();
        }
    }

    void ShowLead()
    {
        if (JAllCalls.instance)
        {
            JAllCalls.instance.ShowLeaderboard();
        }
    }

    void LevelFailedbyTime()
    {
        if (isPageThere)
            return;
        LoadLevelFailed();
    }

    /// <summary>
    /// Delayed by 0.1 s; LoadLevelFailed makes its own isPageThere check when it runs.
    /// </summary>
    public void LevelFailedByGhost()
    {
        Invoke("LoadLevelFailed", 0.1f);
    }

    /// <summary>
    /// Detaches the parent of the "TrainCam" object from its own parent so the camera rig no longer
    /// moves with the train. The camera then moves to a fixed local pose over 2 s, and when that
    /// move ends iTween calls LoadLevelFailed on this object, so the failed page appears only after
    /// the move. An object tagged TrainCam with a parent must exist.
    /// </summary>
    public void LevelFailedByCrash()
    {
        if (isPageThere)
            return;
        if (PlayerPrefs.GetString("Sound") != "Off")
            Instantiate(Resources.Load("CrashSource"));
        trainSource.volume = 0;
        stopTimer = false;
        _trainCam = GameObject.FindWithTag("TrainCam");
        _trainCam.transform.parent.transform.parent = null;
        iTween.MoveTo(_trainCam.gameObject, iTween.Hash("y", 0, "x", 2.07f, "z", 13.03f, "islocal", true, "time", 2, "delay", 0, "easetype", iTween.EaseType.linear,
        "onComplete", "LoadLevelFailed", "oncompletetarget", gameObject));
        iTween.RotateTo(_trainCam, iTween.Hash("rotation", new Vector3(0, -164.127f, 0), "islocal", true, "speed", 120, "easetype", iTween.EaseType.linear));
    }

    void CrashSound()
    {
        if (!crashClip)
            return;
        GameObject crashObj = Instantiate(crashClip);
        crashObj.transform.position = Camera.main.transform.position;
    }

    /// <summary>
    /// Shared end point for time, health and crash failures. It hides the HUD, staggers the ads
    /// like the complete page and marks the page as shown.
    /// </summary>
    void LoadLevelFailed()
    {
        if (isPageThere)
            return;
        HideInGameContent();
        StartCoroutine(ShowAd("levelfail", 1.45f, 1.67f));
        Invoke("ShowBanner", 0.7f);
        Invoke("ShowCBannerAds", 0.15f);
        isPageThere = true;
        levelFailedPage.SetActive(true);
        AnimateEachObjInChild(levelFailedPage);
    }

    /// <summary>
    /// Time.timeScale 0 stops physics and also freezes Time.time, so the countdown in TimerHandler
    /// pauses with the game.
    /// </summary>
    void ShowPausePage()
    {
        AudioListener.volume = 0;
        Time.timeScale = 0;
        StartCoroutine(ShowAd("levelpas", 0, 0));
        ShowBanner();
        pausePage.SetActive(true);
        pauseBtn.SetActive(false);
    }

    void HidePausePage()
    {
        AudioListener.volume = 1;
        HideBanner();
        HideGplus();
        Time.timeScale = 1;
        pausePage.SetActive(false);
        pauseBtn.SetActive(true);
    }

    /// <summary>
    /// Seconds allowed per level; levels above 20 get 220.
    /// </summary>
    void SetTimer()
    {
        switch (GameData.Level())
        {
            case 0:
                levelTime = 120;
                break;
            case 1:
            case 2:
            case 3:
                levelTime = 180;
                break;
            case 4:
                levelTime = 200;
                break;
            case 5:
                levelTime = 200;
                break;
            case 6:
                levelTime = 120;
                break;
            case 7:
                levelTime = 200;
                break;
            case 8:
                levelTime = 200;
                break;
            case 9:
            case 10:
                levelTime = 200;
                break;
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
                levelTime = 160;
                break;
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
                levelTime = 180;
                break;
            default:
                levelTime = 220;
                break;
        }
    }

    /// <summary>
    /// Restarts the countdown from now using whatever levelTime holds, so SaveKnow can set 30 s and
    /// call this.
    /// </summary>
    public void StartTimer()
    {
        instance.stopTimer = false;
        _startTime = Time.time;
    }

    /// <summary>
    /// For example, with levelTime 180 and 65.4 s elapsed, currentTime is 114.6, which gives
    /// minutes 1, seconds 54 and the text "1:54". Once the time reaches 0 the text is frozen at
    /// "00:00" and the save-me panel opens.
    /// </summary>
    void TimerHandler()
    {
        if (stopTimer)
            return;

        currentTime = levelTime - (Time.time - _startTime);

        int minutes = Mathf.FloorToInt(currentTime / 60f);
        int seconds = Mathf.FloorToInt(currentTime - minutes * 60);
        string time = string.Format("{0:0}:{1:00}", minutes, seconds);
        if (currentTime <= 0)
        {
            timerText.text = "00:00";
            if (Time.time - _startTime > 2)
                LoadSaveMe();
        }
        else
        {
            timerText.text = time;
        }
    }

    /// <summary>
    /// Brakes the train, stops the countdown, blocks other end pages and starts the save-me fill
    /// bar. The null checks keep a second call from starting another brake or fill routine.
    /// </summary>
    void LoadSaveMe()//save timer
    {
        if (!isPageThere)
        {
            if (trainRoutine == null)
                trainRoutine = StartCoroutine(StopTrain());
            stopTimer = true;
            isPageThere = true;
            saveObj.SetActive(true);
            AnimateEachObjInChild(saveObj);
            if (saveMeRoutine == null)
                saveMeRoutine = StartCoroutine(SaveMeEnumerator());
        }
    }

    /// <summary>
    /// Lowers the slider one step every 0.01 s. Each change fires the slider listener, so the speed
    /// text and engine volume follow the slider down.
    /// </summary>
    IEnumerator StopTrain()
    {
        while (speedSlider.value != 0)
        {
            speedSlider.value -= 1;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Hold-to-brake: pressing starts StopTrain, and releasing stops it and clears the handle so
    /// the next press can start it again.
    /// </summary>
    public void StopButtonEnter()
    {
        if (trainRoutine == null)
        {
            trainRoutine = StartCoroutine(StopTrain());
        }
    }

    public void StopButtonExit()
    {
        if (trainRoutine != null)
        {
            StopCoroutine(trainRoutine);
        }
        trainRoutine = null;
    }

    /// <summary>
    /// 100 steps of at least 0.01 s, about a second or longer at low frame rates, with the bar
    /// ending at 0.99. If the player does not accept the offer first, the panel closes into the
    /// failed page.
    /// </summary>
    IEnumerator SaveMeEnumerator()
    {
        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(0.01f);
            saveMeFillBar.fillAmount = i / 100.0f;
        }
        OnCloseSaveMe();
    }

    /// <summary>
    /// The reward comes back through OnCallBackVideo with "SaveTime", which calls SaveKnow.
    /// </summary>
    public void OnSaveByYes()
    {
        rewardType = "SaveTime";
        if (JUnityAds.instance)
        {
            JUnityAds.instance.ShowRewardedVideo();
        }
    }

    /// <summary>
    /// Stops the save-me countdown and the automatic braking, hides the panel and restarts the
    /// clock with 30 s. isPageThere is cleared so later end pages can open.
    /// </summary>
    public void SaveKnow()
    {
        if (saveMeRoutine != null)
        {
            StopCoroutine(saveMeRoutine);
        }
        saveMeRoutine = null;

        if (trainRoutine != null)
        {
            StopCoroutine(trainRoutine);
        }
        trainRoutine = null;

        AnimateEachObjOutChild(saveObj);
        saveMeFade.SetActive(false);
        levelTime = 30;
        stopTimer = false;
        isPageThere = false;
        StartTimer();
        timerText.color = Color.white;
    }

    /// <summary>
    /// isPageThere must be cleared before LevelFailedbyTime, or that method's guard would return
    /// and no failed page would show.
    /// </summary>
    public void OnCloseSaveMe()
    {
        AnimateEachObjOutChild(saveObj);
        isPageThere = false;
        LevelFailedbyTime();
        saveMeFade.SetActive(false);
        saveMeRoutine = null;
    }

    /// <summary>
    /// Toggles the pause page depending on whether it is currently shown.
    /// </summary>
    public void OnPauseBtn()
    {
        if (pausePage.activeInHierarchy)
        {
            OnClick();
            HidePausePage();
        }
        else
        {
            ShowPausePage();
        }
    }

    public void OnClosePause()
    {
        OnClick();
        HidePausePage();
    }

    public void OnLeaderBoard()
    {
        ShowLead();
    }

    public void OnAchievements()
    {
        ShowAch();
    }

    public void OnMoreGame()
    {
        if (JAllCalls.instance)
        {
            JAllCalls.instance.ShowMoreGames();
        }
    }

    /// <summary>
    /// HidePausePage already sets timeScale back to 1, which the WaitForSeconds in ReLoadGame needs
    /// in order to finish.
    /// </summary>
    public void OnRetryPause()
    {
        HidePausePage();
        OnClick();
        StartCoroutine(ReLoadGame());
        Time.timeScale = 1;
    }

    public void OnRetryFailed()
    {
        AnimateEachObjOutChild(levelFailedPage);
        OnClick();
        StartCoroutine(ReLoadGame());
    }

    /// <summary>
    /// rateCount is incremented first, so calls 1 to 3 go to the menu. On the fourth call, if the
    /// game is not yet rated, the rate panel opens instead and the count resets to 0.
    /// </summary>
    public void OnPlayLevelCom()
    {
        ++rateCount;
        GameData.SetIsFrom("Com");

        if (rateCount > 3 && !GameData.isRated())
        {
            RatePanel.SetActive(true);
            rateCount = 0;
        }
        else
        {
            StartCoroutine(LoadMenu());
        }
        OnClick();
    }

    public void OnShare()
    {
        if (JFacebook.instance)
        {
            JFacebook.instance.PostMsg();
        }
    }

    public void OnHomeLevelFailed()
    {
        AnimateEachObjOutChild(levelFailedPage);
        GameData.SetIsFrom("Menu");
        StartCoroutine(LoadMenu());
    }

    public void OnHome()
    {
        GameData.SetIsFrom("Menu");
        HidePausePage();
        StartCoroutine(LoadMenu());
        Time.timeScale = 1;
        OnClick();
    }

    public void OnHomeLevelCom()
    {
        AnimateEachObjOutChild(levelCompletePage);
        GameData.SetIsFrom("Menu");
        StartCoroutine(LoadMenu());
    }

    /// <summary>
    /// Marks the game as rated so the prompt is not shown again; this method does not load the menu
    /// itself.
    /// </summary>
    public void OnRateNow()
    {
        Application.OpenURL("market://details?id=com.example.railgame");
        OnClick();
        GameData.SetIsRated("true");
    }

    public void OnRateLater()
    {
        RatePanel.SetActive(false);
        StartCoroutine(LoadMenu());
        OnClick();
    }

    public void OnNeverRate()
    {
        RatePanel.SetActive(false);
        GameData.SetIsRated("true");
        OnClick();
        StartCoroutine(LoadMenu());
    }

    /// <summary>
    /// Shows 0 to 4 dots, one more every 0.1 s, then starts itself again. It runs until the scene
    /// change destroys this object.
    /// </summary>
    IEnumerator AnimateTextLoading()
    {

        string dots = ".....";
        for (int i = 0; i < dots.Length; i++)
        {
            yield return new WaitForSeconds(0.1f);
            loadingText.text = string.Empty + dots.Substring(0, i);
        }
        StartCoroutine(AnimateTextLoading());
    }

    /// <summary>
    /// 100 steps of 0.03 s, about 3 s, and LoadMenu and ReLoadGame wait for it before changing
    /// scene.
    /// </summary>
    IEnumerator FillTheLoadingImage()
    {
        loadingImage.fillAmount = 0;
        for (int i = 0; i < 100; i++)
        {
            loadingImage.fillAmount = i / 100.0f;
            yield return new WaitForSeconds(.03f);
        }
    }

    /// <summary>
    /// Setting isPageThere stops any late level-end call from opening a page over the loading
    /// screen. The interstitial gets a 1 s head start, and then the loading bar runs before the
    /// "Menu" scene loads.
    /// </summary>
    IEnumerator LoadMenu()
    {
        loadingObj.SetActive(true);
        if (JAllCalls.instance)
        {
            JAllCalls.instance.HideAllHouseAds();
        }
        isPageThere = true;
        AudioListener.volume = 0;

        if (JAllCalls.instance)
        {
            JAllCalls.instance.ShowInterestitial();
        }
        yield return new WaitForSeconds(1.0f);
        ShowBanner();
        ShowGPlus();
        StartCoroutine(AnimateTextLoading());
        yield return StartCoroutine(FillTheLoadingImage());
        Application.LoadLevel("Menu");
    }

    /// <summary>
    /// Same sequence as LoadMenu with a 2 s wait, then it reloads the "InGame" scene to replay the
    /// level.
    /// </summary>
    IEnumerator ReLoadGame()
    {
        loadingObj.SetActive(true);
        if (JAllCalls.instance)
        {
            JAllCalls.instance.HideAllHouseAds();
        }
        AudioListener.volume = 0;
        isPageThere = true;

        if (JAllCalls.instance)
        {
            JAllCalls.instance.ShowInterestitial();
        }
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForSeconds(1.0f);
        ShowBanner();
        ShowGPlus();
        StartCoroutine(AnimateTextLoading());

        yield return StartCoroutine(FillTheLoadingImage());
        Application.LoadLevel("InGame");
    }

    /// <summary>
    /// The hint hides itself after 2 s; the brake hint below works the same way.
    /// </summary>
    void ShowHandAnimation()
    {
        Invoke("HideHandAnimation", 2f);
        hand.SetActive(true);
    }

    void HideHandAnimation()
    {
        hand.SetActive(false);
    }

    void ShowBrakeAnimation()
    {
        Invoke("HideBrakeAnimation", 2f);
        brakeHande.SetActive(true);
    }

    void HideBrakeAnimation()
    {
        brakeHande.SetActive(false);
    }

    /// <summary>
    /// "SwitchCam", "Indication" and "Brake" act at once and show no text. Other messages restart
    /// the 5 s message routine and record the task type. A "SpeedLimitEnd" that arrives after the
    /// limit was broken records no task, so no XP is given.
    /// </summary>
    public void ShowMessage(string _message, string _typeOfMsg, int _typeValue)
    {
        if (_typeOfMsg == "SwitchCam")
        {
            SwitchCameraTo(_typeValue);
            return;
        }
        if (_typeOfMsg== "Indication")
        {
            ShowHandAnimation();
            return;
        }
        if (_typeOfMsg == "Brake")
        {
            ShowBrakeAnimation();
            return;
        }

        if (msgRoutine != null)
        {
            StopCoroutine(msgRoutine);
        }
        msgRoutine = null;
        // The coroutine first yields one frame, so the task type assigned below is in place when
        // CheckAndSetTasks runs.
        msgRoutine = StartCoroutine(ShowMessage(_message));
        if (_typeOfMsg != "SpeedLimitEnd")
        {
            typeOfMessage = _typeOfMsg;
        }
        else if (isLimitBreak)
        {
            typeOfMessage = string.Empty;
        }
        else
        {
            typeOfMessage = _typeOfMsg;
        }
        typeValue = _typeValue;
    }

    /// <summary>
    /// Shows the text, starts any task tied to it, and after 5 s ends the message through ResetMsg.
    /// </summary>
    IEnumerator ShowMessage(string msg)
    {
        yield return new WaitForSeconds(0);
        messageTxt.text = msg;
        CheckAndSetTasks();
        yield return new WaitForSeconds(5);
        ResetMsg();
    }

    /// <summary>
    /// "SpeedLimit" shows the new limit and starts monitoring. "SpeedLimitEnd" stops the message
    /// routine, but the rest of this block still runs, so SetEndMessage gives the 250 XP and the
    /// normal limit is shown again.
    /// </summary>
    void CheckAndSetTasks()
    {
        switch (typeOfMessage)
        {
            case "SpeedLimit":
                isLimitBreak = false;
                UpdateSpeedLimitText(typeValue);
                StartCoroutine(CheckSpeedLimit());
                break;
            case "SpeedLimitEnd":
                if (msgRoutine != null)
                {
                    StopCoroutine(msgRoutine);
                    SetEndMessage();
                    msgRoutine = null;
                    UpdateSpeedLimitText(speedLimit);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// After a 3 s grace period it checks the speed every 0.03 s for 100 checks, then starts itself
    /// again. It stops when typeValue becomes 0 or when the speed goes over the limit. For example,
    /// a limit of 80 with multiplier 6 and slider 14 gives 84, which loses the bonus.
    /// </summary>
    IEnumerator CheckSpeedLimit()
    {
        yield return new WaitForSeconds(3.0f);
        for (int i = 0; i < 100; i++)
        {
            if (typeValue == 0)
                yield break;
            if (speedSlider.value * maxSliderValue > typeValue)
            {
                isLimitBreak = true;
                typeOfMessage = "SpeedLimitLose";
                if (msgRoutine != null)
                {
                    StopCoroutine(msgRoutine);
                }
                msgRoutine = null;
                SetEndMessage();
                yield break;
            }
            yield return new WaitForSeconds(0.03f);
        }
        StartCoroutine(CheckSpeedLimit());
    }

    /// <summary>
    /// A null msgRoutine means a task already ended the message, so nothing is replaced.
    /// </summary>
    void ResetMsg()
    {
        if (msgRoutine == null)
            return;

        SetEndMessage();
    }

    /// <summary>
    /// Ends the current message according to the pending task: an unanswered horn or a broken limit
    /// shows a lost-points line, and a reached "SpeedLimitEnd" gives 250 XP and zeroes typeValue to
    /// stop CheckSpeedLimit. The task is always cleared afterwards.
    /// </summary>
    void SetEndMessage()
    {

        if (resetMsgRoutine != null)
        {
            StopCoroutine(resetMsgRoutine);
            resetMsgRoutine = null;
        }
        switch (typeOfMessage)
        {
            case "Horn":
                messageTxt.text = "You lose chance to get 100  points";
                resetMsgRoutine = StartCoroutine(ResetToEmpty());
                break;
            case "SpeedLimitLose":
                messageTxt.text = "You lose chance to get 250  points";
                resetMsgRoutine = StartCoroutine(ResetToEmpty());
                UpdateSpeedLimitText(speedLimit);
                break;
            case "SpeedLimitEnd":
                messageTxt.text = "You Gain 250XP";
                typeValue = 0;
                resetMsgRoutine = StartCoroutine(ResetToEmpty());
                currentXp += 250;
                UpdateXpPoint();
                break;
            default:
                messageTxt.text = string.Empty;
                break;
        }
        typeOfMessage = string.Empty;
    }

    /// <summary>
    /// Clears the outcome text 2 s after SetEndMessage shows it.
    /// </summary>
    IEnumerator ResetToEmpty()
    {
        yield return new WaitForSeconds(2);
        messageTxt.text = string.Empty;
    }

    /// <summary>
    /// The press time is recorded on every enter. isHornEnter stops a repeated enter from
    /// restarting the fade-in while the horn is held.
    /// </summary>
    public void Horn_OnPointerEnter()
    {
        hornStartTime = Time.time;
        if (isHornEnter)
            return;
        isHornEnter = true;
        if (hornRoutine != null)
        {
            StopCoroutine(hornRoutine);
            hornRoutine = null;
        }
        hornRoutine = StartCoroutine(PlayHorn());
    }

    /// <summary>
    /// Fades the horn volume down in 0.1 steps, then stops the source. With the sound setting
    /// "Off", it does nothing.
    /// </summary>
    IEnumerator StopHorn()
    {
        if (PlayerPrefs.GetString("Sound") == "Off")
        {
            yield break;
        }
        yield return new WaitForSeconds(0);
        while (hornSource.volume != 0)
        {
            hornSource.volume -= 0.1f;
            yield return new WaitForSeconds(0.001f);
        }
        hornSource.Stop();
    }

    /// <summary>
    /// Raises the volume in 0.1 steps to full and then starts the clip.
    /// </summary>
    IEnumerator PlayHorn()
    {
        if (PlayerPrefs.GetString("Sound") == "Off")
        {
            yield break;
        }
        yield return new WaitForSeconds(0);
        while (hornSource.volume < 1)
        {
            hornSource.volume += 0.1f;
            yield return new WaitForSeconds(0.001f);
        }
        hornSource.Play();
    }

    /// <summary>
    /// Any fade-in in progress is replaced by a fade-out. If the horn was held longer than 0.8 s
    /// while a "Horn" task was pending, it gives 100 XP and clears the task, so the later ResetMsg
    /// clears the text instead of showing the lost-points line.
    /// </summary>
    public void Horn_OnPointerExit()
    {
        isHornEnter = false;
        if (hornRoutine != null)
        {
            StopCoroutine(hornRoutine);
            hornRoutine = null;
        }
        if (hornRoutine == null)
        {
            hornRoutine = StartCoroutine(StopHorn());
        }
        if (Time.time > hornStartTime + 0.8f)
        {
            if (typeOfMessage == "Horn")
            {
                Debug.Log("Horn Points");
                currentXp += 100;
                typeOfMessage = string.Empty;
                UpdateXpPoint();
            }
        }
    }

    /// <summary>
    /// Moves and turns the camera tagged "TrainCam" to one of six local poses over 2 s; other
    /// numbers leave it as it is. Pose 6 mirrors pose 1 in x position and y rotation. Start uses
    /// pose 1.
    /// </summary>
    public void SwitchCameraTo(int no)
    {
        currentCam = GameObject.FindWithTag("TrainCam");
        if (!currentCam)
            return;
        switch (no)
        {
            case 1:
                iTween.MoveTo(currentCam.gameObject, iTween.Hash("x", 0.830f, "y", -0.047f, "z", -0.679, "islocal", true, "time", 2, "delay", 0, "easetype", iTween.EaseType.linear));
                iTween.RotateTo(currentCam, iTween.Hash("rotation", new Vector3(0, -6.863f, 0), "islocal", true, "time", 2, "easetype", iTween.EaseType.linear));
                break;
            case 2:
                iTween.MoveTo(currentCam.gameObject, iTween.Hash("x", 3.37, "y", 0.62, "z", -4.56, "islocal", true, "time", 2, "delay", 0, "easetype", iTween.EaseType.linear));
                iTween.RotateTo(currentCam, iTween.Hash("rotation", new Vector3(0, -9.406f, 0), "islocal", true, "time", 2, "easetype", iTween.EaseType.linear));
                break;
            case 3:
                iTween.MoveTo(currentCam.gameObject, iTween.Hash("x", -0.26f, "y", 0.77f, "z", 0.7, "islocal", true, "time", 2, "delay", 0, "easetype", iTween.EaseType.linear));
                iTween.RotateTo(currentCam, iTween.Hash("rotation", new Vector3(0, 0f, 0), "islocal", true, "time", 2, "easetype", iTween.EaseType.linear));
                break;
            case 4:
                iTween.MoveTo(currentCam.gameObject, iTween.Hash("x", -0.49, "y", -1.51f, "z", 5.07f, "islocal", true, "time", 2, "delay", 0, "easetype", iTween.EaseType.linear));
                iTween.RotateTo(currentCam, iTween.Hash("rotation", new Vector3(0, 0f, 0), "islocal", true, "time", 2, "easetype", iTween.EaseType.linear));
                break;
            case 5:
                iTween.MoveTo(currentCam.gameObject, iTween.Hash("x", 0.88, "y", 3.84, "z", -9.79, "islocal", true, "time", 2, "delay", 0, "easetype", iTween.EaseType.linear));
                iTween.RotateTo(currentCam, iTween.Hash("rotation", new Vector3(6.756001f, -6.863f, 0), "islocal", true, "time", 2, "easetype", iTween.EaseType.linear));
                break;
            case 6:
                iTween.MoveTo(currentCam.gameObject, iTween.Hash("x", -0.830f, "y", -0.047f, "z", -0.679, "islocal", true, "time", 2, "delay", 0, "easetype", iTween.EaseType.linear));
                iTween.RotateTo(currentCam, iTween.Hash("rotation", new Vector3(0, 6.863f, 0), "islocal", true, "time", 2, "easetype", iTween.EaseType.linear));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Accepts at most one click every 0.55 s. Only an accepted click plays the sound and moves the
    /// timestamp forward, so rejected taps do not extend the wait.
    /// </summary>
    bool isClickable()
    {
        if (Time.time > clickTime + 0.55f)
        {
            if (PlayerPrefs.GetString("Sound") != "Off")
                Instantiate(Resources.Load("Click"));
            clickTime = Time.time;
            return true;
        }
        return false;
    }
}
