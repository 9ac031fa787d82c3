/*
 * Registers itself as a tree node during Awake.
 */
using UnityEngine;

public class Tree : BaseNode
{
    private void Awake()
    {
        Init(NodeType.Tree, false);
    }
}
