/*
 * Composites the prerendered imposter textures onto the main camera's output. When imposters are
 * supported, the main camera stops clearing. Otherwise it clears to a solid colour and this object
 * is deactivated. OnRenderImage blits the colour texture into dest and then the depth texture,
 * each with its own material.
 */
using UnityEngine;

public class CameraImposterRenderer : MonoBehaviour {
    [SerializeField]
    private Material renderColorMaterial;
    [SerializeField]
    private Material renderDepthMaterial;

    [SerializeField]
    private CameraImposterColorPrerenderer cameraImposterColorPrerenderer;
    [SerializeField]
    private CameraImposterDepthPrerenderer cameraImposterDepthPrerenderer;

    private void Awake()
    {
        bool imposterIsSupported = CameraImposterPrerenderer.IsSupported();

        if (imposterIsSupported)
        {
            Camera.main.clearFlags = CameraClearFlags.Nothing;
        }
        else
        {
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            gameObject.SetActive(false);
        }
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (cameraImposterColorPrerenderer != null)
        {
            Graphics.Blit(cameraImposterColorPrerenderer.Rt, dest, renderColorMaterial);
        }

        if (cameraImposterDepthPrerenderer != null)
        {
            // This blit runs second, so it draws into dest after the colour blit.
            Graphics.Blit(cameraImposterDepthPrerenderer.Rt, dest, renderDepthMaterial);
        }
    }
}
