using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A wolf node whose kill list holds Rabbit and Player; unlike Spider, it leaves out Bear and Wolf.
/// </summary>
public class Wolf : BaseNode
{
    private void Awake()
    {
        var killList = new List<NodeType>
        {
            NodeType.Rabbit,
            NodeType.Player
        };
        base.Init(NodeType.Wolf, true, killList, null);
    }
}
