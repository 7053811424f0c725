/*
 * Plays two looping effects: the turntableIn child spins a full turn every two seconds until
 * stopped, and the red dot pulses to 1.2 scale and back.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableButton : MonoBehaviour
{

    public GameObject radDot;
    public GameObject turntable;

    int radDotN1 = 0;

    int radDotN2 = 0;

    public void PlayTurntableBtnAllAnimation()
    {
        StopTurntableBtnAllAnimation();
        radDotN1 = 0;
        radDotN2 = 0;
        PlayBtnTAnimation();
    }

    public void StopTurntableBtnAllAnimation()
    {
        StopBtnTAnimation();
    }

    public void PlayBtnTAnimation()
    {
        LeanTween.rotateAround(turntable.transform.Find("turntableIn").gameObject, Vector3.back, 360, 2).setRepeat(-1);
    }

    public void StopBtnTAnimation()
    {
        // Cancels tweens on both the turntable and its child and resets the scale, so replaying
        // does not stack spins.
        LeanTween.cancel(turntable.gameObject);
        LeanTween.cancel(turntable.transform.Find("turntableIn").gameObject);
        turntable.transform.localScale = Vector3.one;
    }

    public void PlayRadDotAnimation()
    {
        LeanTween.scale(radDot.gameObject, Vector3.one * 1.2f, 0.05f).setOnComplete(() =>
        {
            LeanTween.scale(radDot.gameObject, Vector3.one, 0.1f).setOnComplete(()=> {
                // The check comes before the increment: counts 0, 2 and 4 restart at once, and 1,
                // 3 and 5 wait two seconds, so pulses come in pairs.
                if (radDotN2 % 2 == 1)
                {
                    LeanTween.delayedCall(radDot.gameObject, 2f, () =>
                    {
                        PlayRadDotAnimation();
                    });
                }
                else
                {
                    PlayRadDotAnimation();
                }
               
                radDotN2++;
            });
        });



    }

    public void StopRadDotAnimation()
    {
        // Cancelling on radDot also drops any pending two-second delayed call bound to it.
        LeanTween.cancel(radDot.gameObject);
        radDot.transform.localScale = Vector3.one;
        radDot.gameObject.SetActive(false);
    }

}
