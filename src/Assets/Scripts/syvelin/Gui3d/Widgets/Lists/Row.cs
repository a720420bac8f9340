/*
 * Controller for a full-width panel that hands its list, icon, title, text and back callback to a
 * wrapped list controller and slides the panel in or out along X. update_presentation places the
 * item one row height in from the camera view's left edge when shown, or at the view's right edge
 * when hidden, then stretches every list child to the panel width. Show, Hide and Animate each
 * attach a new animation component that moves localPosition over 0.25 s, and the isHide flag
 * decides which of them does anything. onAwake hooks the item's screen, size, layer and
 * transparency callbacks so that changes re-run the layout or copy values onto the item.
 */
using UnityEngine;

/* syvelinGui3dEveRowListProController *
 * 
 *  public class
 */
public class syvelinGui3dEveRowListProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowListProController
{
    private syvelinGui3dEveListProController _base = new syvelinGui3dEveListProController();
    public syvelinIGui3dListProController list { get { return _base.list; } set { _base.list = value; } }
    public syvelinGui3dMesh icon { get { return _base.icon; } set { _base.icon = value; } }
    public syvelinGui3dEveBackBarProEvent onBackCallback { get { return _base.onBackCallback; } set { _base.onBackCallback = value; } }

    public float barHeight { get { return _base.barHeight; } }

    private syvelinGui3dEveRowListEndAnimationProEvent _onEndAnimation;
    public syvelinGui3dEveRowListEndAnimationProEvent onEndAnimation { get { return _onEndAnimation; } set { _onEndAnimation = value; } }

    private syvelinGui3dEveRowListEndAnimationProEvent _onEndHide;
    public syvelinGui3dEveRowListEndAnimationProEvent onEndHide { get { return _onEndHide; } set { _onEndHide = value; } }

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }

    private float _zHeight;
    /// <summary>
    /// Adds this controller's own offset to the wrapped list's depth.
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight; } }


    /// <summary>
    /// Starts true, so the first layout puts the panel at the right edge of the view until Show
    /// runs.
    /// </summary>
    bool isHide = true;

   
    /// <summary>
    /// Setting the title calls title.Update so the new text is rebuilt at once; the label setter
    /// below only assigns the text.
    /// </summary>
    public string titleList { get { return _base.title.text; } set { _base.title.text = value; _base.title.Update(); } }
    public string label { get { return _base.text.text; } set { _base.text.text = value; } }


    public void Update()
    {
        _base.Update();

        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        // Screen and size changes both re-run update_presentation, so the panel follows a resized
        // view or item.
        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        _base.item.name = "rowList";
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
    /// Copies the layer of the object that raised the event onto the item.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _base.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _base.item.transparency = transparency;
    }

    private void update_presentation()
    {
        // Example: worldViewMin.x = -5, worldViewDelta.x = 10 and a row height of 1 give a shown
        // position x = -4 and width 9; hidden, x = worldViewMax.x = 5 and the width stays 9, so
        // sliding never resizes the panel. Y is fixed at 1 and the height at 2.
        if (isHide == false)
        {
            _base.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(0), 1, _base.item.transform.localPosition.z);
            _base.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(0), 2, _base.item.size.z);
        }
        else
        {
            _base.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMax.x, 1, _base.item.transform.localPosition.z);
            _base.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(0), 2, _base.item.size.z);
        }


        // Each child takes the panel width but keeps its own height and depth; list.Update then
        // lays the list out again with the new widths.
        foreach (var child in list.children)
        {
            child.item.size = new Vector3(_base.item.size.x, child.item.size.y, child.item.size.z);
        }
        list.Update();
    }

    /// <summary>
    /// Only acts when hidden. isHide is flipped before the clip runs, so further Show calls during
    /// the slide do nothing.
    /// </summary>
    private void Show()
    {
        if (isHide == true)
        {
            // A fresh animation component on the item's GameObject carries this slide; its
            // callbacks below drive the position.
            syvelinAnimationClipEmpty animationClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip syvelinAnimationClip = animationClip.syvelinAnimationClip;

            isHide = !isHide;
            syvelinAnimationClip.duration = 0.25f;
            syvelinAnimationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
            syvelinAnimationClip.start = _base.item.transform.localPosition;

            Vector3 pos;
            pos = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(0), 1, _base.item.transform.localPosition.z);
            syvelinAnimationClip.end = pos;
            // onEndAnimation is raised from the clip's start callback, so listeners hear it when
            // the slide in begins, not when it ends.
            syvelinAnimationClip.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                if (_onEndAnimation != null)
                    _onEndAnimation.Invoke();
            };
            syvelinAnimationClip.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                // Moves the item from its current spot to the shown spot by the eased fraction of
                // the clip.
                _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            syvelinAnimationClip.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
            };
            syvelinAnimationClip.Start(0);
        }
    }

    /// <summary>
    /// Animate(true) is Show. Animate(false) on a shown panel slides it to the right edge and then
    /// slides it back in.
    /// </summary>
    public void Animate(bool show)
    {
        if (show == false)
        {
            // isHide stays false while this clip runs; the end callback sets it to true so the
            // Show call that follows passes its check and starts the slide back.
            if (isHide == false)
            {
                syvelinAnimationClipEmpty animationClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
                syvelinIAnimationClip syvelinAnimationClip = animationClip.syvelinAnimationClip;

                syvelinAnimationClip.duration = 0.25f;
                syvelinAnimationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
                syvelinAnimationClip.start = _base.item.transform.localPosition;

                Vector3 pos;
                pos = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMax.x, 1, _base.item.transform.localPosition.z);
                syvelinAnimationClip.end = pos;
                syvelinAnimationClip.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
                {
                };
                syvelinAnimationClip.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
                {
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                };
                syvelinAnimationClip.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
                {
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
    /// Slides the panel to the view's right edge; isHide is flipped only in the end callback, after
    /// which onEndHide is raised.
    /// </summary>
    public void Hide()
    {
        if (isHide == false)
        {
            syvelinAnimationClipEmpty animationClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip syvelinAnimationClip = animationClip.syvelinAnimationClip;

            syvelinAnimationClip.duration = 0.25f;
            syvelinAnimationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
            syvelinAnimationClip.start = _base.item.transform.localPosition;

            Vector3 pos;
            pos = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMax.x, 1, _base.item.transform.localPosition.z);
            syvelinAnimationClip.end = pos;
            syvelinAnimationClip.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
            };
            syvelinAnimationClip.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            syvelinAnimationClip.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                isHide = !isHide;
                if (_onEndHide != null)
                    _onEndHide.Invoke();
            };
            syvelinAnimationClip.Start(0);
        }
    }

    /// <summary>
    /// Items are held by the wrapped list controller, as is their removal below.
    /// </summary>
    public void AddItem(syvelinIGui3dBaseController item)
    {
        _base.AddItem(item);
    }

    public void RemoveAllItems(bool destroy = true)
    {
        _base.RemoveAllItems(destroy);
    }
}
