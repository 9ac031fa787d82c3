/*
 * A grass board node that holds one model container per scene type. On enable, and each time the
 * game-creation event fires, it shows only the container for the current scene. For non-snow
 * scenes it also turns on one random child model with a random yaw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Grass : BaseNode
{
    private Dictionary<GameSceneType, Transform> sceneDic;

    private void Awake()
    {
        // Registers this node as NodeType.Grass before the containers are built.
        base.Init(NodeType.Grass);

        sceneDic = new Dictionary<GameSceneType, Transform>();
        // It finds or creates a child named "{type}_ModelContainer" for every enum value, so the
        // lookup in RefreshShow finds an entry for any scene type.
        foreach (GameSceneType type in Enum.GetValues(typeof(GameSceneType)))
        {
            //容器
            var containerName = $"{type}_ModelContainer";
            var containerTrans = transform.Find(containerName);
            if (containerTrans == null)
            {
                containerTrans = new GameObject(containerName).transform;
                // Passing false keeps the new container's local transform at its defaults under
                // this node instead of holding its world position.
                containerTrans.SetParent(transform, false);
            }
            sceneDic.Add(type, containerTrans);
        }
    }

    private void OnEnable()
    {
        // It refreshes on enable and also after the game-creation event, so the scene choice is
        // redone once a new game is built.
        RefreshShow();
        EM.Register(EventID.OnCreateGameComplete, OnCreateGameComplete);
    }

    private void OnDisable()
    {
        EM.UnRegister(EventID.OnCreateGameComplete, OnCreateGameComplete);
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    private void RefreshShow()
    {
        var sceneData = PDM.GetCurGameSceneData();

        var modelTrans = sceneDic[sceneData.SceneType];
        foreach (var item in sceneDic)
        {
            //设置不同类型容器的显示状态
            item.Value.gameObject.SetActive(item.Key == sceneData.SceneType);
        }

        // For Snow scenes, the active state, position and rotation of the container's children are
        // left as they were.
        if (sceneData.SceneType != GameSceneType.Snow)
        {
            //随机抽中一个场景，其余的全隐藏
            var rIndex = UnityEngine.Random.Range(0, modelTrans.childCount);
            for (int i = 0; i < modelTrans.childCount; i++)
            {
                var childGo = modelTrans.GetChild(i).gameObject;
                // Every child, including the hidden ones, is moved back to the container origin.
                // eulerAngles sets a world rotation with a random yaw and zero pitch and roll.
                childGo.transform.localPosition = UnityEngine.Vector3.zero;
                childGo.transform.eulerAngles = new UnityEngine.Vector3(0, UnityEngine.Random.Range(0f, 360f), 0);
                childGo.SetActive(rIndex == i);
            }
        }
    }

    private void OnCreateGameComplete(object[] param)
    {
        RefreshShow();
    }
}
