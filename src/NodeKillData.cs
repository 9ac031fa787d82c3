/*
 * Holds one kill event by pairing the node that killed with the node that died.
 */
using UnityEngine;

public class NodeKillData
{
    public BaseNode KillerNode;
    public BaseNode DeadNode;
}
