using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sword node that, unlike the others here, passes false as its second Init argument and has an
/// empty kill list.
/// </summary>
public class Sword : BaseNode
{
    private void Awake()
    {
        var killList = new List<NodeType>();
        base.Init(NodeType.Sword, false, killList, null);
    }
}
