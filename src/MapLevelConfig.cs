/*
 * A ScriptableObject that stores one level: the grid as JSON, the direction at the end point, a
 * two-number star array and a tips string. GetMapData turns the JSON into a new row-by-column list
 * each time it is called, and SaveToJson writes a list back, so edits to a returned grid stay only
 * after they are saved.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class MapLevelConfig : ScriptableObject
{
    /// <summary>
    /// The grid is stored as a JSON string of nested int lists, where each value is a NodeType cast
    /// to int.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private string _gameMapJson;

    /// <summary>
    /// 最终点插入的方向
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public GameDir EndNodeDir;

    [SerializeField]
    [HideInInspector]
    private int[] _starArr;

    /// <summary>
    /// The getter always returns at least two elements. A null or shorter array is replaced with a
    /// new array of two zeros; a longer one is returned unchanged.
    /// </summary>
    public int[] StarArr
    {
        get
        {
            if (_starArr == null || _starArr.Length < 2)
            {
                _starArr = new int[2];
            }

            return _starArr;
        }
    }

    [SerializeField]
    public string Tips;

    /// <summary>
    /// 获取关卡的游戏数据
    /// </summary>
    public List<List<int>> GetMapData()
    {
        List<List<int>> mapData;

        // With no saved JSON, it builds a MAX_ROW by MAX_COL grid filled entirely with Grass.
        if (string.IsNullOrEmpty(_gameMapJson))
        {
            mapData = new List<List<int>>();
            for (int i = 0; i < GameConst.MAX_ROW; i++)
            {
                mapData.Add(new List<int>(GameConst.MAX_COL));
                for (int j = 0; j < GameConst.MAX_COL; j++)
                {
                    mapData[i].Add((int)NodeType.Grass);
                }
            }
        }
        else
        {
            // Rows in the JSON are not checked against MAX_ROW or MAX_COL; they are returned at
            // whatever size was saved.
            mapData = JsonConvert.DeserializeObject<List<List<int>>>(_gameMapJson);
        } 

        return mapData;
    }

    public void SaveToJson(List<List<int>> mapData)
    {
        // It replaces the stored JSON entirely with the given grid.
        _gameMapJson = JsonConvert.SerializeObject(mapData);
    }

}
