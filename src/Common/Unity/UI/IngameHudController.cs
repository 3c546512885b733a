/*
 * Singleton base for the in-game HUD. It drives show and hide animator triggers, toggles input on
 * a canvas group, and on Start hands its tutorial UI references to the tutorial controller if one
 * exists.
 */
using Common.Unity.Utilities;

using UnityEngine;

namespace Common.Unity.UI
{
  public class IngameHudController : MonoBehaviourSingleton<IngameHudController>
  {
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private TutorialUiReferences refs;

    [SerializeField]
    private GameObject uiCenter;

    public GameObject UiCenter { get { return uiCenter; } }

    /// <summary>
    /// Starts false, so the SetHudVisible(true) call in Start always fires the "show" trigger once.
    /// </summary>
    private bool isVisible;

    protected virtual void Start()
    {
      SetHudVisible(true);

      if (Common.Unity.Utilities.MonoBehaviourSingleton<Common.IngameMenu.ViewControllers.IngameTutorialController>.Instance != null)
      {
        Common.Unity.Utilities.MonoBehaviourSingleton<Common.IngameMenu.ViewControllers.IngameTutorialController>.Instance.AddUiReference(refs);
      }
    }

    public void SetHudVisible(bool visible)
    {
      // Repeated calls with the same value are ignored, so the animator never gets a second
      // identical trigger queued.
      if (isVisible != visible)
      {
        isVisible = visible;
        animator.SetTrigger(visible ? "show" : "hide");
      }
    }

    public void SetHudInteractable(bool interactable)
    {
      if (canvasGroup != null)
      {
        canvasGroup.interactable = interactable;
      }
    }
  }
}
