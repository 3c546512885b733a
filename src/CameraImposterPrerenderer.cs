/*
 * Base class for one-shot imposter captures. Awake disables the camera so it never renders by
 * itself. On unsupported devices (OpenGL ES 2), Awake also deactivates the GameObject. Start
 * creates the subclass's render texture, waits one frame, and then renders into it exactly once
 * through RenderImposter. The listed objects can be activated before that render and deactivated
 * after it. The texture is released in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(CameraEffectsSwitcher))]
public abstract class CameraImposterPrerenderer : MonoBehaviour
{
    public RenderTexture Rt;

    [SerializeField]
    private bool activateObjects = true;

    [SerializeField]
    private bool deactivateObjects = true;

    [SerializeField]
    private bool debugUpdatePerFrame;

    [SerializeField]
    private GameObject[] objectsToManage;

    protected new Camera camera;

    private CameraEffectsSwitcher cameraEffectsSwitcher;

    protected abstract RenderTexture CreateRenderTexture();

    protected abstract bool ShouldRenderDepth();

    private void Awake()
    {
        camera = GetComponent<Camera>();
        cameraEffectsSwitcher = GetComponent<CameraEffectsSwitcher>();
        camera.enabled = false;

        if (!IsSupported())
        {
            gameObject.SetActive(false);
            Debug.LogWarning("Camera imposter is not supported");
        }
    }

    private System.Collections.IEnumerator Start()
    {
        if (!IsSupported())
        {
            yield return null;
        }
        else
        {
            if (debugUpdatePerFrame)
            {
                Debug.LogWarning("CameraImposterPrerenderer: UPDATING PER FRAME!");
            }

            Rt = CreateRenderTexture();

            yield return null;

            RenderImposter();
        }
    }

    private void OnDestroy()
    {
        DestroyRt();
    }

    public static bool IsSupported()
    {
        var graphicsDeviceType = SystemInfo.graphicsDeviceType;
        return (!(graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2));
    }

    private void RenderImposter()
    {
        if (activateObjects)
        {
            foreach (var gameObject in objectsToManage)
            {
                gameObject.SetActive(true);
            }
        }

        // Each subclass chooses the depth mode: the depth prerenderer asks for
        // DepthTextureMode.Depth and the colour one for None.
        camera.depthTextureMode = ShouldRenderDepth() ? DepthTextureMode.Depth : DepthTextureMode.None;
        camera.targetTexture = Rt;
        camera.Render();
        // Effects are switched off only after Render, so they still apply to this capture.
        cameraEffectsSwitcher.SetEffects(false);
        // Keeps the colour contents and discards only the depth contents.
        Rt.DiscardContents(false, true);

        if (deactivateObjects)
        {
            foreach (var gameObject in objectsToManage)
            {
                gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Rt always ends up null, so calling this again does nothing more.
    /// </summary>
    private void DestroyRt()
    {
        if (Rt != null)
        {
            Rt.Release();
        }

        Rt = null;
    }
}
