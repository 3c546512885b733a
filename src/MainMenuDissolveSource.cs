/*
 * Feeds dissolve shader parameters to every Renderer under this object's parent through one shared
 * MaterialPropertyBlock: distance, this object's position as center, interpolation, and, when a
 * MainMenu singleton exists, a color. Update pushes the distance and position every frame, in the
 * editor too, and keeps the color last set by UpdateRenderers because the block is reused.
 * UpdateRenderers rebuilds the block and refetches renderers, inactive ones included, so callers
 * run it before activating or changing the tile. TweenDissolveDistance animates the distance
 * linearly with a Go tween.
 */
using System;
using UnityEngine;
using Common.Unity.Utilities;
using GameHub;

[ExecuteInEditMode]
public class MainMenuDissolveSource : MonoBehaviour
{
    Renderer[] dissolvedRenderers;
    MaterialPropertyBlock mpb;

    /// <summary>
    /// Public and serialized so tile scripts and tweens can write it directly. Update reads it each
    /// frame.
    /// </summary>
    [SerializeField] public float dissolveDistance = 10000F;

    [SerializeField] float dissolveInterpolation = 1F;

    private void OnEnable()
    {
        CreateMpb();
    }

    private void CreateMpb()
    {
        if (mpb == null)
            mpb = new MaterialPropertyBlock();
    }

    void Update()
    {
        // Without a parent there is nothing to dissolve, and the block is not pushed.
        if (transform.parent != null)
        {
            mpb.SetFloat("_Distance", dissolveDistance);
            mpb.SetVector("_Center", transform.position);
            mpb.SetFloat("_Interpolation", dissolveInterpolation);

            // In the editor outside play mode, renderers are refetched every frame so added or
            // removed children take effect at once.
            if(Application.isEditor && !Application.isPlaying)
            {
                dissolvedRenderers = transform.parent.GetComponentsInChildren<Renderer>();
            }
            else if (dissolvedRenderers == null)
            {
                UpdateRenderers();
            }

            // A destroyed renderer compares equal to null. Any such entry triggers a full refetch
            // after this pass.
            bool updateRenderers = false;
            foreach (var dissolvedRenderer in dissolvedRenderers)
            {
                if (dissolvedRenderer!= null)
                    dissolvedRenderer.SetPropertyBlock(mpb);
                else
                    updateRenderers = true;
            }

            if (updateRenderers)
                UpdateRenderers();
        }
    }

    private void OnDrawGizmos()
    {
        if (transform.parent != null)
        {
            Gizmos.DrawLine(transform.position, transform.parent.position);
            Gizmos.DrawWireSphere(transform.position, 0.5F);
        }
    }

    public float GetDissolveDistance()
    {
        return dissolveDistance;
    }

    public void SetDissolveDistance(float newDistance)
    {
        dissolveDistance = newDistance;
    }

    public void TweenDissolveDistance(float fromDistance, float toDistance, float duration, Action onFinish= null)
    {
        dissolveDistance = fromDistance;

        float relativeStepPosition = toDistance - fromDistance;
        var easeFunc = GoTweenUtils.easeFunctionForType(GoEaseType.Linear);

        var animConfig = new GoTweenConfig()
             .onUpdate(prop =>
             {
                 // Uses the tween's own elapsed time, not capped. From 0 to 10 over 2 s, the
                 // distance is 5 at 1 s.
                 var dissolveTime = easeFunc(prop.totalElapsedTime, 0, 1, duration);
                 dissolveDistance = fromDistance + dissolveTime * relativeStepPosition;
             });

        GoTween dissolveTween = new GoTween(this, duration, animConfig, animTween =>
        {
            if (onFinish != null)
                onFinish();
        });

        Go.addTween(dissolveTween);
        dissolveTween.play();
    }

    public void UpdateRenderers()
    {
        CreateMpb();
        mpb.SetFloat("_Distance", dissolveDistance);
        mpb.SetVector("_Center", transform.position);
        mpb.SetFloat("_Interpolation", dissolveInterpolation);

        // The color is set only when a MainMenu exists. Otherwise the block keeps whatever color
        // it had.
        if (MonoBehaviourSingleton<MainMenu>.Instance != null)
        {
            var currentColor = MonoBehaviourSingleton<MainMenu>.Instance.Colors.CurrentColor;
            mpb.SetColor("_DissolveColor", currentColor);
        }

        // Unlike Update, this has no parent check, so the source must have a parent when it is
        // called.
        dissolvedRenderers = transform.parent.GetComponentsInChildren<Renderer>(true);
        foreach (var dissolvedRenderer in dissolvedRenderers)
        {
            dissolvedRenderer.SetPropertyBlock(mpb);
        }
    }

    void OnDestroy()
    {
        if (Application.isPlaying)
        {
            // In play mode, every material returned by materials for the parent's renderers,
            // inactive ones included, is destroyed along with this source.
            dissolvedRenderers = transform.parent.GetComponentsInChildren<Renderer>(true);
            foreach (var dissolvedRenderer in dissolvedRenderers)
            {
                foreach (var material in dissolvedRenderer.materials)
                {
                    Destroy(material);
                }
            }
        }
    }
}
