/*
 * Level-selection panel for one difficulty. SetDifficultyType drives everything: it builds or
 * reuses one button per configured level, shows the cost text, and scrolls to the row of the
 * highest unlocked level. Each button either starts the level, or plays an error sound, or shows a
 * tip when the level is locked. Starting spends power, then plays in place or switches scene
 * depending on the active scene. An optional close callback runs when the panel is closed and is
 * cleared each time the panel is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_SelectLevel : Base_SelectLevel
{ 
	/// <summary>
	/// Caches one level button's child references so the Find lookups run only when the button is
	/// first created.
	/// </summary>
	public class SelectLevelGo
	{
		public Image Image;
		public Button Btn;
		public TMPro.TextMeshProUGUI LevelText;
		public Transform StarContainer;
		public Image Star_1;
		public Image Star_2;
		public Image Star_3;
		public GameObject IsNew;
	}

	private GameDifficulty			_diffType;
	private RectTransform			Rect_LevelContainer;
	private GridLayoutGroup			GridLayout_LevelLayout;
	/// <summary>
	/// Keyed by level number starting at 1. Entries persist across refreshes and difficulties, so
	/// buttons are reused, and surplus ones are hidden when a difficulty has fewer levels.
	/// </summary>
	private Dictionary<int, SelectLevelGo>	levelGoDic = new Dictionary<int, SelectLevelGo>();
	private Action					_closeCallback;

	#region 生命周期
	private void Awake()
	{
		Rect_LevelContainer = Scroll_LevelContainer.GetComponent<RectTransform>();
		GridLayout_LevelLayout = LevelLayout.GetComponent<GridLayoutGroup>();
		Btn_CloseLevelPanel.onClick.AddListener(OnClickClose);
	}

	public void OnClickClose()
	{
		MonoSingleton<AudioManager>.Instance.Play("UIClick");
		// The callback runs before Hide, so it can open the next panel while this one closes.
		_closeCallback?.Invoke();
		Hide();
	}

	private void OnEnable()
	{
		// Clearing on enable stops a callback from an earlier opener from carrying over. Callers
		// must therefore set it after the panel is enabled.
		_closeCallback = null;
	}

	public void SetCloseCallback(Action callback)
	{
		_closeCallback = callback;
	}

	public void SetDifficultyType(GameDifficulty difficultType)
	{
		_diffType = difficultType;
		// Buttons are rebuilt first, then the cost text, then the scroll position.
		RefreshSelectLevel();
		RefreshCostPower();
		RefreshScrollViewPos();
	}

	/// <summary>
	/// 刷新界面显示位置到最新一关
	/// </summary>
	private void RefreshScrollViewPos()
	{
		int unlockLevelNum = Singleton<PlayerDataManager>.Instance.GetUnlockMaxLevel(_diffType);
		int maxLevelNum = Singleton<Config_GameLevel>.Instance.GetLevelNum(_diffType);
		// Kept as float so the divisions below do not truncate before the ceiling.
		float perLineLevelNum = GridLayout_LevelLayout.constraintCount;
		// With 4 per row and 10 levels unlocked, ceil(2.5) = 3 rows. With 30 levels, maxLine is
		// ceil(7.5) = 8.
		int maxLevelLine = Mathf.CeilToInt(unlockLevelNum / perLineLevelNum);
		int maxLine = Mathf.CeilToInt(maxLevelNum / perLineLevelNum);
		// Full content height minus the viewport height is the furthest valid scroll offset. It is
		// clamped to 0 when all rows fit in the viewport.
		float maxValidHeight = GridLayout_LevelLayout.padding.top + GridLayout_LevelLayout.padding.bottom +
			maxLine * GridLayout_LevelLayout.cellSize.y +
			Mathf.Max(0, maxLine - 1) * GridLayout_LevelLayout.spacing.y - Rect_LevelContainer.rect.height;
		if (maxValidHeight < 0)
			maxValidHeight = 0;

		// This is the offset of the top of the row holding the highest unlocked level. With cell
		// 100, spacing 20 and 3 rows, it is 2 * 100 + 2 * 20 = 240.
		float targetHeight = Mathf.Max(0, maxLevelLine - 1) * GridLayout_LevelLayout.cellSize.y +
			Mathf.Max(0, maxLevelLine - 1) * GridLayout_LevelLayout.spacing.y;

		// Taking the minimum stops the view from scrolling past the end of the content.
		var pos = new Vector2(0, Mathf.Min(targetHeight, maxValidHeight));
		LevelLayout.anchoredPosition = pos;
	}

	/// <summary>
	/// 刷新体力消耗显示
	/// </summary>
	private void RefreshCostPower()
	{
		Text_CostPower.text = StringUtil.GetCostStr(_diffType);
	}

	private void RefreshSelectLevel()
	{
		string diffTitle = StringUtil.GetDifficultTitle(_diffType);
		Text_Title.text = diffTitle;
		int maxLevel = Singleton<Config_GameLevel>.Instance.GetLevelNum(_diffType);

		foreach (var kv in levelGoDic)
		{
			// Every cached button is hidden first; the loop re-shows only levels 1 to maxLevel.
			kv.Value.Btn.gameObject.SetActive(false);
		}

		for (int i = 1; i <= maxLevel; i++)
		{
			// A per-iteration copy is needed because the click lambda captures it. Capturing the
			// for-loop variable i would make every button see its final value.
			int gameLevel = i;
			SelectLevelGo levelGo;
			if (levelGoDic.ContainsKey(gameLevel))
			{
				levelGo = levelGoDic[gameLevel];
			}
			else
			{
				levelGo = new SelectLevelGo();
				if (gameLevel == 1)
				{
					// Level 1 reuses the template button itself. Other levels are clones parented
					// under LevelLayout, with worldPositionStays false so they adopt the layout's
					// local space.
					levelGo.Btn = Btn_Level_1;
				}
				else
				{
					levelGo.Btn = Instantiate(Btn_Level_1);
					levelGo.Btn.transform.SetParent(LevelLayout.transform, false);
				}
				levelGo.Image = levelGo.Btn.GetComponent<Image>();
				// The button hierarchy must contain children with these exact names.
				levelGo.LevelText = levelGo.Btn.transform.Find("LevelText").GetComponent<TMPro.TextMeshProUGUI>();
				levelGo.StarContainer = levelGo.Btn.transform.Find("StarContainer");
				levelGo.Star_1 = levelGo.StarContainer.Find("Star_1").GetComponent<Image>();
				levelGo.Star_2 = levelGo.StarContainer.Find("Star_2").GetComponent<Image>();
				levelGo.Star_3 = levelGo.StarContainer.Find("Star_3").GetComponent<Image>();
				levelGo.IsNew = levelGo.Btn.transform.Find("IsNew").gameObject;
				levelGoDic.Add(gameLevel, levelGo);
			}

			levelGo.Btn.gameObject.SetActive(true);

			PlayLevelData levelData = Singleton<PlayerDataManager>.Instance.GetLevelData(gameLevel, _diffType);
			var isUnlock = Singleton<PlayerDataManager>.Instance.IsLevelUnlock(gameLevel, _diffType);
			// A null levelData means the level was never played. It then counts as not passed, and
			// the IsNew marker shows if the level is unlocked.
			var isPass = levelData != null ? levelData.IsPass : false;
			levelGo.LevelText.text = gameLevel.ToString();
			levelGo.LevelText.gameObject.SetActive(isUnlock);
			levelGo.IsNew.gameObject.SetActive(isUnlock && levelData == null);

			if (isUnlock)
			{
				levelGo.StarContainer.gameObject.SetActive(isPass);
				if (isPass)
				{
					// The level number is moved up to leave room for the star row below it.
					levelGo.LevelText.rectTransform.anchoredPosition = new Vector2(0, 22.5f);
					levelGo.Star_1.gameObject.SetActive(levelData.Star >= 1);
					levelGo.Star_2.gameObject.SetActive(levelData.Star >= 2);
					levelGo.Star_3.gameObject.SetActive(levelData.Star >= 3);

					levelGo.Image.SetSprite("LevelCompleteBg");
				}
				else
				{
					levelGo.LevelText.rectTransform.anchoredPosition = Vector2.zero;
					levelGo.Image.SetSprite("LevelDefaultBg");
				}
			}
			else
			{
				levelGo.StarContainer.gameObject.SetActive(false);
				levelGo.Image.SetSprite("LevelLockBg");
			}

			// Buttons are reused across refreshes, so old handlers are removed first; otherwise
			// clicks would stack handlers.
			levelGo.Btn.onClick.RemoveAllListeners();
			// isUnlock is captured at refresh time, so a click reflects the state as of the last
			// SetDifficultyType call.
			levelGo.Btn.onClick.AddListener(() =>
			{
				//判断是否解锁
				if (isUnlock)
				{
					int wantPower = Singleton<GameManager>.Instance.GetCostPowerNum(gameLevel, _diffType);
					if (MonoSingleton<PowerManager>.Instance.IsPowerEnough(wantPower, true))
					{
						MonoSingleton<PowerManager>.Instance.SubPower(wantPower);
						MonoSingleton<AudioManager>.Instance.Play("UIClick");
						Hide();
						// Outside the main scene the level starts in place with flag true. From
						// the main scene the difficulty is set, the saved game scene is loaded,
						// and the level starts with flag false.
						if (SceneManager.GetActiveScene().name != "MainScene")
						{
							Singleton<EventManager>.Instance.Send(EventID.PlayGame, gameLevel, true);
							MonoSingleton<UIManager>.Instance.Open<UI_GamePanel>(UILayer.Bg);
						}
						else
						{
							Singleton<GameManager>.Instance.SetGameDifficultyType(_diffType);
							var sceneData = Singleton<PlayerDataManager>.Instance.GetCurGameSceneData();
							MonoSingleton<SwitchSceneManager>.Instance.SwitchScene(sceneData.SceneName, () =>
							{
								MonoSingleton<AudioManager>.Instance.PlayBgm(sceneData.Bgm);
								Singleton<EventManager>.Instance.Send(EventID.PlayGame, gameLevel, false);
								MonoSingleton<UIManager>.Instance.Open<UI_GamePanel>(UILayer.Bg);
							});
						}
					}
					else
					{
						// When power is short, only an error sound plays and the panel stays open.
						MonoSingleton<AudioManager>.Instance.Play("UIError");
					}
					
				}
				else
				{
					MonoSingleton<AudioManager>.Instance.Play("UIError");
					Singleton<EventManager>.Instance.Send(EventID.ShowTip, "关卡暂未解锁");
				}
			});
		}
	}
	#endregion
}
