/*
 * Shows a short text label that starts at a screen point stored beforehand from a world position.
 * The label drifts by a fraction of the screen size along an easing curve, has its colour tweened
 * to TextColor and later to full transparency, and then hides its screen. SetPosition has to run
 * before Show, because Show reads the stored point to place the label. Each Show destroys any
 * earlier flow and builds a new one from three tweens, and that flow's completion handler calls
 * Hide.
 */
using System;
using UnityEngine;
using UnityGameBase.Core;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Common.Unity;

public class AnimatedTextInfoScreen : BaseScreen
{

    public string Text { get; set; }
    public Color TextColor { get; set; }

    [SerializeField]
    private float duration = 1.2f;
    [SerializeField]
    private float fadeInDuration = 0.2f;
    [SerializeField]
    private float fadeOutDuration = 0.2f;
    /// <summary>
    /// The two components are multiplied by Screen.width and Screen.height and added to the label's
    /// start position. For example, (0, 0.1) on a 1080-pixel-high screen gives an offset of (0,
    /// 108).
    /// </summary>
    [Tooltip("Us a normalized vector like (0.5, 0.2) ==> (Screen.width * 0.5, Screen.height * 0.2)")]
    [SerializeField]
    private Vector2 relativeScreenMovement01 = new Vector2(0f, 0.1f);
    [SerializeField]
    private GoEaseType easeType = GoEaseType.SineInOut;
    private LocalizedTextComponent textComponent;

    private Vector2 position;
    private GoTweenFlow flow;
    private GoTween tweenMove, tweenFadeOut, tweenFadeIn;
    private GoTweenConfig config, configFadeIn, configFadeOut;
    private Func<float, float, float, float, float> easeFunc;

    public void SetPosition(Vector3 pos)
    {
        // Converts through Camera.main to a screen point and only stores it; nothing moves until
        // the next Show.
        position = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);
    }


    public override void Show(Action onDone = null)
    {
        base.Show(onDone);

        textComponent = GetWidget<LocalizedTextComponent>("Root", "Text");
        textComponent.text = Text;
        textComponent.color = TextColor;

        if (flow != null)
        {
            flow.destroy();
        }

        RectTransform rectTx =  textComponent.transform as RectTransform;

        Vector2 start;
        // Maps the stored screen point into the parent rectangle's local space. The null camera is
        // the form used for overlay canvases.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTx.parent as RectTransform, position, null, out start);

        rectTx.anchoredPosition = start;

        // Holds the full offset reached when the eased progress is 1.
        Vector2 relative = new Vector2(relativeScreenMovement01.x*Screen.width, relativeScreenMovement01.y*Screen.height);

        easeFunc = GoTweenUtils.easeFunctionForType(easeType);
        float elapsedTime = 0f;

        config = new GoTweenConfig()
            .onUpdate(prop =>
        {
            // The step is capped at 0.05 seconds so a frame hitch cannot make the label jump. A
            // 0.2-second frame advances elapsedTime by only 0.05.
            float deltaTime = Mathf.Clamp(Time.deltaTime, 0, 0.05f);
            elapsedTime += deltaTime;
            // Called with begin 0, change 1 and the screen's duration, so the result is the eased
            // progress that scales the relative offset.
            var newPosOffset = easeFunc(elapsedTime, 0, 1, duration);
            rectTx.anchoredPosition = start + relative * newPosOffset;
        });

        tweenMove = new GoTween(gameObject, duration, config);
        // Same RGB as the text, with alpha 0. The fade-out tweens the colour to this value.
        Color endColor = new Color(TextColor.r, TextColor.g, TextColor.b, 0);
        configFadeIn = new GoTweenConfig().colorProp("color", TextColor);
        configFadeOut = new GoTweenConfig().colorProp("color", endColor);

        tweenFadeIn = new GoTween(textComponent, fadeInDuration, configFadeIn);
        tweenFadeOut = new GoTween(textComponent, fadeOutDuration, configFadeOut);

        flow = new GoTweenFlow();
        flow.insert(0, tweenMove);
        flow.insert(0, tweenFadeIn);
        // The fade-out is placed so it ends together with the move. With the defaults it starts at
        // 1.2 - 0.2 = 1.0 and finishes at 1.2.
        flow.insert(duration - fadeOutDuration, tweenFadeOut);
        flow.autoRemoveOnComplete = true;

        // The flow's completion is the only point where the screen hides itself.
        flow.setOnCompleteHandler((t) =>
        {
            Hide();
        });

        flow.play();
    }

}
