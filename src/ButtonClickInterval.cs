/*
 * Blocks repeat presses of the Button on the same object. A click plays the click sound and turns
 * interactable off. Update then adds up elapsed time until it exceeds intervalV, 1 second by
 * default, and restores the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickInterval : MonoBehaviour
{
    Button btn;
    [HideInInspector] public float intervalV = 1;
    bool isClick = false;
    float intervalTiem = 0;

    private void OnEnable()
    {
        // Adding in OnEnable and removing in OnDisable keeps exactly one listener across enable
        // cycles.
        GetBtn().onClick.AddListener(OnClickBtn);
    }

    private void OnDisable()
    {
        GetBtn().onClick.RemoveListener(OnClickBtn);
        // Resetting on disable means a button hidden during its cooldown comes back clickable.
        intervalTiem = 0;
        isClick = false;
        GetBtn().interactable = true;
    }

    void Update()
    {
        if (isClick)
        {
            intervalTiem += Time.deltaTime;
            // The test is strictly greater: with intervalV 1 and 0.3 s frames, the button is
            // re-enabled on the fourth frame, at 1.2 s.
            if (intervalTiem > intervalV)
            {
                intervalTiem = 0;
                isClick = false;
                btn.interactable = true;
            }
        }
    }

    Button GetBtn()
    {
        if (btn == null)
        {
            btn = transform.GetComponent<Button>();
        }

        return btn;
    }

    void OnClickBtn()
    {
        AudioCtrl.GetInstance().PlayClickAudio();
        GetBtn().interactable = false;
        isClick = true;
        intervalTiem = 0;
    }
}
