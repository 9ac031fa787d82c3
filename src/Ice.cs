/*
 * Registers as a non-default ice node and plays no kill animation.
 */
using UnityEngine;

public class Ice : BaseNode
{
    private void Awake()
    {
        Init(NodeType.Ice, false);
    }

    public override void PlayBeKillAnim()
    {
        
    }
}
