/*
 * Drives the finish box: when GameWin fires, its lid tweens open and an effect appears. Awake
 * caches the lid and effect children and closes the box. Recycle closes it again, so a reused
 * instance starts closed.
 */
using DG.Tweening;
using UnityEngine;

public class Finish : BaseNode
{
    private Transform boxHead;
    private GameObject effect;

    private void Awake()
    {
        Init(NodeType.Finish, false);
        boxHead = transform.Find("ModelContainer/BoxBody/BoxHead");
        effect = transform.Find("ModelContainer/EnergyNovaYellow").gameObject;
        ResetBoxState();
    }

    private void OnEnable()
    {
        Singleton<EventManager>.Instance.Register(EventID.GameWin, OnGameWin);
    }

    private void OnDisable()
    {
        Singleton<EventManager>.Instance.UnRegister(EventID.GameWin, OnGameWin);
    }

    private void OnGameWin(params object[] param)
    {
        boxHead.DOLocalRotate(new Vector3(-90f, 0f, 0f), 0.3f);
        effect.SetActive(true);
    }

    public void ResetBoxState()
    {
        effect.SetActive(false);
        boxHead.localEulerAngles = Vector3.zero;
    }

    public override void Recycle()
    {
        base.Recycle();
        ResetBoxState();
    }

    /// <summary>
    /// Left empty so the finish box plays no kill animation when it is recorded as a dead node.
    /// </summary>
    public override void PlayBeKillAnim() { }
}
