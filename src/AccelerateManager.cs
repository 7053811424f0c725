/*
 * Picks the current finger-tap reward from the game data by cur_receive_count and sets how many
 * taps the manual speed-up needs before it pays out. curReceoveRewards is refreshed only inside
 * InitPopupReward, so that method must run again after cur_receive_count changes.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class AccelerateManager
{
    private static AccelerateManager instance;

    //当前领取红包数据
    private ReceiveRewards curReceoveRewards;
    public ReceiveRewards CurReceoveRewards { get { return curReceoveRewards; } }
    public bool isGetReceiveReward;

    // 手动加速值
    public int manual_add_energy_value=0;
    public int manual_random_value = 0;//点击需要的次数

    public static AccelerateManager GetInstance()
    {
        if (instance == null)
        {
            instance = new AccelerateManager();
        }
        return instance;
    }

    public AccelerateManager()
    {
        isGetReceiveReward = false;
    }

    /// <summary>
    /// With isLogin true, the tap count is set only when no reward is left or the reward has
    /// acc_tips_state 2; otherwise the previous manual_random_value is kept. Calls with isLogin
    /// false also reset manual_add_energy_value to 0.
    /// </summary>
    public void  InitPopupReward(bool isLogin) {
        // The index stays inside finger_tap; once cur_receive_count reaches the list count, the
        // reward becomes null. For example, 3 entries with a count of 3 gives null.
        if (GameManager.GetInstance().GetGameData().data.cur_receive_count < GameManager.GetInstance().GetGameData().finger_tap.Count)
        {
            this.curReceoveRewards = GameManager.GetInstance().GetGameData().finger_tap[GameManager.GetInstance().GetGameData().data.cur_receive_count];
        }
        else
        {
            this.curReceoveRewards = null;
        }

        if (isLogin)
        { //首次登陆 
            if (this.curReceoveRewards != null)
            {
                // State 2 always uses the full configured tap count, so the tap requirement is
                // fixed rather than random.
                if (this.curReceoveRewards.acc_tips_state == 2)
                {//当前红包可以领取  并且类型是下蛋
                    manual_random_value = GameManager.GetInstance().GetGameData().config.egg_energy_click_times;
                    return;
                }
            }
            else
            {//无下蛋红包可领取
                manual_random_value = GameManager.GetInstance().GetGameData().config.egg_energy_click_times;
                return;
            }

        }
        else
        {

            manual_add_energy_value = 0;
            // 有领取  
            if (this.curReceoveRewards != null)
            {
                if (this.curReceoveRewards.acc_tips_state == 2)
                {//当前红包可以领取  并且类型是下蛋
                    manual_random_value = GameManager.GetInstance().GetGameData().config.egg_energy_click_times;
                    // 这次必须领取
                }
                else
                {
                    // Integer Random.Range excludes the upper bound, so an egg_energy_click_times
                    // of 6 gives 2 to 5 taps.
                    manual_random_value = UnityEngine.Random.Range(2, GameManager.GetInstance().GetGameData().config.egg_energy_click_times);

                }
            }
            else
            {
                manual_random_value = UnityEngine.Random.Range(2, GameManager.GetInstance().GetGameData().config.egg_energy_click_times);
            }
        }


        
    }
}

/// <summary>
/// A finger-tap reward entry: acc_tips_state selects how the popup and tap count behave (1 reward
/// view, 0 tip view, 2 full tap count), and rewards is the amount granted.
/// </summary>
public class ReceiveRewards
{
    public int acc_tips_state;
    public int rewards;
}
