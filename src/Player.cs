/*
 * The player node. It registers as NodeType.Player with its kill and friend lists, resets its
 * animator's local transform on enable, and on death spawns a pooled effect and plays the death
 * animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : BaseNode
{
    private void Awake()
    {
        // Player can take the goal and the sword, and spares the Rabbit even when armed.
        var killList = new List<NodeType>
        {
            NodeType.Finish,
            NodeType.Sword,
        };
        var friendList = new List<NodeType>
        {
            NodeType.Rabbit,
        };
        // The second argument is true, as it is for Rabbit, Spider and Wolf, while Sword passes
        // false.
        base.Init(NodeType.Player,true, killList, friendList);
    }

    private void OnEnable()
    {
        //动画归位为了方便对局期间的模型尺寸调整
        _anim.transform.localPosition = Vector3.zero;
        // Resetting local position and rotation here undoes any offset the animator built up
        // before the node was re-enabled.
        _anim.transform.localEulerAngles = Vector3.zero;
    }

    public override void PlayBeKillAnim()
    {
        MSM.AudioM.Play("KillPlayer", AudioType.Sfx, MixerType.None);
        // The pooled effect is detached from its parent, placed one unit above the player, and
        // handed back to PM.Put together with the value 5.
        var killPlayer = (GameObject)PM.Get(PoolType.KillPlayer);
        killPlayer.SetActive(true);
        killPlayer.transform.SetParent(null);
        var pos = transform.position;
        pos.y += 1;
        killPlayer.transform.position = pos;
        PM.Put(PoolType.KillPlayer, killPlayer, 5);

        // Root motion is turned on so the death animation itself moves the model.
        _anim.applyRootMotion = true;
        _anim.SetTrigger("isDead");

    }

}
