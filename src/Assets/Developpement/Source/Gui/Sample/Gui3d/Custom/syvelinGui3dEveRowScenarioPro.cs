using UnityEngine;

/// <summary>
/// Behaviour that blinks the scenario icon for as long as the controller's value is true.
/// </summary>
public class syvelinGui3dEveRowScenarioPro : MonoBehaviour
{
    private syvelinGui3dEveRowScenarioProController _controller = new syvelinGui3dEveRowScenarioProController();

    //--------------------------------------------------------
    public syvelinGui3dEveRowScenarioPro()
    {
    }

    //--------------------------------------------------------
    public syvelinIGui3dEveRowScenarioProController syvelinController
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

        // coManage starts or stops the blink each time the controller invokes this callback.
        _controller.animationStartChangeCallback += coManage;
    }

    //-------------------------------------------------------
    private void OnEnable()
    {
        // Deactivating the GameObject stops its coroutines, so the blink is restarted here if the
        // value is still true.
        if (_controller.scenario.item.gameObject.activeInHierarchy && _controller.GetValue())
        {
            StopAllCoroutines();
            StartCoroutine("co_Blink");
        }
        else
        {
            StopAllCoroutines();
        }
    }

    //-------------------------------------------------------
    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    //---------------------------------------------------------
    private void coManage(syvelinIGui3dEveRowScenarioProController sender)
    {
        if (sender.GetValue())
        {
            // Stop first so two blink loops never run at the same time.
            StopAllCoroutines();

            // StartCoroutine cannot run on an inactive or disabled behaviour.
            if (isActiveAndEnabled)
            {
                StartCoroutine("co_Blink");
            }
        }
        else
        {
            Color32 cl = _controller.scenario.item.mesh.color;

            StopAllCoroutines();
            // The blink can stop mid-fade, so the icon's colour is kept but its alpha is reset to
            // full.
            _controller.scenario.item.mesh.color = new Color32(cl.r, cl.g, cl.b, 255);
        }
    }

    //-------------------------------------------------------------------------------------------------
    private System.Collections.IEnumerator co_Blink()
    {
        // The colour is taken from the mesh, and each pass lowers its alpha by 10 every 0.04 s.
        // The loop never ends by itself; only StopAllCoroutines ends it.
        Color32 cl = _controller.scenario.item.mesh.color;

        while (true)
        {
            if (_controller.scenario.item.mesh.color.a == 0)
            {
                cl.a = 255;
            }
            _controller.scenario.item.mesh.color = new Color32(cl.r, cl.g, cl.b, cl.a -= 10);
            yield return new WaitForSeconds(.04f);
        }
    }
}
