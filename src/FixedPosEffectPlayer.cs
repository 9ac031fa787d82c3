/*
 * On GameWin, takes one WinCannon effect from the pool for each child of this object, places it on
 * that child, and passes it straight back to Put with 5f. The children are captured once in Awake.
 */
using UnityEngine;

public class FixedPosEffectPlayer : MonoBehaviour
{
    private Transform[] _effectPos;

    private void Awake()
    {
        // Children are captured only here, so children added later get no effect.
        _effectPos = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            _effectPos[i] = transform.GetChild(i);
        }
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
        foreach (var child in _effectPos)
        {
            var effectGo = (GameObject)MonoSingleton<PoolManager>.Instance.Get(PoolType.WinCannon);
            effectGo.SetActive(true);
            // Parenting with worldPositionStays false and then zeroing local position and rotation
            // puts the effect exactly on the child's pivot.
            effectGo.transform.SetParent(child, false);
            effectGo.transform.localPosition = Vector3.zero;
            effectGo.transform.localRotation = Quaternion.identity;
            MonoSingleton<PoolManager>.Instance.Put(PoolType.WinCannon, effectGo, 5f);
        }
    }
}
