/*
 * Main in-game HUD. Awake wires the buttons and fills the level title, moves and stars, power,
 * camera buttons and tips. OnEnable subscribes to game events that re-run the matching refresh.
 * Withdraw and replay are refused during Result or with zero moves, and they spend power first.
 * The camera buttons stay hidden until Update detects a strong shake, and tips expand a mask with
 * a tween, automatically on early Base levels.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UI_GamePanel : Base_GamePanel
{
    /// <summary>
    /// Set once by a shake and never cleared here; while it is true, Update skips the accelerometer
    /// check.
    /// </summary>
    private bool _isShowCameraBtn;
    /// <summary>
    /// Handle of the pending auto-tip coroutine, kept so a refresh can stop it before a new one
    /// starts.
    /// </summary>
    private Coroutine _delayShowTips;
    private Tween _maskOpenTween;

    private void Awake()
    {
        Btn_Menu.onClick.AddListener(OpenGameMenu);
        Btn_WithdrawMove.onClick.AddListener(WithdrawMovement);
        Btn_OpenCameraView.onClick.AddListener(OpenCameraChange);
        Btn_CloseCameraView.onClick.AddListener(CloseCameraChange);
        Btn_Replay.onClick.AddListener(ReplayGame);
        Btn_StepDesc.onClick.AddListener(ShowStepDesc);
        Btn_AddPower.onClick.AddListener(ShowAddPower);
        Btn_PowerNumDesc.onClick.AddListener(ShowPowerNumDesc);
        Btn_OpenTips.onClick.AddListener(() =>
        {
            MonoSingleton<AudioManager>.Instance.Play("UIClick");
            StartCoroutine(ShowGameTips(0));
        });
        // These refreshes run in Awake, before OnEnable subscribes, so the HUD shows the current
        // state even if no event arrives.
        RefreshGameTips();
        RefreshCameraChangeStatus();
        RefreshCurLevelShow();
        RefreshMoveNum();
        RefreshPowerState();
    }

    /// <summary>
    /// Each event maps to one refresh: level change updates the title, node change updates moves
    /// and stars, power change updates the power text, and game creation updates the tips.
    /// </summary>
    private void OnEnable()
    {
        AddListener(EventID.OnCreateGameComplete, OnCreateGameComplete);
        AddListener(EventID.GameLevelChange, OnGameLevelChange);
        AddListener(EventID.GameNodeChange, OnGameNodeChange);
        AddListener(EventID.PowerChange, OnPowerChange);
    }

    private void Update()
    {
        if (_isShowCameraBtn)
        {
            return;
        }

        // Any axis above 5 in magnitude counts as a shake. Input.acceleration is in units of g, so
        // resting readings near 1 never trigger it.
        if (Mathf.Abs(Input.acceleration.x) > 5 || Mathf.Abs(Input.acceleration.y) > 5 ||
            Mathf.Abs(Input.acceleration.z) > 5)
        {
            // After the first shake the camera buttons appear and stay available for the life of
            // this panel.
            _isShowCameraBtn = true;
            RefreshCameraChangeStatus();
        }
    }

    private void OnPowerChange(params object[] param)
    {
        RefreshPowerState();
    }

    private void ShowPowerNumDesc()
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        int curPowerNum = MonoSingleton<PowerManager>.Instance.PowerNum;
        Singleton<EventManager>.Instance.Send(EventID.ShowDesc, $"体力值，当前体力 : <color=green>{curPowerNum}</color>");
    }

    private void RefreshPowerState()
    {
        // Reads as current over max; for example, power 7 with a max of 30 shows "7/30", with
        // "/30" tinted.
        Text_PowerNum.text = $"{MonoSingleton<PowerManager>.Instance.PowerNum}<color=#877862>/{GameConst.GAME_POWER_MAX_NUM}</color>";
        // The resume countdown shows only while power is below the max; both resume texts get the
        // same string.
        Text_ResumeState.gameObject.SetActive(MonoSingleton<PowerManager>.Instance.PowerNum < GameConst.GAME_POWER_MAX_NUM);
        string resumeTimeDesc = StringUtil.GerResumeTime();
        Text_ResumeState.text = resumeTimeDesc;
        Text_ResumeStateShow.text = resumeTimeDesc;
    }

    private void ShowAddPower()
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        MonoSingleton<PowerManager>.Instance.ShowAdResumePower($"观看视频后，奖励 {GameConst.AD_RESUME_POWER_NUM} 体力");
    }

    private void ShowStepDesc()
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        int step = Singleton<GameManager>.Instance.CurMoveNum;
        Singleton<EventManager>.Instance.Send(EventID.ShowDesc, $"移动步数，当前移动步数 : <color=#FAAF16>{step}</color>");
    }

    /// <summary>
    /// Cancels any pending auto-tip and hides the mask before deciding again, so a new game never
    /// shows the previous level's delayed tip.
    /// </summary>
    private void RefreshGameTips()
    {
        if (_delayShowTips != null)
        {
            StopCoroutine(_delayShowTips);
        }

        GuideMask.gameObject.SetActive(false);
        Btn_OpenTips.gameObject.SetActive(IsShowTipsBtn());

        if (IsAutoTips())
        {
            _delayShowTips = StartCoroutine(ShowGameTips(2f));
        }
    }

    /// <summary>
    /// For example, level 5 on Base gives true, while level 6 on Base or any level on another
    /// difficulty gives false.
    /// </summary>
    private bool IsAutoTips()
    {
        bool isShowAutoTips = false;
        //简单模式前5关显示Tips
        if (Singleton<GameManager>.Instance.GameDifficulty == GameDifficulty.Base &&
            Singleton<GameManager>.Instance.CurLevel <= 5)
        {
            isShowAutoTips = true;
        }

        return isShowAutoTips;
    }

    /// <summary>
    /// The manual tips button exists only on Base difficulty, at every level.
    /// </summary>
    private bool IsShowTipsBtn()
    {
        bool isShow = false;
        if (Singleton<GameManager>.Instance.GameDifficulty == GameDifficulty.Base)
        {
            isShow = true;
        }

        return isShow;
    }

    private void OnCreateGameComplete(params object[] param)
    {
        RefreshGameTips();
    }

    private void OnGameLevelChange(params object[] param)
    {
        RefreshCurLevelShow();
    }

    private void OnGameNodeChange(params object[] param)
    {
        RefreshMoveNum();
    }

    private void RefreshMoveNum()
    {
        // Stars light cumulatively: CurStarNum 2 shows Star_1 and Star_2, and 0 shows none.
        int starNum = Singleton<GameManager>.Instance.CurStarNum;
        Star_1.gameObject.SetActive(starNum >= 1);
        Star_2.gameObject.SetActive(starNum >= 2);
        Star_3.gameObject.SetActive(starNum >= 3);

        int needStep = Singleton<GameManager>.Instance.CurStarNeedStepNum;
        // A needed-step count of 0 shows only the moves, such as "4". Otherwise 4 moves toward 10
        // shows "4/10" with the target tinted.
        if (needStep == 0)
        {
            Text_MoveNum.text = Singleton<GameManager>.Instance.CurMoveNum.ToString();
        }
        else
        {
            Text_MoveNum.text = $"{Singleton<GameManager>.Instance.CurMoveNum}<color=#877862>/{needStep}</color>";
        }
    }

    private void WithdrawMovement()
    {
        // Checks run in order: zero moves, then Result, then power. So with zero moves, the
        // no-moves tip wins even during Result.
        if (Singleton<GameManager>.Instance.CurMoveNum <= 0)
        {
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            //移动次数为0
            Singleton<EventManager>.Instance.Send(EventID.ShowTip, "没有移动，不需要撤回");
            return;
        }

        if (Singleton<GameManager>.Instance.CurGameState == GameState.Result)
        {
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            Singleton<EventManager>.Instance.Send(EventID.ShowTip, "游戏结算中，无法撤回");
            return;
        }

        //消耗
        int costPowerNum = GameConst.WITHDRAW_LEVEL_COST_POWER_NUM;
        PlayLevelData playLevelData = Singleton<PlayerDataManager>.Instance.GetLevelData(Singleton<GameManager>.Instance.CurLevel,
            Singleton<GameManager>.Instance.GameDifficulty);
        // Withdrawing is free on a level already cleared with 3 stars at this difficulty; an
        // unplayed level (null data) pays the full cost.
        if (playLevelData != null && playLevelData.Star == 3)
        {
            costPowerNum = 0;
        }

        if (!MonoSingleton<PowerManager>.Instance.IsPowerEnough(costPowerNum))
        {
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            return;
        }

        MonoSingleton<PowerManager>.Instance.SubPower(costPowerNum);

        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        Singleton<EventManager>.Instance.Send(EventID.WithdrawMovement);
        RefreshMoveNum();
    }

    private void RefreshCurLevelShow()
    {
        string levelTitle = StringUtil.GetGameTitle(Singleton<GameManager>.Instance.CurLevel, Singleton<GameManager>.Instance.GameDifficulty);
        Text_LevelTitle.text = levelTitle;
    }

    private IEnumerator ShowGameTips(float delay)
    {
        // The tutorial step is logged before the delay, so a tip cancelled while waiting is still
        // counted.
        AnalyticsEvent.TutorialStep(Singleton<GameManager>.Instance.CurLevel);
        //提示之前先加个黑色遮罩，把坐标提示区域给半透明
        _maskOpenTween.Kill();
        // Collapsing the height to 0 makes the later tween grow it from 0 to 500 over 1 second;
        // the width stays 1000.
        GuideMask.sizeDelta = new Vector2(1000f, 0);
        Btn_OpenTips.gameObject.SetActive(false);
        string tipsStr = GetGuideStr();
        Text_GuideBg.text = tipsStr;
        Text_GuideShow.text = tipsStr;
        yield return new WaitForSeconds(delay);
        GuideMask.gameObject.SetActive(true);
        _maskOpenTween = GuideMask.DOSizeDelta(new Vector2(1000f, 500f), 1f);
    }

    private string GetGuideStr()
    {
        string guideStr = "";
        // When CurMapConfig tests false, the tip text stays empty.
        if (MonoSingleton<GameCoreLogic>.Instance.CurMapConfig)
        {
            guideStr = MonoSingleton<GameCoreLogic>.Instance.CurMapConfig.Tips;
        }

        return guideStr;
    }

    private void ReplayGame()
    {
        if (Singleton<GameManager>.Instance.CurMoveNum <= 0)
        {
            //移动次数为0
            Singleton<EventManager>.Instance.Send(EventID.ShowTip, "没有移动，不需要重置");
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            return;
        }

        if (Singleton<GameManager>.Instance.CurGameState == GameState.Result)
        {
            Singleton<EventManager>.Instance.Send(EventID.ShowTip, "游戏结算中，无法重置");
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            return;
        }

        // Replay cost comes from GameManager per level and difficulty, unlike withdraw, which uses
        // a fixed cost with a 3-star waiver.
        int costPowerNum = Singleton<GameManager>.Instance.GetCostPowerNum(Singleton<GameManager>.Instance.CurLevel, Singleton<GameManager>.Instance.GameDifficulty);
        if (!MonoSingleton<PowerManager>.Instance.IsPowerEnough(costPowerNum))
        {
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            return;
        }

        MonoSingleton<PowerManager>.Instance.SubPower(costPowerNum);
        AnalyticsEvent.LevelFail("Reset", Singleton<GameManager>.Instance.CurLevel);

        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        Singleton<EventManager>.Instance.Send(EventID.ReplayGame);
        Singleton<PlayerDataManager>.Instance.SaveLevelData(Singleton<GameManager>.Instance.CurLevel, Singleton<GameManager>.Instance.GameDifficulty, ResultState.Reset);
    }

    private void RefreshCameraChangeStatus()
    {
        if (_isShowCameraBtn)
        {
            // Once revealed, exactly one camera button shows: open while the view is unchanged,
            // close while it is changed.
            Btn_OpenCameraView.gameObject.SetActive(!Singleton<GameManager>.Instance.IsChangeCameraView);
            Btn_CloseCameraView.gameObject.SetActive(Singleton<GameManager>.Instance.IsChangeCameraView);
        }
        else
        {
            Btn_OpenCameraView.gameObject.SetActive(false);
            Btn_CloseCameraView.gameObject.SetActive(false);
        }
    }

    private void OpenCameraChange()
    {
        Singleton<GameManager>.Instance.IsChangeCameraView = true;
        RefreshCameraChangeStatus();
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
    }

    private void CloseCameraChange()
    {
        Singleton<GameManager>.Instance.IsChangeCameraView = false;
        RefreshCameraChangeStatus();
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
    }

    private void OpenGameHelp()
    {
        // The confirm action sends GivePlayerSword; no cancel action is set, so cancel only closes
        // the dialog.
        MonoSingleton<UIManager>.Instance.Open<UI_CommonSure>(UILayer.Common, panel =>
        {
            panel.SetTitleAndDesc(title: "帮助", desc: "需要帮助么?");
            panel.SetCallback(() =>
            {
                Singleton<EventManager>.Instance.Send(EventID.GivePlayerSword);
            });
        });
    }

    private void OpenGameMenu()
    {
        if (Singleton<GameManager>.Instance.CurGameState == GameState.Result)
        {
            Singleton<EventManager>.Instance.Send(EventID.ShowTip, "游戏结算中，请稍后尝试");
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            return;
        }
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        MonoSingleton<UIManager>.Instance.Open<UI_GameMenu>();
    }

    private void OnDestroy()
    {
        // Clears the shared camera flag so a changed view does not carry over to the next time
        // this panel is created.
        Singleton<GameManager>.Instance.IsChangeCameraView = false;
    }
}
