/*
 * Plays the Foot sound effect through MSM.AudioM each time its private OnFoot method is invoked.
 */
using UnityEngine;

//角色移动音效
public class OnFootAudio : MonoBehaviour
{
    private void OnFoot()
    {
        MSM.AudioM.Play("Foot", AudioType.Sfx, MixerType.None);
    }
}
