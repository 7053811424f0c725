/*
 * Shows a message and chooses its button by code. The know button just closes the tip. The watch
 * button plays a rewarded video tagged tip; on success it opens the receive dialog with the
 * returned amounts and closes the tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipUI : MonoBehaviour
{
    public Button knowBtn;

    public Button watchBtn;

    public Text tipText;

    void Start()
    {
        knowBtn.onClick.AddListener(OnClickKnowBtn);
        watchBtn.onClick.AddListener(OnClickWatchBtn);
    }

    public void InitUI(int code, string msg)
    {
        // The first group shows only the know button, and the second group shows only the watch
        // button.
        switch (code)
        {
            case 200006:
            case 200011:
            case 200014:
            case 200015:
            case 200016:
            case 200017:
            case 200020:
            case 200021:
            case 200027:
            case 200028:
                knowBtn.gameObject.SetActive(true);
                watchBtn.gameObject.SetActive(false);
                break;
            case 200018:
            case 200019:
            case 200031:
                knowBtn.gameObject.SetActive(false);
                watchBtn.gameObject.SetActive(true);
                break;
            case 200007:
            case 200008:
            case 200009:
            case 200010:
            case 200012:
            case 200013:
            case 200022:
            case 200023:
            case 200024:
            case 200025:
            case 200026:
                // These codes, and any code not listed, leave both buttons as the prefab or an
                // earlier call left them.
                break;
        }

        tipText.text = msg;
    }

    void OnClickWatchBtn()
    {

        JSONObject data = new JSONObject();
        data.AddField("pos", "tip");

        // A failed video leaves the tip open.
        MySentManager.GetInstance().ADVideo(data, (JSONObject res) =>
        {
            GameCtrl.GetInstance().OpenReceiveUI(res["reward"].ToString(), res["fake_packet"].ToString(), true, null, true);
            GameCtrl.GetInstance().CloseTipUI();
        }, () =>
        {

        });
    }

    void OnClickKnowBtn()
    {
        GameCtrl.GetInstance().CloseTipUI();
    }
}
