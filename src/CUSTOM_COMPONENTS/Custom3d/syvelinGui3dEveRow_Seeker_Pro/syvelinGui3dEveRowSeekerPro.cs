/*
 * Drives the blinking of a seeker row's previous and next buttons. The controller builds the row
 * in Awake and raises its start-animation event with a play or stop value for either button, both
 * on clicks and from SetValue. coManage answers by starting or stopping a coroutine that keeps
 * fading that button's alpha. Unity halts coroutines when the object is disabled, so OnEnable
 * reads the stored values back and restarts blinking for any button still set to play.
 */
using syvelin.Unity;
using syvelin.Unity.Gui;
using System;
using System.Collections;
using UnityEngine;

public class syvelinGui3dEveRowSeekerPro : MonoBehaviour
{
    syvelinGui3dEveRowSeekerProController _controller = new syvelinGui3dEveRowSeekerProController();
    public syvelinIGui3dEveRowSeekerProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
        // The handler is added after onAwake, so it only hears events raised once the buttons
        // exist.
        _controller.onStartAnimationCallback += coManage;
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    /// <summary>
    /// Maps each of the four seeker values to one button and one action. Play restarts that
    /// button's blink loop and stop ends it. Any other value is ignored.
    /// </summary>
    private void coManage(syvelinIGui3dEveRowSeekerProController sender, SeekerValue value)
    {
        if (value == SeekerValue.nextPlay)
        {
            // Stopping first keeps a single loop per button, and alpha goes back to 255 so each
            // new cycle starts from fully opaque.
            StopCoroutine("co_BlinkNext");
            UnityEngine.Color32 cl = _controller.buttonNext.item.mesh.color;
            _controller.buttonNext.item.mesh.color = new UnityEngine.Color32(cl.r, cl.g, cl.b, 255);
            StartCoroutine("co_BlinkNext");
        }
        else
            if (value == SeekerValue.nextStop)
        {
            // Only the blink stops. The button is left fully opaque instead of at whatever alpha
            // the loop had reached.
            StopCoroutine("co_BlinkNext");
            UnityEngine.Color32 cl = _controller.buttonNext.item.mesh.color;
            _controller.buttonNext.item.mesh.color = new UnityEngine.Color32(cl.r, cl.g, cl.b, 255);
        }
        else
                if (value == SeekerValue.prevPlay)
        {
            StopCoroutine("co_BlinkPrev");
            UnityEngine.Color32 cl = _controller.buttonPrev.item.mesh.color;
            _controller.buttonPrev.item.mesh.color = new UnityEngine.Color32(cl.r, cl.g, cl.b, 255);
            StartCoroutine("co_BlinkPrev");
        }
        else
                    if (value == SeekerValue.prevStop)
        {
            StopCoroutine("co_BlinkPrev");
            UnityEngine.Color32 cl = _controller.buttonPrev.item.mesh.color;
            _controller.buttonPrev.item.mesh.color = new UnityEngine.Color32(cl.r, cl.g, cl.b, 255);
        }
    }

    /// <summary>
    /// Runs until stopped by name. Every 0.04 s it lowers the local copy's alpha by 10 and writes
    /// it to the mesh, and it resets to 255 when the mesh alpha reads exactly 0. From 255 the steps
    /// run 245, 235, 225.
    /// </summary>
    IEnumerator co_BlinkNext()
    {
        Color32 cl = _controller.buttonNext.item.mesh.color;
        while (true)
        {
            if (_controller.buttonNext.item.mesh.color.a == 0)
            {
                cl.a = 255;
            }
            _controller.buttonNext.item.mesh.color = new UnityEngine.Color32(cl.r, cl.g, cl.b, cl.a -= 10);
            yield return new WaitForSeconds(0.04f);
        }
    }
    /// <summary>
    /// Same loop as co_BlinkNext, driving the previous button instead.
    /// </summary>
    IEnumerator co_BlinkPrev()
    {
        Color32 cl = _controller.buttonPrev.item.mesh.color;
        while (true)
        {
            if (_controller.buttonPrev.item.mesh.color.a == 0)
            {
                cl.a = 255;
            }
            _controller.buttonPrev.item.mesh.color = new UnityEngine.Color32(cl.r, cl.g, cl.b, cl.a -= 10);
            yield return new WaitForSeconds(0.04f);
        }
    }

    /// <summary>
    /// GetValue returns previous first, then next. A button blinks again only if its stored value
    /// is play and its object is active in the hierarchy. Otherwise any loop left by name is
    /// stopped.
    /// </summary>
    void OnEnable()
    {
        Boolean tempBool1 = false;
        Boolean tempBool0 = false;
        SeekerValue[] tempValues = _controller.GetValue();
        if (tempValues[0] == SeekerValue.prevPlay)
        {
            tempBool0 = true;
        }
        if (tempValues[1] == SeekerValue.nextPlay)
        {
            tempBool1 = true;
        }
        if (_controller.buttonNext.item.gameObject.activeInHierarchy && (tempBool1 != false))
        {
            StopCoroutine("co_BlinkNext");
            StartCoroutine("co_BlinkNext");
        }
        else
        {
            StopCoroutine("co_BlinkNext");
        }

        if (_controller.buttonPrev.item.gameObject.activeInHierarchy && tempBool0 != false)
        {
            StopCoroutine("co_BlinkPrev");
            StartCoroutine("co_BlinkPrev");
        }
        else
        {
            StopCoroutine("co_BlinkPrev");
        }
    }
}
