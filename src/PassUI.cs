/*
 * Level-complete popup with three panels: 1 level passed, 2 energy from a video, 3 not enough
 * energy. Init chooses the panel, fills the cash-out hints and puts the panels at the low
 * position. OnEnable locks the buttons; one second later it shows a flow ad, moves the panels up
 * and unlocks the buttons. Every energy change is saved locally, announced with a refresh event
 * and patched to the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassUI : MonoBehaviour
{
    public GameObject passPanel;//通关Panel
    public GameObject energyPanel;//体力不足Panel
    public GameObject notEnergyPanel;
    public Text contentText;//提示文本
    public Text contentText1;//提示文本
    public Text energyAddText;//加了多少体力
    public Text energyAddText1;//加了多少体力

    public Button nextLvBtn;//进入下一关按钮
    public Button receiveBtn;//领取按钮
    public Button getNowBtn;//立刻获取
    public Button closeBtn;//关闭按钮
    private int price;

    private Vector2 normalPos;
    private Vector2 targetPos;
    // Start is called before the first frame update
    void Start()
    {
        nextLvBtn.onClick.AddListener(OnClickNextLvBtn);
        receiveBtn.onClick.AddListener(OnClickRecieveBtn);
        getNowBtn.onClick.AddListener(OnClickGetNowBtn);
        closeBtn.onClick.AddListener(OnClickCloseBtn);
        // Init places panels at normalPos (y -100); the delayed OnEnable step moves them to
        // targetPos (y 373).
        targetPos = new Vector2(0, 373);
        normalPos = new Vector2(0, -100);
    }

    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().ClosePassUI();
        GameManager.GetInstance().ShowInterAdByShowMainCount();
    }

    void OnClickGetNowBtn()
    {
        // With isApprove set, no video is offered and only a toast appears.
        if (GameManager.GetInstance().isApprove)
        {
            GameCtrl.GetInstance().OpenToastUI("系统未开启", "");
            return;
        }
        JSONObject json = new JSONObject();
        json.AddField("pos", "addenergy");
        // When the video succeeds, the popup closes and reopens on panel 2; no energy is added at
        // this step.
        MySentManager.GetInstance().ADVideo(json, (JSONObject res) =>
        {
            GameCtrl.GetInstance().ClosePassUI();
            GameCtrl.GetInstance().OpenPassUI(2);
        }, null);
    }
    void OnClickRecieveBtn()
    {
        // Adds energy_add and caps the total at energy_limit. For example, energy 4, add 3 and
        // limit 5 gives 5.
        GameManager.GetInstance().energy += GameManager.GetInstance().GetGameData().config.energy_add;
        if (GameManager.GetInstance().energy > GameManager.GetInstance().GetGameData().config.energy_limit)
        {
            GameManager.GetInstance().energy = GameManager.GetInstance().GetGameData().config.energy_limit;
        }
        // The energy is saved under cur_energy, and the refresh event lets energy displays update
        // before the server patch.
        SharedPreUtils.GetInstance().putInt("cur_energy", GameManager.GetInstance().energy);
        EventBus.GetInstance().Emit("--refresh-energy--");
        JSONObject json = new JSONObject();
        json.AddField("energy",GameManager.GetInstance().energy);
        RequestUtils.GamePatch("game/patchData", json, null,null);
        GameCtrl.GetInstance().ClosePassUI();

    }


    void OnClickNextLvBtn()
    {
        // The score is reset before the energy check, so the no-energy path clears it too.
        GameManager.GetInstance().score = 0;

        // Only exactly 0 blocks the next level; the popup switches to panel 3 instead of starting
        // a level.
        if(GameManager.GetInstance().energy == 0){
            EventBus.GetInstance().Emit("--show-contentobj--");
            GameCtrl.GetInstance().ClosePassUI();
            GameCtrl.GetInstance().OpenPassUI(3);
            return;
        }

        GameManager.GetInstance().energy--;
        SharedPreUtils.GetInstance().putInt("cur_energy", GameManager.GetInstance().energy);
        EventBus.GetInstance().Emit("--refresh-energy--");
        GameCtrl.GetInstance().ClosePassUI();
        // START_GAME carries the current lv, which is not changed here.
        EventBus.GetInstance().Emit(EventDef.START_GAME,GameManager.GetInstance().lv);

        JSONObject json = new JSONObject();
        json.AddField("energy",GameManager.GetInstance().energy);
        RequestUtils.GamePatch("game/patchData", json, null,null);

        // Even levels open the red packet popup after the level starts; for example, lv 4 opens it
        // and lv 5 does not.
        if (GameManager.GetInstance().lv % 2 == 0){
            GameCtrl.GetInstance().OpenRedPacketUI(5, null);
        }
    }

    void OnEnable(){
        Debug.Log("PassUI OnEnable");
        EventBus.GetInstance().AddListener("--kwad-flow--", KwadFlow);
        // Buttons stay locked until the 1-second delayed call runs MovePos(false).
        nextLvBtn.interactable = false;
        receiveBtn.interactable = false;
        getNowBtn.interactable = false;
        LeanTween.delayedCall(1f, () => {
            Debug.Log("PassUI MovePos");
            MySentManager.GetInstance().ShowFlowAd(100);
            MovePos(false);
        });
    }

    void  OnDisable()
    {
        EventBus.GetInstance().RemoveListener("--kwad-flow--", KwadFlow);
    }

    void KwadFlow(object obj)
    {
        nextLvBtn.interactable = false;
        receiveBtn.interactable = false;
        getNowBtn.interactable = false;
        // This 2-second lock can overlap the OnEnable delay; whichever delayed call runs first
        // re-enables the buttons.
        LeanTween.delayedCall(2, () =>
        {
            nextLvBtn.interactable = true;
            receiveBtn.interactable = true;
            getNowBtn.interactable = true;
        });
    }

    //index 1 通关 2 视频加体力 3 体力不足
    public void Init(int index)
    {
        // With isApprove set, only the not-enough-energy panel shows and both hint texts are
        // hidden. It returns before MovePos(true), so the panel positions stay as they were.
        if (GameManager.GetInstance().isApprove)
        {
            passPanel.SetActive(false);
            energyPanel.SetActive(false);
            notEnergyPanel.SetActive(true);
            contentText.gameObject.SetActive(false);
            contentText1.gameObject.SetActive(false);
            return;
        }
        else
        {

            // Target level from CashDataManager; 0 makes the hint show only the amount.
            int targetLv = CashDataManager.GetInstance().GetTargetLv();
            if (targetLv != 0)
            {
                // The levels left include the current one: a target of 10 at lv 8 shows 3.
                contentText.text = string.Format("再过<color=red>{0}关</color>即可提现<color=red>{1}元</color>",
                    targetLv - GameManager.GetInstance().lv + 1, CashDataManager.GetInstance().GetMoneyAmount());
                contentText1.text = string.Format("再过<color=red>{0}关</color>即可提现<color=red>{1}元</color>",
                    targetLv - GameManager.GetInstance().lv + 1, CashDataManager.GetInstance().GetMoneyAmount());
            }
            else
            {
                contentText.text = string.Format("只要达到金额即可提现<color=red>{0}元</color>", CashDataManager.GetInstance().GetMoneyAmount());
                contentText1.text = string.Format("只要达到金额即可提现<color=red>{0}元</color>", CashDataManager.GetInstance().GetMoneyAmount());
            }
            energyAddText.text = string.Format("+{0}", GameManager.GetInstance().GetGameData().config.energy_add);
            energyAddText1.text = string.Format("+{0}", GameManager.GetInstance().GetGameData().config.energy_add);
            // An index other than 1 to 3 leaves the panel states unchanged.
            if (index == 1)
            {
                passPanel.SetActive(true);
                energyPanel.SetActive(false);
                notEnergyPanel.SetActive(false);
            }
            else if (index == 2)
            {
                passPanel.SetActive(false);
                energyPanel.SetActive(true);
                notEnergyPanel.SetActive(false);
            }
            else if (index == 3)
            {
                passPanel.SetActive(false);
                energyPanel.SetActive(false);
                notEnergyPanel.SetActive(true);
            }
        }
        MovePos(true);
    }

    /// <summary>
    /// true puts the panels at normalPos without touching the buttons; false unlocks the buttons
    /// and moves the panels to targetPos.
    /// </summary>
    public void MovePos(bool isOpen){
         if(isOpen){
            passPanel.GetComponent<RectTransform>().anchoredPosition = normalPos;
            energyPanel.GetComponent<RectTransform>().anchoredPosition = normalPos;
            notEnergyPanel.GetComponent<RectTransform>().anchoredPosition = normalPos;
        }else {
            nextLvBtn.interactable = true;
            receiveBtn.interactable = true;
            getNowBtn.interactable = true;
    		passPanel.GetComponent<RectTransform>().anchoredPosition = targetPos;
            energyPanel.GetComponent<RectTransform>().anchoredPosition = targetPos;
            notEnergyPanel.GetComponent<RectTransform>().anchoredPosition = targetPos;
        }
    }
}
