/*
 * Drives the spoken tutorial. On Start it picks a flow from the saved level and mode, then plays
 * conversations as coroutines that type each line into conversationText one character at a time,
 * with a throttled typing sound. Progress between steps comes from outside: other scripts call the
 * public callbacks, and HelpFor maps help-point keys to steps. Each step usually types its lines,
 * hides the character and panel, and shows a hint animation or sets a waiting flag.
 * conversationRoutine holds the latest coroutine so the final and after-finish callbacks can stop
 * it before starting the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutotorialController : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so other scripts reach it only after this component's Start has run.
    /// </summary>
    public static TutotorialController instance;
    string[] theConversation = { "Hey ! This is Jazz",
                                    "I will help you understand the game",
                                    "To have a successful journey on train we need to kill Ghost ",
                                    "as they are one of the reasons affecting the Train engine",
                                    "Are you scared of them? But I am",
                                    "Let’s see how to kill Ghost ",
                                    "Tap on the Ghost as indicated"
    };

    string[] theConversationFinal = { "That's Great",
        "Do the same for remaining Ghost",
        "BYE ! See you around "
    };

    string[] theConversationAfterFinish = { "Awesome",
        "Killing Ghost will make you Rich like Richie Rich",
        "you are now good to drive Train",
        "By the way you can come here to earn some money and gems",
        "Let’s meet at Train Station",
        "Bye Bye"
    };

    string[] mode2L1Conversation = { "Hey! I am back again", "Let’s understand break and acceleration", "Follow indication to start the train" };
    string[] mode2L1Conversation2 = { "That’s Great", "How easy is it right?", "Let’s check the break System", "Follow indication to stop the train" };
    string[] mode2L1Conversation3 = { "Let's drive to destination ", "I will meet you near the station" };
    string[] mode2L1Conversation4 = { "Be ready to stop the train", "Slow the train first" };
    string[] mode2L1Conversation5 = { "Stop Now" };
    string[] mode2L1Conversation6 = { "Perfect", "You are a Perfect Train Driver", "Bye!  See You Around" };

    string[] readyForRightConversation = { "Be ready to Turn the train",  "Slow the train and Follow indication" };
    string[] readyForLeftConversation = { "Be ready to Turn the train",  "Slow the train and Follow indication" };
    string[] crashConversation = { "Oh No",  "You need to stop on signal, you failed to complete task" };
    public Text conversationText;
    public GameObject handObj;
    public GameObject skeletonObj;
    public Animator currentAnim;
    public bool isInTutorailMode;
    Coroutine conversationRoutine;
    public GameObject typeClip;
    public GameObject hornPref;
    public GameObject crashPref;
    public GameObject HeyPref;
    /// <summary>
    /// Level 0 in mode 0 plays the introduction and level 1 in mode 1 the driving tutorial. Any
    /// other mode 0 level skips the talk, spawns through CreateZombieAround and starts the timer at
    /// once; other combinations start nothing here.
    /// </summary>
    void Start() {
        instance = this;
        if (GameData.Level() == 0 && GameData.GetMode() == 0) {
            conversationRoutine = StartCoroutine(StartConversation());
        }
        else if (GameData.Level() == 1 && GameData.GetMode() == 1) {
            isInTutorailMode = true;
            conversationRoutine = StartCoroutine(StartMode1Conversation());
        }
        else if (GameData.GetMode() == 0) {
            FindObjectOfType<CreateZombieAround>().SpawnMany();
            GameManager.instance.StartTimer();
        }
    }

    /// <summary>
    /// The hey, crash and horn sounds are spawned as prefabs at the main camera's position.
    /// </summary>
    void SayHey() {
        GameObject _cloneClip = Instantiate(HeyPref);
        _cloneClip.transform.position = Camera.main.transform.position;
    }
    bool isTyping;

    // Update is called once per frame
    void Update() {
    }

    void TypeC() {
        StartCoroutine(TypePlease());

    }

    /// <summary>
    /// Throttles typing sounds. While one call waits 0.12 s, further calls are dropped; with a
    /// character every 0.05 s, the calls at 0.05 and 0.10 are skipped and the one at 0.15 starts
    /// the next wait. That gives about one clip per three characters, and each clip is destroyed
    /// after 1.5 s.
    /// </summary>
    IEnumerator TypePlease() {
        if (isTyping)
            yield break;

        isTyping = true;
        yield return new WaitForSeconds(0.12f);
        isTyping = false;

        GameObject _newClip = Instantiate(typeClip);
        _newClip.transform.position = Camera.main.transform.position;
        Destroy(_newClip, 1.5f);

    }

    public void CrashSound() {

        GameObject _cloneClip = Instantiate(crashPref);
        _cloneClip.transform.position = Camera.main.transform.position;

    }

    public void HornPlease() {
        GameObject _cloneClip = Instantiate(hornPref);
        _cloneClip.transform.position = Camera.main.transform.position;
    }

    /// <summary>
    /// Keys not listed are ignored. A crash on level 1 first plays the crash conversation and only
    /// then fails the level; on other levels it fails immediately.
    /// </summary>
    public void HelpFor(string msg) {
        switch (msg) {
            case "FirstTimeBreak":
                FirstTimeBreakHelp();
                break;
            case "Break":
                BreakHelp();
                break;
            case "StopNow":
                CallbackMode1C4Finish();
                break;
            case "Crash":
                if (GameData.Level() == 1)
                    CallbackCrashOnFirstLevel();
                else
                    OnCrash();
                break;
            case "ReadyForRight":
                ReadyForRight();
                break;
            case "Right":
                RightIndication();
                break;
            case "ReadyForLeft":
                ReadyForLeft();
                break;
            case "Left":
                LeftIndication();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fails the level through GameManager and plays the crash sound; called directly and at the
    /// end of the level-1 crash conversation.
    /// </summary>
    void OnCrash() {
        GameManager.instance.LevelFailedByCrash();
        CrashSound();
    }
    /// <summary>
    /// Outside tutorial mode this key does nothing.
    /// </summary>
    void FirstTimeBreakHelp() {
        if (isInTutorailMode) {
            CallbackMode1C3Finish();
        }
    }
    void BreakHelp() {
        breakHelpAnim.SetActive(true);
    }

    /// <summary>
    /// Unlike LeftIndication, the right hint also hides the character and panel.
    /// </summary>
    void RightIndication() {
        character.gameObject.SetActive(false);
        panel.gameObject.SetActive(false);
        rightIndicationAnim.SetActive(true);
    }

    void LeftIndication() {
        leftIndicationAnim.SetActive(true);
    }

    void ReadyForRight() {
        CallBackReadyForRight();
    }

    void ReadyForLeft() {
        CallBackReadyForLeft();
    }

    public GameObject rightIndicationAnim;
    public GameObject leftIndicationAnim;

    // Tutorial mode 1

    public GameObject character;
    public GameObject panel;
    /// <summary>
    /// Set while the tutorial waits for the player to accelerate, brake or stop. Each is cleared by
    /// its matching public callback, which then advances to the next conversation.
    /// </summary>
    public bool isWaitingforCallBackAccel;
    public Slider speedSlider;
    public GameObject accelHelpAnim;
    public GameObject breakHelpAnim;
    public bool isWaitingForBreak;
    public bool isWaitingForStop;
    #region Mode 1

    /// <summary>
    /// For a line of n characters the inner loop runs n+1 times, showing Substring(0, i) from empty
    /// up to the full line. For example, "Stop Now" (8 characters) takes 9 steps of 0.05 s,
    /// followed by a 1 s pause before the next line. Every conversation below repeats this pattern.
    /// </summary>
    IEnumerator StartConversation() {
        conversationText.text = string.Empty;
        character.SetActive(true);
        panel.SetActive(true);
        SayHey();

        for (int x = 0; x < theConversation.Length; x++) {
            for (int i = 0; i < theConversation[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = theConversation[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }
        // After the last line the skeleton and hand are shown; the next step waits for
        // FinalConversationCallBack.
        skeletonObj.SetActive(true);
        handObj.SetActive(true);
    }

    public void FinalConversationCallBack() {
        // Stops whichever conversation is still typing, so two coroutines do not write to
        // conversationText at once.
        StopCoroutine(conversationRoutine);
        conversationRoutine = StartCoroutine(FinalConversation());
    }

    public IEnumerator FinalConversation() {
        conversationText.text = string.Empty;

        for (int x = 0; x < theConversationFinal.Length; x++) {
            for (int i = 0; i < theConversationFinal[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = theConversationFinal[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(2f);
        // After a 2 s pause the animator's "In" flag is set and the dialogue is hidden; the timer
        // then starts and spawning begins.
        currentAnim.SetBool("In", true);
        character.SetActive(false);
        panel.SetActive(false);

        GameManager.instance.StartTimer();
        FindObjectOfType<CreateZombieAround>().SpawnMany();

    }

    public void CallBackFinsh() {
        StopCoroutine(conversationRoutine);
        conversationRoutine = StartCoroutine(ConversationAfterFinish());
    }

    /// <summary>
    /// Stops spawning before talking, then loads the Menu scene. SceneManager.LoadScene completes
    /// on the next frame, so the level and started values set after it are still saved.
    /// </summary>
    public IEnumerator ConversationAfterFinish() {
        conversationText.text = string.Empty;
        FindObjectOfType<CreateZombieAround>().StopSpawn();
        character.SetActive(true);
        panel.SetActive(true);
        for (int x = 0; x < theConversationAfterFinish.Length; x++) {
            for (int i = 0; i < theConversationAfterFinish[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = theConversationAfterFinish[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(2f);
        character.SetActive(false);
        panel.SetActive(false);
        yield return new WaitForSeconds(1f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        GameData.SetLevel(1);
        GameData.SetStarted();
    }


    /// <summary>
    /// Locks control with offControl and caps the speed slider at 8 while talking. It then shows
    /// the in-game content, unlocks control and shows the acceleration hint with
    /// isWaitingforCallBackAccel set.
    /// </summary>
    IEnumerator StartMode1Conversation() {
        GameManager.instance.offControl = true;
        SayHey();
        conversationText.text = string.Empty;
        speedSlider.maxValue = 8;
        character.SetActive(true);
        panel.SetActive(true);
        for (int x = 0; x < mode2L1Conversation.Length; x++) {
            for (int i = 0; i < mode2L1Conversation[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = mode2L1Conversation[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(2f);

        GameManager.instance.ShowInGameContent();

        GameManager.instance.offControl = false;
        character.SetActive(false);
        panel.SetActive(false);
        isWaitingforCallBackAccel = true;

        accelHelpAnim.SetActive(true);





    }

    /// <summary>
    /// Ignored outside tutorial mode. Otherwise it locks control again for the braking
    /// conversation, which later unlocks it, sets isWaitingForBreak and shows the brake hint.
    /// </summary>
    public void CallbackMode1StartCFinish() {
        if (isInTutorailMode) {
            isWaitingforCallBackAccel = false;
            GameManager.instance.offControl = true;
            accelHelpAnim.SetActive(false);
            conversationRoutine = StartCoroutine(StartMode1Conversation2());
        }
    }

    IEnumerator StartMode1Conversation2() {
        conversationText.text = string.Empty;

        character.SetActive(true);
        panel.SetActive(true);
        for (int x = 0; x < mode2L1Conversation2.Length; x++) {
            for (int i = 0; i < mode2L1Conversation2[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = mode2L1Conversation2[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(2f);

        GameManager.instance.offControl = false;

        isWaitingForBreak = true;
        breakHelpAnim.SetActive(true);

        character.SetActive(false);
        panel.SetActive(false);



    }

    /// <summary>
    /// Has no tutorial-mode check. It clears the brake wait and plays the drive-to-destination
    /// lines, which end by showing the acceleration hint again.
    /// </summary>
    public void CallbackMode1C2Finish() {
        isWaitingForBreak = false;
        breakHelpAnim.SetActive(false);
        conversationRoutine = StartCoroutine(StartMode1Conversation3());
    }

    IEnumerator StartMode1Conversation3() {
        conversationText.text = string.Empty;

        character.SetActive(true);
        panel.SetActive(true);
        for (int x = 0; x < mode2L1Conversation3.Length; x++) {
            for (int i = 0; i < mode2L1Conversation3[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = mode2L1Conversation3[x].Substring(0, i);
                TypeC();

            }
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(2f);
        accelHelpAnim.SetActive(true);

        character.SetActive(false);
        panel.SetActive(false);



    }

    /// <summary>
    /// Hides the acceleration hint shown at the end of the third conversation.
    /// </summary>
    public void DisableWithin4Sec() {
        accelHelpAnim.SetActive(false);
    }

    /// <summary>
    /// Reached through the "FirstTimeBreak" help key; the fourth conversation leaves the character
    /// and panel shown after its lines.
    /// </summary>
    public void CallbackMode1C3Finish() {
        conversationRoutine = StartCoroutine(StartMode1Conversation4());
    }

    IEnumerator StartMode1Conversation4() {
        conversationText.text = string.Empty;

        character.SetActive(true);
        panel.SetActive(true);
        for (int x = 0; x < mode2L1Conversation4.Length; x++) {
            for (int i = 0; i < mode2L1Conversation4[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = mode2L1Conversation4[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(2f);



    }

    public void CallbackMode1C4Finish() {
        if (isInTutorailMode) {

            conversationRoutine = StartCoroutine(StartMode1Conversation5());
        }
    }

    /// <summary>
    /// Started by the "StopNow" key; shows the brake hint and waits for CallbackWaitForStopFinish.
    /// </summary>
    IEnumerator StartMode1Conversation5() {
        isWaitingForStop = true;
        conversationText.text = string.Empty;

        character.SetActive(true);
        panel.SetActive(true);
        breakHelpAnim.SetActive(true);
        for (int x = 0; x < mode2L1Conversation5.Length; x++) {
            for (int i = 0; i < mode2L1Conversation5[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = mode2L1Conversation5[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(1f);
        isWaitingForStop = true;
    }

    /// <summary>
    /// Ends the stop wait and plays the closing lines, after which tutorial mode is turned off and
    /// level completion is checked through GameManager.
    /// </summary>
    public void CallbackWaitForStopFinish() {
        if (isInTutorailMode) {

            isWaitingForStop = false;
            conversationRoutine = StartCoroutine(StartMode1Conversation6());
        }
    }

    /// <summary>
    /// The text is not cleared first; the first typing step sets it to the empty substring anyway.
    /// </summary>
    IEnumerator StartMode1Conversation6() {
        for (int x = 0; x < mode2L1Conversation6.Length; x++) {
            for (int i = 0; i < mode2L1Conversation6[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = mode2L1Conversation6[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(1f);
        character.SetActive(false);

        panel.SetActive(false);
        isInTutorailMode = false;

        GameManager.instance.OnLevelCompleteCheck();
    }

    #endregion

    #region Mode 2

    /// <summary>
    /// The right and left warnings type the same two lines and then hide the dialogue; the turn
    /// hint itself appears later through the "Right" or "Left" keys.
    /// </summary>
    void CallBackReadyForRight() {
        conversationRoutine = StartCoroutine(StartReadyForRight());
    }

    IEnumerator StartReadyForRight() {


        character.SetActive(true);
        panel.SetActive(true);
        for (int x = 0; x < readyForRightConversation.Length; x++) {
            for (int i = 0; i < readyForRightConversation[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = readyForRightConversation[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(1f);

        character.SetActive(false);
        panel.SetActive(false);




    }

    void CallBackReadyForLeft() {
        conversationRoutine = StartCoroutine(StartReadyForLeft());
    }

    IEnumerator StartReadyForLeft() {


        character.SetActive(true);
        panel.SetActive(true);
        for (int x = 0; x < readyForLeftConversation.Length; x++) {
            for (int i = 0; i < readyForLeftConversation[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = readyForLeftConversation[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(1f);

        character.SetActive(false);
        panel.SetActive(false);




    }

    /// <summary>
    /// Types the crash lines, waits 1 s, hides the dialogue and then fails the level through
    /// OnCrash.
    /// </summary>
    void CallbackCrashOnFirstLevel() {
        conversationRoutine = StartCoroutine(StartCrashFirst());
    }

    IEnumerator StartCrashFirst() {


        character.SetActive(true);
        panel.SetActive(true);
        for (int x = 0; x < crashConversation.Length; x++) {
            for (int i = 0; i < crashConversation[x].Length + 1; i++) {
                yield return new WaitForSeconds(0.05f);
                conversationText.text = crashConversation[x].Substring(0, i);
                TypeC();


            }
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(1f);

        character.SetActive(false);
        panel.SetActive(false);
        OnCrash();



    }
    #endregion
}
