/*
 * Builds the basic list row that the other row controllers embed. onAwake wraps the GameObject and
 * its BoxCollider in a GUI item with the skin background and adds several children: a left-aligned
 * label, a thin feedback bar, a small right-arrow icon and a chart mesh that draws a line along
 * the row's bottom. The bar and the arrow start hidden. Screen and size changes re-run
 * update_presentation, while layer and transparency changes are copied onto every child. Clicks
 * pass through onClicked, which invokes onClickedCallback only when the hit falls in the left part
 * of the row set by PercentualAreaRegion.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRowProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowProController
{

    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinGui3dMesh _feedbackBar;
    private syvelinGui3dMesh _arrowSubMenu;
    private syvelinGui3dMeshChart _lines;
    private float _zHeight;
    /// <summary>
    /// These two points and colours define the single line segment drawn by _lines; they are filled
    /// in onAwake and positioned in update_presentation.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[2];
    private Color[] _linesColors = new Color[2];
    /// <summary>
    /// The percentage of the row width, measured from local x 0, that accepts clicks; 50 means the
    /// left half, and values outside (0, 100] disable clicks entirely.
    /// </summary>
    private float _percentualAreaRegion = 50f;
    private syvelinGui3dEveRowProEvent _onClickedCallback;
    /// <summary>
    /// Index and Value are stored and returned only; nothing in this class reads them.
    /// </summary>
    private int _index;
    private float _value;

    public Vector3 overflowScale
    {
        get
        {
            return _textItem.overflowScale;
        }
        set
        {
            // The setter refreshes the label immediately.
            _textItem.overflowScale = value;
            _textItem.Update();
        }
    }
    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }
    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }
    public string label
    {
        get
        {
            return _textItem.text;
        }
        set
        {
            _textItem.text = value;
        }
    }
    public bool isFeedbackBarVisible
    {
        get
        {
            return _feedbackBar.gameObject.activeSelf;
        }
        // Visibility is the GameObject's own active flag; activeSelf ignores the state of its
        // parents.
        set
        {
            _feedbackBar.gameObject.SetActive(value);
        }
    }
    public bool isArrowSubMenuVisible
    {
        get
        {
            return _arrowSubMenu.gameObject.activeSelf;
        }
        set
        {
            _arrowSubMenu.gameObject.SetActive(value);
        }
    }
    public float PercentualAreaRegion
    {
        get
        {
            return _percentualAreaRegion;
        }
        set
        {
            _percentualAreaRegion = value;
        }
    }
    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get
        {
            return _onClickedCallback;
        }
        set
        {
            _onClickedCallback = value;
        }
    }
    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }
    public float Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
        }
    }
    public void Update()
    {
        update_presentation();
    }
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject gameObject = _behaviour.gameObject;
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += this.onScreenChanged;
        _baseItem.onLayerChangedCallback += this.onLayerChanged;
        _baseItem.onSizeChangedCallback += this.onSizeChanged;
        _baseItem.onTransparencyCallback += this.onTransparencyChanged;
        // Clicks go through onClicked, which applies the area filter before any user callback
        // runs.
        _baseItem.selectionCallbacks.onClickedCallback += this.onClicked;
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;
        // The base row's children sit at z -0.007, while the derived rows use -0.001 for their own
        // additions.
        Vector3 zOffset = new Vector3(0f, 0f, -0.007f);
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "test";
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.transform.parent = gameObject.transform;
        _textItem.transform.localPosition = zOffset;
        _textItem.anchor = TextAnchor.MiddleLeft;
        _textItem.overflow = false;
        _textItem.overflowScale = new Vector3(0.5f, 1f);
        _textItem.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLine;
        GameObject oTmpFeedbackBarObj = new GameObject("_feedbackBar");
        oTmpFeedbackBarObj.transform.parent = this.item.transform;
        oTmpFeedbackBarObj.transform.localPosition = zOffset;
        _feedbackBar = new syvelinGui3dMesh();
        _feedbackBar.Init(oTmpFeedbackBarObj);
        _feedbackBar.color = syvelin.Unity.Gui.System.skin.eveFeedbackColor;
        _feedbackBar.size = this.item.size;
        // The feedback bar starts hidden and is shown through isFeedbackBarVisible.
        _feedbackBar.gameObject.SetActive(false);
        _feedbackBar.Update();
        GameObject oTmpArrowSubMenuObj = new GameObject("_arrowSubMenu");
        oTmpArrowSubMenuObj.transform.parent = this.item.transform;
        oTmpArrowSubMenuObj.transform.localPosition = zOffset;
        _arrowSubMenu = new syvelinGui3dMesh();
        _arrowSubMenu.Init(oTmpArrowSubMenuObj);
        _arrowSubMenu.color = Color.white;
        _arrowSubMenu.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        Vector4 textureCoord = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
        _arrowSubMenu.textureSize = (new Vector2(textureCoord.x, textureCoord.y));
        _arrowSubMenu.textureOffset = (new Vector2(textureCoord.z, textureCoord.w));
        _arrowSubMenu.size = this.item.size;
        // The arrow starts hidden and is shown through isArrowSubMenuVisible.
        _arrowSubMenu.gameObject.SetActive(false);
        _arrowSubMenu.Update();
        //linee
        _lines = new syvelinGui3dMeshChart();
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = gameObject.transform;
        _lines.gameObject.transform.localPosition = zOffset;
        _lines.gameObject.transform.Rotate(0f, 0f, 90f);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.white;
        // Both line endpoints get the skin line colour and start at the origin until
        // update_presentation places them.
        for (int i = 0; i < _linesColors.Length; i++)
        {
            _linesColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _linesPoints[i] = Vector3.zero;
        }
        _zHeight = zOffset.z;
    }
    public void onDestroy()
    {
        // The children are terminated before the base item.
        _lines.Term();
        _arrowSubMenu.Term();
        _feedbackBar.Term();
        _textItem.Term();
        _baseItem.Term();
    }
    private void onScreenChanged(float w, float h)
    {
        this.update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // A chained assignment gives all four child GameObjects the row's new layer.
        _feedbackBar.gameObject.layer = _textItem.gameObject.layer = _arrowSubMenu.gameObject.layer = _lines.gameObject.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        this.update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        _feedbackBar.transparency = _textItem.transparency = _arrowSubMenu.transparency = _lines.transparency = transparency;
    }
    private void update_presentation()
    {
        Vector3 itemSize = _baseItem.size;
        _textItem.containerSize = itemSize;
        _textItem.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;

        _textItem.offset = new Vector3(msUtility.CalculateHeightRow(0f) * 0.4f, 0f, 0f);
        _textItem.Update();
        // The feedback bar is a fixed 0.005 wide and as tall as the row.
        _feedbackBar.size = new Vector3(0.005f, itemSize.y, 0f);
        _feedbackBar.Update();
        // Example with CalculateHeightRow(0) = 0.1 and row height 0.2: the text offset x is 0.04,
        // the arrow size is 0.04 x 0.04 at scale 0.5, and its position is (0.01 - 0.01, -0.1 +
        // 0.02, -0.007) = (0, -0.08, -0.007).
        _arrowSubMenu.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
        _arrowSubMenu.scale = new Vector3(0.5f, 0.5f);
        _arrowSubMenu.gameObject.transform.localPosition = new Vector3(_textItem.offset.x / 4f - (_arrowSubMenu.size.x / 4f), -itemSize.y / 2f + (_arrowSubMenu.size.y / 2f), _zHeight);
        _arrowSubMenu.Update();
        // The line runs from x 0 to the row width at y = -height; for a 1.0 x 0.2 row that is (0,
        // -0.2) to (1.0, -0.2).
        _linesPoints[0].x = 0f;
        _linesPoints[1].x = _baseItem.size.x;
        _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
        _lines.SetMixedLine(_linesPoints, _linesColors);
        _lines.Update();
    }
    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Without a callback, clicks are ignored entirely.
        if (_onClickedCallback != null)
        {
            if (_percentualAreaRegion > 0f && _percentualAreaRegion <= 100f)
            {
                Vector3 localHitPoint;
                RaycastHit oTmpRaycast = oData.selectionManager.syvelinHitInfo;
                // The hit point is converted into the local space of whichever transform the ray
                // hit and compared with this row's width. Example with region 50 and width 1.0:
                // local x 0.3 fires the callback, while 0.6 or -0.1 do not.
                localHitPoint = oTmpRaycast.transform.InverseTransformPoint(oData.selectionManager.syvelinHitInfo.point);
                if (localHitPoint.x < _percentualAreaRegion / 100f * _baseItem.size.x && localHitPoint.x >= 0f)
                {
                    _onClickedCallback(this);
                }
            }
        }
    }
}
