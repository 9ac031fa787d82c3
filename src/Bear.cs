/*
 * Initialises the node on Awake as a Bear, passing true and an attack list: Rabbit, Player, Wolf.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bear : BaseNode
{
    private void Awake()
    {
        var attackList = new List<NodeType>
        {
            NodeType.Rabbit,
            NodeType.Player,
            NodeType.Wolf,
        };

        Init(NodeType.Bear, true, attackList);
    }
}
