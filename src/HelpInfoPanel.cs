/*
 * Fills a help panel's title and info labels from the JSON object's "title" and "info" strings,
 * skipping any label left unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpInfoPanel : MonoBehaviour {
    public Text titleText;
    public Text infoText;
    public Text clickText;
    

    public void SetData ( JSONObject data ) {
        if ( titleText != null ) {
            titleText.text = data["title"].str;
        }
        if ( infoText != null ) {
            infoText.text = data["info"].str;
        }
    }
    
    
}
