/*
 * Controller for a 3D menu built from a background item, a centered text, a list and a title bar,
 * all created and parented under the menu's GameObject in onAwake. The background item's screen,
 * size, layer and transparency callbacks drive the layout and pass layer and transparency down to
 * the children. update_presentation puts the title bar at the top when it is active and gives the
 * list the remaining height. onAwake must run before any other member, since the properties
 * forward to objects it creates.
 */
using sysrand = System.Random;

using System;

using UnityEngine;

public class syvelinGui3dMenuProController : syvelinIGui3dBaseController, syvelinIGui3dMenuProController {
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dTitleBarProController _titleBar;
    private syvelinIGui3dListProController _list;
    /// <summary>
    /// Both end up at -0.003 after onAwake: the text sits at -0.001, and the list and title bar
    /// start at -0.002.
    /// </summary>
    private float _zHeight;
    private float _titleBarZ;
    private float _itemPixelHeight;
    private float _itemHeight = 0.25f;

    public syvelinIGui3dItem item {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text {
        get
        {
            return _textItem;
        }
    }

    public float zHeight {
        get
        {
            return _zHeight;
        }
    }

    public string label
    {
        get { return _titleBar.label; }
        set
        {
            _titleBar.label = value;
        }
    }

    public float itemHeight
    {
        get
        {
            return _itemHeight;
        }
        set
        {
            _itemHeight = value;
        }
    }

    public int itemPixelHeight
    {
        get { return (int)_itemPixelHeight; }
        set
        {
            _itemPixelHeight = value;
        }
    }

    public bool horizontal
    {
        get
        {
            return _list.horizontal;
        }
        set
        {
            _list.horizontal = value;
        }
    }

    public int itemsCount
    {
        get
        {
            return _list.count;
        }
    }

    public syvelinIGui3dScrollBarProController scrollBar
    {
        get
        {
            return _list.scrollBar;
        }
    }

    public syvelinIGui3dTitleBarProController titleBar
    {
        get
        {
            return _titleBar;
        }
    }

    /// <summary>
    /// Creates an orthographic camera under the menu and moves the list to that camera's layer
    /// before attaching it as the list's crop camera.
    /// </summary>
    public void CreateViewPort()
    {
        var camera = syvelinGui3dSystem.Create3dOrthographicCamera();
        camera.transform.parent = _baseItem.transform;
        _list.item.layer = camera.gameObject.layer;
        _list.AttachCropCamera(camera);
    }

    public void DestroyViewPort()
    {
        // Destroys only what DetachCropCamera returns; a null result is skipped.
        var camera = _list.DetachCropCamera();
        if (camera != null)
        {
            UnityEngine.Object.Destroy(camera);
        }
    }

    public void AddItem(syvelinIGui3dBaseController oItem)
    {
        _list.AddItem(oItem);
    }

    public void RemoveAllItems()
    {
        _list.RemoveAllItems(true);
    }
        
    public void BestFitFromCount(int count) {
        // Height is the title bar height when it is active plus itemHeight per item, e.g. a 0.3
        // title bar and 4 items of 0.25 give 1.3; width is kept and depth set to 0.
        var titleBarSize = _titleBar.item.isActive ? _titleBar.item.size.y : 0;
        _baseItem.size = new Vector3(_baseItem.size.x, titleBarSize + (_itemHeight) * count, 0.0f);
        _list.Update();
    }

    public void BestFitFromHeight(float height)
    {
        _baseItem.size = new Vector3(_baseItem.size.x, height, 0.0f);
        _list.Update();
    }

    public void Update() {
        // Lays out the title bar and list first, then reorders and updates the list with the sizes
        // just set.
        update_presentation();
        _list.Reorder(false);
        _list.Update();
    }
    #region EVENTS    
    public syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback
    {
        get
        {
            return _list.onSelectionChangedCallback;
        }
        set
        {
            _list.onSelectionChangedCallback = value;
        }
    }    
    #endregion
    
    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;
        var obj = _behaviour.gameObject;
		_baseItem = new syvelinGui3dItem();
        // Init runs before the handlers are attached, so nothing Init raises reaches them.
        _baseItem.Init(obj, obj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;
        // Children are stacked along negative z in 0.001 steps: text at -0.001, then list and
        // title bar both at -0.002.
        var offset = new Vector3(0, 0, -0.001f);
                
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.gameObject.transform.parent = obj.transform;
        _textItem.gameObject.transform.localPosition = offset;
        offset.z += -0.001f;

        _list = syvelinGui3dSystem.Create3dList(false).syvelinController;
        _list.item.name = "_list";
        _list.item.transform.parent = obj.transform;
        _list.item.transform.localPosition = offset;
        _list.item.mesh.isEmpty = true;
        _list.horizontal = false;

        _titleBar = syvelinGui3dSystem.Create3dTitleBarPro().syvelinController;
        _titleBar.label = "Menu";
        _titleBar.item.name = "_titleBar";
        _titleBar.item.transform.parent = obj.transform;
        _titleBar.item.transform.localPosition = offset;
        offset.z += -0.001f;
        _titleBarZ = offset.z;

        _zHeight = offset.z;
    }
    
    public void onDestroy () {
        // The selection callback is cleared before the item is terminated, so the list keeps no
        // reference to the listener.
        _list.onSelectionChangedCallback = null;
		_baseItem.Term();
    }
        
    #region SYVELIN GUI LIB
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the menu's new layer to the list, title bar and text so all parts match.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer) {
        var layer = oObj.layer;
        _list.item.layer = layer;
        _titleBar.item.layer = layer;
        _textItem.gameObject.layer = layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _list.item.transparency = transparency;
        _titleBar.item.transparency = transparency;
        _textItem.transparency = transparency;
    }
    #endregion

    #region Methods
    private void update_presentation()
    {
        // offset from center
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // move to top left corner
        Vector3 size = _baseItem.size;
        // Starts from the text's local position; x becomes 0, and z is replaced before each use.
        Vector3 pos = _textItem.transform.localPosition;
        pos.x = 0;
        if (_titleBar.item.isActive)
        {
            pos.y = 0;
            // Title bar depth is _titleBarZ plus the list's zHeight, e.g. -0.003 plus whatever
            // depth the list reports.
            pos.z = _titleBarZ + _list.zHeight;
            size.y = syvelinGui3dSystem.skin.titelBarHeight;
            _titleBar.item.size = size;
            _titleBar.item.transform.localPosition = pos;
            pos.y += -size.y;
        }
        else
        {
            pos.y = 0;            
        }

        // the rest
        var localSize = _baseItem.size;
        // The list gets what is left: for a menu height of 1.3 and a title bar height of 0.3,
        // pos.y is -0.3 and the list is 1.0 tall at y -0.3; without a title bar it gets all 1.3 at
        // y 0.
        size.y = localSize.y - (-pos.y);
        _list.item.size = size;
        // The list keeps its own depth; only its x and y change.
        pos.z = _list.item.transform.localPosition.z;
        _list.item.transform.localPosition = pos;
    }
    #endregion
}
