/*
 * Static helpers for the board and the UI. They turn a grid cell into a world position, build the
 * names of the floor and obstacle objects for a cell, and colour three star images by a star
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GamePlayUtil
{
    /// <summary>
    /// Column moves along +x and row along −z from (−7, 0, 5). For example, row 2, col 3 gives x =
    /// −7 + 3·HORIZONAL_SPACING_DISTANCE and z = 5 − 2·VERTICAL_SPACING_DISTANCE.
    /// </summary>
    public static Vector3 GetNodePos(int row, int col)
    {
        var colStart = -7f;
        var rowStart = 5f;
        return new(colStart + col * GameConst.HORIZONAL_SPACING_DISTANCE, 0,
            rowStart - row * GameConst.VERTICAL_SPACING_DISTANCE);
    }


    /// <summary>
    /// 移动地面的显示名称
    /// </summary>
    public static string GetWalkFloorName(int row, int col)
    {
        // The name holds row and col, so each cell gets its own name, for example walkFloor_2_3.
        return $"walkFloor_{row}_{col}";
    }

    /// <summary>
    /// 障碍物地面的显示名称
    /// </summary>
    public static string GetObstacleName(int row, int col)
    {
        return $"obstacle_{row}_{col}";
    }

    /// <summary>
    /// 根据指定星星完成程度，设定星星显示和UI颜色接口
    /// </summary>
    public static void SetStarState(int starNum, Image star_1, Image star_2, Image star_3,
        Color showColor, Color emptyColor)
    {
        // Any count other than 3 or 2, including 0, negative numbers or 4, falls to the last
        // branch, which still lights star 1.
        if (starNum == 3)
        {
            star_1.color = showColor;
            star_2.color = showColor;
            star_3.color = showColor;
        }
        else if (starNum == 2)
        {
            star_1.color = showColor;
            star_2.color = showColor;
            star_3.color = emptyColor;
        }
        else
        {
            star_1.color = showColor;
            star_2.color = emptyColor;
            star_3.color = emptyColor;
        }
    }
}
