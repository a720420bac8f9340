/*
 * Lays out a top-left panel made of a transparent button item with a vertical, centred child list
 * parented under it, and animates it between an expanded full-width layout and a narrow collapsed
 * strip. Show and Hide each add a new animation clip component that interpolates position, scale
 * and size over 0.25 seconds, with isOnAnimation making update_presentation leave the panel
 * geometry alone meanwhile. Outside animations, update_presentation runs every Update and on
 * screen or size changes, choosing the layout from isHide and then stretching each child to the
 * panel width. onAwake creates the list, so it must run before any other member touches it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using syvelin.Unity.Gui;


/// <summary>
/// Contract for the collapsible icon list; the two events fire at the start and end of each Show or
/// Hide animation.
/// </summary>
public interface syvelinIGui3dEveMainListProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveMainListEndAnimationProEvent onEndAnimation { get; set; }
    syvelinGui3dEveMainListEndAnimationProEvent onStartAnimation { get; set; }
    /// <summary>
    /// Holds the icon id to highlight; -1 is used when nothing is selected.
    /// </summary>
    int lastIconClicked { get; set; }
    /// <summary>
    /// Reads the list directly, so calling it before onAwake throws a NullReferenceException.
    /// </summary>
    int ChildCount { get; }
    void Show();
    void Hide();
    void AddItem(syvelinIGui3dBaseController item);
    void RemoveAllItems(bool destroy = true);
}

public class syvelinGui3dEveMainListProController : syvelinIGui3dBaseController,
                                                syvelinIGui3dEveMainListProController
{
    /// <summary>
    /// Null until onAwake builds it; the lastIconClicked setter is the only member that checks for
    /// this.
    /// </summary>
    syvelinIGui3dListProController _list;
    syvelinGui3dEveMainListEndAnimationProEvent _onEndAnimation;
    syvelinGui3dEveMainListEndAnimationProEvent _onStartAnimation;
    float _zHeight;
    /// <summary>
    /// Starts false, so the panel begins expanded; Show only acts while this is true and Hide only
    /// while it is false.
    /// </summary>
    bool isHide;
    /// <summary>
    /// While true, update_presentation skips the panel layout so it does not fight the running
    /// clip.
    /// </summary>
    bool isOnAnimation;
    int _lastIconClicked = -1;

    syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    public syvelinGui3dEveMainListEndAnimationProEvent onEndAnimation
    { 
        get { return _onEndAnimation; }
        set { _onEndAnimation = value; }
    }

    public syvelinGui3dEveMainListEndAnimationProEvent onStartAnimation
    { 
        get { return _onStartAnimation; }
        set { _onStartAnimation = value; }
    }

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    /// <summary>
    /// Adds this panel's own offset to the wrapped button's height.
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    public int lastIconClicked
    {
        get { return _lastIconClicked; }
        set
        {
            // Turns every icon off first and then on again for each icon with a matching id, so
            // setting 3 with icons 1, 2 and 3 leaves only icon 3 lit, and an id no icon has leaves
            // all of them off.
            _lastIconClicked = value;

            if (_list != null &&
                _list.children.Count > 0)
            {
                // The foreach casts each child, so every list child must be a
                // syvelinIGui3dEveIconProController or an InvalidCastException is thrown.
                foreach (syvelinIGui3dEveIconProController item in _list.children)
                {
                    item.setIconState(false);
                }

                foreach (syvelinIGui3dEveIconProController item in _list.children)
                {
                    if (item.iconID == _lastIconClicked)
                    {
                        item.setIconState(true);
                    }
                }
            }
        }
    }

    public int ChildCount
    {
        get
        {
            return _list.children.Count;
        }
    }

    public string label
    {
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }

    /// <summary>
    /// Re-runs the full layout every frame after the base update.
    /// </summary>
    public void Update()
    {
        _base.Update();
        
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // The base must be awake first, since the handlers below attach to its item.
        _base.onAwake(behaviour);

        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        _base.item.name = "mainList";
        _base.text.text = String.Empty;

        _base.item.mesh.texture = null;
        _base.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender,
                                             syvelinGui3dButtonProController.EGfxState eState) { };
        // Zero alpha keeps the backing invisible while expanded; the end of Hide sets it to black.
        _base.item.mesh.color = new Color(0f, 0f, 0f, 0f);

        _base.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);

        // MUST HAVE
        _base.item.isInteractive = false;

        _list = syvelin.Unity.Gui.System.CreateList();
        // Parenting under the base item makes the list follow the panel when it moves.
        _list.item.transform.parent = _base.item.transform;
        _list.item.mesh.texture = null;
        _list.item.mesh.color = new Color(0f, 0f, 0f, 0f);
        _list.item.name = "List";
        _list.horizontal = false;
        _list.scrollBar.item.isActive = false;
        _list.outline = false;
        _list.centerItems = true;

        _base.Update();
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Both items are set to the object's new layer so the list renders together with the
        // panel.
        _list.item.layer = _base.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _base.item.transparency = transparency;
    }

    /// <summary>
    /// Collapsed with h = CalculateHeightRow(0) and size.x = 0.5, h = 0.2 gives scale 0.2 / 0.5 =
    /// 0.4 and size.y = 1.8 / 0.4 = 4.5, so the strip renders 0.2 wide and 1.8 (2 - h) tall, with
    /// its top at 1 - h.
    /// </summary>
    void update_presentation()
    {
        if (!isOnAnimation)
        {
            if (isHide)
            {
                _base.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x,
                                                                 1f - msUtility.CalculateHeightRow(0f),
                                                                 _base.item.transform.localPosition.z);

                Vector3 size = _base.item.size;
                _base.item.size = new Vector3(_base.item.size.x, (2f - msUtility.CalculateHeightRow(0f)) / (msUtility.CalculateHeightRow(0f) / size.x), _base.item.size.z);
                _base.item.transform.localScale = new Vector3(msUtility.CalculateHeightRow(0f) / _base.item.size.x, msUtility.CalculateHeightRow(0f) / _base.item.size.x, 1f);
                _list.item.size = _base.item.size;
                // The list sits 0.001 below the base's z so the two do not share a depth.
                _list.item.transform.localPosition = new Vector3(0f, 0f, _base.item.transform.localPosition.z - 0.001f);
            }
            else
            {
                // Expanded: full view width, height 2, anchored at the view's left and top edges.
                _base.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 2f, 0f);
                _base.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x, syvelin.Unity.Gui.System.mainCamera.worldViewMax.y, -0.001f);
                _list.item.size = _base.item.size;
                _list.item.transform.localPosition = new Vector3(0f, 0f, _base.item.transform.localPosition.z - 0.001f);
            }
        }
        
        // Runs even while animating: each child takes the panel's width and depth but keeps its
        // own height.
        Vector3 itemSize = _base.item.size;
        
        for (int c = 0; c < _list.children.Count; c++)
        {
            syvelinIGui3dBaseController childItem = _list.children[c];
            itemSize.y = childItem.item.size.y;
            
            childItem.item.size = itemSize;
        }
        
        _base.Update();
        _list.Update();
    }
    
    public void Show()
    {
        // Only acts from the collapsed state; each call adds a fresh clip component to the item's
        // GameObject.
        if (isHide == true)
        {
            isOnAnimation = true;

            foreach (syvelinIGui3dEveIconProController icon in _list.children)
            {
                icon.setIconState(false);
            }

            // The setter clears all highlights again and selects none, since no icon is expected
            // to have id -1.
            lastIconClicked = -1;

            syvelinAnimationClipEmpty anim = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip animClip = anim.syvelinAnimationClip;
            
            // Flipped before animating, so a second Show is ignored at once while Hide's guard
            // already passes during this animation.
            isHide = !isHide;

            animClip.duration = 0.25f;
            animClip.easeType = syvelinAnimatorEase.EType.OutLinear;

            // Each array holds position, scale and size in that order; every callback reads them
            // back by index 0, 1 and 2.
            Vector3[] start = {item.transform.position, item.transform.localScale, item.size};
            animClip.start = start;

            Vector3[] end = { new Vector3(_base.item.transform.position.x, 1f, _base.item.transform.position.z),
                              Vector3.one,
                              new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 2f, _base.item.size.x)
                            };
            animClip.end = end;

            // Besides raising the start event, it removes the collapsed outline and applies the
            // first interpolated frame.
            animClip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
            {
                if (_onStartAnimation != null)
                {
                    _onStartAnimation();
                }

                _list.outline = false;

                Vector3[] sStart = (Vector3[])sender.start;
                Vector3[] sEnd = (Vector3[])sender.end;

                Vector3 vStartPos = sStart[0];
                Vector3 vStartScale = sStart[1];
                Vector3 vStartSize = sStart[2];

                Vector3 vEndPos = sEnd[0];
                Vector3 vEndScale = sEnd[1];
                Vector3 vEndSize = sEnd[2];

                item.transform.localScale = Vector3.Lerp(vStartScale, vEndScale, easeDelta);
                item.transform.localPosition = Vector3.Lerp(vStartPos, vEndPos, easeDelta);
                item.size = Vector3.Lerp(vStartSize, vEndSize, easeDelta);
                _list.item.size = Vector3.Lerp(vStartSize, vEndSize, easeDelta);
                _list.item.transform.position = Vector3.Lerp(vStartPos, vEndPos, easeDelta);
            };

            animClip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta) 
            {
                Vector3[] sStart = (Vector3[])sender.start;
                Vector3[] sEnd = (Vector3[])sender.end;

                Vector3 vStartPos = sStart[0];
                Vector3 vStartScale = sStart[1];
                Vector3 vStartSize = sStart[2];

                Vector3 vEndPos = sEnd[0];
                Vector3 vEndScale = sEnd[1];
                Vector3 vEndSize = sEnd[2];

                item.transform.localScale = Vector3.Lerp(vStartScale, vEndScale, easeDelta);
                item.transform.localPosition = Vector3.Lerp(vStartPos, vEndPos, easeDelta);
                item.size = Vector3.Lerp(vStartSize, vEndSize, easeDelta);
                _list.item.size = Vector3.Lerp(vStartSize, vEndSize, easeDelta);
                _list.item.transform.position = Vector3.Lerp(vStartPos, vEndPos, easeDelta);

                _base.Update();
                _list.Update();

                // Alpha 0.5 - 2 × easeDelta fades from 0.5 at the start to 0 at easeDelta 0.25.
                _base.item.mesh.color = new Color(0f, 0f, 0f, 0.5f - easeDelta * 2f);
            };

            animClip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta) 
            {
                Vector3[] sStart = (Vector3[])sender.start;
                Vector3[] sEnd = (Vector3[])sender.end;
                
                Vector3 vStartPos = sStart[0];
                Vector3 vStartSize = sStart[2];
                
                Vector3 vEndPos = sEnd[0];
                Vector3 vEndSize = sEnd[2];

                item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 2f, 0f);
                item.transform.localPosition = Vector3.Lerp(vStartPos, vEndPos, easeDelta);
                item.size = Vector3.Lerp(vStartSize, vEndSize, easeDelta);
                _list.item.size = Vector3.Lerp(vStartSize, vEndSize, easeDelta);
                _list.item.transform.position = Vector3.Lerp(vStartPos, vEndPos, easeDelta);

                // Restores the child labels that Hide switched off.
                foreach (syvelinIGui3dBaseController childItem in _list.children)
                {
                    childItem.text.gameObject.SetActive(true);
                }

                _base.Update();
                _list.Update();

                // Clearing the flag before the event lets update_presentation take over the layout
                // again.
                isOnAnimation = false;

                if (_onEndAnimation != null)
                {
                    _onEndAnimation();
                }
            };

            animClip.Start(0);
        }
    }
    
    public void Hide()
    {
        // Only acts from the expanded state; the list must have at least one child, and its first
        // child must be an icon, or b is null and b.content throws.
        if (isHide == false)
        {
            isOnAnimation = true;

            syvelinAnimationClipEmpty anim = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            syvelinIAnimationClip animClip = anim.syvelinAnimationClip;
            
            animClip.duration = 0.25f;
            animClip.easeType = syvelinAnimatorEase.EType.OutLinear;

            syvelinIGui3dEveIconProController b = _list.children[0] as syvelinIGui3dEveIconProController;
            
            // Snaps the panel's x and width to the first icon's content before capturing the start
            // values, so the collapse starts from that icon's column.
            _base.item.transform.position = new Vector3(b.content.item.transform.position.x,
                                                        _base.item.transform.position.y,
                                                        _base.item.transform.position.z);

            Vector3 end_size = _base.item.size;

            end_size = _base.item.size;
            end_size.x = b.content.item.size.x;

            _base.item.size = end_size;

            Vector3[] start = {item.transform.position, Vector3.one, item.size};
            animClip.start = start;
            
            // Targets the same collapsed position, scale and size that update_presentation
            // computes while hidden, so no jump occurs once the flag clears.
            Vector3[] end = { new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x,
                                          1f - msUtility.CalculateHeightRow(0f),
                                          _base.item.transform.localPosition.z),
                              new Vector3(msUtility.CalculateHeightRow(0f) / end_size.x, msUtility.CalculateHeightRow(0f) / end_size.x, 1f),
                              new Vector3(_base.item.size.x, (2f - msUtility.CalculateHeightRow(0f)) / (msUtility.CalculateHeightRow(0f) / end_size.x), _base.item.size.z)
                            };
            animClip.end = end;
            
            animClip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta) 
            {
                if (_onStartAnimation != null)
                {
                    _onStartAnimation();
                }

                // Child labels are hidden for the whole collapse and come back only at the end of
                // Show.
                foreach (syvelinIGui3dBaseController childItem in _list.children)
                {
                    childItem.text.gameObject.SetActive(false);
                }
            };
            
            animClip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta) 
            {
                Vector3[] sStart = (Vector3[])sender.start;
                Vector3[] sEnd = (Vector3[])sender.end;
                
                Vector3 vStartPos = sStart[0];
                Vector3 vStartScale = sStart[1];
                Vector3 vStartSize = sStart[2];
                
                Vector3 vEndPos = sEnd[0];
                Vector3 vEndScale = sEnd[1];
                Vector3 vEndSize = sEnd[2];
                
                item.transform.position = Vector3.Lerp(vStartPos, vEndPos, easeDelta);
                item.transform.localScale = Vector3.Lerp(vStartScale, vEndScale, easeDelta);
                item.size = Vector3.Lerp(vStartSize, vEndSize, easeDelta);
                _list.item.transform.position = Vector3.Lerp(vStartPos, vEndPos, easeDelta);
                _list.item.size = Vector3.Lerp(vStartSize, vEndSize, easeDelta);

                // Only the base is refreshed per frame here; the list is updated once in the end
                // callback.
                _base.Update();
            };
            
            animClip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta) 
            {
                Vector3[] sEnd = (Vector3[])sender.end;
                Vector3 vEndScale = sEnd[1];
               
                // Recomputes the height from the final scale, (2 - h) / scale.x, matching the
                // collapsed formula, for both the base and the list.
                _base.item.size = new Vector3(_base.item.size.x, (2f - msUtility.CalculateHeightRow(0f)) / vEndScale.x, _base.item.size.z);
                _list.item.size = new Vector3(_base.item.size.x, (2f - msUtility.CalculateHeightRow(0f)) / vEndScale.x, _base.item.size.z);
               // The collapsed strip gets an opaque black backing and an outlined list with a
               // half-transparent white border (alpha 127 of 255).
               _base.item.mesh.color = Color.black;
               _list.outline = true;
                _list.border.color = new Color32(255, 255, 255, 127);
               _list.border.Update();
               _list.Update();
               _base.Update();
                
                isOnAnimation = false;
                // isHide flips only when the collapse finishes, so until then Show is ignored and
                // Hide's guard still passes.
                isHide = !isHide;
                
                if (_onEndAnimation != null)
                {
                    _onEndAnimation();
                }
            };
            
            animClip.Start(0);
        }
    }

    public void AddItem(syvelinIGui3dBaseController item)
    {
        _list.AddItem(item);
    }

    public void RemoveAllItems(bool destroy = true)
    {
        // Forwards the flag unchanged; by default the removed children are destroyed.
        _list.RemoveAllItems(destroy);
    }
}
