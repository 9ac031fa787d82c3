/*
 * Builds object pools for board nodes and effects, and hands out or takes back pooled nodes by
 * type. In Awake each resource is instantiated once through ResManager; that object is
 * deactivated, parented under this creator and kept as a template, and a pool is registered whose
 * factory clones the template. CreateAndSetData maps a NodeType to its pool, activates the fetched
 * node and places it, while RecycleNode maps the node's own Type back to the same pool.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏物块创建（池）
/// </summary>
[MonoSingletonPath("[Game]/GameNodeCreator")]
public class GameNodeCreator : MonoSingleton<GameNodeCreator>
{
    private void Awake()
    {
        CreateNodePool(PoolType.Player, "Player");
        CreateNodePool(PoolType.Ice, "Ice");
        CreateNodePool(PoolType.Tree, "Tree");
        CreateNodePool(PoolType.Wolf, "Wolf");
        CreateNodePool(PoolType.Bear, "Bear");
        CreateNodePool(PoolType.Rabbit, "Rabbit");
        CreateNodePool(PoolType.Spider, "Spider");

        CreateEffectPoolt(PoolType.KillPlayer, "KillPlayer");
        CreateEffectPoolt(PoolType.KillExplosion, "KillExplosion");
        // The two win effects are registered with a count of 10, while every other pool keeps the
        // default of 1.
        CreateEffectPoolt(PoolType.WinCannon, "WinCannon", 10);
        CreateEffectPoolt(PoolType.WinExplosion, "WinExplosion", 10);
    }

    /// <summary>
    /// 创建一个特效池
    /// </summary>
    /// <param name="poolType">池类型</param>
    /// <param name="effectName">特效资源名</param>
    /// <param name="num">预备创建的数量</param>
    private void CreateEffectPoolt(PoolType poolType, string effectName, int num = 1)
    {
        ResManager.Instance.Instantiate(effectName, (effectGo) =>
        {
            // The template is hidden and kept under this object, and clones made from it by
            // GameObject.Instantiate copy its inactive state.
            effectGo.SetActive(false);
            effectGo.transform.SetParent(transform);
            PoolManager.Instance.RegisterPool(poolType, () =>
            {
                // Effect pool entries are plain GameObjects, unlike the BaseNode entries of the
                // node pools.
                GameObject go = GameObject.Instantiate(effectGo);
                return go;
            }, num);
        });
    }

    /// <summary>
    /// 创建一个节点池
    /// </summary>
    /// <param name="poolType">池类型</param>
    /// <param name="nodeResName">节点的资源名</param>
    private void CreateNodePool(PoolType poolType, string nodeResName)
    {
        ResManager.Instance.Instantiate(nodeResName, (nodeGo) =>
        {
            nodeGo.SetActive(false);
            nodeGo.transform.SetParent(transform);
            PoolManager.Instance.RegisterPool(poolType, () =>
            {
                GameObject go = GameObject.Instantiate(nodeGo);
                // CreateAndSetData casts whatever Get returns to BaseNode, so this factory returns
                // the component rather than the GameObject.
                return go.GetComponent<BaseNode>();
            }, 1);
        });
    }

    /// <summary>
    /// 归还格子
    /// </summary>
    /// <param name="node">格子物体的脚本</param>
    public void RecycleNode(BaseNode node)
    {
        // A null node is ignored, and a node whose Type matches no case, such as None, is not put
        // into any pool.
        if (node != null)
        {
            switch (node.Type)
            {
                case NodeType.Player:
                    PoolManager.Instance.Put(PoolType.Player, node);
                    break;
                case NodeType.Ice:
                    PoolManager.Instance.Put(PoolType.Ice, node);
                    break;
                case NodeType.Tree:
                    PoolManager.Instance.Put(PoolType.Tree, node);
                    break;
                case NodeType.Wolf:
                    PoolManager.Instance.Put(PoolType.Wolf, node);
                    break;
                case NodeType.Bear:
                    PoolManager.Instance.Put(PoolType.Bear, node);
                    break;
                case NodeType.Rabbit:
                    PoolManager.Instance.Put(PoolType.Rabbit, node);
                    break;
                case NodeType.Spider:
                    PoolManager.Instance.Put(PoolType.Spider, node);
                    break;
            }
        }
    }

    /// <summary>
    /// 创建一个格子
    /// </summary>
    /// <param name="type">要创建的格子类型</param>
    /// <param name="row">行号</param>
    /// <param name="col">列号</param>
    /// <returns></returns>
    public BaseNode CreateAndSetData(NodeType type, int row, int col)
    {
        //格子的脚本
        BaseNode node = null;
        //根据类型，创建格子
        switch (type)
        {
            // None, and any type without a case here, returns null without touching a pool.
            case NodeType.None:
                return null;
            case NodeType.Player:
                node = (BaseNode)PoolManager.Instance.Get(PoolType.Player);
                break;
            case NodeType.Ice:
                node = (BaseNode)PoolManager.Instance.Get(PoolType.Ice);
                break;
            case NodeType.Tree:
                node = (BaseNode)PoolManager.Instance.Get(PoolType.Tree);
                break;
            case NodeType.Wolf:
                node = (BaseNode)PoolManager.Instance.Get(PoolType.Wolf);
                break;
            case NodeType.Bear:
                node = (BaseNode)PoolManager.Instance.Get(PoolType.Bear);
                break;
            case NodeType.Rabbit:
                node = (BaseNode)PoolManager.Instance.Get(PoolType.Rabbit);
                break;
            case NodeType.Spider:
                node = (BaseNode)PoolManager.Instance.Get(PoolType.Spider);
                break;
        }
        //设置行号、列号
        if (node != null)
        {
            // Clones start inactive like their template, so the node is activated before it is
            // placed.
            node.gameObject.SetActive(true);
            node.SetRowAndCol(row, col);
            // The position is read only after SetRowAndCol has run, and it is applied as
            // localPosition, relative to the node's parent.
            node.transform.localPosition = node.GetPos();
        }

        return node;
    }
}
