/*
 * Holds the player's game state: Config and PlayerInfo, reward and wheel lists, and a Data block
 * of counters. Constructing Data resets the daily counters when the stored last login date differs
 * from today, otherwise reloads them from SharedPreUtils.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    public Config config;

    public PlayerInfo playerInfo;

    /// <summary>
    /// Built on construction, so SharedPreUtils must be usable as soon as a GameData is created.
    /// </summary>
    public Data data = new Data();

    public List<ReceiveRewards> finger_tap = new List<ReceiveRewards>();

    public List<Wheel> wheel_term = new List<Wheel>();

    public class Data
    {
        public int ad_count = 0;
        public int cur_ad_count = 0;
        public int cur_wheel_count = 0;
        public int cur_bubble_count = 0;
        public int cur_online_count = 0;
        public int cur_receive_count = 0;

        /// <summary>
        /// total_packet, fake_packet, withDraw, firstEcpm, ad_count and cur_ad_count are not
        /// touched by the constructor and start at zero.
        /// </summary>
        public int total_packet = 0;
        public int fake_packet = 0;

        public int withDraw = 0;

        public int firstEcpm = 0;

        public bool is_get_login_reward = false;
        public bool is_complete_guide = false;

        public string version = null;

        public Data()
        {
            // Today is formatted as yyyy:MM:dd, so the stored last_login_time must be that exact
            // text to count as today; any other value, including none, triggers the reset. This
            // constructor only reads that key.
            string today = System.DateTime.Now.ToString("yyyy:MM:dd");
            if (SharedPreUtils.GetInstance().getstring("last_login_time") != today)
            {
                cur_wheel_count = 0;
                cur_bubble_count = 0;
                cur_online_count = 0;
                cur_receive_count = 0;
                is_get_login_reward = false;

                SharedPreUtils.GetInstance().putInt("cur_wheel_count", cur_wheel_count);
                SharedPreUtils.GetInstance().putInt("cur_bubble_count", cur_bubble_count);
                SharedPreUtils.GetInstance().putInt("cur_online_count", cur_online_count);
                SharedPreUtils.GetInstance().putInt("cur_receive_count", cur_receive_count);
                // Booleans are stored as ints, false as 0 and true as 1; ToBoolean on read treats
                // any non-zero value as true.
                SharedPreUtils.GetInstance().putInt("is_get_login_reward", Convert.ToInt32(is_get_login_reward));
            }
            else
            {
                cur_wheel_count = SharedPreUtils.GetInstance().getInt("cur_wheel_count",0);
                cur_bubble_count = SharedPreUtils.GetInstance().getInt("cur_bubble_count", 0);
                cur_online_count = SharedPreUtils.GetInstance().getInt("cur_online_count", 0);
                cur_receive_count = SharedPreUtils.GetInstance().getInt("cur_receive_count", 0);
                is_get_login_reward = Convert.ToBoolean(SharedPreUtils.GetInstance().getInt("is_get_login_reward", 0));
            }
        }
    }

    /// <summary>
    /// Serializable so JsonUtility can fill its public fields by matching names; a field absent
    /// from the JSON keeps its default.
    /// </summary>
    [System.Serializable]
    public class Config
    {
        public int reward_ad_limit;
        public int common_ad_max;

        public int windfall_interval;

        public int wheel_limit;

        public int online_interval;
        public int online_max_limit;

        public List<int> bubbles;


        public int egg_energy_click_times;
        public int energy_limit;
        public int energy_add;

        public int red_max_limit;
        public int red_reward;

        public int gold_reward;

        public int first_ecpm_judge;

        public int fake_cashout_num;
    }

    [System.Serializable]
    public class PlayerInfo
    {
        public string avatar;
        public string nickname;
        public string token;
        public string aid;
        public string group;
        public string create_time;
        public bool promotion;
        public bool wechat_binded;
    }

    public class Bubble
    {
        public int index;
        public int downtime;
    }

    public class Wheel
    {
        public int downValue;
        public int upValue;
    }

    public class StealEgg
    {
        public int goldEggNum;
        public int norEggNum;
    }

    [System.Serializable]
    public class WXLoginEvent
    {
        public string code;
        public string state;
        /// <summary>
        /// wxkey and ig_platform start empty rather than null.
        /// </summary>
        public string wxkey = "";
        public string ig_platform = "";
        public int confirm;
    }
}
