/*
 * Colour imposter prerenderer that renders into a camera-sized ARGB32 target with 8x multisampling
 * and a 24-bit depth buffer, and requests no depth texture.
 */
using UnityEngine;

public class CameraImposterColorPrerenderer : CameraImposterPrerenderer
{
    protected override RenderTexture CreateRenderTexture()
    {
        var rt = new RenderTexture(camera.pixelWidth, camera.pixelHeight, 24, RenderTextureFormat.ARGB32)
        {
            antiAliasing = 8
        };

        return rt;
    }

    protected override bool ShouldRenderDepth()
    {
        return false;
    }

}
