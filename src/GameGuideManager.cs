/*
 * Runs the step-by-step tutorial for levels 1, 2 and 9 at Base difficulty. When a fade-out
 * completes during play, OnFadeComplete starts the guide and points the mask and finger at a node.
 * IsMoveRight then gates each move: it returns false for anything but the expected move, and
 * advances stepIndex or ends the guide when the expected move is made. stepIndex and isGuideing
 * are the shared state; BeginGuide resets both, and StopGuide clears the flag and hides the mask
 * and panel.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class GameGuideManager : MonoSingleton<GameGuideManager> {
    /// <summary>
    /// Current step within the guided level, starting at 1; only level 2 goes past step 1.
    /// </summary>
    private int stepIndex = 1;
    public bool isGuideing;
    /// <summary>
    /// Highlight radius passed to ShowModelGuide for every node this class points at.
    /// </summary>
    private int radius = 130;
    private UI_Guide GuidePanel;
    private void Awake() {
        // The panel is kept once this open callback runs; StopGuide, ShowModelGuide and level 2
        // step 2 all use it.
        MonoSingleton<UIManager>.Instance.Open<UI_Guide>(UILayer.Top, (panel) => {
            GuidePanel = panel;
        });
        Singleton<EventManager>.Instance.Register(EventID.FadeOutComplete, OnFadeComplete);
        Singleton<EventManager>.Instance.Register(EventID.OnMoveEnd, OnMoveEnd);

    }

    /// <summary>
    /// Level 2 step 3 is shown here rather than in IsMoveRight. Step 2 only hides the guide, and
    /// the player's collider is read when this event arrives, after the move has ended.
    /// </summary>
    private void OnMoveEnd(object[] param) {
        if (Singleton<GameManager>.Instance.CurGameState != GameState.Gameing)
            return;

        if (!isGuideing)
            return;
        if (Singleton<GameManager>.Instance.CurLevel == 2 && stepIndex == 3) {
            MonoSingleton<GuideMaskManager>.Instance.ShowMask();

            Player player = MonoSingleton<GameCoreLogic>.Instance.GetPlayer();
            ShowModelGuide(player.Collider, radius, GameDir.Up);
        }
    }
    /// <summary>
    /// Returns true when no guide is running, and for levels other than 1, 2 and 9. Otherwise only
    /// the expected node type and direction pass, and a wrong move leaves the step unchanged. For
    /// example, at level 2 step 1 only the rabbit moving right is accepted; it moves to step 2 and
    /// highlights NodeDataMap[3][2]. A move that ends the guide calls StopGuide and still returns
    /// true.
    /// </summary>
    public bool IsMoveRight(BaseNode node, GameDir dir) {
        if (!isGuideing)
            return true;

        bool isRight = true;
        if (Singleton<GameManager>.Instance.CurLevel == 1) {
            if (node.Type == NodeType.Player && dir == GameDir.Right) {
                StopGuide();
            }
            else {
                isRight = false;
            }
        }
        else if (Singleton<GameManager>.Instance.CurLevel == 2) {
            if (stepIndex == 1) {
                if (node.Type == NodeType.Rabbit && dir == GameDir.Right) {
                    stepIndex++;
                    BaseNode targetNode = MonoSingleton<GameCoreLogic>.Instance.NodeDataMap[3][2];

                    ShowModelGuide(targetNode.Collider, radius, GameDir.Right);
                }
                else {
                    isRight = false;
                }
            }
            else if (stepIndex == 2) {
                if (node.Type == NodeType.Player && dir == GameDir.Right) {
                    stepIndex++;
                    MonoSingleton<GuideMaskManager>.Instance.HideMask();
                    GuidePanel.HideGuide();
                }
                else {
                    isRight = false;
                }
            }
            else if (stepIndex == 3) {
                if (node.Type == NodeType.Player && dir == GameDir.Up) {
                    StopGuide();
                } else {
                    isRight = false;
                }
            }
        }
        else if (Singleton<GameManager>.Instance.CurLevel == 9) {
            if (stepIndex == 1) {
                if (node.Type == NodeType.Wolf && dir == GameDir.Right) {
                    StopGuide();
                }
                else {
                    isRight = false;
                }
            }
        }
        return isRight;
    }

    /// <summary>
    /// Starts only while playing at Base difficulty. Levels 2 and 9 both begin on the node at
    /// NodeDataMap[3][4], and level 1 begins on the player.
    /// </summary>
    private void OnFadeComplete(object[] param) {
        if (Singleton<GameManager>.Instance.CurGameState != GameState.Gameing)
            return;

        if (Singleton<GameManager>.Instance.GameDifficulty != GameDifficulty.Base)
            return;

        if (Singleton<GameManager>.Instance.CurLevel == 1) {
            BeginGuide();

            Player player = MonoSingleton<GameCoreLogic>.Instance.GetPlayer();
            ShowModelGuide(player.Collider, radius, GameDir.Right);
        }
        else if (Singleton<GameManager>.Instance.CurLevel == 2) {
            BeginGuide();

            BaseNode targetNode = MonoSingleton<GameCoreLogic>.Instance.NodeDataMap[3][4];
            ShowModelGuide(targetNode.Collider, radius, GameDir.Right);
        }
        else if (Singleton<GameManager>.Instance.CurLevel == 9) {
            BeginGuide();

            BaseNode targetNode = MonoSingleton<GameCoreLogic>.Instance.NodeDataMap[3][4];
            ShowModelGuide(targetNode.Collider, radius, GameDir.Right);
        }
    }

    public void StopGuide() {
        isGuideing = false;

        MonoSingleton<GuideMaskManager>.Instance.StopGuide();
        GuidePanel.HideGuide();
    }

    public void BeginGuide() {
        stepIndex = 1;
        isGuideing = true;
    }

    /// <summary>
    /// Highlights the collider on the mask with a 0.3 shrink time and closes Common-layer UI. It
    /// converts the model's world position to a screen point and then to canvas coordinates to
    /// place the finger. The hint text is the drag hint, except at level 9, which has its own text.
    /// </summary>
    public void ShowModelGuide(Collider model, float radius = 100, GameDir dir = GameDir.Right) {
        MonoSingleton<GuideMaskManager>.Instance.ShowModelGuide(model, radius, 0.3f);
        MonoSingleton<UIManager>.Instance.CloseByUILevel(UILayer.Common);

        var canvas = MonoSingleton<UIManager>.Instance.RootCanvas;
        var pos = Camera.main.WorldToScreenPoint(model.transform.position);
        Vector2 pos2 = MonoSingleton<GuideMaskManager>.Instance.WorldToCanvasPos(canvas, pos);

        GuidePanel.ShowFingerGuide(pos2, dir);
        string des = "<color=#00FF4E>按住</color>并<color=#00FF4E>拖动</color>，移动角色";
        if (Singleton<GameManager>.Instance.CurLevel == 9) {
            des = "<color=#FF0000>骷髅</color>会攻击<color=#FF0000>周围一格</color>的目标（上/下/左/右）";
        }
        GuidePanel.SetGuideText(des);
    }

    /// <summary>
    /// Closes Common-layer UI and highlights a UI rect on the mask. Unlike ShowModelGuide, it sets
    /// no finger or text.
    /// </summary>
    public void ShowUIGuide(RectTransform ui, float shrinkTime = 0.3f) {
        MonoSingleton<UIManager>.Instance.CloseByUILevel(UILayer.Common);

        MonoSingleton<GuideMaskManager>.Instance.ShowUIGuide(ui, shrinkTime);
    }
}
