/*
 * A single grid tile. row and col give its cell in GameManager's StarList, and its GameObject tag
 * stands for its colour. A tap asks StarManager to remove the tile's group, then plays a sound and
 * advances the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour
{
    [HideInInspector] public int row;
    [HideInInspector] public int col;

    public Image image;
    public Button btn;

    void Start()
    {
        if(btn != null){
        btn.onClick.AddListener(OnClickStar);
        }
        if(this != null){
            SetPos();
        }
    }


    void OnClickStar()
    {
        // A removed tile still shrinks for a moment; its cell may already hold another tile.
        if (GameManager.GetInstance().StarList[row, col] != this)
            return;
        if (GameManager.GetInstance().IsHaveSameColor())
        {
            StarManager.instance.DesSameColorStar(this);
        }
        if (!GameManager.GetInstance().IsHaveSameColor()){
            EventBus.GetInstance().Emit("--no-obj-eliminate--", null);
        }

        AudioCtrl.GetInstance().PlaySelectAudio();
        if (!GameManager.GetInstance().GetGameData().data.is_complete_guide)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpOver, null, null);
        }
    }


    public void SetPos()
    {
        // Tweens to a cell-derived position over 0.5s, with row 0 at the top: row 0, col 0 gives
        // (-467.5, 467.5), and each column adds 104 to x.
        gameObject.transform.LeanMoveLocal(new Vector3(-490 + col * 104 + 22.5f, 490 - row * 104 - 22.5f, 0), 0.5f);
   
    }



    public void Clear(){
        if(this != null){
            gameObject.transform.LeanScale(Vector3.zero,0.3f);
            EffectsManager.GetInstance().InstantRemoveEffect(gameObject.transform,gameObject.tag);
            // The object lives one more second so the 0.3s shrink and the effect can play; callers
            // have already cleared its grid slot.
            Destroy(gameObject,1.0f);

        }
    }
}
