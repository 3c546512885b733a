/*
 * Fades an optional UI Image and Text together from their current colours to a target colour, or
 * sets the colour at once. FadeTo stores the target and an optional callback, then either applies
 * the colour directly or restarts the fade coroutine. The coroutine blends over roughly colorDelay
 * seconds and ends by snapping to the exact target. It then calls the callback. The target
 * persists between calls, so each OnEnable with fadeOnStart fades again to the last requested
 * colour.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Unity.UI
{
  public class FadeToColor : MonoBehaviour
  {
    /// <summary>
    /// Either graphic may stay null; every colour write goes through a null-checked SetColor.
    /// </summary>
    [SerializeField]
    private Image image;
    [SerializeField]
    private Text text;

    [SerializeField]
    private bool fadeOnStart = true;
    [SerializeField]
    private float colorDelay = 0.3f;

    public bool IsFading { get; private set; }

    private Action onDoneAction;

    /// <summary>
    /// Starts white, so the first OnEnable fade goes to white unless FadeTo ran before.
    /// </summary>
    private Color targetColor = Color.white;

    private void Awake()
    {
      if (image == null)
      {
        image = GetComponent<Image>();
      }

      if (text == null)
      {
        text = GetComponent<Text>();
      }
    }

    private void OnEnable()
    {
      if (fadeOnStart)
      {
        // This call passes no callback, so it replaces any callback stored by an earlier FadeTo.
        FadeTo(targetColor);
      }
    }

    public void FadeTo(Color c, bool immediately = false, Action onDone = null)
    {
      onDoneAction = onDone;

      targetColor = c;
      // On an inactive object a non-immediate call only stores the target and callback, because
      // coroutines cannot start there.
      if (immediately)
      {
        SetColor(image, targetColor);
        SetColor(text, targetColor);
        TrySendOnDone();
      }
      else if (gameObject.activeInHierarchy)
      {
        // A running fade is stopped first, so only one coroutine ever writes the colours and the
        // newest target wins.
        StopAllCoroutines();
        StartCoroutine(FadeToColorCoroutine());
      }
    }

    private void TrySendOnDone()
    {
      if (onDoneAction != null)
      {
        onDoneAction();
      }
    }

    private IEnumerator FadeToColorCoroutine()
    {
      float lerp = 0f;
      // Each fade starts from the colours the graphics show at the moment it starts, so an
      // interrupted fade continues smoothly from its midpoint.
      var oldImageColor = image != null ? image.color : Color.white;
      var oldTextColor = text != null ? text.color : Color.white;

      IsFading = true;

      while (lerp <= 1f)
      {
        var newImageColor = Color.Lerp(oldImageColor, targetColor, lerp);
        SetColor(image, newImageColor);
        var newTextColor = Color.Lerp(oldTextColor, targetColor, lerp);
        SetColor(text, newTextColor);
        yield return new WaitForEndOfFrame();

        // Frame time is capped at 0.05 s, so a long frame slows the fade instead of skipping it.
        // With colorDelay 0.3 at 60 fps, each step adds about 0.056, about 18 frames in total.
        var delta = Mathf.Clamp(Time.deltaTime, 0f, 0.05f);
        lerp += delta / colorDelay;
      }

      // The loop exits once lerp passes 1, possibly short of the end colour, so the exact target
      // is written here.
      SetColor(text, targetColor);
      SetColor(image, targetColor);

      IsFading = false;

      TrySendOnDone();
    }

    private void SetColor(Text i, Color c)
    {
      if (i != null)
      {
        i.color = c;
      }
    }

    private void SetColor(Image i, Color c)
    {
      if (i != null)
      {
        i.color = c;
      }
    }
  }
}
