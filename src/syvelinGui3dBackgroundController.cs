/*
 * A plain background panel: a GUI item with a text label fitted over it. onAwake builds both and
 * subscribes to the item's screen, layer, size and transparency callbacks. A screen or size change
 * lays out the text again, the text follows the item's layer, and the item's transparency passes
 * to the text. onDestroy releases the text before the base item.
 */
using UnityEngine;

public class syvelinGui3dBackgroundController : syvelinIGui3dBaseController, syvelinIGui3dBackgroundController
{
    // interface syvelinIGui3dBaseController
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }
    public float zHeight
    {
        get { return 0.0f; }
    }

    public void Update()
    {
        // The mesh is updated first, then the text is sized to the item and updated.
        _baseItem.mesh.Update();
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }

    // Unity functions
    public void onAwake(GameObject oObj)
    {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);
    }
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    // Item events functions
    void onScreenChanged(float w, float h)
    {
        Update();
    }
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;
    }
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        Update();
    }
    void onTransparencyChanged(float transparency)
    {
        // Only the text receives the transparency value here.
        _textItem.transparency = transparency;
    }

    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;
}
