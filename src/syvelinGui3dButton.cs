/*
 * Unity component for a 3D GUI button that sets up its controller in Awake and releases it in
 * OnDestroy. The down, up, lost and clicked handlers each replace the running coroutine with a
 * timed one. Three exponential easing helpers map a 0..1 progress value between two bounds.
 */
using System.Collections;
using UnityEngine;

public class syvelinGui3dButton : MonoBehaviour
{
    private syvelinGui3dButtonController _controller = new syvelinGui3dButtonController();

    public syvelinIGui3dButtonController syvelinController
    {
        get
        {
            return _controller;
        }
    }


    #region start
    /// called when gameObject is instantiated or enabled
    private void Awake()
    {
        useGUILayout = false;
        // Runs in Awake so the controller is ready before any object's Start reads
        // syvelinController.
        _controller.onAwake(gameObject);
    }

    public void OnDestroy()
    {
        _controller.onDestroy();
    }

    // init values for the gameObject (called after Awake of all instatiated objects)
    private void Start()
    {
    }

    // game logic
    private void Update()
    {
    }

    /// In "OnEnable()", you can do something when the object is actived.
    private void OnEnable()
    {
    }

    /// In "OnDisable()", you can do something when the object is inactived.
    private void OnDisable()
    {
    }
    #endregion

    #region button callbacks
    private void syvelin_on_down(syvelinIGui3dButtonController oBtn)
    {
        // Coroutines are started by name, so renaming co_select, co_unselect or co_clicked needs
        // these strings changed too; StopAllCoroutines also ends every other coroutine on this
        // component.
        StopAllCoroutines();
        StartCoroutine("co_select");
    }

    private void syvelin_on_up(syvelinIGui3dButtonController oBtn)
    {
        StopAllCoroutines();
        StartCoroutine("co_unselect");
    }

    private void syvelin_on_lost(syvelinIGui3dButtonController oBtn)
    {
        StopAllCoroutines();
        StartCoroutine("co_unselect");
    }

    private void syvelin_on_clicked(syvelinIGui3dButtonController oBtn)
    {
        StopAllCoroutines();
        StartCoroutine("co_clicked");
    }
    #endregion

    private IEnumerator co_select()
    {
        float time = 0;
        // Uses <= where the other two use <, so it runs one more frame when time lands exactly on
        // fadeTime; each pass adds the frame's deltaTime and waits a frame.
        while (time <= syvelinGui3dSystem.fadeTime)
        {
            time += Time.deltaTime;

            yield return null;
        }
        yield return null;
    }

    private IEnumerator co_unselect()
    {
        float time = 0;
        while (time < syvelinGui3dSystem.fadeTime)
        {
            time += Time.deltaTime;

            yield return null;
        }
        yield return null;
    }
    private IEnumerator co_clicked()
    {
        float time = 0;
        while (time < syvelinGui3dSystem.fadeTime)
        {
            time += Time.deltaTime;

            yield return null;
        }
        yield return null;
    }

    private float easeInOutExpo(float start, float end, float value)
    {
        // Progress is doubled so the first half eases in and the second eases out; for start 0,
        // end 1 and value 0.25 the result is 0.5 * 2^-5 = 0.015625.
        value /= .5f;
        end -= start;
        if (value < 1) return end * 0.5f * Mathf.Pow(2, 10 * (value - 1)) + start;
        value--;
        float result = end * 0.5f * (-Mathf.Pow(2, -10 * value) + 2) + start;
        if (result > end) result = end;
        if (result < start) result = start;
        return result;
    }

    private float easeOutExpo(float start, float end, float value)
    {
        end -= start;
        // For start 0, end 1 and value 0.5: 1 - 2^-5 = 0.96875.
        float result = end * (-Mathf.Pow(2, -10 * value) + 1) + start;
        if (result > end) result = end;
        if (result < start) result = start;
        return result;
    }

    private float easeInExpo(float start, float end, float value)
    {
        end -= start;
        // For start 0, end 1 and value 0.5: 2^-5 = 0.03125; value 1 gives 1.
        float result = end * Mathf.Pow(2, 10 * (value - 1)) + start;
        if (result > end) result = end;
        if (result < start) result = start;
        return result;
    }
}
