/*
 * Depth imposter prerenderer that requests a depth texture from the camera and renders into a
 * camera-sized single-channel float target with no depth buffer. After the camera renders, it
 * draws a full-viewport quad with the first pass of depthToColorMaterial.
 */
using UnityEngine;

public class CameraImposterDepthPrerenderer : CameraImposterPrerenderer
{
    [SerializeField]
    private Material depthToColorMaterial;

    protected override RenderTexture CreateRenderTexture()
    {
        RenderTexture rt = null;

        rt = new RenderTexture(camera.pixelWidth, camera.pixelHeight, 0, RenderTextureFormat.RFloat);

        return rt;
    }

    protected override bool ShouldRenderDepth()
    {
        return true;
    }

    private void OnPostRender()
    {
        depthToColorMaterial.SetPass(0);
        GL.PushMatrix();
        // LoadOrtho maps the 0..1 vertex coordinates below onto the whole viewport, and the
        // texture coordinates cover the same 0..1 range.
        GL.LoadOrtho();
        GL.Begin(GL.QUADS);
        GL.TexCoord2(0, 0); GL.Vertex3(0, 0, 0.1f); // bottom left
        GL.TexCoord2(1, 0); GL.Vertex3(1, 0, 0.1f); // bottom right
        GL.TexCoord2(1, 1); GL.Vertex3(1, 1, 0.1f); // top right
        GL.TexCoord2(0, 1); GL.Vertex3(0, 1, 0.1f); // top left
        GL.End();
        GL.PopMatrix();
    }
}
