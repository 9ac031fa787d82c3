/*
 * Shows a confirmation dialog before a rewarded video and runs a caller's callback only when the
 * video is watched to the end. Awake creates one AdListener and registers it with Unity Ads.
 * PlayAd stores the callback on that shared listener just before Show, so the listener's finish
 * event calls whichever callback the latest PlayAd stored.
 */
using Newtonsoft.Json;
using System;
using UnityEngine.Advertisements;

public class AdManager : MonoSingleton<AdManager> {
    private AdListener _adListener;
    private void Awake() {
        _adListener = new AdListener();
        Advertisement.AddListener(_adListener);
    }

    public void PlayAd(string desc = "", Action finishCallback = null) {
        MonoSingleton<UIManager>.Instance.Open<UI_CommonSure>(UILayer.Common, panel => {
            panel.SetTitleAndDesc("提示", desc);
            // Readiness is checked when the dialog is confirmed, not when it opens. If the
            // "rewardedVideo" placement is not ready, a tip event is sent and no callback is
            // stored or ad shown.
            panel.SetCallback(() => {
                if (!Advertisement.IsReady("rewardedVideo")) {
                    Singleton<EventManager>.Instance.Send(EventID.ShowTip, "信号不好，无法播放");
                    return;
                }
                // Set before Show so the listener already holds it when the finish event arrives.
                _adListener.onAdsFinish = finishCallback;
                Advertisement.Show("rewardedVideo");
            }, null);
        });
    }

    public class AdListener : IUnityAdsListener {
        public Action onAdsFinish;
        public void OnUnityAdsDidError(string message) {
        }

        /// <summary>
        /// The callback runs only for a view watched to the end, not for a skipped or failed one.
        /// </summary>
        public void OnUnityAdsDidFinish(string placementId, ShowResult showResult) {
            if (showResult == ShowResult.Finished)
                onAdsFinish?.Invoke();
        }
        public void OnUnityAdsDidStart(string placementId) {
        }

        public void OnUnityAdsReady(string placementId) {
        }
    }
}
