using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spider node whose kill list covers Rabbit, Player, Bear and Wolf, with no friend list, which
/// makes it the widest of these nodes.
/// </summary>
public class Spider : BaseNode
{
    private void Awake()
    {
        var killList = new List<NodeType>
        {
            NodeType.Rabbit,
            NodeType.Player,
            NodeType.Bear,
            NodeType.Wolf,
        };
        base.Init(NodeType.Spider, true, killList,null);
    }
}
