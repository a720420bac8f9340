/*
 * Lays out a grid of buttons over a GUI item. The generic base owns the item, a text label and the
 * buttons, and a derived class only decides how each button is made, here as an Eve button preset.
 * CreateMatrix grows or shrinks the list to columns times rows, and update_presentation sizes and
 * places the buttons row by row; it runs on Update, on screen or size changes and from BestFit.
 * onAwake must run before CreateMatrix, which parents the buttons under the item.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveButtonMatrixProController : syvelinGui3dEveMatrixProController<syvelinIGui3dEveButtonPresetProController>, syvelinIGui3dEveButtonMatrixProController
{
    protected override syvelinIGui3dEveButtonPresetProController CreateButton()
    {
        return msTest.create_eveButtonPreset();
    }
}

//! A matrix of Eve buttons, laid out over the item's size; the buttons come from the derived class.
public abstract class syvelinGui3dEveMatrixProController<TButton> : syvelinIGui3dBaseController where TButton : class, syvelinIGui3dBaseController
{
    private MonoBehaviour               _behaviour;
    private syvelinGui3dItem                _baseItem;
    private syvelinGui3dMeshText            _textItem;
    private float                       _this_zHeight;
    private float                       _button_zHeight;
    private float                       _zHeight;
    private List<TButton>     _buttons    = new List<TButton>();
    private byte[]                      _matrix                 = new byte[2];

    public List<TButton>   buttons { get { return (_buttons); } }
    public syvelinIGui3dItem                item { get { return (_baseItem); } }
    public syvelinIGui3dMeshText            text { get { return (_textItem); } }
    public float                        zHeight { get { return (_zHeight); } }
    public int                          count { get { return (_buttons.Count); } }
    public byte                         xCount { get { return (_matrix[0]); } }
    public byte                         yCount { get { return (_matrix[1]); } }
    public byte                         maxCount { get { return ((byte)Mathf.Max(_matrix[0], _matrix[1])); } }

    /// <summary>
    /// Called by CreateMatrix once for each button that must be added; the returned button's item
    /// is parented and named there.
    /// </summary>
    protected abstract TButton CreateButton();

    public void Update()
    {
        update_presentation();
    }
    /// <summary>
    /// Keeps the grid's proportions within maxSize. For a 4 by 2 grid and maxSize (1, 1), the
    /// larger count is 4 and the item becomes 1 by 0.5.
    /// </summary>
    public void BestFit(Vector3 maxSize)
    {
        float maxCount = Mathf.Max(_matrix[0], _matrix[1]);

        _baseItem.size = new Vector3(_matrix[0] / maxCount * maxSize.x, _matrix[1] / maxCount * maxSize.y, 0.0f);

        update_presentation();
    }
    public void CreateMatrix(byte xCount, byte yCount)
    {
        _matrix[0] = xCount;
        _matrix[1] = yCount;

        int count = _matrix[0] * _matrix[1];
        Vector3 vOffset = new Vector3(0.0f, 0.0f, -0.001f);

        // Existing buttons are kept and only the missing ones are created, each named by its index
        // and given the item's layer and transparency.
        for (int i = _buttons.Count; i < count; i++)
        {
            TButton btn = CreateButton();
            btn.item.name = i.ToString();
            btn.item.transform.parent = _baseItem.transform;
            btn.item.transform.localPosition = vOffset;
            btn.item.layer = _baseItem.layer;
            btn.item.transparency = _baseItem.transparency;

            // Only the last button created sets this; when no button is added, the earlier value
            // stays.
            _button_zHeight = btn.zHeight;

            _buttons.Add(btn);
        }
        // Surplus buttons are destroyed, then dropped from the list, so after the call the list
        // holds exactly xCount times yCount buttons.
        for (int i = count; i < _buttons.Count; i++)
        {
            GameObject.Destroy(_buttons[i].item.gameObject);
        }
        if (count < _buttons.Count)
        {
            _buttons.RemoveRange(count, _buttons.Count - count);
        }
        // The matrix's depth is its own label offset plus a button's depth.
        _zHeight = _this_zHeight + _button_zHeight;
    }
    public TButton GetButton(int id)
    {
        // An out-of-range id gives null instead of throwing; GetButtonID gives -1 for a button not
        // in the list.
        if (id < 0 || id >= _buttons.Count) return (null);

        return (_buttons[id]);
    }
    public int GetButtonID(TButton btn)
    {
        return (_buttons.IndexOf(btn));
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        GameObject oObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        Vector3 vPosition = new Vector3(0.0f, 0.0f, -0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = vPosition;

        // The label's z offset is remembered as the matrix's own depth, and the buttons are placed
        // at that z.
        _this_zHeight = vPosition.z;
        _zHeight = _this_zHeight;
    }
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;

        for (int i = 0; i < _buttons.Count; i++)
        {
            _buttons[i].item.layer = oObj.layer;
        }
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;

        for (int i = 0; i < _buttons.Count; i++)
        {
            _buttons[i].item.transparency = transparency;
        }
    }
    private void update_presentation()
    {
        Vector3 vSize = _baseItem.size;

        _textItem.containerSize = vSize;
        _textItem.Update();

        // A non-empty list means both counts are above zero, because CreateMatrix keeps the count
        // at their product, so neither division below is by zero.
        if (_buttons.Count > 0)
        {
            Vector3 vScale = Vector3.one;
            Vector3 vOffset = new Vector3(0.0f, 0.0f, _this_zHeight);

            vSize.x /= _matrix[0];
            vSize.y /= _matrix[1];

            // The mesh scale shrinks the longer side so each button's mesh stays square. A 4 by 1
            // item in 2 columns and 1 row gives 2 by 1 cells, rate 2 and scale (0.5, 1, 1).
            float rate = vSize.x / vSize.y;

            if (rate >= 1.0f)
            {
                vScale.x /= rate;
            }
            else
            {
                vScale.y *= rate;
            }

            vOffset.y = vSize.y;

            for (int i = 0; i < _buttons.Count; i++)
            {
                // Each new row resets x and moves down one cell, so starting y at one cell height
                // puts the first row at y 0 and the next at minus the cell height.
                if (i % _matrix[0] == 0)
                {
                    vOffset.y -= vSize.y;
                    vOffset.x = 0.0f;
                }
                else
                {
                    vOffset.x += vSize.x;
                }
                _buttons[i].item.mesh.scale = vScale;
                _buttons[i].item.size = vSize;
                _buttons[i].item.transform.localPosition = vOffset;
            }
        }
    }
}
