/*
 * Reacts to the trigger volumes the train passes through, choosing an action by which component
 * the other collider carries. Messages, tutorial help and speed-limit zones fire once on entry,
 * while junction connectors, destinations, crash points and generic triggers are checked on every
 * stay. startTime, isconnected and isStayMOre carry state between these callbacks, so a junction
 * links once per visit and the completion check is raised once.
 */
using UnityEngine;
using ZenFulcrum.Track;
using UnityEngine.UI;
public class TurnerHandler : MonoBehaviour
{
    /// <summary>
    /// Time of the last entry into or exit from a destination trigger; the stay handler measures
    /// how long the train has stood still from it.
    /// </summary>
    float startTime;

    public Slider turnnerSlider;
    public Slider speedSlider;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Set once a junction has been switched and cleared on leaving the connector, so the rewiring
    /// below runs once per pass.
    /// </summary>
    bool isconnected;
    /// <summary>
    /// Latches after the first completion check and is not cleared in this class.
    /// </summary>
    bool isStayMOre;

    private void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<DestinationHandler>())
        {
            startTime = Time.time;
        }

        if (col.GetComponent<MessageSender>())
        {
            GameManager.instance.ShowMessage(col.GetComponent<MessageSender>().message, col.GetComponent<MessageSender>().typeOfMsg, col.GetComponent<MessageSender>().taskValue);
        }


        if (col.GetComponent<HelpPoint>())
        {
            TutotorialController.instance.HelpFor(col.GetComponent<HelpPoint>().helpMsg);
        }

        if(col.GetComponent<SpeedLimitZoneArea>())
        {
            GameManager.instance.ChangeSpeedLimit(col.GetComponent<SpeedLimitZoneArea>().speedLimit);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.GetComponent<DestinationHandler>())
        {
            startTime = Time.time;
        }
        if (col.GetComponent<ConnecterHandler>())
        {
            isconnected = false;
        }
    }
    private void OnTriggerStay(Collider col)
    {
        if (!isconnected && col.GetComponent<ConnecterHandler>())
        {
            ConnecterHandler ch = col.GetComponent<ConnecterHandler>();

            // The turner slider must reach the connector's direction. With direction 1, a value of
            // 1 or more links right; with direction -1, a value of -1 or less links left; values
            // in between leave the junction untouched.
            if (turnnerSlider.value >= ch.direction && ch.direction == 1)
            {
                isconnected = true;
                

                 Debug.Log("Connecting to right");
                // Points the current track at the alternate branch, swaps which track's mesh
                // collider is active and hides the crash object, then has SpeedControl recompute
                // speed for the new track.
                ch.currentTrack.NextTrack = ch.NextconnectingTrack;
                ch.currentTrack.GetComponent<MeshCollider>().enabled = true;
                ch.alreadyConnectedTrack.GetComponent<MeshCollider>().enabled = false;
                ch.crashObj.SetActive(false);

                SpeedControl.instance.UpdateTrackSpeed();
            }
            else if (turnnerSlider.value <= ch.direction && ch.direction == -1)
            {
                isconnected = true;

                Debug.Log("Connecting to Left");
                ch.currentTrack.NextTrack = ch.NextconnectingTrack;
                ch.currentTrack.GetComponent<MeshCollider>().enabled = true;
                ch.alreadyConnectedTrack.GetComponent<MeshCollider>().enabled = false;
                ch.crashObj.SetActive(false);

                SpeedControl.instance.UpdateTrackSpeed();
            }
        }
        else if (col.GetComponent<DestinationHandler>() && !isStayMOre)
        {
            // Speed must be exactly zero; e.g. entering at t=10 and holding speed 0 until t=13
            // gives timer 3 and triggers the check.
            if (speedSlider.value == 0)
            {
                float timer = Time.time - startTime;
                if (timer >= 3)
                {
                    isStayMOre = true;
                    GameManager.instance.OnLevelCompleteCheck();
                }
            }
        }

        else if (col.GetComponent<CrashPoint>())
        {
            // Runs on each physics step spent inside a crash point; null entries in allCart are
            // skipped.
            foreach (TrackCart cart in GameManager.instance.allCart)
            {
                if (cart)
                    cart.enabled = false;
            }

            GameManager.instance.EnableDummyCollider();
            col.GetComponent<CrashPoint>().DoCrash();
            
        }
        else if (col.GetComponent<TriggerController>())
        {
            col.GetComponent<TriggerController>().DoSomeStuff(col);
        }
    }
}
