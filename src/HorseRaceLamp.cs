/*
 * Moves a halo image around the rewardTransArr positions, one step each time rewardTiming reaches
 * rewardTime in Update. OnClickDrawFun takes the target slot from the JSON "pos" field and starts
 * StartDrawAni. That coroutine cuts the step time from 0.8 s to about 0.1 s, holds for two
 * seconds, raises it to about 0.3 s and then sets drawWinning. The next time SetHaloPos lands on
 * the target, drawEnd freezes the halo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorseRaceLamp : MonoBehaviour
{
    /// <summary>
    /// Set to the latest instance in Awake; it is null until one has awoken.
    /// </summary>
    static HorseRaceLamp instance;
    public static HorseRaceLamp GetInstance()
    {
        return instance;
    }


    public Transform HaloImgTransform;

    public Transform[] rewardTransArr;//奖品图片数组

    private float rewardTime = 0.8f;//中奖时间

    private bool isInitState;

    private bool drawEnd;

    private bool drawWinning;

    private float rewardTiming;

    private int haloIndex;//Halo图标索引值

    private int rewardIndex;//最终计算的 中奖奖项号码

    public bool isOnClickPlaying;//是否点击抽奖按钮

    JSONObject json;
    
    string nickName;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Overrides the field initializer, so before any draw the halo idles, stepping every 0.2
        // seconds.
        rewardTime = 0.2f;
        rewardTiming = 0;
        drawEnd = false;
        drawWinning = false;
        isOnClickPlaying = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (drawEnd)
        {
            return;
        }
        rewardTiming += Time.deltaTime;
        if (rewardTiming >= rewardTime)
        {
            rewardTiming = 0;
            haloIndex++;
            if (haloIndex >= rewardTransArr.Length)
            {
                haloIndex = 0;
            }
            SetHaloPos(haloIndex);
        }
    }

    //改变光圈的位置
    void SetHaloPos(int index)
    {
        HaloImgTransform.position = rewardTransArr[index].position;//把Halo 设置到指定位置
        // The halo stops only after StartDrawAni has finished slowing down; until then it passes
        // the winning slot freely.
        if (drawWinning && index == rewardIndex)
        {
            isOnClickPlaying = false;
            drawEnd = true;
            Debug.Log("恭喜您中奖，中奖物品索引是：" + index + "号");
        }
    }
    //为抽奖按钮添加点击事件
    public void OnClickDrawFun(JSONObject json, string nickname)
    {
        nickName = nickname;
        this.json = json;
        ShowHaloImg();
        // A click during a running draw still replaces the stored JSON and nickname and shows the
        // halo, but does not restart the animation.
        if (!isOnClickPlaying)
        {
            // The halo can stop only if this value is a valid index into rewardTransArr.
            rewardIndex = json["pos"].ToInt();
            Debug.Log("开始抽奖，本次抽奖随机到的ID是：" + rewardIndex);
            isOnClickPlaying = true;
            drawEnd = false;
            drawWinning = false;
            StartCoroutine(StartDrawAni());//抽奖效果
        }
    }

    IEnumerator StartDrawAni()
    {
        rewardTime = 0.8f;
        for (int i = 0; i < 7; i++)
        {
            yield return new WaitForSeconds(0.1f);
            rewardTime -= 0.1f;
        }
        yield return new WaitForSeconds(2);
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(0.1f);
            rewardTime += 0.1f;
        }
        drawWinning = true;
    }

    public void ShowHaloImg()
    {
        HaloImgTransform.gameObject.SetActive(true);
    }
    public void HideHaloImg()
    {
        HaloImgTransform.gameObject.SetActive(false);
    }

}
