/*
 * Startup entry point. Start initializes the framework, ads, player data and managers, then opens
 * the login, tip and scene-switch panels. OnPreloadRes is subscribed to SwitchSceneManager's
 * OnPreloadRes event and appends load handles to the list it is given. For game scenes it also
 * loads floor materials, registers effect and node pools once their prefabs load, and loads every
 * level asset of the current difficulty.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.AddressableAssets;
using Newtonsoft.Json;
using UnityEngine.Advertisements;

public class GameLaunch : MonoBehaviour {
    private void Start() {
        FrameworkLaunch.Init();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        string adGameId = "YOUR_UNITY_ADS_GAME_ID";
        if (adGameId != "") {
            Advertisement.Initialize(adGameId);
        }

        // Debug builds unlock all levels.
        if (Debug.isDebugBuild) {
            GameConfig.IsOpenAllLevel = true;
        }

        // Player data is initialized before GetPassNum reads it.
        Singleton<PlayerDataManager>.Instance.Init();

        // A zero Base-difficulty pass count records a tutorial-start analytics event tagged with
        // the app version.
        if (Singleton<PlayerDataManager>.Instance.GetPassNum(GameDifficulty.Base) == 0) {
            UnityEngine.Analytics.AnalyticsEvent.TutorialStart(Application.version);
        }

        
        // The panels named here are passed as exempt from closing, including UI_Guide, which
        // GameGuideManager keeps open.
        MonoSingleton<UIManager>.Instance.SetIgnoreClose("UI_Tip", "UI_SwitchScene", "UI_Setting", "UI_SelectLevel", "UI_Guide");

        MonoSingleton<GameGuideManager>.Instance.Startup();
        MonoSingleton<PowerManager>.Instance.Startup();
        MonoSingleton<GameCoreLogic>.Instance.Startup();
        MonoSingleton<AudioManager>.Instance.PlayBgm("Lobby");

        // Subscribed before any panel opens, so the first scene switch already queues these loads.
        MonoSingleton<SwitchSceneManager>.Instance.OnPreloadRes += OnPreloadRes;
        MonoSingleton<UIManager>.Instance.Open<UI_Login>(UILayer.Common);
        MonoSingleton<UIManager>.Instance.Open<UI_Tip>(UILayer.Tips);
        MonoSingleton<UIManager>.Instance.Open<UI_SwitchScene>(UILayer.Top);
    }

    void OnPreloadRes(string sceneName, List<AsyncOperationHandle> handles) {
        // The three level background sprites are queued for every scene, game or not.
        handles.Add(MonoSingleton <ResManager>.Instance.Load<Sprite>("LevelCompleteBg"));
        handles.Add(MonoSingleton <ResManager>.Instance.Load<Sprite>("LevelDefaultBg"));
        handles.Add(MonoSingleton <ResManager>.Instance.Load<Sprite>("LevelLockBg"));

        if (Singleton<Config_GameScene>.Instance.IsGameScene(sceneName)) {
            SceneData sceneData = Singleton<Config_GameScene>.Instance.GetGameSceneData(sceneName);
            handles.Add(MonoSingleton<ResManager>.Instance.Load<Material>(sceneData.FloorDarkMaterial));
            handles.Add(MonoSingleton<ResManager>.Instance.Load<Material>(sceneData.FloorLightMaterial));
            handles.Add(MonoSingleton<ResManager>.Instance.Load<Material>("Stone"));

            handles.Add(CreateEffectPoolt(PoolType.KillPlayer, "KillPlayer"));
            handles.Add(CreateEffectPoolt(PoolType.KillExplosion, "KillExplosion"));

            handles.Add(CreateEffectPoolt(PoolType.KillStone, "KillStone"));
            handles.Add(CreateEffectPoolt(PoolType.WinCannon, "WinCannon", 10));
            handles.Add(CreateEffectPoolt(PoolType.WinExplosion, "WinExplosion", 10));

            // Registers one pool per NodeType except None. Each pool is keyed by the type's name,
            // which is also the prefab name loaded. A pool exists only after its load callback has
            // run.
            foreach (NodeType type in System.Enum.GetValues(typeof(NodeType))) {
                if (type == NodeType.None)
                    continue;

                string nodeResName = type.ToString();
                AsyncOperationHandle handle = MonoSingleton<ResManager>.Instance.Load<GameObject>(nodeResName, (nodeGo) => {
                    MonoSingleton<PoolManager>.Instance.RegisterPool(nodeResName, () => {
                        return GameObject.Instantiate(nodeGo).GetComponent<BaseNode>();
                    }, 1);
                });
                handles.Add(handle);
            }

            // Loads levels 1 through levelNum of the current difficulty, each at prefix plus the
            // number; for example, level 3 loads prefix + "3".
            string prefix = StringUtil.GetDifficultLevelFilePath(Singleton<GameManager>.Instance.GameDifficulty);
            int levelNum = Singleton<Config_GameLevel>.Instance.GetLevelNum(Singleton<GameManager>.Instance.GameDifficulty);
            for (int i = 1; i <= levelNum; i++) {
                handles.Add(MonoSingleton<ResManager>.Instance.Load<ScriptableObject>(prefix + i));
            }
        }
        
    }

    /// <summary>
    /// Loads the effect prefab and, once it is loaded, registers a pool under poolType that
    /// instantiates copies. num is passed to RegisterPool: 10 for the win effects here and 1
    /// otherwise.
    /// </summary>
    AsyncOperationHandle CreateEffectPoolt(PoolType poolType, string effectName, int num = 1) {
        return MonoSingleton<ResManager>.Instance.Load<GameObject>(effectName, (effectGo) => {
            MonoSingleton<PoolManager>.Instance.RegisterPool(poolType, () => {
                return GameObject.Instantiate(effectGo);
            }, num);
        });
    }
}
