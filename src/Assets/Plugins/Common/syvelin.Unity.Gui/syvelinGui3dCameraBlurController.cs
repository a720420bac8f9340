/*
 * Renders a camera into its own small RenderTexture, m_size pixels wide with a height taken from
 * the screen aspect, and rebuilds it when the screen changes. ComputeTextureBounds maps a GUI
 * item's world bounds into main-camera viewport space, where an on-screen item falls within 0 to
 * 1. onAwake must receive the camera before use, and onDestroy unsubscribes and releases the
 * texture.
 */
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dCameraBlurController : syvelinIGui3dCameraBlurController
{
    // properties
    public RenderTexture texture
    {
        get { return m_renderTexture; }
    }

    public void ComputeTextureBounds(syvelinIGui3dItem item, out Vector2 offset, out Vector2 size)
    {
        // The out parameters must be assigned; both are overwritten below.
        offset = Vector2.zero;
        size = Vector2.one;
        
        Bounds bounds = item.bounds;
        Vector3 vMin = syvelin.Unity.Gui.System.mainCamera.camera.WorldToViewportPoint(bounds.min);
        Vector3 vMax = syvelin.Unity.Gui.System.mainCamera.camera.WorldToViewportPoint(bounds.max);

        // Only x and y are kept. Bounds from viewport (0.25, 0.25) to (0.75, 0.5) give offset
        // (0.25, 0.25) and size (0.5, 0.25).
        offset = vMin;
        size = vMax - vMin;
    }
    public void onAwake(Camera oObj)
    {
        m_camera = oObj;
        // Height is the width divided by the aspect, so 128 at 16/9 gives 72; the texture has a
        // 24-bit depth buffer.
        m_renderTexture = new RenderTexture(m_size, (int)(m_size / syvelinSystem.aspect), 24);
        m_camera.targetTexture = m_renderTexture;

        // Delegates compare by target and method, so the new instance in onDestroy removes this
        // subscription.
        syvelinSystem.onScreenChangedCallback += new syvelinSystem.PtrOnScreenChanged(on_screen_changed);
    }
    public void onDestroy()
    {
        syvelinSystem.onScreenChangedCallback -= new syvelinSystem.PtrOnScreenChanged(on_screen_changed);

        // The target is cleared first, so the camera is not left holding a released texture.
        m_camera.targetTexture = null;
        if (m_renderTexture != null)
        {
            m_renderTexture.Release();
            m_renderTexture = null;
        }
    }

    void on_screen_changed()
    {
        // m_renderTexture
        if (m_renderTexture != null)
        {
            // The old texture is released before being replaced, so its GPU memory is freed.
            m_renderTexture.Release();
            m_renderTexture = null;
        }

        m_camera.enabled = false;
        m_renderTexture = new RenderTexture(m_size, (int)(m_size / syvelinSystem.aspect), 24);
        m_camera.targetTexture = m_renderTexture;
        m_camera.enabled = true;
    }

    private Camera m_camera;
    private RenderTexture m_renderTexture;
    /// <summary>
    /// Width of the render texture in pixels.
    /// </summary>
    private int m_size = 128;
}
