/*
 * Celebrates a win with a burst of pooled explosion effects scattered around this object. It
 * listens for GameWin only while enabled: it subscribes in OnEnable and unsubscribes in OnDisable,
 * so the handler does not run on a disabled or destroyed object.
 */
using UnityEngine;

public class AreaPosEffectPlayer : MonoBehaviour
{
    private void OnEnable()
    {
        Singleton<EventManager>.Instance.Register(EventID.GameWin, OnGameWin);
    }

    private void OnDisable()
    {
        Singleton<EventManager>.Instance.UnRegister(EventID.GameWin, OnGameWin);
    }

    private void OnGameWin(object[] param)
    {
        for (int i = 0; i < 15; i++)
        {
            var effect = MonoSingleton<PoolManager>.Instance.Get(PoolType.WinExplosion) as GameObject;
            effect.SetActive(true);
            effect.transform.SetParent(transform, false);
            // Each local axis is picked inside a box around this transform: x from -7 to 7, y from
            // 0 to 2, z from -6 to 6. The int bound is promoted, so the float overload is used.
            float x = Random.Range(-7, 7f);
            float y = Random.Range(0, 2f);
            float z = Random.Range(-6, 6f);
            effect.transform.localPosition = new Vector3(x, y, z);
            effect.transform.localRotation = Quaternion.identity;
            MonoSingleton<PoolManager>.Instance.Put(PoolType.WinExplosion, effect, 5);
        }
    }
}
