/*
 * A rabbit node that registers as NodeType.Rabbit with the true flag, an empty kill list and no
 * friend list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rabbit : BaseNode
{
    private void Awake()
    {
        var killList = new List<NodeType>();
        base.Init(NodeType.Rabbit,true, killList,null);
    }
}
