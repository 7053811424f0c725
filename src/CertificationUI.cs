/*
 * Identity form: tapping agree runs the checks in order, shows a toast for the first check that
 * fails, and stops there.
 */
using UnityEngine;
using UnityEngine.UI;

public class CertificationUI : MonoBehaviour
{
    public GameObject tips;
    public Button agreeBtn;
    public InputField nameInput;
    public InputField numInput;
    public Toggle toggle;
    // Start is called before the first frame update
    void Start()
    {
        agreeBtn.onClick.AddListener(OnClickAgreeBtn);
    }

    void OnClickAgreeBtn()
    {
        // The order is: empty name, non-Chinese name, empty ID, malformed ID, then the agreement
        // toggle. The toggle check shows the tips object instead of a toast.
        if (Constant.IsNullStr(nameInput.text))
        {
            GameCtrl.GetInstance().OpenToastUI("姓名不可为空！！！","");
            return;
        }
        if (!Constant.IsChineseCharacter(nameInput.text))
        {
            GameCtrl.GetInstance().OpenToastUI("姓名格式不正确！！！", "");
            return;
        }
        if (Constant.IsNullStr(numInput.text))
        {
            GameCtrl.GetInstance().OpenToastUI("身份证号码不可为空", "");
            return;
        }
        if (!Constant.IsIDCard(numInput.text))
        {
            GameCtrl.GetInstance().OpenToastUI("身份证号码格式不正确！！！", "");
            return;
        }
        if (!toggle.isOn)
        {
            tips.gameObject.SetActive(true);
            return;
        }
    }

    void VerifyFail(string obj)
    {

    }

    /// <summary>
    /// Closes the form through GameCtrl, passing nothing from the result.
    /// </summary>
    void VerifySuccess(JSONObject obj)
    {
        GameCtrl.GetInstance().CloseCerificationUI();
    }
}
