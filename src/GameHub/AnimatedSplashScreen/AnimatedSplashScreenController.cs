/*
 * Leaves the splash scene for GameRoot's default scene, either after a fade when any key is
 * pressed or at once through AnimationTriggerStartGame, which also hides the particles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Common.Unity.UI;
using Common.Unity.Utilities;

namespace GameHub.AnimatedSplashScreen
{
  public class AnimatedSplashScreenController : MonoBehaviour
  {
    [SerializeField]
    private GameObject particleParent;
    [SerializeField]
    private FadeCanvasGroup fadeCg;

    private void Update()
    {
      if (Input.anyKeyDown)
      {
        // The scene loads only in the completion callback, once the fade finishes.
        fadeCg.ShowCanvas(true, () =>
        {
          SceneManager.LoadScene(GameRoot.GetDefaultScene());
        });
      }
    }

    public void AnimationTriggerStartGame()
    {
      particleParent.SetActive(false);
      SceneManager.LoadScene(GameRoot.GetDefaultScene());
    }
  }
}
