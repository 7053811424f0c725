/*
 * Finds the connected group of same-tag tiles around a tapped tile by recursive flood fill over
 * GameManager's StarList. The lists are rebuilt on every call, so the result is only valid until
 * the next search. A lone tile still returns a list of one, its own tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarDataManager
{

    private static StarDataManager instance;
    public List<Star> currentStarList;
    public List<Star> cleardStartList;
    public static StarDataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new StarDataManager();
        }
        return instance;
    }
    // 获取和subblock[row][col]相同的颜色
    public List<Star> getBlocksInSameColor(Star selectedBlock)
    {
        // Both lists are reset here, and both receive the same tiles; only cleardStartList is
        // returned and used for the visited check.
        currentStarList = new List<Star>();//当前【测试Star】color 集合
        cleardStartList = new List<Star>();//已经【清除Star】color的集合
        checkFourSides(selectedBlock);
        return cleardStartList;
    }



    /// <summary>
    /// The visited check runs before a tile is added. Without it, two matching neighbours would
    /// keep recursing into each other. Recursion depth can reach the group size, at most MAX_ROW ×
    /// MAX_COL.
    /// </summary>
    private void checkFourSides(Star star)
    {
        //验证当前星星是否已被检查,如果检查过就不应该被检查了,防止循环 递归 
        if (isChecked(star))
        {
            return;
        }
        //将测试过的存起来
        currentStarList.Add(star);
        //将已经检查过的颜色全部存起来【避免重复检查】
        cleardStartList.Add(star);
        //检查上方
        checkUp(star);
        //检查下方
        checkDown(star);
        //检查左边
        checkLeft(star);
        //检查右边
        checkRight(star);
    }
    public bool isChecked(Star star)
    {
        if (cleardStartList.Contains(star))
        {
            return true;
        }
        return false;
    }

    public void checkUp(Star star)
    {
        if (star.row - 1 < 0)
        {
            return;
        }
        Star neighbor = GameManager.GetInstance().StarList[star.row - 1, star.col];
        if (neighbor == null)
        {
            return;
        }
        // Tiles match when their GameObject tags are equal, so tags stand for colour. An empty
        // cell or an edge ends that branch.
        if (neighbor.gameObject.tag != star.gameObject.tag)
        {
            return;
        }
        //开始检查这个星星

        checkFourSides(neighbor);
    }
    public void checkDown(Star star)
    {
        if (star.row + 1 >= GameManager.GetInstance().MAX_ROW)
        {
            return;
        }
        Star neighbor = GameManager.GetInstance().StarList[star.row + 1, star.col];
        if (neighbor == null)
        {
            return;
        }
        if (neighbor.gameObject.tag != star.gameObject.tag)
        {
            return;
        }
        //开始检查这个星星

        checkFourSides(neighbor);
    }

    public void checkLeft(Star star)
    {

        if ((star.col - 1) < 0)
        {
            return;
        }
        Star neighbor = GameManager.GetInstance().StarList[star.row, star.col - 1];
        if (neighbor == null)
        {
            return;
        }
        if (neighbor.gameObject.tag != star.gameObject.tag)
        {
            return;
        }
        //开始检查这个星星

        checkFourSides(neighbor);
    }
    public void checkRight(Star star)
    {
        if ((star.col + 1) >= GameManager.GetInstance().MAX_COL)
        {
            return;
        }
        Star neighbor = GameManager.GetInstance().StarList[star.row, star.col + 1];
        if (neighbor == null)
        {
            return;
        }
        if (neighbor.gameObject.tag != star.gameObject.tag)
        {
            return;
        }
        //开始检查这个星星

        checkFourSides(neighbor);
    }


    // 地图中对应行列的星星
    public Star LookupStar(Star[,] stars, int row, int col)
    {
        // Returns the cell as-is, null when empty. There is no bounds check, so callers pass
        // in-range indices.
        if (stars[row, col] != null)
        {
            return stars[row, col];
        }
        else
        {
            return null;
        }
    }

}
