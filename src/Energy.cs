/*
 * Pooled energy pickup: it picks a random sprite once, and on each enable it spins to a random
 * angle and hands itself back to ObjectPool two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Energy : MonoBehaviour
{
    public Image image;
    public Sprite[] spriteArr;
    void Start()
    {
            image.sprite = spriteArr[Random.Range(0, spriteArr.Length)];
    }

    void OnEnable()
    {
        LeanTween.rotate(this.gameObject, new Vector3(0, 0, Random.Range(-90, 90)), 1);
        // Pooled objects get re-enabled, so a HideObj still pending from the last use is cancelled
        // to restart the 2-second timer.
        if (IsInvoking("HideObj")) {
            CancelInvoke("HideObj");
        }
        Invoke("HideObj", 2);
    }

    void HideObj()
    {
        if (this.gameObject != null)
        {
            ObjectPool.instance.PutObject(this.gameObject, 0.5f);
            if (this.gameObject.GetComponent<Rigidbody>() != null)
            {
                // The Rigidbody is removed, so a reused pickup has none until one is added again.
                Destroy(this.gameObject.GetComponent<Rigidbody>());
            }
        }
        
    }
}
