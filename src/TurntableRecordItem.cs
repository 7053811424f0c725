/*
 * Fills one record row with a date formatted as year.month.day, a reward name and a count. It then
 * rebuilds each text's layout so the sizes match the new text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableRecordItem : MonoBehaviour
{

    public Text textTime;

    public Text textReward;

    public Text textNum;



    public void Init(long time, string reward, int num)
    {
        textTime.text = Constant.unix2Str(time, "yyyy.M.d");
        textReward.text = reward;

        // Rewards containing this character show no count.
        if (reward.IndexOf("水") != -1)
        {
            textNum.text = "";
        }
        else
        {
            textNum.text = string.Format("{0}", num);
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(textTime.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(textReward.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(textNum.GetComponent<RectTransform>());
    }
}
