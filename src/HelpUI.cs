/*
 * Drives a three-step tutorial whose current step is kept in PlayerPrefs under "helpStepNum", so
 * progress survives restarts. CheckHelp records the requested step and shows the matching info
 * panel. Step two also places a pulsing hand over the centre cell of the grid and turns on the
 * guide mask. The final step marks the guide complete in game data, on the server and in shared
 * preferences. Background clicks advance from step one and, after the last step, close everything
 * and open the red packet screen; GetInstance returns null until Start has run.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpUI : MonoBehaviour {
    private static HelpUI instance ;
    public GameObject hand;
    public enum HelpState {
        HelpStep1,
        HelpStep2,
        HelpOver
    };
    private List<string> helpStrList = new List<string>();
       
    private static HelpState stepNum ;

    /// <summary>
    /// Each read reloads the step from PlayerPrefs, defaulting to HelpStep1, so the static field
    /// only mirrors the last read or write.
    /// </summary>
    public static HelpState StepNum
    {
        get
        {
            stepNum = (HelpState)PlayerPrefs.GetInt("helpStepNum" , (int)HelpState.HelpStep1);
            return stepNum;
        }
        set
        {
            
            PlayerPrefs.SetInt("helpStepNum", (int)value);
            stepNum = value;
        }
    }

    public GameObject helpInfoGroup;        
    public HelpInfoPanel[] helpInfoPanelArray;
    private HelpInfoPanel lastOpenHelpInfoPanel ;
    public Button helpInfoGroupBgBtn;
    public GameObject shieldBg;

    public static HelpUI GetInstance () {
        return instance;
    }

    void Start () {
        Debug.Log("HelpUI");
        instance = this;
        helpInfoGroupBgBtn.onClick.AddListener(OnClickHelpInfoPanelBg);
    }
    
    public void SetHelpData ( JSONObject jo ) {
        for ( int i = 0 ; i < helpInfoPanelArray.Length ; i ++ ) {
            // Panel i takes the i-th entry of "help_info", so the JSON array needs at least as
            // many entries as there are panels.
            helpInfoPanelArray[i].SetData( jo["help_info"][i] );
        }
    }

    void OnClickHelpInfoPanelBg () {
        Debug.Log("------------------  OnClickHelpInfoPanelBg "  );
        
        // During step two a background click does nothing, and CheckHelp also hides this button at
        // that step.
        if ( StepNum == HelpState.HelpStep2 ) {
                
        } else if ( StepNum == HelpState.HelpOver ) {
            CloseALL();
            GameCtrl.GetInstance().OpenRedPacketUI(6, null);
        }
        else {
            // Enum arithmetic: from HelpStep1 this gives HelpStep2, which CheckHelp then saves
            // again and displays.
            StepNum = StepNum + 1;
            CheckHelp(StepNum);
        }
    }

    public void OpenShieldBg () {
        shieldBg.SetActive ( true );
    } 

    public void CloseShieldBg () {
        shieldBg.SetActive ( false );
    }
    
    public void CloseHand () {
        LeanTween.cancel(hand);
        hand.SetActive(false);        
        
        GameCtrl.GetInstance().guideMask.SetActive(false);
    }

    public void CloseHelpInfoGroup () {
        helpInfoGroup.SetActive(false);
    }

    public void CloseGuideMask () {
        GameCtrl.GetInstance().guideMask.SetActive(false);
    }

    /// <summary>
    /// Hides the hand, info group and guide mask but leaves StepNum unchanged.
    /// </summary>
    public void CloseALL () {
        CloseHand();
        CloseHelpInfoGroup();
        CloseGuideMask();
    }
    
    /// <summary>
    /// Hides only the panel opened last, so one panel shows at a time; id indexes the array
    /// directly, with 0, 1 and 2 used for the three steps.
    /// </summary>
    private void OpenHelpInfoPanel ( int id ) {
        if ( lastOpenHelpInfoPanel != null ) {
            lastOpenHelpInfoPanel.gameObject.SetActive(false);
        }

        helpInfoPanelArray[id].gameObject.SetActive(true);
        lastOpenHelpInfoPanel = helpInfoPanelArray[id];
    }
    
    public void CheckHelp ( HelpState stap , GameObject m_target1 = null ,GameObject m_target2 = null) {
        Debug.Log("------------------CheckHelp stap "+stap);
        // m_target2 is never read, and for HelpStep2 this target is replaced by the grid's centre
        // cell.
        GameObject target = m_target1;
        
        StepNum = stap;
        
        switch ( StepNum ) {
            case HelpState.HelpStep1:
                helpInfoGroup.SetActive(true);
                OpenHelpInfoPanel(0);
                helpInfoGroupBgBtn.gameObject.SetActive(true);
                break;
            case HelpState.HelpStep2:
                // Integer division picks the centre cell; for example, with MAX_ROW and MAX_COL
                // both 9 this is StarList[4, 4].
                target = GameManager.GetInstance().StarList[(GameManager.GetInstance().MAX_ROW) / 2 , (GameManager.GetInstance().MAX_COL )/2].gameObject;
                break;
            case HelpState.HelpOver:
                helpInfoGroup.SetActive(true);
                OpenHelpInfoPanel(2);
                hand.SetActive(false);
                helpInfoGroupBgBtn.gameObject.SetActive(true);
                GameManager.GetInstance().GetGameData().data.is_complete_guide = true;
                JSONObject jsonObj = new JSONObject();
                // The flag is sent as 1 or 0, and both callbacks only log, so a failed request
                // leaves local data marked complete.
                jsonObj.AddField("is_complete_guide", Convert.ToInt32( GameManager.GetInstance().GetGameData().data.is_complete_guide ));
                RequestUtils.GamePatch("game/patchData", jsonObj, (res) => {
                    Debug.Log("设置成功");
                },  (errcode,err) => {
                    Debug.Log("设置失败");
                } );
                SharedPreUtils.GetInstance().putInt("is_complete_guide",Convert.ToInt32( GameManager.GetInstance().GetGameData().data.is_complete_guide ));
                break;
        }
        

        // Runs after the first switch so that target already holds the centre cell chosen for
        // HelpStep2.
        switch ( StepNum ) {
            case HelpState.HelpStep2:
                helpInfoGroup.SetActive(true);
                OpenHelpInfoPanel(1);
                helpInfoGroupBgBtn.gameObject.SetActive(false);
                hand.SetActive(true);
                float width = target.GetComponent<RectTransform>().sizeDelta.x;
                float height = target.GetComponent<RectTransform>().sizeDelta.y;
                // Offsets from the target's pivot by half its width right and half its height down
                // in its local space; a 100 by 80 cell puts the hand at local (50, -40).
                hand.transform.position = target.transform.TransformPoint(Vector3.right * width * 0.5f + Vector3.down * height * 0.5f);
                // Repeats without end until CloseHand cancels the tween on the hand.
                LeanTween.scale(hand, Vector3.one * 1.2f, 1.7f).setRepeat(-1);
                        
                GameCtrl.GetInstance().guideMask.SetActive(true);
                GameCtrl.GetInstance().guideMask.GetComponent<Guide>().ShowHelp(2, target.GetComponent<Image>() ,null);
                break;
        }
        
    }
}
