/*
 * Spawns short-lived UI and particle effects: icons fly from a world point to the matching
 * counter, +N texts fade in while rising, star particles take a colour by tag, and pooled energy
 * pieces are pushed upward by physics. A single scene instance registers itself in Awake for
 * GetInstance, and Start preloads ten energy pieces into ObjectPool. Fades come from
 * Constant.FadeIn and FadeOut and movement from LeanTween, and spawned UI objects are destroyed
 * once their tween or delay finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EffectsManager : MonoBehaviour
{
    /// <summary> 红利金图片 </summary>
    public GameObject redIcon;
    /// <summary> 金蛋图标图片 </summary>
    public GameObject goldIcon;
    /// <summary> 红利金记录钱的图标 </summary>
    public GameObject redMoneyIcon;
    /// <summary> 金蛋记录图片 </summary>
    public GameObject goldMoneyIcon;
    /// <summary> 红利金促销文字 </summary>
    public GameObject addRedTextPrf;
    /// <summary> 金蛋促销文字 </summary>
    public GameObject addGoldTextPrf;
    /// <summary> 促销文字特效 </summary>
    public GameObject addMoneyPrf;
    /// <summary> 能量块特效prf </summary>
    public GameObject energyObj;


    public GameObject starEffect;

    /// <summary> 能量块特效父节点 </summary>
    public GameObject energyParentObj;
    public GameObject addMoneyParentobj;
    /// <summary>
    /// Set by Awake, so GetInstance returns null before any instance has awoken, and the most
    /// recently awoken one if several exist.
    /// </summary>
    static EffectsManager instance;

    public static EffectsManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;

    }

    void Start()
    {
        ObjectPool.instance.Preload(energyObj, 10, energyParentObj.transform);

    }


    /// <summary>
    /// 金蛋/回退 飞向游戏图标
    /// </summary>
    /// <param name="v1">移动的玻璃石位置</param>
    /// <param name="IsCoin"></param>
    /// <param name="OnComplete"></param>
    public void PlayFlyEggOrCoin(Vector3 v1, bool isCoin = false, Action OnComplete = null)
    {
        GameObject temp = null;
        if (isCoin)
        {
            temp = Instantiate(redIcon, GameCtrl.GetInstance().canvas.transform);
        }
        else
        {
            temp = Instantiate(goldIcon, GameCtrl.GetInstance().canvas.transform);

        }
        // isCoin selects the red icon and its counter, otherwise the gold pair. The fade and the
        // move both last 1 s, and setEaseInOutSine replaces FadeOut's default curve.
        temp.transform.position = v1;
        Constant.FadeOut(temp, 1f).setEaseInOutSine();
        LeanTween.move(temp, isCoin ? redMoneyIcon.transform.position : goldMoneyIcon.transform.position, 1f).setOnComplete(() =>
        {
            // OnComplete runs when the move finishes, before the icon is destroyed.
            if (OnComplete != null)
            {
                OnComplete();
            }
            Destroy(temp);
        }).setEaseInOutSine();
    }


    /// <summary>
    /// 增加金币/钻石促销文字特效
    /// </summary>
    /// <param name="addV">增加的分数</param>
    /// <param name="isCoin"></param>
    /// <param name="onComplete"></param>
    public void PlayAddCoinTextEffect(int addV, bool isCoin = false, Action onComplete = null)
    {
        GameObject tempObj = null;
        if (isCoin)
        {
            tempObj = Instantiate(addRedTextPrf, GameCtrl.GetInstance().canvas.transform);
            tempObj.transform.position = redMoneyIcon.transform.position;
        }
        else
        {
            tempObj = Instantiate(addGoldTextPrf, GameCtrl.GetInstance().canvas.transform);
            tempObj.transform.position = goldMoneyIcon.transform.position;
        }
        tempObj.GetComponentInChildren<Text>().text = "+" + addV;

        // Starts 200 units below and 50 right of the counter in local space. The rise below reads
        // localPosition after this shift, so the text ends 120 below the counter.
        tempObj.transform.localPosition = tempObj.transform.localPosition + Vector3.down * 200 + Vector3.right * 50;
        float time = 1.0f;
        Constant.FadeIn(tempObj, time, () =>
        {
            // onComplete fires when the 1 s fade-in finishes, and the text is destroyed 1.5 s
            // after that, 2.5 s after spawning.
            Destroy(tempObj, 1.5f);
            if (onComplete != null)
            {
                onComplete();
            }
        });
        tempObj.transform.LeanMoveLocalY(tempObj.transform.localPosition.y + 80, time);


    }

    //左右移动的fadein特效
    public void PlayAddCoinTextEffect(Transform trans, int addV, Action onComplete = null)
    {
        // Same fade-and-rise as the other overload, but parented to addMoneyParentobj at trans and
        // offset 1 down and 25 left before rising 80.
        var tempObj = Instantiate(addMoneyPrf, addMoneyParentobj.transform);
        tempObj.GetComponentInChildren<Text>().text = "+" + addV;
        tempObj.transform.position = trans.position;
        tempObj.transform.localPosition = tempObj.transform.localPosition + Vector3.down * 1 + Vector3.right * -25;
        float time = 1.0f;
        Constant.FadeIn(tempObj, time, () =>
        {
            Destroy(tempObj, 1.5f);
            if (onComplete != null)
            {
                onComplete();
            }
        });

        tempObj.transform.LeanMoveLocalY(tempObj.transform.localPosition.y + 80, time);


    }

    public void InstantRemoveEffect(Transform removeEffectParent, string tag)
    {
        var tempObj = Instantiate(starEffect, removeEffectParent);
        // Sets the particle start colour for the five known tags; any other tag leaves the
        // prefab's colour unchanged.
        switch (tag)
        {
            case "purple":
                tempObj.GetComponent<ParticleSystem>().startColor = Constant.HexToColor("fe58eb");
                break;
            case "red":
                tempObj.GetComponent<ParticleSystem>().startColor = Constant.HexToColor("ff4f04");
                break;
            case "blue":
                tempObj.GetComponent<ParticleSystem>().startColor = Constant.HexToColor("00f4fc");
                break;
            case "green":
                tempObj.GetComponent<ParticleSystem>().startColor = Constant.HexToColor("5cf600");
                break;
            case "orange":
                tempObj.GetComponent<ParticleSystem>().startColor = Constant.HexToColor("fcea03");
                break;

        }

    }

    /// <summary>
    /// 播放能量释放
    /// </summary>
    /// <param name="sca">消除毛玻璃石横边</param>
    public void PlayEnergyReleaseAni(Vector3 sca)
    {
        // Int Random.Range excludes the maximum, so 5 to 9 pieces spawn. Each gets an x within
        // ±0.3 of sca.x, keeps sca's y and z, tilts by -5 to 5 degrees and receives a force of 100
        // to 199 along its tilted up axis.
        int getCount = UnityEngine.Random.Range(5, 10);
        float minX = sca.x - 0.3f;
        float maxX = sca.x + 0.3f;
        for (int i = 0; i < getCount; i++)
        {
            sca.x = UnityEngine.Random.Range(minX, maxX);
            Quaternion direction = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-5, 6));
            GameObject tempEnergy = ObjectPool.instance.GetObject(energyObj, sca, direction, energyParentObj.transform, Space.World);
            tempEnergy.AddComponent<Rigidbody>();
            tempEnergy.GetComponent<Rigidbody>().AddForce(tempEnergy.transform.up * UnityEngine.Random.Range(100, 200));
        }
    }


}
