/*
 * At construction, builds one SceneData for every GameSceneType value, naming everything from the
 * enum name. A value X gets XScene, XBgm, XFloorDark and XFloorLight. Lookup by type reads the
 * dictionary; lookup by scene name scans all entries.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One SceneData per theme: its game scene, music and floor materials, all named after the theme.
/// </summary>
public class Config_GameScene : Singleton<Config_GameScene>
{
    private readonly Dictionary<GameSceneType, SceneData> _sceneDataDic = new Dictionary<GameSceneType, SceneData>();

    public Config_GameScene()
    {
        foreach (GameSceneType type in Enum.GetValues(typeof(GameSceneType)))
        {
            _sceneDataDic.Add(type, new SceneData
            {
                SceneType = type,
                SceneName = $"{type}Scene",
                Bgm = $"{type}Bgm",
                FloorDarkMaterial = $"{type}FloorDark",
                FloorLightMaterial = $"{type}FloorLight",
            });
        }
    }

    public SceneData GetGameSceneData(GameSceneType sceneType)
    {
        return _sceneDataDic[sceneType];
    }

    public SceneData GetGameSceneData(string sceneName)
    {
        foreach (var data in _sceneDataDic.Values)
        {
            if (data.SceneName == sceneName)
            {
                return data;
            }
        }

        // Any name that matches no SceneName throws. IsGameScene is the check that does not throw.
        throw new ArgumentException($"不是游戏场景 : {sceneName}");
    }

    public bool IsGameScene(string sceneName)
    {
        foreach (var data in _sceneDataDic.Values)
        {
            if (data.SceneName == sceneName)
            {
                return true;
            }
        }

        return false;
    }
}
