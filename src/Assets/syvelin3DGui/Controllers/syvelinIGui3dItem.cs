using UnityEngine;
/// <summary>
/// Interface for the eaisy controller of 3D elements.
/// </summary>
public interface syvelinIGui3dItem
{
    // properties

    // all the class back componentes
    GameObject gameObject { get; }
    /// <summary>
    /// gameObject, name and transform match members of Unity's Component, so a MonoBehaviour
    /// implementation can meet them with inherited members.
    /// </summary>
    string name { get; set; }
    Transform transform { get; }
    syvelinIGui3dMesh mesh { get; }
    syvelinIGui3dBaseController controller { get; }
    syvelinSelectable selectable { get; }
    syvelinSelectionCallbacks selectionCallbacks { get; }
    syvelinAnimator animator { get; }

    // all states and selection flags
    bool readOnly { get; set; }
    /// <summary>
    /// readOnly and isInteractive are independent flags; the interface does not say which wins when
    /// they disagree.
    /// </summary>
    bool isInteractive { get; set; }
    bool isDraggable { get; set; }
    /// <summary>
    /// Dragging is toggled through isDraggable, but dragInfo has no setter and cannot be replaced.
    /// </summary>
    syvelinIDraggableCallbacksInfo dragInfo { get; }
    bool isGesturable { get; set; }
    bool isActive { get; set; }
    /// <summary>
    /// Read-only counterpart of isActive; in Unity an object can be active itself yet inactive in
    /// the hierarchy when a parent is inactive.
    /// </summary>
    bool isActiveInHierarchy { get; }
    /// <summary>
    /// Unity layer indices run from 0 to 31, a much narrower range than int.
    /// </summary>
    int layer { get; set; }
    float transparency { get; set; }

    // all the others properties
    float zHeight { get; }
    Vector3 size { get; set; }
    /// <summary>
    /// Bounds is a struct, so changing a returned value does not change the item.
    /// </summary>
    Bounds bounds { get; }


    /// <summary>
    /// Sets the free drag axis
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    void SetDragAxes(bool x, bool y, bool z);
    /// <summary>
    /// Invalidate the gesture controll for this item
    /// </summary>
    void InvalidateGesture();
    void AlignToScreen(syvelinAlignUtility.EMode eMode);
    void MoveInsideScreen();
    /// <summary>
    /// Defaults are compiled into each call site, so changing seconds here reaches callers only
    /// once they are recompiled.
    /// </summary>
    void TranslateInTime(Vector3 position, float seconds = 1);
    void RotateInTime(Quaternion rotation, float seconds = 1);
    /// <summary>
    /// Show() passes true, true, 0 and true; single defaults can be overridden by name, as in
    /// Show(false, delay: 0.5f).
    /// </summary>
    void Show(bool bShow = true, bool bAnimated = true, float delay = 0, bool bDisableOnEnd = true);

    // events
    syvelinOnLayerChangedCallback onLayerChangedCallback { set; get; }
    syvelinOnSizeChangedCallback onSizeChangedCallback { set; get; }
    syvelinOnObjectCallback onWillbeDeactivatedCallback { set; get; }
    syvelinOnObjectCallback onActiveCallback { set; get; }
    syvelinOnScreenChangedCallback onScreenChangedCallback { set; get; }
    syvelinOnGestureCallback onGestureCallback { set; get; }
    syvelinOnTransparencyCallback onTransparencyCallback { set; get; }
    /// <summary>
    /// Show start and end share one delegate type, so one handler can serve both.
    /// </summary>
    syvelinOnShowCallback onShowStartCallback { set; get; }
    syvelinOnShowCallback onShowEndCallback { set; get; }
    syvelinOnInteractiveCallback onInteractiveCallback { set; get; }

} // class syvelinIGui3dItem
