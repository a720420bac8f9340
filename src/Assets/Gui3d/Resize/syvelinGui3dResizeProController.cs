/*
 * This is a draggable resize handle built on a wrapped button controller. Once attached to another
 * item, it sits at that item's bottom-right corner, and dragging it rewrites the item's size from
 * the gap between the two positions. onAwake must run first, because it wires the button's drag,
 * screen and size callbacks and stores the handle's z offset. AttachTo then stores the target and
 * snaps the handle to it. Screen changes, size changes and Update all re-run that same alignment.
 */
using static syvelin.Unity.Gui.System;
using UnityEngine;

public class syvelinGui3dResizeProController : syvelinIGui3dBaseController, syvelinIGui3dResizeProController {
    public syvelinGui3dResizeProController() {
    }

    public syvelinIGui3dItem item {
        get {
            return _base.item;
        }
    }

    public syvelinIGui3dMeshText text {
        get {
            return _base.text;
        }
    }

    public float zHeight {
		get {
			// Adds the offset stored in onAwake to the wrapped button's current height.
			return _base.zHeight + _zHeight;
		}
	}

    public void AttachTo(syvelinIGui3dBaseController oItem) {
        _itemToResize = oItem;
        align_resize_to_item();
    }

    public void Update() {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour) {
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;
        // The handle is coloured with the skin's warning colour and shows no text.
        _base.item.mesh.color = syvelinGui3dSystem.skin.warningColor;

        _base.item.isDraggable = true;
        _base.item.selectionCallbacks.onDragCallback += onDrag;

        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        text.text = string.Empty;
        text.Update();

        Vector3 vPos = Vector3.zero;
		// Only z is used: the stored offset is one iteration step above the button's height at
		// wake time.
		vPos.z = _base.zHeight + syvelinGui3dSystem.zIterationStep;
		_zHeight = vPos.z;
    }

    public void onDestroy() {
        _base.onDestroy();
    }

    #region Protected Methods
    protected void onScreenChanged(float w, float h) {
        update_presentation();
    }
    
    protected void onLayerChanged(GameObject oObj, int previousLayer) {
    }
    
    protected void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }
    
    protected void onTransparencyChanged(float transparency) {
    }
    #endregion

    #region Private Methods
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
    }
    

    private void onDrag(syvelinSelectionManager.SelectionData oData) {
        change_size_from_resize();
    }

    private void change_size_from_resize() {
        if (_itemToResize != null) {
            // Width is the x gap between handle and item. y is negated because height grows
            // downward, and the handle's own height is added back so its bottom edge marks the
            // item's bottom. For example, with the item at y 0 and a 0.1-high handle at y -0.9,
            // the gap is -0.9, so the new height is -(-0.9 - 0.1) = 1.0.
            Vector3 vDrag = _base.item.transform.position - _itemToResize.item.transform.position;
            vDrag.y = -(vDrag.y - _base.item.size.y);
            // Depth is cleared so a drag never changes the item's z size.
            vDrag.z = 0.0f;

            // Update is called on the target right away so it redraws at the new size during the
            // drag.
            _itemToResize.item.size = vDrag;
            _itemToResize.Update();
        }
    }

    private void align_resize_to_item() {
        if (_itemToResize != null) {
            Vector3 vNewPos = _itemToResize.item.transform.position;
            Vector3 vNewSize = _itemToResize.item.size;

            // This is the inverse of change_size_from_resize. An item 1.0 high with a 0.1-high
            // handle puts the handle 0.9 below the item's top, which the drag formula turns back
            // into 1.0.
            vNewPos.x += vNewSize.x;
            vNewPos.y -= vNewSize.y - _base.item.size.y;

            _base.item.transform.position = vNewPos;
        }
    }

    private void update_presentation() {
        align_resize_to_item();
    }
    #endregion

    #region Fields
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Null until AttachTo, and both alignment and dragging do nothing while it is null.
    /// </summary>
    private syvelinIGui3dBaseController _itemToResize = null;
    private float _zHeight = 0.0f;
    #endregion
}
