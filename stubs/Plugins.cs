// Stand-ins for the plug-ins the game links but that no registry serves here: Unity Ads (ready once
// initialised; Show tells the listeners the ad started and finished), Unity Analytics (the events go
// nowhere), the post-processing stack (plain fields) and the MeshBaker type TextureBlender names.
// Written for this project from its callers; not the makers' code.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished
    }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        private static readonly List<IUnityAdsListener> _listeners = new List<IUnityAdsListener>();
        private static bool _initialized;

        /// <summary>Stand-in only: a test sets it to false to have no ad to show.</summary>
        public static bool hasFill = true;

        static Advertisement()
        {
            EngineHost.Resets.Add(() =>
            {
                _listeners.Clear();
                _initialized = false;
                hasFill = true;
            });
        }

        public static void Initialize(string gameId)
        {
            _initialized = !string.IsNullOrEmpty(gameId);
        }

        public static void AddListener(IUnityAdsListener listener)
        {
            _listeners.Add(listener);
        }

        public static bool IsReady(string placementId)
        {
            return _initialized && hasFill;
        }

        public static void Show(string placementId)
        {
            if (!IsReady(placementId))
            {
                return;
            }

            foreach (var listener in _listeners.ToArray())
            {
                listener.OnUnityAdsDidStart(placementId);
            }

            foreach (var listener in _listeners.ToArray())
            {
                listener.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
            }
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void TutorialStart(string tutorialId) { }

        public static void TutorialStep(int stepIndex) { }

        public static void LevelStart(string levelName, int levelIndex) { }

        public static void LevelComplete(string levelName, int levelIndex) { }

        public static void LevelFail(string levelName, int levelIndex) { }

        public static void LevelQuit(int levelIndex) { }
    }
}

namespace UnityEngine.PostProcessing
{
    public class BloomModel
    {
        public bool enabled;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public BloomModel bloom = new BloomModel();
    }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}

namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty { }
}
