/*
 * Theme-scene chooser over four scene entries, each wrapped in a SceneItem. Select stores an
 * unlocked scene as current. Unlock plays an ad, and its callback unlocks and selects the scene.
 * RefreshSelectState redraws every entry on enable and after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UI_SelectScene : Base_SelectScene
{
	private Dictionary<GameSceneType, SceneItem> _sceneItemDict;
	private void Awake()
	{
		InitBtnListener();
		_sceneItemDict = new Dictionary<GameSceneType, SceneItem>();
		_sceneItemDict.Add(GameSceneType.Volcano, new SceneItem(Volcano));
		_sceneItemDict.Add(GameSceneType.Forest, new SceneItem(Forest));
		_sceneItemDict.Add(GameSceneType.Snow, new SceneItem(Snow));
		_sceneItemDict.Add(GameSceneType.Space, new SceneItem(Space));

		// Each lambda captures its own kv, because C# gives a foreach variable a fresh copy per
		// iteration.
		foreach (var kv in _sceneItemDict)
		{
			kv.Value.Btn_Select.onClick.AddListener(() => {
				Singleton<PlayerDataManager>.Instance.SetGameSceneType(kv.Key);
				RefreshSelectState();
			});

			kv.Value.Btn_Unlock.onClick.AddListener(() => {
				TryUnlockGameScene(kv.Key);
			});
		}
	}

	private void OnEnable()
	{
		RefreshSelectState();
	}

	private void TryUnlockGameScene(GameSceneType sceneType)
	{
		// Unlocking and selection happen only inside the ad callback.
		MonoSingleton<AdManager>.Instance.PlayAd("观看视频后，解锁该场景", () => {
			Singleton<PlayerDataManager>.Instance.UnlockScene(sceneType);
			Singleton<PlayerDataManager>.Instance.SetGameSceneType(sceneType);
			RefreshSelectState();
		});
	}

	private void RefreshSelectState()
	{
		foreach (var kv in _sceneItemDict)
		{
			// The current scene shows its marker and hides both buttons. Other scenes show Select
			// if unlocked and Unlock if not.
			if (kv.Key == Singleton<PlayerDataManager>.Instance.CurGameSceneType)
			{
				kv.Value.BeSelected.SetActive(true);
				kv.Value.Btn_Select.gameObject.SetActive(false);
				kv.Value.Btn_Unlock.gameObject.SetActive(false);
			}
			else
			{
				kv.Value.BeSelected.SetActive(false);

				kv.Value.Btn_Select.gameObject.SetActive(Singleton<PlayerDataManager>.Instance.SceneUnlockData[kv.Key]);
				kv.Value.Btn_Unlock.gameObject.SetActive(!Singleton<PlayerDataManager>.Instance.SceneUnlockData[kv.Key]);
			}
		}
	}

	#region 点击事件
	protected override void OnClick_Btn_CloseLevelPanel()
	{
		CloseSelf();
	}

	private class SceneItem
	{
		public GameObject BeSelected;
		public UIButton Btn_Select;
		public UIButton Btn_Unlock;

		/// <summary>
		/// The transform must have children named BeSelected, Btn_Select and Btn_Unlock; the two
		/// buttons need a UIButton component.
		/// </summary>
		public SceneItem(RectTransform trans)
		{
			BeSelected = trans.Find("BeSelected").gameObject;
			Btn_Select = trans.Find("Btn_Select").GetComponent<UIButton>();
			Btn_Unlock = trans.Find("Btn_Unlock").GetComponent<UIButton>();
		}
	}
	#endregion
}
