/*
 * Runs the grid puzzle board. It loads the GameCore prefab, builds a row-by-column grid of floor
 * tiles and node slots, and responds to game events to create, replay, advance, undo or leave a
 * level. Each frame while playing, a mouse press raycasts to pick a node, and a drag beyond a
 * threshold is turned into a direction for MoveByDir. MoveByDir slides the node over free cells
 * until a neighbour fight stops it, and updates NodeDataMap at once. Death handling, the win or
 * lose check and the result UI are deferred to the move-end callback. NodeDataMap (logical board)
 * and _nodeViewList (live node objects) must be kept in step, and GameManager's recorded board
 * snapshots drive the undo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[MonoSingletonPath("[GameCore]/GameCoreLogic")]
public class GameCoreLogic : MonoSingleton<GameCoreLogic>
{
    /// <summary>
    /// 节点数据图 
    /// 以二维数组形式存储每个节点信息
    /// 节点信息形式可以有两种：节点类型、节点脚本
    /// 节点类型简单 -> 利于状态回退
    /// 节点脚本强大 -> 便于处理游戏逻辑
    /// 这里以节点脚本形式保存数据，自行解决状态回退问题
    /// </summary>
    public List<List<BaseNode>> NodeDataMap { get; private set; }
    /// <summary>
    /// Every node object currently taken from the pool and placed. It is used for collider lookups,
    /// finding the player and recycling; CreateNode adds entries and RecycleMapNode removes them.
    /// </summary>
    private List<BaseNode> _nodeViewList = new List<BaseNode>();
    /// <summary>
    /// Floor tile objects indexed [row][col], matching NodeDataMap; tiles under grass cells are
    /// hidden when a level is built.
    /// </summary>
    private List<List<GameObject>> _walkMap;
    /// <summary>
    /// Renderers of tiles whose row and column share parity; together with _lightFloor they form a
    /// checkerboard.
    /// </summary>
    private List<Renderer> _darkFloor;
    private List<Renderer> _lightFloor;
    /// <summary>
    /// Node picked by the current press. It is set in FindSelectedNode and cleared after one move
    /// or on mouse release.
    /// </summary>
    private BaseNode _curSelectedNode;

    public bool IsSelectedNode => _isSelectedNode;

    private Transform NodeContainer;
    private Transform FloorContainer;
    private Transform WalkContainer;
    private Transform ObstacleContianer;
    /// <summary>
    /// Stays true from selection until mouse release, which blocks a new selection during the same
    /// press even after _curSelectedNode is cleared by a move.
    /// </summary>
    private bool _isSelectedNode;
    /// <summary>
    /// Floor hit point at the moment of selection; drag distance and direction are measured from
    /// it.
    /// </summary>
    private Vector3 _findNodeRaycastPos;
    private GameObject _gameCoreGo;

    /// <summary>
    /// 当前游戏地图配置
    /// </summary>
    public MapLevelConfig CurMapConfig;

    private void Awake()
    {
        // Board setup waits for this load callback: NodeDataMap, _walkMap and the floor lists stay
        // null until OnLoadComplete runs InitMapData.
        MonoSingleton<ResManager>.Instance.Instantiate("GameCore", OnLoadComplete);
    }

    private void OnLoadComplete(GameObject obj)
    {
        _gameCoreGo = obj;
        // Kept hidden until CreateGame activates it.
        _gameCoreGo.SetActive(false);
        _gameCoreGo.transform.SetParent(transform, false);
        NodeContainer = _gameCoreGo.transform.Find("NodeContainer");
        FloorContainer = _gameCoreGo.transform.Find("FloorContainer");
        // The walk tiles sit under FloorContainer, not directly under the prefab root.
        WalkContainer = FloorContainer.Find("WalkContainer");
        InitMapData();
    }

    #region 事件处理

    /// <summary>
    /// Listeners are paired with OnEnable and OnDisable, so while this component is disabled it
    /// receives none of these events.
    /// </summary>
    private void OnEnable()
    {
        AddEventListener();
    }

    private void OnDisable()
    {
        RemoveEventListener();
    }

    private void AddEventListener()
    {
        Singleton<EventManager>.Instance.Register(EventID.ReplayGame, ReplayGame);
        Singleton<EventManager>.Instance.Register(EventID.PlayNextLevelGame, PlayNextLevelGame);
        Singleton<EventManager>.Instance.Register(EventID.PlayGame, CreateCurLevelGame);
        Singleton<EventManager>.Instance.Register(EventID.WithdrawMovement, WithdrawMovement);
        Singleton<EventManager>.Instance.Register(EventID.QuitGameScene, OnQuitGameScene);
        Singleton<EventManager>.Instance.Register(EventID.GivePlayerSword, OnGivePlayerSword);
    }

    private void RemoveEventListener()
    {
        Singleton<EventManager>.Instance.UnRegister(EventID.ReplayGame, ReplayGame);
        Singleton<EventManager>.Instance.UnRegister(EventID.PlayNextLevelGame, PlayNextLevelGame);
        Singleton<EventManager>.Instance.UnRegister(EventID.PlayGame, CreateCurLevelGame);
        Singleton<EventManager>.Instance.UnRegister(EventID.WithdrawMovement, WithdrawMovement);
        Singleton<EventManager>.Instance.UnRegister(EventID.QuitGameScene, OnQuitGameScene);
        Singleton<EventManager>.Instance.UnRegister(EventID.GivePlayerSword, OnGivePlayerSword);
    }

    /// <summary>
    /// Linear scan of the live nodes. It returns the first Player-type node cast to Player, or null
    /// if none is placed.
    /// </summary>
    public Player GetPlayer()
    {
        foreach (var node in _nodeViewList)
        {
            if (node.Type == NodeType.Player)
            {
                return (Player)node;
            }
        }

        return null;
    }

    private void OnGivePlayerSword(params object[] param)
    {
        var playerNode = GetPlayer();
        if (playerNode != null)
        {
            playerNode.SetSword(true, true);
        }
    }

    /// <summary>
    /// Hides the board and recycles every node before resetting the game state to None.
    /// </summary>
    private void OnQuitGameScene(params object[] param)
    {
        _gameCoreGo.SetActive(false);
        RecycleAllMapNode();
        Singleton<GameManager>.Instance.SetGameState(GameState.None);
    }

    private void PlayNextLevelGame(params object[] param)
    {
        // Passes CurLevel + 1, which CreateGame stores as the new level ID. For example, at level
        // 4 this builds level 5.
        StartCoroutine(CreateGameFade(Singleton<GameManager>.Instance.CurLevel + 1));
    }

    private void ReplayGame(params object[] param)
    {
        // Level 0 tells CreateGame to keep the stored level ID, so the current level is rebuilt.
        StartCoroutine(CreateGameFade(0));
    }

    private void CreateCurLevelGame(params object[] param)
    {
        // PlayGame senders must pass an int level and a bool fade flag, in that order; the casts
        // throw on a missing or wrongly typed item.
        var level = (int)param[0];
        var needFade = (bool)param[1];
        if (needFade)
        {
            StartCoroutine(CreateGameFade(level));
            return;
        }

        CreateGame(level);
    }

    /// <summary>
    /// 带fade的场景创建
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private IEnumerator CreateGameFade(int level = 0)
    {
        // Fades in and waits the same time, so the board is rebuilt while the screen is covered,
        // then fades out.
        Singleton<EventManager>.Instance.Send(EventID.LoadingFadeIn, GameConst.SWITCH_LEVEL_FADE_IN_TIME);
        yield return new WaitForSeconds(GameConst.SWITCH_LEVEL_FADE_IN_TIME);
        CreateGame(level);
        Singleton<EventManager>.Instance.Send(EventID.LoadingFadeOut, GameConst.SWITCH_LEVEL_FADE_OUT_TIME);
    }

    /// <summary>
    /// Level 0 keeps GameManager's current level; any other value replaces it before the map is
    /// built.
    /// </summary>
    private void CreateGame(int level = 0)
    {
        _gameCoreGo.SetActive(true);
        RefreshWalkMapMaterial();
        Singleton<GameManager>.Instance.SetGameState(GameState.Gameing);
        if (level != 0)
        {
            Singleton<GameManager>.Instance.SetGameLevelID(level);
        }

        // Old nodes and all grid references are cleared first, so CreateLevelMap fills an empty
        // grid.
        RecycleAllMapNode();
        CreateLevelMap();
        Singleton<EventManager>.Instance.Send(EventID.OnCreateGameComplete);
    }

    /// <summary>
    /// Removes the node from the view list before recycling so lookups no longer find it. Its
    /// NodeDataMap slot is left for the caller to clear or overwrite.
    /// </summary>
    private void RecycleMapNode(BaseNode node)
    {
        _nodeViewList.Remove(node);
        node.Recycle();
    }

    private void RecycleAllMapNode()
    {
        //回收
        for (var i = _nodeViewList.Count - 1; i >= 0; i--)
        {
            // The loop walks backwards because RecycleMapNode removes the current item from
            // _nodeViewList.
            RecycleMapNode(_nodeViewList[i]);
        }

        for (var i = 0; i < NodeDataMap.Count; i++)
        {
            for (var j = 0; j < NodeDataMap[i].Count; j++)
            {
                // Nulls every slot so movement and neighbour checks never read a recycled node.
                NodeDataMap[i][j] = null;
            }
        }
    }

    #endregion

    /// <summary>
    /// 根据地图信息更换材质
    /// </summary>
    public void RefreshWalkMapMaterial()
    {
        // The current scene data supplies one material for each of the two checkerboard sets.
        var data = Singleton<PlayerDataManager>.Instance.GetCurGameSceneData();
        foreach (var dark in _darkFloor)
        {
            dark.SetMaterial(data.FloorDarkMaterial);
        }

        foreach (var light in _lightFloor)
        {
            light.SetMaterial(data.FloorLightMaterial);
        }
    }

    private void InitMapData()
    {
        NodeDataMap = new List<List<BaseNode>>();
        _walkMap = new List<List<GameObject>>();
        _darkFloor = new List<Renderer>();
        _lightFloor = new List<Renderer>();
        // Board size is fixed at 6 rows by 8 columns. GetMovePosListByDir and GetAroundNode
        // use the same bounds.
        for (var i = 0; i < GameConst.MAX_ROW; i++)
        {
            NodeDataMap.Add(new List<BaseNode>());
            _walkMap.Add(new List<GameObject>());
            for (var j = 0; j < GameConst.MAX_COL; j++)
            {
                NodeDataMap[i].Add(null);
                // Every grid cell needs a matching child under WalkContainer, found by the name
                // GamePlayUtil builds from its row and column.
                var walkFloor = WalkContainer.Find(GamePlayUtil.GetWalkFloorName(i, j)).gameObject;
                var walkRenderer = walkFloor.GetComponent<Renderer>();
                _walkMap[i].Add(walkFloor);

                // Same parity of row and column goes dark. For example, (0,0) and (1,1) are dark
                // and (0,1) is light.
                if (i % 2 == j % 2)
                {
                    _darkFloor.Add(walkRenderer);
                }
                else
                {
                    _lightFloor.Add(walkRenderer);
                }
            }
        }
    }

    /// <summary>
    /// 射线检测 -- 查找需要移动的节点
    /// </summary>
    /// <param name="ray"></param>
    private void FindSelectedNode(Ray ray)
    {
        // Selection only starts while the button is held and nothing is selected yet;
        // _isSelectedNode keeps later frames of the same press from reselecting.
        if (Input.GetMouseButton(0) && _curSelectedNode == null && _isSelectedNode == false)
        {
            // The ray must hit both a node collider and the floor; the floor point becomes the
            // drag origin.
            if (Physics.Raycast(ray, out var hitInfo, float.MaxValue, LayerManager.GameNodeMask))
            {
                if (Physics.Raycast(ray, out var walkHitInfo, float.MaxValue, LayerManager.GameFloorMask))
                {
                    _curSelectedNode = GetNodeByCollider(hitInfo.collider);
                    // A node in a fight can't be picked, and a collider that belongs to no placed
                    // node leaves nothing selected.
                    if (_curSelectedNode && _curSelectedNode.IsFight == false)
                    {
                        _findNodeRaycastPos = walkHitInfo.point;
                        _isSelectedNode = true;
                    }
                    else
                    {
                        _curSelectedNode = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches colliders by reference against the live node list, and returns null when no placed
    /// node owns the collider.
    /// </summary>
    private BaseNode GetNodeByCollider(Collider collider)
    {
        foreach (var node in _nodeViewList)
        {
            if (node != null && node.Collider != null && node.Collider == collider)
            {
                return node;
            }
        }

        return null;
    }

    private void CalcNodeMove(Ray ray)
    {
        if (Input.GetMouseButton(0))
        {
            if (_curSelectedNode != null && Physics.Raycast(ray, out var hitInfo, float.MaxValue, LayerManager.GameFloorMask))
            {
                var begin = _findNodeRaycastPos;
                var end = hitInfo.point;
                // A drag shorter than TOUCH_MOVE_DISTANCE_VALUE does nothing yet and is measured
                // again next frame while the button stays down.
                var distance = Vector3.Distance(begin, end);
                if (distance > GameConst.TOUCH_MOVE_DISTANCE_VALUE)
                {
                    var dir = (end - begin);
                    // SignedAngle gives -180..180 from the drag to this object's forward around
                    // its up axis; adding 180 maps that to 0..360. Ranges: 45-135 is Right,
                    // 135-225 Up, 225-315 Left, anything else Down, and on a shared bound such as
                    // 135 the earlier branch wins. A drag straight along forward gives 0 + 180 =
                    // 180, so Up; a drag opposite to forward gives 0 or 360, so Down.
                    var angle = Vector3.SignedAngle(dir.normalized, transform.forward, transform.up);
                    angle += 180;
                    //判断方位
                    if (angle >= 45 && angle <= 135)
                    {
                        MoveByDir(_curSelectedNode, GameDir.Right);
                    }
                    else if (angle >= 135 && angle <= 225)
                    {
                        MoveByDir(_curSelectedNode, GameDir.Up);
                    }
                    else if (angle >= 225 && angle <= 315)
                    {
                        MoveByDir(_curSelectedNode, GameDir.Left);
                    }
                    else
                    {
                        MoveByDir(_curSelectedNode, GameDir.Down);
                    }

                    _curSelectedNode = null;
                }
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Nothing below runs outside the Gameing state, including the release reset.
        if (Singleton<GameManager>.Instance.CurGameState != GameState.Gameing)
        {
            return;
        }

        // Releasing the button ends the gesture, so the next press can select again.
        if (Input.GetMouseButtonUp(0))
        {
            _curSelectedNode = null;
            _isSelectedNode = false;
        }

        if (Singleton<GameManager>.Instance.CurGameState == GameState.Result)
        {
            return;
        }

        if (Singleton<GameManager>.Instance.IsChangeCameraView)
        {
            return;
        }

        // && binds tighter than ||, so input passes when a step guide is active during guiding, or
        // whenever the pointer is not over a UI object.
        var isStepGuide = MonoSingleton<GuideMaskManager>.Instance.IsModelGuide();
        if (MonoSingleton<GameGuideManager>.Instance.isGuideing && isStepGuide || !Singleton<GameManager>.Instance.IsPointerOverGameObject)
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            FindSelectedNode(ray);
            CalcNodeMove(ray);
        }
    }

    /// <summary>
    /// 获取移动的目标位置
    /// </summary>
    public List<Vector2Int> GetMovePosListByDir(BaseNode node, GameDir dir)
    {
        // Cells are listed nearest first, from the node outward to the board edge.
        var list = new List<Vector2Int>();
        switch (dir)
        {
            case GameDir.Left:
                for (var i = node.Col - 1; i >= 0; i--)
                {
                    var item = new Vector2Int(node.Row, i);
                    list.Add(item);
                }

                break;
            case GameDir.Right:
                for (var i = node.Col + 1; i < GameConst.MAX_COL; i++)
                {
                    var item = new Vector2Int(node.Row, i);
                    list.Add(item);
                }

                break;
            case GameDir.Up:
                for (var i = node.Row - 1; i >= 0; i--)
                {
                    var item = new Vector2Int(i, node.Col);
                    list.Add(item);
                }

                break;
            case GameDir.Down:
                for (var i = node.Row + 1; i < GameConst.MAX_ROW; i++)
                {
                    var item = new Vector2Int(i, node.Col);
                    list.Add(item);
                }

                break;
        }

        // The list is cut at the first occupied cell, leaving only the free run the node can slide
        // along. For example, a node at column 2 moving Right on an 8-column board with a node at
        // column 5 gets 3,4,5,6,7 cut to 3,4.
        for (var i = 0; i < list.Count; i++)
        {
            var item = list[i];
            if (NodeDataMap[item.x][item.y] != null)
            {
                var count = list.Count - i;
                list.RemoveRange(i, count);
                break;
            }
        }

        return list;
    }

    /// <summary>
    /// 添加杀戮数据
    /// </summary>
    public void AddKillList(ref List<NodeKillData> killList, NodeKillData data)
    {
        // Each node is recorded as dead at most once.
        bool isListed = false;
        // Nodes are compared by Unity instance ID; when a node is already listed, the new entry is
        // dropped, so the first killer found for it is kept.
        foreach (var item in killList)
        {
            if (item.DeadNode.GetInstanceID() == data.DeadNode.GetInstanceID())
            {
                isListed = true;
                break;
            }
        }

        if (!isListed)
        {
            killList.Add(data);
        }
    }

    /// <summary>
    /// 获取节点相关杀戮数据
    /// </summary>
    /// <param name="node">状态改变节点</param>
    /// <param name="movePosList">移动路径</param>
    /// <param name="endPos">最终移动路径</param>
    /// <returns></returns>
    public List<NodeKillData> GetKillNodeList(BaseNode node, List<Vector2Int> movePosList, out Vector2Int endPos)
    {
        List<NodeKillData> killList = new List<NodeKillData>();
        // Stays at (0,0) when movePosList is empty; MoveByDir only calls with a non-empty list.
        endPos = new Vector2Int();
        //根据移动路径查找杀戮节点
        for (var i = 0; i < movePosList.Count; i++)
        {
            // Path cells are tried in order. endPos follows the cell being checked, so with no
            // fight the node ends on the last free cell.
            var canStop = false;
            endPos = movePosList[i];
            var arounds = GetAroundNode(movePosList[i]);
            foreach (var around in arounds)
            {
                var other = around.Value;
                // Stone and grass neighbours take no part in fights.
                if (other.IsStone || other.Type == NodeType.Grass)
                {
                    continue;
                }

                var canKill = false;
                var canDead = false;
                // Both directions are tested: the mover attacking the neighbour, and the neighbour
                // attacking the mover.
                node.TryKillTarget(other, ref canKill);
                other.TryKillTarget(node, ref canDead);
                if (canKill || canDead)
                {
                    // Any fight at this cell stops the slide here, but every neighbour of the cell
                    // is still checked, so one stop can record several kills.
                    canStop = true;
                    if (canKill)
                    {
                        var killData = new NodeKillData
                        {
                            KillerNode = node,
                            DeadNode = other,
                        };
                        AddKillList(ref killList, killData);
                    }

                    if (canDead)
                    {
                        var killData = new NodeKillData
                        {
                            KillerNode = other,
                            DeadNode = node,
                        };
                        AddKillList(ref killList, killData);
                    }
                }
            }

            if (canStop)
            {
                break;
            }
        }

        return killList;
    }

    /// <summary>
    /// 可移动物体移动
    /// </summary>
    public void MoveByDir(BaseNode node, GameDir dir)
    {
        // Ignores a null node, and nodes that are already moving, unable to move or turned to
        // stone.
        if (node == null || node.IsMoveing || !node.IsCanMove || node.IsStone)
        {
            return;
        }

        // The guide manager can block this direction.
        var canMove = MonoSingleton<GameGuideManager>.Instance.IsMoveRight(node, dir);
        if (!canMove)
        {
            return;
        }

        //移动方向的格子坐标
        var movePosList = GetMovePosListByDir(node, dir);
        //表现上不移动
        if (movePosList.Count == 0)
        {
            // With no free cell in that direction, the node only turns and is sent to its own
            // cell. No snapshot is recorded, so this is not an undoable step.
            node.ChangeDir(dir);
            node.MoveToPos(new Vector2Int(node.Row, node.Col));
            return;
        }

        //改变状态
        Singleton<GameManager>.Instance.RecordGameMap(NodeDataMap);
        //移除当前节点在地图中数据
        NodeDataMap[node.Row][node.Col] = null;

        // The snapshot and the cleared origin slot come before the search. The snapshot lets
        // WithdrawMovement restore the pre-move board. Clearing the origin keeps the mover out of
        // GetAroundNode results for the first path cell, which borders it.
        Vector2Int endPos;
        //根据移动路径获取杀戮节点
        var killNodeList = GetKillNodeList(node, movePosList, out endPos);
        //处理地图数据变化
        NodeDataMap[endPos.x][endPos.y] = node;

        // The grid already holds the final positions while the node animates. HandleMapNodeData
        // updates the grid for deaths now, but animations, recycling and the win or lose check
        // wait for MoveEndCallback.
        node.ChangeDir(dir);
        node.MoveToPos(endPos, () => { MoveEndCallback(killNodeList); });
        HandleMapNodeData(killNodeList);
    }

    private void SetNodeFightState(List<NodeKillData> killDataList)
    {
        foreach (var killData in killDataList)
        {
            killData.KillerNode.IsFight = true;
            killData.DeadNode.IsFight = true;
        }
    }

    /// <summary>
    /// Applies kill results to the grid straight away. Both sides are flagged as fighting, and a
    /// killer of a Sword node gets a sword. A Spider's victim turns to stone and keeps its cell.
    /// Any other victim's cell is freed unless the victim is the Finish or the Player.
    /// </summary>
    private void HandleMapNodeData(List<NodeKillData> killDataList)
    {
        foreach (var killData in killDataList)
        {
            killData.KillerNode.IsFight = true;
            killData.DeadNode.IsFight = true;
            if (killData.DeadNode.Type == NodeType.Sword)
            {
                killData.KillerNode.SetSword(true, false);
            }

            if (killData.KillerNode.Type == NodeType.Spider)
            {
                killData.DeadNode.SetStone(true, false);
            }
            else if (killData.DeadNode.Type != NodeType.Finish && killData.DeadNode.Type != NodeType.Player)
            {
                NodeDataMap[killData.DeadNode.Row][killData.DeadNode.Col] = null;
            }
        }
    }

    /// <summary>
    /// 移动完成地图数据改变完成的回调
    /// </summary>
    /// <param name="killDataList"></param>
    private void MoveEndCallback(List<NodeKillData> killDataList)
    {
        // Ends every fight by clearing IsFight on both sides, then reads the outcome from the
        // deaths. A dead Player means a loss. A Finish taken by the Player means a win, and a
        // Finish taken by anything else means a loss.
        Singleton<EventManager>.Instance.Send(EventID.OnMoveEnd);
        var lose = false;
        var win = false;
        var firstPerfect = false;
        var killSomeOne = killDataList.Count >= 1;
        foreach (var killData in killDataList)
        {
            killData.KillerNode.IsFight = false;
            killData.DeadNode.IsFight = false;
            if (killData.DeadNode.Type == NodeType.Player)
            {
                lose = true;
            }

            if (killData.DeadNode.Type == NodeType.Finish)
            {
                if (killData.KillerNode.Type == NodeType.Player)
                {
                    win = true;
                }
                else
                {
                    lose = true;
                }
            }
        }

        foreach (var killData in killDataList)
        {
            // Swords are refreshed only when this move did not lose.
            if (killData.KillerNode.HasSword && !lose)
            {
                killData.KillerNode.RefreshSword();
            }

            // Stoned victims stay on the board and play the stone animation. The others play the
            // kill animation, and all except the Finish and the Player are recycled.
            if (killData.DeadNode.IsStone)
            {
                killData.DeadNode.RefreshStoneState();
                killData.DeadNode.PlayBeStoneAnim();
            }
            else
            {
                killData.DeadNode.PlayBeKillAnim();
                if (killData.DeadNode.Type != NodeType.Finish && killData.DeadNode.Type != NodeType.Player)
                {
                    RecycleMapNode(killData.DeadNode);
                }
            }
        }

        //失败不用统计步数
        if (lose)
        {
            // Vibration happens only when the shock setting is non-zero.
            if (Singleton<PlayerDataManager>.Instance.SettingShock != 0)
            {
                Handheld.Vibrate();
            }

            // A loss overrides any win found in the same move.
            win = false;
            // Time scale and audio pitch ramp from 0.2 to 1 over 0.4 seconds. SetUpdate(true) runs
            // the tween on unscaled time, so the slowed time scale doesn't slow the ramp itself.
            DOTween.To(f =>
            {
                Time.timeScale = f;
                MonoSingleton<AudioManager>.Instance.SetPitch(f, AudioType.All);
            }, 0.2f, 1f, 0.4f).SetUpdate(true).SetEase(Ease.InExpo);
            Singleton<GameManager>.Instance.SetGameState(GameState.Result);
            Singleton<PlayerDataManager>.Instance.SaveLevelData(Singleton<GameManager>.Instance.CurLevel,
                Singleton<GameManager>.Instance.GameDifficulty, ResultState.Lose);
        }
        else if (win)
        {
            if (Singleton<PlayerDataManager>.Instance.SettingShock != 0)
            {
                Handheld.Vibrate();
            }

            MonoSingleton<AudioManager>.Instance.Play("GetBox", AudioType.Sfx);
            Singleton<GameManager>.Instance.SetGameState(GameState.Result);
            Singleton<EventManager>.Instance.Send(EventID.GameWin);
            var levelData = Singleton<PlayerDataManager>.Instance.GetLevelData(Singleton<GameManager>.Instance.CurLevel,
                Singleton<GameManager>.Instance.GameDifficulty);
            // The power bonus is given only when the stored level is not already at 3 stars and
            // this run reached 3. It is twice the level's stamina cost.
            if (levelData == null || levelData.Star != 3)
            {
                if (Singleton<GameManager>.Instance.CurStarNum == 3)
                {
                    var costPowerNum = Singleton<Config_GameLevel>.Instance.GetCostPowerNum(
                        Singleton<GameManager>.Instance.GameDifficulty);
                    // The bonus is double the difficulty's power cost; for example, a cost of 5
                    // adds 10 power.
                    MonoSingleton<PowerManager>.Instance.AddPower(costPowerNum * 2, false);
                    firstPerfect = true;
                }
            }

            Singleton<PlayerDataManager>.Instance.SaveLevelData(Singleton<GameManager>.Instance.CurLevel,
                Singleton<GameManager>.Instance.GameDifficulty, ResultState.Win);
        }

        if (killSomeOne)
        {
            MonoSingleton<AudioManager>.Instance.Play("KillSomeone", AudioType.Sfx);
        }

        if (lose | win)
        {
            // The result panel opens 0.75 s after a win and 2.2 s after a loss.
            StartCoroutine(ShowResult(win, win ? 0.75f : 2.2f, firstPerfect));
        }
    }

    /// <summary>
    /// After the delay, opens the result panel. Once the panel is ready, it plays the win or loss
    /// sound, passes the outcome and perfect flag, and sets the state to None.
    /// </summary>
    private IEnumerator ShowResult(bool result, float delay, bool isFirstPerfect)
    {
        yield return new WaitForSeconds(delay);
        MonoSingleton<UIManager>.Instance.Open<UI_ResultPanel>(UILayer.Common, (resultPanel) =>
        {
            MonoSingleton<AudioManager>.Instance.Play(result ? "Win" : "Lost", AudioType.Sfx, MixerType.PassLevel);
            resultPanel.SetGameResult(result, isFirstPerfect);
            Singleton<GameManager>.Instance.SetGameState(GameState.None);
        });
    }

    /// <summary>
    /// 获取周围节点
    /// </summary>
    private Dictionary<GameDir, BaseNode> GetAroundNode(Vector2Int pos)
    {
        // Only occupied neighbours inside the board bounds are returned, keyed by direction.
        var aroundDic = new Dictionary<GameDir, BaseNode>();
        var row = pos.x;
        var col = pos.y;
        // Each bounds check keeps the lookup inside the grid; for example, at (0,0) only Right and
        // Down are examined.
        if (col >= 1)
        {
            var left = NodeDataMap[row][col - 1];
            if (left != null)
            {
                aroundDic.Add(GameDir.Left, left);
            }
        }

        if (col < GameConst.MAX_COL - 1)
        {
            var right = NodeDataMap[row][col + 1];
            if (right != null)
            {
                aroundDic.Add(GameDir.Right, right);
            }
        }

        if (row >= 1)
        {
            var up = NodeDataMap[row - 1][col];
            if (up != null)
            {
                aroundDic.Add(GameDir.Up, up);
            }
        }

        if (row < GameConst.MAX_ROW - 1)
        {
            var down = NodeDataMap[row + 1][col];
            if (down != null)
            {
                aroundDic.Add(GameDir.Down, down);
            }
        }

        return aroundDic;
    }

    /// <summary>
    /// 根据配置创建地图
    /// </summary>
    private void CreateLevelMap()
    {
        // A level beyond the configured count for this difficulty only logs errors, leaving the
        // board that CreateGame just emptied.
        var totalLevel = Singleton<Config_GameLevel>.Instance.GetLevelNum(Singleton<GameManager>.Instance.GameDifficulty);
        if (Singleton<GameManager>.Instance.CurLevel > totalLevel)
        {
            CS.Error(Singleton<GameManager>.Instance.CurLevel);
            CS.Error($"暂时只开放{totalLevel}关");
            return;
        }
        var configPath = StringUtil.GetDifficultLevelFilePath(Singleton<GameManager>.Instance.GameDifficulty);
        // The asset path is the difficulty's folder path followed by the level number.
        MonoSingleton<ResManager>.Instance.Load<ScriptableObject>(
            $"{configPath}{Singleton<GameManager>.Instance.CurLevel}",
            (so) =>
            {
                var config = (MapLevelConfig)so;
                if (!config)
                {
                    CS.Error($"不存在关卡ID : {Singleton<GameManager>.Instance.CurLevel}");
                    return;
                }

                CurMapConfig = config;

                var mapData = config.GetMapData();
                if (mapData == null)
                {
                    CS.Error($"不存在地图数据 | {Singleton<GameManager>.Instance.CurLevel}");
                    return;
                }

                // Each config cell becomes a grid slot. Grass cells hide their floor tile, and
                // None cells leave a null slot through CreateNode.
                for (var i = 0; i < mapData.Count; i++)
                {
                    for (var j = 0; j < mapData[i].Count; j++)
                    {
                        var type = (NodeType)mapData[i][j];
                        var isGrass = type == NodeType.Grass;
                        _walkMap[i][j].SetActive(!isGrass);
                        // Every node faces Down except the Finish, which uses the config's end
                        // direction.
                        var dir = GameDir.Down;
                        if (type == NodeType.Finish)
                        {
                            dir = config.EndNodeDir;
                        }

                        CreateNode(new NodeBaseInfo(type, i, j, dir, false, false));
                    }
                }

                // The undo history is reset and the starting board is recorded as its first entry,
                // before any move adds more.
                Singleton<GameManager>.Instance.StarNeedStepArr = config.StarArr;
                Singleton<GameManager>.Instance.ClearRecordMap();
                Singleton<GameManager>.Instance.RecordGameMap(NodeDataMap);
            });
    }

    /// <summary>
    /// 回退移动步数
    /// </summary>
    /// <param name="param"></param>
    private void WithdrawMovement(params object[] param)
    {
        // Nothing to undo when no moves have been made.
        if (Singleton<GameManager>.Instance.CurMoveNum <= 0)
        {
            return;
        }

        // Pops the latest snapshot and rebuilds only cells that differ from it. A matching node
        // stays, a differing one is recycled and recreated, and an empty slot is filled from the
        // snapshot.
        var recordMap = Singleton<GameManager>.Instance.MapRecordList[Singleton<GameManager>.Instance.MapRecordList.Count - 1];
        Singleton<GameManager>.Instance.MapRecordList.Remove(recordMap);
        for (var i = 0; i < recordMap.Count; i++)
        {
            for (var j = 0; j < recordMap[i].Count; j++)
            {
                var baseInfo = recordMap[i][j];
                var node = NodeDataMap[i][j];
                if (node != null)
                {
                    //类型不同 -- 需要替换 更新
                    if (!node.IsSameState(baseInfo))
                    {
                        RecycleMapNode(node);
                        // CreateNode writes the new node into the same slot, replacing the
                        // recycled one.
                        CreateNode(baseInfo);
                    }
                }
                else
                {
                    CreateNode(baseInfo);
                }
            }
        }
    }

    /// <summary>
    /// 根据配置创建节点
    /// </summary>
    /// <param name="baseInfo"></param>
    /// <returns></returns>
    private BaseNode CreateNode(NodeBaseInfo baseInfo)
    {
        // A None type creates nothing and sets the slot to null; a type with no pooled object logs
        // an error and also leaves the slot null.
        BaseNode node = null;
        if (baseInfo.Type != NodeType.None)
        {
            var nodeName = baseInfo.Type.ToString();
            // The pool key is the enum name of the node type.
            node = (BaseNode)MonoSingleton<PoolManager>.Instance.Get(nodeName);
            if (node == null)
            {
                CS.Error("未预加载");
                CS.Error(nodeName);
            }
        }

        if (node != null)
        {
            node.gameObject.SetActive(true);
            node.SetNodeInfo(baseInfo);
            node.transform.SetParent(NodeContainer, false);
            _nodeViewList.Add(node);
        }

        NodeDataMap[baseInfo.Row][baseInfo.Col] = node;
        return node;
    }
}
