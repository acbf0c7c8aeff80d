/*
 * Passes helpMsg to the tutorial controller's shared instance on the first call only.
 */
using UnityEngine;

public class HelpPoint : MonoBehaviour {
    
    public string helpMsg;
    
    bool isMessaged;
    
    public void SendMessageToHelp() {
        
        if ( isMessaged )
            return;
        
        // Set before calling out, so a throwing HelpFor is never retried.
        isMessaged = true;
        
        TutotorialController.instance.HelpFor(helpMsg);
    }
}
