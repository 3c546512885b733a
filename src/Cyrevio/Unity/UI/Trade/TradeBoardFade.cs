/*
 * Slides the trade board out of view while it is unpinned and the pointer is away from it. The
 * pinned flag is stored in PlayerPrefs under a key made from the local player's name, defaults to
 * pinned, and is forced to pinned while a tutorial runs. While pinned, a click outside the board
 * closes it through TradeBoardController. While unpinned and the board is open, the board moves to
 * its original position when the pointer is over it or off screen, and moves by
 * fadeOutRelativePosition otherwise. Movement is a GoKit tween of anchoredPosition, and IsShowing
 * records its target, which TradeBoard reads to decide whether the board is collapsed.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using Common.IngameMenu.IngameOptions;
using UnityGameBase.Core.XUI;
using UnityEngine;
using UnityEngine.Events;
using Common.IngameMenu.ViewControllers;

namespace Cyrevio.Unity.UI.Trade
{
  public class TradeBoardFade : MonoBehaviour
  {
    [SerializeField]
    private Toggle fadeToggle;
    [SerializeField]
    private FadeCanvasGroup fade;
    [SerializeField]
    private Vector2 fadeOutRelativePosition;
    [SerializeField]
    private float fadeTime = 0.5f;
    [SerializeField]
    private GoEaseType fadeEase = GoEaseType.BackOut;

    private RectTransform rectTx;
    private bool fadeEnabled;
    /// <summary>
    /// Cleared on every open or close. Until the pointer first reaches the board, it is not slid
    /// away, so it does not vanish right after opening.
    /// </summary>
    private bool touchedForVeryTheFirstTime = false;
    private Vector2 originalPos;
    private GoTweenFlow flow;

    public bool IsShowing { get; private set; }
    public bool IsTradeboardPinned { get; private set; }

    void Start()
    {
      IsTradeboardPinned = true;
      rectTx = GetComponent<RectTransform>();
      originalPos = rectTx.anchoredPosition;

      fade.ShowCanvasInstantly(true);

      TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeboardOpened;
      LoadToggleState();
    }

    /// <summary>
    /// During a tutorial the pinned flag is forced on and the toggle is not wired up. A missing
    /// PlayerPrefs key reads as 1, which means pinned. The explicit OnToggled call at the end
    /// applies and saves the loaded state.
    /// </summary>
    private void LoadToggleState()
    {
      if (MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning)
      {
        IsTradeboardPinned = true;
        return;
      }

      fadeToggle.onValueChanged.AddListener(OnToggled);

      string toggleKey = "TradeboardPinned_" + CommonNetworking.Instance.LocalPlayer.Details.Name;
      int intToggleState = PlayerPrefs.GetInt(toggleKey, 1);
      IsTradeboardPinned = (intToggleState == 1);
      fadeToggle.SetToggleIsOn(IsTradeboardPinned, true);

      fadeToggle.onValueChanged.AddListener(OnToggled);
      OnToggled(fadeToggle.isOn);
    }

    /// <summary>
    /// Saves the choice at once. Pinning shows the board and moves it in; unpinning only gives
    /// camera control back.
    /// </summary>
    void OnToggled(bool toggled)
    {
      if(MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning)
      {
        IsTradeboardPinned = true;
        return;
      }

      IsTradeboardPinned = toggled;
      string toggleKey = "TradeboardPinned_" + CommonNetworking.Instance.LocalPlayer.Details.Name;
      PlayerPrefs.SetInt(toggleKey, IsTradeboardPinned ? 1 : 0);
      PlayerPrefs.Save();

      if (IsTradeboardPinned)
      {
        fade.ShowCanvas(true);
        MoveToVisible();
      }
      else
      {
        CameraController.Instance.EnableUserControlling = true;
      }
    }

    void Update()
    {
      if (IsTradeboardPinned)
      {
        bool isMouseClick = Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) ||
                            Input.GetMouseButtonDown(2);
        bool isTouch = Common.Unity.Utilities.Utilities.IsPointerOverGameObject();

        if (!MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning &&
            isMouseClick && !isTouch && TradeBoardController.Instance.Tradeboard.IsBoardVisible &&
            !RectTransformUtility.RectangleContainsScreenPoint(rectTx, Input.mousePosition))
        {
          TradeBoardController.Instance.SetState(TradeboardStateEnum.Closed);
        }
      }
      else
      {
        if (fadeEnabled)
        {
          Vector3 mousePos = Input.mousePosition;
          // A pointer outside the screen counts as over the board, so leaving the window keeps the
          // board in view.
          bool isOverBoard = RectTransformUtility.RectangleContainsScreenPoint(rectTx, mousePos) ||
            (mousePos.x < 0 || mousePos.x > Screen.width || mousePos.y < 0 || mousePos.y > Screen.height);

          if (!touchedForVeryTheFirstTime)
          {
            if (isOverBoard)
            {
              touchedForVeryTheFirstTime = true;
            }
            else
            {
              return;
            }
          }

          if (isOverBoard && !fade.IsShowing)
          {
            fade.ShowCanvas(true);
            MoveToVisible();
          }
          else if (!isOverBoard && fade.IsShowing)
          {
            fade.ShowCanvas(false);
            MoveToVisible(false);
          }
        }
      }
    }

    /// <summary>
    /// Runs for both opening and closing, because OnVisible passes the finished state. fadeEnabled
    /// follows that state, and the board always returns to its visible position.
    /// </summary>
    private void OnTradeboardOpened(bool opened)
    {
      fadeEnabled = opened;
      touchedForVeryTheFirstTime = false;
      fade.ShowCanvas(true);
      MoveToVisible();
    }

    /// <summary>
    /// Returns early when the board already targets show, so repeated calls do not restart the
    /// tween. Destroying the running flow stops two tweens from fighting. With show false, an
    /// original position of (0,0) and an offset of (0,-200) give a target of (0,-200).
    /// </summary>
    private void MoveToVisible(bool show = true)
    {
      if(IsShowing == show)
      {
        return;
      }
      if (flow != null)
      {
        flow.destroy();
      }

      IsShowing = show;
      Vector2 pos = show ? originalPos : originalPos + fadeOutRelativePosition;
      GoTweenConfig conf = new GoTweenConfig();
      conf.anchoredPosition(pos, false);
      GoTween tween = new GoTween(rectTx, fadeTime, conf);

      flow = new GoTweenFlow();
      flow.insert(0, tween);
      flow.autoRemoveOnComplete = true;
      flow.play();
    }
  }
}
