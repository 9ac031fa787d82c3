/*
 * Holds the current level, state and difficulty, along with a history of board snapshots.
 * RecordGameMap appends a snapshot of the node grid and sends GameNodeChange. The move count is
 * derived from the number of snapshots, and stars come from comparing that count with the two
 * thresholds in StarNeedStepArr. It also computes a level's power cost and whether the first touch
 * is over UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;

public class GameManager : Singleton<GameManager> { 
    public int CurLevel { get; private set; }
    public GameState CurGameState { get; private set; }
    public GameDifficulty GameDifficulty { get; private set; }

    /// <summary>
    /// Snapshots indexed [move][row][column]; the move count treats the first snapshot as zero
    /// moves.
    /// </summary>
    public List<List<List<NodeBaseInfo>>> MapRecordList = new List<List<List<NodeBaseInfo>>>();
    public int CurMoveNum {
        get {
            // With 5 snapshots the move count is 4, and with none it is 0, not -1.
            int moveNum = MapRecordList.Count-1;
            if (moveNum < 0)
                moveNum = 0;
            return moveNum;
        }
    }
    public int CurStarNeedStepNum {
        get {
            // Returns the first threshold at or above the move count. With thresholds {10, 15} and
            // 12 moves it returns 15; past every threshold it returns 0.
            foreach (int needStep in StarNeedStepArr) {
                if (CurMoveNum <= needStep)
                    return needStep;
            }
            return 0;
        }
    }
    
    public int CurStarNum {
        get {
            // With {10, 15}: 8 moves gives 3 stars, 12 gives 2 and 20 gives 1.
            int starNum = 1;
            if (CurMoveNum <= StarNeedStepArr[0]) {
                starNum = 3;
            } else if (CurMoveNum <= StarNeedStepArr[1]) {
                starNum = 2;
            } 
            return starNum;
        }
    }

    private int[] _starNeedStepArr;
    public int[] StarNeedStepArr {
        get {
            // A null or shorter array is replaced with a zeroed two-element array, so index 1 is
            // always valid.
            if (_starNeedStepArr == null || _starNeedStepArr.Length < 2)
                _starNeedStepArr = new int[2];
            return _starNeedStepArr;
        }
        set {
            _starNeedStepArr = value;
        }
    }

    public bool IsChangeCameraView;

    public bool IsPointerOverGameObject {
        get {
            bool isPointerOverUIObject = false;

            // Checks only the first touch, and only in the Began or Moved phase; with no touches
            // the result is false.
            if (Input.touchCount > 0) {
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved) {
                    if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
                        isPointerOverUIObject = true;
                    }
                }
            }

            return isPointerOverUIObject;
        }
    }

    public void SetGameState(GameState state) {
        CurGameState = state;
    }

    /// <summary>
    /// A level already at 3 stars costs no power; otherwise the cost is the difficulty's configured
    /// cost.
    /// </summary>
    public int GetCostPowerNum(int level, GameDifficulty diff) {
        int costPowerNum = Singleton<Config_GameLevel>.Instance.GetCostPowerNum(diff);
        PlayLevelData levelData = Singleton<PlayerDataManager>.Instance.GetLevelData(level, diff);
        if (levelData != null && levelData.Star == 3)
            costPowerNum = 0;
        return costPowerNum;
    }

    public void SetGameLevelID(int level) {
        // The analytics event uses the current difficulty's name, so SetGameDifficultyType should
        // run first.
        AnalyticsEvent.LevelStart(GameDifficulty.ToString(), level);
        CurLevel = level;
        Singleton<EventManager>.Instance.Send(EventID.GameLevelChange);
    }
    public void SetGameDifficultyType(GameDifficulty type) {
        GameDifficulty = type;
    }

    public void ClearRecordMap() {
        MapRecordList.Clear();
    }
    public void RecordGameMap(List<List<BaseNode>> nodeMap) {
        List<List<NodeBaseInfo>> mapBaseInfoList = new List<List<NodeBaseInfo>>();
        int row = nodeMap.Count;
        for (int i = 0; i < row; i++) {
            mapBaseInfoList.Add(new List<NodeBaseInfo>());
            int col = nodeMap[i].Count;
            for(int j = 0; j < col; j++) {
                BaseNode node = nodeMap[i][j];
                if (node != null) {
                    mapBaseInfoList[i].Add(node.GetBaseInfo());
                } else {
                    // An empty cell becomes a None entry carrying its row and column, so every row
                    // keeps its full width.
                    mapBaseInfoList[i].Add(new NodeBaseInfo(NodeType.None, i, j, GameDir.Down, false, false));
                }
            }
        }

        MapRecordList.Add(mapBaseInfoList);

        Singleton<EventManager>.Instance.Send(EventID.GameNodeChange);
    }
}
