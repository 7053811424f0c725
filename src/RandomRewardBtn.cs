/*
 * When the bonus bubble is clicked, opens the red-packet window unless it is already showing. Once
 * the reward completes, the bubble count is raised and saved, the bubble hides, its timer
 * restarts, and the windfall window opens one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomRewardBtn : MonoBehaviour {
    public Button randomRewardBtn;
    // Use this for initialization
    void Start () {
        randomRewardBtn.onClick.AddListener(OnClickRandomRewardBtn);
    }
    void OnClickRandomRewardBtn() {
        if(!GameCtrl.GetInstance().redPacketUI.gameObject.activeSelf) {
            GameCtrl.GetInstance().OpenRedPacketUI(3, () => {
                GameManager.GetInstance().GetGameData().data.cur_bubble_count++;
                SharedPreUtils.GetInstance().putInt("cur_bubble_count", GameManager.GetInstance().GetGameData().data.cur_bubble_count);
                gameObject.SetActive(false);
                GameCtrl.GetInstance().mainUI.GetComponent<MainUI>().SetBubbleTime(this);
                LeanTween.delayedCall(1f, () =>
                {
                    GameCtrl.GetInstance().OpenWindFullUI();
                });
            });
        }
    }
}
