/*
 * A MonoBehaviour wrapper creates a tab-list controller and hands Unity's Awake and OnDestroy to
 * it. The controller wraps a button controller whose own texture, colour and text are blanked, and
 * in onAwake it builds a vertical child list under the button's item to show the content.
 * update_presentation sizes the panel to the camera view width and positions it from isHide, but
 * only while no slide is running. It always stretches each list child to the panel width. Show,
 * Hide and Animate move the item vertically over 0.25 s with new animation components, and
 * isOnAnimation keeps the layout from moving the item during a slide. onStartAnimation and
 * onEndAnimation are raised as those slides begin and finish.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * syvelinGui3dEveTabListPro
 *
 *  MonoBehaviour class
 */
public class syvelinGui3dEveTabListPro : MonoBehaviour
{
    private syvelinGui3dEveTabListProController _controller = new syvelinGui3dEveTabListProController();
    public syvelinIGui3dEveTabListProController syvelinController { get { return _controller; } }

    /// <summary>
    /// Turning off useGUILayout skips Unity's GUI layout pass for this behaviour; the controller is
    /// then set up with this behaviour.
    /// </summary>
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}


/* syvelinGui3dEveTabListProController *
 * 
 *  public class
 */
public class syvelinGui3dEveTabListProController : syvelinIGui3dBaseController, syvelinIGui3dEveTabListProController
{
    /// <summary>
    /// The wrapped button supplies the item, text and depth that this controller exposes.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    private syvelinIGui3dListProController _list;
    private syvelinGui3dEveTabListEndAnimationProEvent _onEndAnimation;
    public syvelinGui3dEveTabListEndAnimationProEvent onEndAnimation { get { return _onEndAnimation; } set { _onEndAnimation = value; } }

