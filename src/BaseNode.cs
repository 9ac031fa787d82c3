/*
 * Models one board piece as a pooled MonoBehaviour that keeps its grid cell, facing, stone flag
 * and sword flag, and mirrors each onto its transform, animator, material and child containers.
 * NodeBaseInfo is a plain value copy of that state: GetBaseInfo produces it, IsSameState compares
 * against it and SetNodeInfo applies it back. A subclass calls Init once to look up its parts and
 * to supply its kill and friend lists, which TryKillTarget combines with the sword flag to decide
 * captures. MoveToPos tweens the piece to a new cell, and Recycle resets the flags, stops any
 * tween and returns the piece to the pool under its type name.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Because this is a struct, each copy handed out by GetBaseInfo is independent of the node it came
/// from.
/// </summary>
public struct NodeBaseInfo
{
    public NodeType Type { get; set; }
    [HideInInspector]
    public int Row { get; set; }
    [HideInInspector]
    public int Col { get; set; }
    public GameDir Dir { get; set; }
    public bool IsStone { get; set; }
    public bool HasSword { get; set; }
    
    public NodeBaseInfo(NodeType type, int row, int col, GameDir dir, bool isStone, bool hasSword)
    {
        Type = type;
        Row = row;
        Col = col;
        Dir = dir;
        IsStone = isStone;
        HasSword = hasSword;
    }
}

public class BaseNode : MonoBehaviour
{
    public bool HasSword;

    public bool IsFight;

    private List<NodeType> _killList = new List<NodeType>();

    private List<NodeType> _friendList = new List<NodeType>();

    private Tween _moveTween;

    private bool _isInited = false;

    public NodeType Type { get; set; }
    [HideInInspector] 
    public int Row { get; set; }
    [HideInInspector]
    public int Col { get; set; }
    public GameDir Dir { get; set; }
    
    public bool IsStone { get; set; }

    public bool IsCanMove { get; private set; }

    /// <summary>
    /// True only while a move tween exists and is playing. MoveEndCallback and Recycle both null
    /// the tween, so a finished or recycled node reads false.
    /// </summary>
    public bool IsMoveing
    {
        get
        {
            if (_moveTween == null)
            {
                return false;
            }
            else
            {
                return _moveTween.IsPlaying();
            }
        }
    }

    public List<NodeType> KillList
    {
        get { return _killList; }
    }

    public List<NodeType> FriendList
    {
        get { return _friendList; }
    }

    public BoxCollider Collider { get; private set; }

    Transform FlatGlow;
    Transform SwordContainer;
    Transform ShieldContainer;

    protected Animator _anim;

    protected SkinnedMeshRenderer _skinMesh;
    private Material defaultMaterial;


    public void Start()
    {
    }

    /// <summary>
    /// Runs once per instance: later calls return at the guard, so the lists and parts set the
    /// first time are kept when a pooled node is reused. Null lists are replaced with empty ones so
    /// that TryKillTarget can loop without checks.
    /// </summary>
    protected void Init(NodeType type, bool isCanMove = false,
        List<NodeType> killList = null, List<NodeType> friendList = null)
    {
        if (_isInited)
        {
            return;
        }

        gameObject.SetLayer("GameNode", true);
        FlatGlow = transform.Find("FlatGlow");
        SwordContainer = transform.Find("SwordContainer");
        ShieldContainer = transform.Find("ShieldContainer");
        RefreshSword();

        // 动画播放器
        _anim = GetComponentInChildren<Animator>();
        _skinMesh = GetComponentInChildren<SkinnedMeshRenderer>();
        if (_skinMesh)
        {
            // Kept so that RefreshStoneState can restore the normal look after the stone material
            // has been applied.
            defaultMaterial = _skinMesh.material;
        }
        
        Collider = GetComponentInChildren<BoxCollider>();

        Type = type;
        IsCanMove = isCanMove;
        _killList = killList == null ? new List<NodeType>() : killList;
        _friendList = friendList == null ? new List<NodeType>() : friendList;
        _isInited = true;
    }

    /// <summary>
    /// Stone makes the node inert: the animator, the glow and the collider are all switched off.
    /// Clearing stone switches them back on.
    /// </summary>
    public void RefreshStoneState()
    {
        SetAnimEnable(!IsStone);
        if (_skinMesh)
        {
            if (IsStone)
            {
                _skinMesh.SetMaterial("Stone");
            }
            else
            {
                _skinMesh.material = defaultMaterial;
            }
        }

        if (FlatGlow)
        {
            FlatGlow.gameObject.SetActive(!IsStone);
        }

        if (Collider)
        {
            Collider.enabled = !IsStone;
        }
    }

    public void RefreshSword()
    {
        if (SwordContainer)
        {
            SwordContainer.gameObject.SetActive(HasSword);
        }

        if (ShieldContainer)
        {
            ShieldContainer.gameObject.SetActive(HasSword);
        }

        if (_anim)
        {
            _anim.SetBool("hasSword", HasSword);
        }
    }

    public void SetSword(bool hasSword, bool isRefreshState = true)
    {
        HasSword = hasSword;
        if (isRefreshState)
        {
            RefreshSword();
        }
    }

    public void SetStone(bool isStone, bool isRefreshState = true)
    {
        IsStone = isStone;
        if (isRefreshState)
        {
            RefreshStoneState();
        }
    }

    /// <summary>
    /// Root motion is turned off first so the animator cannot move the transform. Row and column
    /// are set before GetPos, which reads them, and the position is written last.
    /// </summary>
    public void SetNodeInfo(NodeBaseInfo info)
    {
        if (_anim)
        {
            _anim.applyRootMotion = false;
        }
        SetRowAndCol(info.Row, info.Col);
        ChangeDir(info.Dir);
        SetStone(info.IsStone, true);
        SetSword(info.HasSword, true);
        transform.localPosition = GetPos();
    }

    /// <summary>
    /// Maps the direction to a yaw: Up is 0, Right 90, Down 180 and Left 270 degrees. Any other
    /// value still updates Dir but leaves the rotation as it was.
    /// </summary>
    public void ChangeDir(GameDir dir)
    {
        Dir = dir;
        switch (dir)
        {
            case GameDir.Up:
                transform.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case GameDir.Down:
                transform.localEulerAngles = new Vector3(0, 180, 0);
                break;
            case GameDir.Right:
                transform.localEulerAngles = new Vector3(0, 90, 0);
                break;
            case GameDir.Left:
                transform.localEulerAngles = new Vector3(0, 270, 0);
                break;
        }
    }

    public bool IsSameState(NodeBaseInfo info)
    {
        if (info.Type == Type &&
            info.IsStone == IsStone &&
            info.HasSword == HasSword &&
            info.Dir == Dir &&
            info.Row == Row &&
            info.Col == Col)
        {
            return true;
        }

        return false;
    }

    public NodeBaseInfo GetBaseInfo()
    {
        return new NodeBaseInfo(Type, Row, Col, Dir, IsStone, HasSword);
    }

    public void SetRowAndCol(int row, int col)
    {
        Row = row;
        Col = col;
    }

    /// <summary>
    /// pos.x is taken as the row and pos.y as the column. The start point is read before Row and
    /// Col change, so the logical cell jumps to the target at once while the transform catches up
    /// over the tween.
    /// </summary>
    public virtual void MoveToPos(Vector2Int pos, TweenCallback moveEndAction = null)
    {
        // 执行行为器
        _anim.SetBool("isWalking", true);
        // 从该点移动到下一个点
        var curPos = GetPos();
        Row = pos.x;
        Col = pos.y;
        var targetPos = GetPos();

        float dist = Vector3.Distance(curPos, targetPos);
        // Duration is distance divided by move speed, with a floor of 0.2 seconds, so a very short
        // step still animates. A zero-length move also takes 0.2 seconds.
        float time = dist / GameConst.GAME_NODE_MOVE_SPEED;
        if (time < 0.2f)
        {
            time = 0.2f;
        }

        _moveTween = transform.DOLocalMove(targetPos, time);
        _moveTween.SetEase(Ease.Linear);
        // OnComplete sets the caller's callback and the += then adds MoveEndCallback, so both run
        // on arrival, the caller's first.
        _moveTween.OnComplete(moveEndAction);
        _moveTween.onComplete += MoveEndCallback;
    }

    public virtual void Recycle()
    {
        IsFight = false;
        SetStone(false);
        SetSword(false);

        if (_moveTween != null)
        {
            // Killing without completing means neither completion callback fires for an
            // interrupted move.
            _moveTween.Kill(false);
            
        }

        _moveTween = null;
        // The pool key is the enum name of the type, so the node returns to the pool for its own
        // kind.
        MonoSingleton<PoolManager>.Instance.Put(Type.ToString(), this);
    }

    public void MoveEndCallback()
    {
        _moveTween = null;
        _anim.SetBool("isWalking", false);
    }

    // 获得格子的世界坐标
    public Vector3 GetPos()
    {
        return GamePlayUtil.GetNodePos(Row, Col);
    }

    /// <summary>
    /// The flag is passed by ref and may be left untouched. With a sword it is always set: true
    /// unless the target's type is a friend. Without a sword it is only ever set to true, and only
    /// when the target's type is in the kill list and the target holds no sword. Example: a
    /// swordless node whose kill list holds the target's type, facing a target that has a sword,
    /// leaves the caller's value as it was.
    /// </summary>
    public void TryKillTarget(BaseNode target, ref bool isKillTarget)
    {
        if (HasSword)
        {
            isKillTarget = true;
            foreach (var type in _friendList)
            {
                // 是朋友节点，不击杀
                if (type == target.Type)
                {
                    isKillTarget = false;
                    break;
                }
            }
        }
        else
        {
            foreach (var type in _killList)
            {
                // 是自己击杀列表中的类型
                if (type == target.Type && !target.HasSword)
                {
                    isKillTarget = true;
                    break;
                }
            }
        }
    }

    public void SetAnimEnable(bool enable)
    {
        if (_anim)
        {
            _anim.enabled = enable;
        }
    }

    public void PlayBeStoneAnim()
    {
        var effectGo = MonoSingleton<PoolManager>.Instance.Get(PoolType.KillStone) as GameObject;
        effectGo.SetActive(true);
        // The effect is detached to the scene root at the node's world position, so it stays put
        // even if the node moves or is recycled.
        effectGo.transform.SetParent(null);
        effectGo.transform.position = transform.position;
        MonoSingleton<PoolManager>.Instance.Put(PoolType.KillStone, effectGo, 5);
    }

    public virtual void PlayBeKillAnim()
    {
        var effectGo = MonoSingleton<PoolManager>.Instance.Get(PoolType.KillExplosion) as GameObject;
        effectGo.SetActive(true);
        effectGo.transform.SetParent(null);
        effectGo.transform.position = transform.position;
        MonoSingleton<PoolManager>.Instance.Put(PoolType.KillExplosion, effectGo, 5);
    }

}
