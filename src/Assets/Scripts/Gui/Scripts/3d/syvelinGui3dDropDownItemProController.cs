/*
 * Builds one row of a 3d drop-down list and keeps its parts laid out. The parts are a background
 * item made from the host GameObject's BoxCollider, a left-anchored text, a non-interactive icon
 * button, and a chart that draws a single line across the row. onAwake must run before any other
 * member, because it creates every child the other methods touch. Screen and size changes on the
 * background item call update_presentation, which re-lays out the children from the row size.
 * onDown saves the current colours and applies selection colours, and onUp puts the saved ones
 * back, so the two are meant to come in pairs.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dDropDownItemProController : syvelinIGui3dBaseController,
    syvelinIGui3dDropDownItemProController
{
    #region private members    
    /// <summary>
    /// Two endpoints of the row line, passed to SetMixedLine; update_presentation rewrites only
    /// their x and y, so z stays at the zero set in onAwake.
    /// </summary>
    private Vector3[] _linesPoints   = new Vector3[2];
    private Color []_linesColors     = new Color[2];
    /// <summary>
    /// Colours saved by onDown in the order background mesh, icon mesh, text, and read back by onUp
    /// in the same order.
    /// </summary>
    private Color[] _colorsCache     = new Color[3];
    private MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem   = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinIGui3dButtonProController _icon = null;
    private syvelinGui3dMeshChart _lines         = null;
    /// <summary>
    /// Depth of the inner parts, taken from innerPos in onAwake, so it is -0.001 after setup.
    /// </summary>
    private float  _zHeight          = 0f;
    #endregion    
    #region syvelinIGui3dDropDownItemProController implementation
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
        get { return _zHeight; }
    }
    public syvelinIGui3dButtonProController icon
    {
        get { return _icon; }
    }
    public bool line
    {
        // Reads and toggles the chart GameObject's active flag; _lines is null until onAwake has
        // run.
        get { return _lines.gameObject.activeSelf; }
        set { _lines.gameObject.SetActive(value); }
    }
    #endregion
    #region public methods
    public void Update()
    {
        this.update_presentation();
    }
    #endregion
    #region syvelinIGui3dBaseController implementation
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject go = _behaviour.gameObject;
        //
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(go, go.GetComponent<BoxCollider>(), this);
        // These subscriptions route the background item's screen, layer, size, transparency and
        // press events to the private handlers below.
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);        
        _baseItem.onLayerChangedCallback  += new syvelinOnLayerChangedCallback(onLayerChanged);        
        _baseItem.onSizeChangedCallback   += new syvelinOnSizeChangedCallback(onSizeChanged);        
        _baseItem.onTransparencyCallback  += new syvelinOnTransparencyCallback(onTransparencyChanged);        
        _baseItem.selectionCallbacks.onDownCallback += new syvelinSelectionCallbacks.syvelinOnDownCallback(onDown);        
        _baseItem.selectionCallbacks.onUpCallback   += new syvelinSelectionCallbacks.syvelinOnUpCallback(onUp);                
        _baseItem.mesh.color   = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        //
        Vector3 innerPos        = new Vector3(0f, 0f, -0.001f);
        //
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name           = "_textItem";
        _textItem.text                      = "Item";
        _textItem.anchor                    = TextAnchor.MiddleLeft;
        _textItem.color                     = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = go.transform;
        _textItem.gameObject.transform.localPosition = innerPos;
        //
        _icon = syvelin.Unity.Gui.System.CreateButton();
        _icon.item.name = "_icon";
        _icon.text.text = string.Empty;
        _icon.item.mesh.color = Color.white;
        _icon.item.isInteractive = false;
        // An empty handler, so button state changes run no code for this icon.
        _icon.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender,
                                            syvelinGui3dButtonProController.EGfxState eState)
        {};
        _icon.item.transform.parent = go.transform;
        _icon.item.transform.localPosition = innerPos;
        _icon.Update();
        //
        _lines = new syvelinGui3dMeshChart();
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = go.transform;
        _lines.gameObject.transform.localPosition = innerPos;
        // The 90 degree turn about z also applies to the points given in update_presentation,
        // because they are expressed in the chart's own local axes.
        _lines.gameObject.transform.Rotate(0f, 0f, 90f);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.white;
        // Both arrays have length 2, so one loop seeds every line colour from the skin and zeroes
        // every point.
        for(int i=0; i<_linesColors.Length; i++)
        {
            _linesColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _linesPoints[i] = Vector3.zero;
        }

        _zHeight = innerPos.z;
    }
    public void onDestroy()
    {
        _lines.Term();
        _textItem.Term();
        _baseItem.Term();
    }
    #endregion
    #region private methods
    private void onScreenChanged(float w, float h)
    {
        this.update_presentation();
    }
    /// <summary>
    /// Children copy the new layer of the host object, so they render and pick together with it.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;
        _icon.item.layer           = oObj.layer;
        _lines.gameObject.layer    = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        this.update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;
        _icon.item.transparency = transparency;
        _lines.transparency = transparency;
    }        
    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        // Colours are cached before being overwritten, so onUp can undo exactly what was applied
        // here.
        _colorsCache[0] = _baseItem.mesh.color;
        _colorsCache[1] = _icon.item.mesh.color;
        _colorsCache[2] = _textItem.color;
        //
        Color textColor = syvelin.Unity.Gui.System.skin.textSelectedColor;
        _icon.item.mesh.color = textColor;
        _textItem.color       = textColor;
        //
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;
        // Text Update is called so the new text colour takes effect now rather than on the next
        // layout pass.
        _textItem.Update();
    }            
    private void onUp(syvelinSelectionManager.SelectionData oData)
    {
        _baseItem.mesh.color = _colorsCache[0];
        _icon.item.mesh.color = _colorsCache[1];
        _textItem.color       = _colorsCache[2];
        _textItem.Update();
    }
    private void update_presentation()
    {
        // The row height sets the icon's square side and the text's left offset. For example, a
        // size of (200, 20) gives a 20 by 20 icon and text starting 20 units in.
        float containerHeight = _baseItem.size.y;
        _textItem.containerSize = _baseItem.size;
        _textItem.offset        = new Vector3(containerHeight, 0f, 0f);
        _textItem.Update();
        // update icon visibility
        _icon.item.mesh.scale = new Vector3(0.9f, 0.9f, 1f);
        _icon.item.size       = new Vector3(containerHeight, containerHeight, 0f);        
        // The icon is active only when a texture has been assigned to it.
        _icon.item.isActive   = _icon.item.mesh.texture != null;
        // update lines
        _linesPoints[0].x = 0f;
        _linesPoints[1].x = _baseItem.size.x;
        // Both ends share y = -height. For example, a size of (200, 20) gives the points (0, -20)
        // and (200, -20).
        _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
        _lines.SetMixedLine(_linesPoints, _linesColors);        
        _lines.Update();
    }
    #endregion
}