    private syvelinGui3dEveTabListEndAnimationProEvent _onStartAnimation;
    public syvelinGui3dEveTabListEndAnimationProEvent onStartAnimation { get { return _onStartAnimation; } set { _onStartAnimation = value; } }

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }

    private float _zHeight;
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    bool isHide = true;
    /// <summary>
    /// Set true when a slide starts and false in the Show and Hide end callbacks; while true,
    /// update_presentation leaves size and position alone.
    /// </summary>
    bool isOnAnimation;

    public string label { get { return _base.text.text; } set { _base.text.text = value; } }
    public syvelinIGui3dListProController list { get { return _list; } set { _list = value; } }

    /// <summary>
    /// _list is created in onAwake, so this count is only available after onAwake or after the list
    /// has been assigned.
    /// </summary>
    public int ChildCount { get { return _list.children.Count; } }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        _base.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {

        };

        //Nothing shows for this item, Use children for showing the contents
        _base.item.mesh.texture = null;
        // A null texture and a fully transparent colour leave the button's own surface invisible.
        _base.item.mesh.color = new Color(0, 0, 0, 0);
        _base.text.text = string.Empty;



        //List
        _list = syvelin.Unity.Gui.System.CreateList();
        // Parenting the list under the button item makes the list move with the item during
        // slides.
        _list.item.transform.parent = _base.item.transform;
        _list.horizontal = false;
        _list.item.mesh.texture = null;
        _list.item.mesh.color = new Color(0, 0, 0, 0);

        // With the scroll bar off and no outline, the list shows only its centered children.
        _list.scrollBar.item.isActive = false;
        _list.outline = false;

        _list.item.name = "list";
        _list.centerItems = true;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Layer changes go to both the button item and the list item so they render together.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _base.item.layer = oObj.layer;
        _list.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Transparency is applied to both items so the list fades with the panel.
        _base.item.transparency = transparency;
        _list.item.transparency = transparency;
    }

    private void update_presentation()
    {
        // Skipped during a slide so the layout does not fight the animation. Example: worldViewMin
        // = (-5, -3), worldViewDelta.x = 10 and a row height of 1 give size (9, 2, 0). With isHide
        // true the position is (-4, 5); otherwise it is (-4, -1), one panel height above the
        // bottom of the view.
        if (isOnAnimation == false)
        {
            if (isHide)
            {
                // The two-argument Vector3 constructor sets z to 0, so the panel has no depth.
                _base.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(0), 2);
                _base.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(0), 5, _base.item.transform.localPosition.z);

                _list.item.size = _base.item.size;
            }
            else
            {
                _base.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(0), 2);
                _base.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(0), syvelin.Unity.Gui.System.mainCamera.worldViewMin.y + _base.item.size.y, _base.item.transform.localPosition.z);
                _list.item.size = _base.item.size;
            }
        }
        //the list will stretch all its child on the X and not on the Y axis
        Vector3 size = _base.item.size;
        // Children keep their own height but take the panel's width and depth, even while a slide
        // is running.
        for (int i = 0; i < _list.children.Count; i++)
        {
            syvelinIGui3dBaseController child = _list.children[i];
            size.y = child.item.size.y;
            child.item.size = size;
        }
    }

    /// <summary>
    /// Only acts when isHide is true. It raises onStartAnimation, marks the slide as running and
    /// flips isHide before the clip runs, so repeated calls during the slide are ignored.
    /// </summary>
    private void Show()
    {
        if (isHide == true)
        {
            if (_onStartAnimation != null)
                _onStartAnimation.Invoke();
            isOnAnimation = true;

            syvelinAnimationClipEmpty animationClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip syvelinAnimationClip = animationClip.syvelinAnimationClip;

            isHide = !isHide;
            syvelinAnimationClip.duration = 0.25f;
            syvelinAnimationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
            syvelinAnimationClip.start = _base.item.transform.position;


            Vector3 pos;
            // The target keeps x and z and moves y to the top of the camera view.
            pos = new Vector3(_base.item.transform.position.x, syvelin.Unity.Gui.System.mainCamera.worldViewMax.y, _base.item.transform.position.z);
            syvelinAnimationClip.end = pos;
            // The start callback puts the item at the first interpolated point straight away.
            syvelinAnimationClip.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            syvelinAnimationClip.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            syvelinAnimationClip.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                // Applies the final point, then clears isOnAnimation so update_presentation takes
                // over positioning again before onEndAnimation is raised.
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                isOnAnimation = false;
                if (_onEndAnimation != null)
                    _onEndAnimation.Invoke();
            };
            syvelinAnimationClip.Start(0);
        }
    }

    /// <summary>
    /// Only acts when shown. isHide is flipped immediately here, and onStartAnimation is raised
    /// from the clip's start callback instead of up front.
    /// </summary>
    public void Hide()
    {
        if (isHide == false)
        {
            isOnAnimation = true;

            syvelinAnimationClipEmpty animationClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip syvelinAnimationClip = animationClip.syvelinAnimationClip;

            isHide = !isHide;
            syvelinAnimationClip.duration = 0.25f;
            syvelinAnimationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
            syvelinAnimationClip.start = _base.item.transform.position;


            Vector3 pos;
            // The target keeps x and z and moves y to 5, the same height update_presentation uses
            // for the hidden layout.
            pos = new Vector3(_base.item.transform.position.x, 5, _base.item.transform.position.z);
            syvelinAnimationClip.end = pos;
            syvelinAnimationClip.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                if (_onStartAnimation != null)
                    _onStartAnimation.Invoke();
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            syvelinAnimationClip.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            syvelinAnimationClip.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                isOnAnimation = false;
                if (_onEndAnimation != null)
                    _onEndAnimation.Invoke();
            };
            syvelinAnimationClip.Start(0);
        }
    }

    /// <summary>
    /// Animate(true) is Show. Animate(false) on a shown panel slides it to y = 5 and then calls
    /// Show to slide it back, so onStartAnimation fires only for the second leg while
    /// onEndAnimation fires once, at the end of that leg.
    /// </summary>
    public void Animate(bool show)
    {
        if (show == false)
        {
            if (isHide == false)
            {
                isOnAnimation = true;

                syvelinAnimationClipEmpty animationClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
                syvelinIAnimationClip syvelinAnimationClip = animationClip.syvelinAnimationClip;

                syvelinAnimationClip.duration = 0.25f;
                syvelinAnimationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
                syvelinAnimationClip.start = _base.item.transform.position;


                Vector3 pos;
                pos = new Vector3(_base.item.transform.position.x, 5, _base.item.transform.position.z);
                syvelinAnimationClip.end = pos;
                syvelinAnimationClip.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
                {
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                };
                syvelinAnimationClip.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
                {
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                };
                syvelinAnimationClip.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
                {
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    // isHide is still false up to here; flipping it to true lets Show pass its
                    // check and start the return slide, which sets isOnAnimation again.
                    isHide = !isHide;
                    Show();
                };
                syvelinAnimationClip.Start(0);
            }
        }
        else
        {
            Show();
        }
    }

    /// <summary>
    /// Items go straight into the inner list, with null as the second argument.
    /// </summary>
    public void AddItem(syvelinIGui3dBaseController item)
    {
        _list.AddItem(item, null);
    }

    public void RemoveAllItems(bool destroy = true)
    {
        _list.RemoveAllItems(destroy);
    }
}
