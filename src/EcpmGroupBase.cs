/*
 * Picks ECPM floor values for one ad type from a JSON config, and counts how many requests of that
 * type have been made today. A subclass names the type through getAdType. getData parses the
 * matching JSON from EcpmDataMgr and caches the result in data. Per-type request counts and the
 * last reset timestamps live in SharedPreUtils. The counts are cleared only when checkDiffDate or
 * isFirstForDay sees a new day. getStartEcpmGroupName gives the first floor for a player level.
 * The next* methods then move along that level's floor list by the layer counts from upLayerNum,
 * downLayerNum or step_times.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class EcpmGroupBase
{
    private static string REQUEST_NUM_KEY_PREFIX = "request_ad_num"; //记录每层广告已经请求的次数
    private static string DIFF_DAY_KEY = "diff_day_key";   //存放重置时间
    /// <summary>
    /// Filled by getData; the public methods also assign it again from getData before reading it.
    /// </summary>
    private EcpmGroupBean data;                            //配置bean类

    /// <summary>
    /// Every subclass must return an EnumClass.AdType name. The default empty string matches no
    /// config branch in getData and no key cleared by resetRequestNum.
    /// </summary>
    protected virtual string getAdType()//必须重写方法
    {
        return "";
    }

    /// <summary>  
    /// 返回 层级配置key
    /// </summary>  
    private string getLayerConfigKey() //获取层级配置key
    {
        return "ad_config_group_str_" + getAdType();
    }
    /// <summary>  
    /// 返回 层级配置文件的bean对象，避免多次解析
    /// </summary>  
    public EcpmGroupBean getData()
    {
        // 取得config bean类：从本地配置读取，data==null时才解析
        if (data == null)
        {
            // The result is cached only when parsing succeeds. A null result is looked up again on
            // the next call, so config that reaches EcpmDataMgr later is still picked up.
            if (EcpmDataMgr.instance != null)
            {
                JSONObject j = null;
                // Only REWARD_VIDEO, INTERSTITIAL and NATIVE have a config source. Any other type,
                // such as FULL_SCREEN_VIDEO, leaves j null.
                if (getAdType().Equals(EnumClass.AdType.REWARD_VIDEO.ToString()) && !Constant.IsNullStr(EcpmDataMgr.instance.rewardJson))//激励视频的配置（layer就是层级，用在这里）
                {
                    j = new JSONObject(EcpmDataMgr.instance.rewardJson);
                }
                else if (getAdType().Equals(EnumClass.AdType.INTERSTITIAL.ToString()) && !Constant.IsNullStr(EcpmDataMgr.instance.instlJson))//插屏视频的配置（layer就是层级，用在这里）
                {
                    j = new JSONObject(EcpmDataMgr.instance.instlJson);
                }
                else if (getAdType().Equals(EnumClass.AdType.NATIVE.ToString()) && !Constant.IsNullStr(EcpmDataMgr.instance.flowJson))//信息流视频的配置（layer就是层级，用在这里）
                {
                    j = new JSONObject(EcpmDataMgr.instance.flowJson);
                }
                if (j == null)
                {
                    data = null;
                }
                else
                {
                    // The text is parsed by JSONObject, serialised again, then mapped onto
                    // EcpmGroupBean by JsonUtility. JsonUtility fills only the fields whose names
                    // match JSON keys.
                    data = JsonUtility.FromJson<EcpmGroupBean>(j.ToString());
                }
            }
        }
        if (data == null)//允许为空
        {
            Debug.Log("配置文件没有找到:" + getAdType());
        }
        return data;
    }

    /// <summary>  
    /// 更新 当前广告请求的数量
    /// </summary>  
    public void updateRequestNum()
    {
        // Read, increment and write on a per-type key. For example, request_ad_num_INTERSTITIAL
        // goes from 3 to 4. It returns to 0 only through resetRequestNum or isFirstForDay.
        string k = REQUEST_NUM_KEY_PREFIX + "_" + getAdType();
        int cur = SharedPreUtils.GetInstance().getInt(k, 0);
        cur++;
        SharedPreUtils.GetInstance().putInt(k, cur);

        Debug.Log("RequestNum:" + cur + "|" + getAdType());
    }

    /// <summary>  
    /// 返回 当前层级请求的次数
    /// </summary>  
    public int getRequestNum()
    {
        string k = REQUEST_NUM_KEY_PREFIX + "_" + getAdType();
        return SharedPreUtils.GetInstance().getInt(k, 0);
    }

    /// <summary>  
    /// 重置  所有层级广告的请求数量==0
    /// </summary>  
    private void resetRequestNum()
    {
        // The keys are built from enum names, matching subclasses whose getAdType returns
        // AdType.ToString(). So these four writes clear the same keys that updateRequestNum
        // increments.
        string k1 = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.REWARD_VIDEO;
        SharedPreUtils.GetInstance().putInt(k1, 0);

        k1 = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.FULL_SCREEN_VIDEO;
        SharedPreUtils.GetInstance().putInt(k1, 0);

        k1 = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.NATIVE;
        SharedPreUtils.GetInstance().putInt(k1, 0);

        k1 = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.INTERSTITIAL;
        SharedPreUtils.GetInstance().putInt(k1, 0);
    }
    /// <summary>  
    /// 检查全部层级的数量是否为跨天，如果跨天就重置数量
    /// </summary>  
    public void checkDiffDate()
    {
        // One shared timestamp covers all four types, separate from the per-type timestamps used
        // by isFirstForDay.
        long oldTime = Convert.ToInt64(SharedPreUtils.GetInstance().getstring(DIFF_DAY_KEY));

        if (oldTime == 0)//SharedPreUtils中没有 跨时间时间的key
        {
            //SharedPreUtils中创建一个 跨时间的时间key，更新为今天
            SharedPreUtils.GetInstance().putstring(DIFF_DAY_KEY, Constant.GetTimeStamp() + "");
        }
        else
        {
            // On a new day, every type's count is cleared and the stored timestamp moves to now.
            // Without the timestamp update, later calls on the same day would clear the counts
            // again.
            if (Constant.IsDiffDate(Constant.GetTimeStamp(), oldTime))//ab对比是否跨天，底层用ms判断
            {
                //重置所有层级广告的请求数量
                resetRequestNum();
                //更新 跨天时间
                SharedPreUtils.GetInstance().putstring(DIFF_DAY_KEY, Constant.GetTimeStamp() + "");
            }
        }
    }
    //检查某个广告是否第一次跨天
    public bool isFirstForDay()
    {
        //根据不同广告类型，得到key
        string k = DIFF_DAY_KEY + "_" + getAdType();
        // Uses its own key per type, such as diff_day_key_NATIVE, independent of the shared key
        // kept by checkDiffDate.
        long oldTime = Convert.ToInt64(SharedPreUtils.GetInstance().getstring(k));

        if (oldTime == 0)
        {
            //SharedPreUtils中创建一个 跨时间的时间key，更新为今天
            SharedPreUtils.GetInstance().putstring(k, Constant.GetTimeStamp() + "");
            // The very first call counts as first for the day and leaves the request count
            // untouched.
            return true;
        }

        if (Constant.IsDiffDate(Constant.GetTimeStamp(), oldTime))//ab对比是否跨天，底层用ms判断
        {
            //重置该类型广告的请求数量
            SharedPreUtils.GetInstance().putInt(REQUEST_NUM_KEY_PREFIX + "_" + getAdType(), 0);
            //更新 跨天时间
            SharedPreUtils.GetInstance().putstring(k, Constant.GetTimeStamp() + "");
            return true;
        }

        return false;
    }

    /// <summary>  
    /// 根据用户的关卡索引level，找到需要请求时调用的start_name（层级中的起始ecpm）
    /// </summary>  
    public int getStartEcpmGroupName(int level)
    {
        //第一步，获取config 配置
        if (level <= 0)
        {
            // Configs are read at index level - 1, so levels below 1 are raised to 1.
            level = 1;
        }
        data = getData();

        if (data != null)
        {
            //第二步，根据level，获取start_name：ecpm的起始额度
            int start_ecpm_index = getStartEcpmGroupNameIndex(level);

            if (data.levels == null || data.levels.Count == 0)
            {
                Debug.Log("ecpm group empty for level, this.data.levels is null|" + getAdType());
                // A config with no levels yields the fixed floor 500, while a missing config
                // yields -1 below.
                return 500;
            }

            //第三步，根据start_name、level取ecpmGroupName
            return getEcpmGroupName(level, start_ecpm_index);
        }

        return -1;
    }


    //结果：返回索引（第0层：1，第1层：2，第3或大于第3层：3）
    private int getStartEcpmGroupNameIndex(int level)
    {
        // The value is a 1-based position in the level's floor list. Example: start_ecpm [1,2,3]
        // with level 5 clamps to the last entry, index 2, giving 3. With no start_ecpm the
        // position stays 1, the first floor.
        int start_ecpm_index = 1;
        if (data.start_ecpm == null || data.start_ecpm.Count == 0)
        {
            Debug.Log("this.data.start_ecpm  is null，  没有配置|" + getAdType());
        }
        else
        {
            int tempLevel = level;

            if (tempLevel > data.start_ecpm.Count)//超出则使用最大的start_ecpm
            {
                tempLevel = data.start_ecpm.Count;
            }

            tempLevel--;  //从0开始计数
            start_ecpm_index = data.start_ecpm[tempLevel];  //找对level数组，然后再取索引start
        }
        return start_ecpm_index;
    }

    //根据start_name、level取ecpmGroupName
    private int getEcpmGroupName(int level, int startEcpmGroupIndex)
    {
        //获取当前level层级
        Level l = getLevelData(level);

        //超出范围时使用最后一层
        if (startEcpmGroupIndex >= l.level.Count)
        {
            startEcpmGroupIndex = l.level.Count;
        }

        // Clamping to Count and subtracting 1 picks the last floor. Example: floors [500,300,100]
        // at position 5 give 100, and position 1 gives 500.
        return l.level[startEcpmGroupIndex - 1];
    }

    // 根据level索引，获取level数据

    private Level getLevelData(int level)
    {
        //超出配置范围时，默认使用最高等级配置
        int tempLevel = level;
        // Levels past the configured count reuse the last entry: with 3 levels, level 7 reads
        // levels[2]. Expects level to be at least 1.
        if (level >= data.levels.Count)
        {
            tempLevel = data.levels.Count;
        }
        return data.levels[tempLevel - 1];
    }

    //2、根据当前已经请求的次数，获取当前层级向上遍历的层级差
    public int upLayerNum(int level)
    {
        if (level <= 0)
        {
            level = 1;
        }
        data = getData();

        if (data != null)
        {
            // The count kept by updateRequestNum, cleared on a new day.
            int cur = getRequestNum();//获取总的在线请求次数


            if (level >= data.up_layers.Count)
            {
                level = data.up_layers.Count;
            }

            // Each pair is [request limit, jump], and the first pair whose limit is at least the
            // count wins. Example: [[0,3],[5,2]] with 4 requests skips the first pair and returns
            // 2. With 7 requests no pair matches and the default 2 below applies.
            UpLayer ul = data.up_layers[level - 1];

            //遍历配置json
            for (int i = 0; i < ul.up_layer.Count; i++)
            {
                //每一层的配置 如：[0 , 3]，第一位为请求次数上限，第二位为跳转的层数

                Layer l = ul.up_layer[i];//例如：[0 , 3]

                //请求次数未超过该段上限
                if (cur <= l.layer[0])
                {
                    return l.layer[1];//返回跳转的层数
                }
            }

        }

        Debug.Log("获取向上跳转层级 走默认 =2");
        return 2;
    }
    /// <summary>  
    /// 3、根据level，获取当前层级向下遍历的层级差
    /// </summary>  
    public int downLayerNum(int level)
    {
        if (level <= 0)
        {
            level = 1;
        }
        // 初始化数据
        data = getData();

        //从配置文件中得到一个bean，bean中有一个属性是 down_layer List<int>，按level取值
        if (data != null)
        {
            // down_layer is read by level with the same clamp to its last entry. A missing config
            // falls back to 1.
            if (level >= data.down_layer.Count)
            {
                level = data.down_layer.Count;
            }
            return data.down_layer[level - 1];
        }
        Debug.Log("获取向下跳转层级 走默认 =2|" + getAdType());
        return 1;
    }

    /// <summary>  
    /// 向上 跳跃层级
    /// </summary>  
    /// <param name="level"></param>
    public int nextUpEcpmGroupName(int level, double real_ecpm)
    {
        //获取向上跳跃的层数
        int layerNum = upLayerNum(level);

        data = getData();//初始化数据
        if (data != null)
        {
            int realEcpmIndex = getRealEcpmIndexForLevel(level, real_ecpm);//返回层级index
            // Subtracting moves toward the front of the floor list. Example: floors [500,300,100]
            // with real_ecpm 300 give index 1. A jump of 2 gives -1, which is clamped to 0, so 500
            // is returned.
            realEcpmIndex -= layerNum;
            if (realEcpmIndex < 0)
            {
                realEcpmIndex = 0;
            }
            return getLevelData(level).level[realEcpmIndex];
        }

        Debug.Log("配置没到找到：level=" + level + ",real_ecpm=" + real_ecpm + "|" + getAdType());
        return -1;
    }

    /// <summary>  
    /// 向下 跳跃层级
    /// </summary>  
    /// <param name="level"></param>
    /// <param name="group_ecpm"></param>
    public int nextDownEcpmGroupName(int level, double group_ecpm)
    {
        //获取向下跳跃的层数
        int layerNum = downLayerNum(level);

        data = getData();//初始化数据
        if (data != null)
        {
            int realEcpmIndex = getRealEcpmIndexForLevel(level, group_ecpm);//返回层级index
            // Adding moves toward the back of the list. Example: floors [500,300,100] with
            // group_ecpm 500 (index 0) and a step of 1 give 300. Any overshoot is held at the last
            // floor.
            realEcpmIndex += layerNum;
            Level levelData = getLevelData(level);//获取当前level的ecpm列表
            if (realEcpmIndex >= levelData.level.Count)
            {
                realEcpmIndex = levelData.level.Count - 1;
            }
            return levelData.level[realEcpmIndex];
        }

        Debug.LogError("配置没到找到：level=" + level + ",group_ecpm=" + group_ecpm + "|" + getAdType());
        return -1;
    }

    /// <summary>  
    /// 当前level，的最大的real_ecpm对应的index
    /// </summary>  
    public int getRealEcpmIndexForLevel(int level, double real_ecpm)
    {
        //获取当前level
        Level l = getLevelData(level);

        // The scan stops at the first entry equal to real_ecpm, or at the first entry below it and
        // then steps back one. Example with floors [500,300,100]: 300 gives 1, 400 gives 0, and 50
        // matches nothing and keeps 2. 600 gives -1, because the first entry is already below it.
        int index = l.level.Count - 1;//取最大层级
        for (int i = 0; i < l.level.Count; i++)
        {
            int real = l.level[i];
            if (real == real_ecpm)
            {
                index = i;
                break;
            }
            else if (real < real_ecpm)//[1,2,3]
            {
                index = i - 1; //取较小那个
                break;
            }
        }

        return index;
    }

    /// <summary>  
    /// 是否需要根据时间降低关卡（具体规则，具体分析）
    /// </summary> 
    /// <param name="level"></param>
    public int nextEcpmGroupNameForTime(int level, long last_time, int last_group_name)
    {
        if (level <= 0)
        {
            level = 1;
        }
        data = getData();//初始化数据
        if (data != null)
        {
            if (level > data.step_times.Count)
            {
                level = data.step_times.Count;
            }

            // step_time is [seconds, jump], and the millisecond difference is divided by 1000 with
            // integer division. Example: [30,1] and a show 45 s ago move one floor toward the
            // front. A gap of 29.9 s gives 29, and -1 is returned.
            StepTime st = data.step_times[level - 1];

            //（当前时间-上一次时间(展示)）
            if ((Constant.GetTimeStamp() - last_time) / 1000 >= st.step_time[0])  // 第一位代表秒
            {

                int layerNum = st.step_time[1]; // 第二位代表需要跳跃的层数

                //获取当前level，的最大的real_ecpm对应的index
                int index = getRealEcpmIndexForLevel(level, last_group_name);

                index -= layerNum;
                if (index < 0)
                {
                    index = 0;
                }

                return getLevelData(level).level[index];
            }

            // -1 is returned both when too little time has passed and when no config exists.
            return -1;
        }
        return -1;
    }
}
