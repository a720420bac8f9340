using UnityEngine;

/// <summary>
/// Behaviour that owns the lock-row controller and plays an error blink on the lock icon when the
/// controller reports a wrong password.
/// </summary>
public class syvelinGui3dEveRowLockPro : MonoBehaviour
{
    private syvelinGui3dEveRowLockProController _controller = new syvelinGui3dEveRowLockProController();

    //--------------------------------------------------------
    public syvelinGui3dEveRowLockPro()
    {
    }

    //--------------------------------------------------------
    public syvelinIGui3dEveRowLockProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    //-------------------------------------------------------
    /// <summary>
    /// Use this method to declare all variable and resource needed for the script.
    /// </summary>
    private void Awake()
    {
        // This class use a Sprite (Do not build derivated class that use a MeshText) manager which
        // means this component cannot be translated, rotated, etc. only scale will be uses.
        useGUILayout = false;

        // Requiered to call the inherited controller Awake method. Note that this controller extends
        // syvelinIGui3dBaseController
        _controller.onAwake(this);

        // The controller invokes this only after a wrong password. StartCoroutine cannot run on an
        // inactive or disabled behaviour, so the blink is skipped in that case.
        _controller.onStartAnimationCallback += (sender) =>
        {
            if (isActiveAndEnabled)
            {
                StartCoroutine("co_BlinkError");
            }
        };
    }

    //-------------------------------------------------------
    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    //-------------------------------------------------------------------------------------------------
    private System.Collections.IEnumerator co_BlinkError()
    {
        Color32 cl = Color.red;

        // The counter only advances when the alpha read back from the mesh has dropped below 0.1.
        // The icon therefore fades out twice before the loop ends.
        for (int i = 0; i < 2; )
        {
            if (_controller.lockButton.item.mesh.color.a < 0.1f)
            {
                i++;
                cl.a = 255;
            }
            // The compound assignment both lowers cl.a and stores the result in cl, so each pass
            // is 10 lower than the last: 255, 245, 235 and so on.
            _controller.lockButton.item.mesh.color = new Color32(cl.r, cl.g, cl.b, cl.a -= 10);
            yield return new WaitForSeconds(.01f);
        }

        // The fade leaves the icon red and faded. Restore the texture, UV and colour that match
        // the current lock state.
        if (_controller.GetValue())
        {
            _controller.lockButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
            Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("lock");
            _controller.lockButton.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
            _controller.lockButton.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
            _controller.lockButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        }
        else
        {
            _controller.lockButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
            Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("lock");
            _controller.lockButton.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
            _controller.lockButton.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
            _controller.lockButton.item.mesh.color = Color.white;
        }
    }
}
