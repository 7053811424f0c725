/*
 * Handles a tap: removes a same-colour group of two or more, plays combo feedback by group size,
 * drops tiles into holes, shifts columns left over empty ones, then emits the score event with the
 * removed count. Grid changes go straight into GameManager's StarList, and each Star's row and col
 * are kept equal to its slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarManager : MonoBehaviour
{

    public static StarManager instance;//Star单例对象
    void Awake()
    {
        // Each new instance replaces the static reference; Star taps depend on it being set before
        // play.
        instance = this;

    }


    //处理点击删除Star的业务;
    public void DesSameColorStar(Star selectStar)
    {
        List<Star> remove_coll = StarDataManager.GetInstance().getBlocksInSameColor(selectStar);

        int removeStarCount = remove_coll.Count;
        //消除的star相同颜色大于 1个就消除
        if (remove_coll.Count > 1)
        {

            // Each slot is nulled before Clear so that UpdateUD sees the holes while the tiles are
            // still animating out.
            for (int i = 0; i < remove_coll.Count; i++)
            {
                GameManager.GetInstance().StarList[remove_coll[i].row, remove_coll[i].col] = null;//现在把对应的索引置空
                remove_coll[i].Clear();
            }

            // Tiers by group size: 6–7 tiles give level 0, 8–10 give level 1 and 11 or more give
            // level 2, while 2–5 play no combo. For example, 9 tiles fail the >10 test and pass
            // >7, so they give level 1.
            if (remove_coll.Count > 10)
            {
                EventBus.GetInstance().Emit("--refresh-des-state--", 2);
                AudioCtrl.GetInstance().PlayComboAudio(2);
            }
            else if (remove_coll.Count > 7)
            {
                AudioCtrl.GetInstance().PlayComboAudio(1);
                EventBus.GetInstance().Emit("--refresh-des-state--", 1);
            }
            else if (remove_coll.Count > 5)
            {
                EventBus.GetInstance().Emit("--refresh-des-state--", 0);
                AudioCtrl.GetInstance().PlayComboAudio(0);

            }

            //当销毁之前检查一下 列里面是 是否整列都为空
            List<int> nullColumn = UpdateUD();
            //然后把Star更新移动到left 或者 右边
            UpdateLR(nullColumn);

            //当Star整理完成后，再去计算分数
            EventBus.GetInstance().Emit("--refresh-score--", removeStarCount);
        }
    }

    //更新Star的二维数组遍历 上下的 position ,null的表示 列;
    public List<int> UpdateUD()
    {
        List<int> nullColumn = new List<int>();
        //让星星进行上下移动
        for (int col = 0; col < GameManager.GetInstance().MAX_COL; col++)
        {
            //计数器
            int count = 0;
            // Scans each column from the bottom row upward, counting holes. Each tile above a hole
            // moves down by the holes counted so far. For example, with rows 9 and 8 empty, the
            // tile in row 7 goes to row 9 and row 7 is cleared. Scanning bottom-up means every
            // target slot is already empty.
            for (int row = GameManager.GetInstance().MAX_ROW - 1; row >= 0; row--)
            {
                Star s = StarDataManager.GetInstance().LookupStar(GameManager.GetInstance().StarList, row, col);
                if (s == null)
                {
                    count++;
                }
                else if (count != 0)
                {
                    //首先要改变Star数据.下面的索引
                    s.row = s.row + count;
                    //改变位置
                    s.SetPos();
                    //重新放在Star数组中
                    GameManager.GetInstance().StarList[s.row, col] = s;
                    //之前放的Star 置空
                    GameManager.GetInstance().StarList[s.row - count, col] = null;
                }
                //验证当前按列遍历，【消除的列无star】
                if (count == GameManager.GetInstance().MAX_ROW)
                {
                    // count reaches MAX_ROW only on the last step of a fully empty column, so each
                    // such column is added once. Columns emptied by earlier taps count too.
                    nullColumn.Add(col);
                }
            }
        }
        return nullColumn;
    }



    public void UpdateLR(List<int> nullColumn)
    {
        // Counts the empty columns met so far from the left, and each non-empty column moves left
        // by that count. For example, with columns 2 and 4 empty, column 3 moves to 2 and columns
        // 5 and above move by 2. Moving left-to-right means each target column has already been
        // emptied.
        int count = 0;
        //循环所有Star存在的列
        for (int col = 0; col < GameManager.GetInstance().MAX_COL; col++)
        {
            //如果该列无Star进行验证为空的数量
            if (nullColumn.Contains(col))
            {
                count++;
            }
            else if (count != 0)
            {
                for (int row = GameManager.GetInstance().MAX_ROW - 1; row >= 0; row--)
                {
                    Star star = StarDataManager.GetInstance().LookupStar(GameManager.GetInstance().StarList, row, col);
                    if (star != null)
                    {
                        star.col = star.col - count;
                        star.SetPos();
                        //首先要改变Star数据.下面的索引
                        //重新放在Star数组中
                        GameManager.GetInstance().StarList[row, star.col] = star;
                        //之前放的Star 置空
                        GameManager.GetInstance().StarList[row, star.col + count] = null;
                    }
                }
            }
        }
    }
}
