using UnityEngine;
/// <summary>
///     Class to Animate the GameObject.
/// </summary>
public class NoticeAnimation : UnityGameBase.GameComponent<GameRoot>
{
    [SerializeField]
    private float animationScaleFactor = 1.2f;

    private Vector3 defaultScale;

    private void Start()
    {
        // Captured at Start; a Notice call before Start scales from and back to a zero vector.
        defaultScale = this.transform.localScale;
    }
    /// <summary>
    /// Plays if the wisperplayer frame is changed
    /// </summary>
    public void NoticePlayerFrameChange()
    {
        Vector3 newScale = defaultScale * animationScaleFactor;
        // Grows to the scale factor in 0.1 s, then shrinks back; e.g. 1 becomes 1.2, then 1 again.
        this.BlinkAnimate(newScale, 0.1f, (param1) => { this.BlinkAnimate(defaultScale, 0.1f); });
    }

    /// <summary>
    /// Plays if the wisper-Button is changed
    /// </summary>
    public void NoticeButtonChange()
    {
      Vector3 newScale = defaultScale * animationScaleFactor;
      this.BlinkAnimate(newScale, 0.1f, (param1) => { this.BlinkAnimate(defaultScale); });
    }

    public void NoticeDiceChange()
    {
      Vector3 newScale = defaultScale * animationScaleFactor;
      this.BlinkAnimate(newScale, 0.1f, (param1) => { this.BlinkAnimate(defaultScale); });
    }

    /// <summary>
    /// Animation called when changing profil of other player in wisperbox
    /// </summary>
    /// <param name="scale">Scale to be changed to</param>
    /// <param name="duration">duration of the scaleing motion</param>
    /// <param name="onFinish">callback after finishing the first scaling</param>
    public void BlinkAnimate(Vector3 scale, float duration = 0.1f, System.Action<AbstractGoTween> onFinish = null)
    {
      if (transform != null)
      {
        ScaleTweenProperty scaleProp = new ScaleTweenProperty(scale);

        GoTweenConfig goConfig = new GoTweenConfig();
        goConfig.addTweenProperty(scaleProp);
        // onFinish runs when this single scale tween completes, which is how the second half of a
        // blink is chained.
        GoTween goTween = new GoTween(this.transform, duration, goConfig, onFinish);

        Go.addTween(goTween);
        // The tween is registered with Go before play, so Go drives its updates.
        goTween.play();
      }
    }
}
