/*
 * Lays out a panel of 3D buttons under an optional title, all inside one base item drawn with the
 * skin's background. CreateButton adds child buttons, hooks each button's click so it selects that
 * button, and recomputes bestFitSize; ReorderButtons sets how many buttons go in each row.
 * update_presentation runs at awake, on every Update and on size changes, and sizes and places all
 * buttons from buttonSize and spaceBetweenItems, either in rows or in one row when no row count is
 * set. At most one button is selected, tracked by its index, and selecting or deselecting goes
 * through callbacks whose defaults tint the button's mesh alphaColor. onAwake must run first.
 */
using UnityEngine;
using System.Collections.Generic;

using syvelin.Unity.Gui;

public class syvelinGui3dButtonsBoxController : syvelinIGui3dBaseController, syvelinIGui3dButtonsBoxController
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
    /// <summary>
    /// The box reports no depth of its own; the value is fixed at zero.
    /// </summary>
    public float zHeight
    {
        get { return 0.0f; }
    }

    // interface syvelinIGui3dButtonsBoxController
    public float buttonSize
    {
        // Setting this recomputes bestFitSize as one row of all buttons; buttons are resized only
        // on the next update_presentation.
        set { _buttonSize = value; update_bestfit(); }
        get { return _buttonSize; }
    }
    public float spaceBetweenItems
    {
        set { _spaceBetweenItems = value; update_bestfit(); }
        get { return _spaceBetweenItems; }
    }
    /// <summary>
    /// This is the suggested size for the box and is never applied to the item here. It starts at 1
    /// x 1 until a button is created or a size is set.
    /// </summary>
    public Vector3 bestFitSize
    {
        get { return _bestFitSize; }
    }

    public int buttonsCount
    {
        get { return _buttons.Count; }
    }
    /// <summary>
    /// The new button becomes a child of the box, offset -0.01 on local Z, with widget corner
    /// settings and non-editable text. Its size and position are set on the next
    /// update_presentation.
    /// </summary>
    public syvelinIGui3dButtonController CreateButton()
    {
        syvelinGui3dButton oButton = syvelinGui3dSystem.Create3dButton();

        oButton.gameObject.transform.parent = _baseItem.gameObject.transform;
        oButton.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);

        syvelinIGui3dButtonController oController = oButton.syvelinController;
        // Using += on the property reads the delegate, combines it and sets it back, so any
        // clicked callback already on the button is kept.
        oController.onClickedCallback += new syvelinButtonOnClickedCallback(onClicked);
        oController.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        oController.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        oController.text.editable = false;
        oController.item.mesh.Update();

        _buttons.Add(oController);
        update_bestfit();

        return oController;
    }
    /// <summary>
    /// Returns null while nothing is selected, that is, while the index is -1.
    /// </summary>
    public syvelinIGui3dButtonController GetSelectButton()
    {
        syvelinIGui3dButtonController oController = null;
        if (_selectedButton != -1)
        {
            oController = _buttons[_selectedButton];
        }
        return oController;
    }

    /// <summary>
    /// Clamps id into range. With 3 buttons, 7 gives button 2 and -1 gives button 0. Returns null
    /// only when there are no buttons.
    /// </summary>
    public syvelinIGui3dButtonController GetButton(int id)
    {
        syvelinIGui3dButtonController oController = null;
        if (_buttons.Count > 0)
        {
            if (id >= _buttons.Count) id = _buttons.Count - 1;
            if (id < 0) id = 0;

            oController = _buttons[id];
        }
        return oController;
    }
    /// <summary>
    /// Uses the same clamping as GetButton. The old selection goes through onDeselectCallback
    /// first, then the new one through onSelectCallback. Selecting the same index again calls both
    /// on that button, in that order.
    /// </summary>
    public syvelinIGui3dButtonController SelectButton(int id)
    {
        syvelinIGui3dButtonController oController = null;
        if (_buttons.Count > 0)
        {
            if (id >= _buttons.Count) id = _buttons.Count - 1;
            if (id < 0) id = 0;

            oController = _buttons[id];
            if (_selectedButton != -1)
            {
                deselect_button(_buttons[_selectedButton], _selectedButton);
            }
            _selectedButton = id;
            select_button(oController, _selectedButton);
        }
        return oController;
    }
    /// <summary>
    /// Calls the default deselect directly rather than onDeselectCallback, so a replaced deselect
    /// callback is not run here.
    /// </summary>
    public void DeselectAll()
    {
        if (_selectedButton != -1)
        {
            deselect_button_default(_buttons[_selectedButton], _selectedButton);
        }
        _selectedButton = -1;
    }
    /// <summary>
    /// Solves the ReorderButtons width formula x = (b + s)·n + s + r for the button size b. For
    /// example, width 2, radius 0.1, spacing 0.01 and 4 per row give 0.5 - 0.025 - 0.0125 = 0.4625.
    /// </summary>
    public float GetBestButtonSize(int maxItemsPerRow)
    {
        float maxItems = maxItemsPerRow;
        float sizeX = _baseItem.size.x;
        return sizeX / maxItems - _baseItem.mesh.cornerRadius / maxItems - (_spaceBetweenItems + _spaceBetweenItems / maxItems);
    }
    /// <summary>
    /// Stores the row length, and a value of zero or less switches the layout to one row. Buttons
    /// move only on the next update_presentation, and bestFitSize changes only when the count is
    /// positive.
    /// </summary>
    public void ReorderButtons(int maxItemsPerRow)
    {
        _horizontalCount = maxItemsPerRow;
        if (_horizontalCount > 0)
        {
            Vector3 vOffset = Vector3.zero;
            // The title's height counts only when its text is non-empty.
            if (_textItem.text != string.Empty)
            {
                vOffset = _textItem.textBounds.size;
            }

            // The float cast makes the division round up. For example, 5 buttons at 2 per row give
            // 3 rows, where integer division would give 2.
            int verticalCount = Mathf.CeilToInt(_buttons.Count / (float)_horizontalCount);

            // Each column adds a button plus a gap, then one leading gap and the corner radius are
            // added. Size 0.4, spacing 0.01, 3 per row and radius 0.1 give 0.41·3 + 0.01 + 0.1 =
            // 1.34.
            _bestFitSize.x = (_buttonSize + _spaceBetweenItems) * _horizontalCount + _spaceBetweenItems + _baseItem.mesh.cornerRadius;
            // Reserves twice the title height, as the layout's starting y does. It adds rows ×
            // (button + gap) and two corner radii, less one gap.
            _bestFitSize.y = _baseItem.mesh.cornerRadius + (vOffset.y * 2 + (_spaceBetweenItems + _buttonSize) * verticalCount + ((_baseItem.mesh.cornerRadius) - _spaceBetweenItems));
        }
        else
        {
            _horizontalCount = 0;
        }
    }
    /// <summary>
    /// Lays the buttons out again on every call.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    // callbacks
    public syvelinButtonsBoxSelectCallback onSelectCallback
    {
        get { return _onSelectCallback; }
        set { _onSelectCallback = value; }
    }
    public syvelinButtonsBoxDeselectCallback onDeselectCallback
    {
        get { return _onDeselectCallback; }
        set { _onDeselectCallback = value; }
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

        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;
        _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _baseItem.mesh.Update();

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        
        // Moves the title down by the corner radius and anchors it at the upper centre, so it sits
        // at the top inside the rounded corner.
        _textItem.offset = new Vector3(0.0f, -_baseItem.mesh.cornerRadius, 0.0f);
        _textItem.editable = false;
        _textItem.anchor = TextAnchor.UpperCenter;
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);

        // These defaults are registered here. Assigning onSelectCallback or onDeselectCallback
        // replaces them, while += adds to them.
        _onDeselectCallback += new syvelinButtonsBoxDeselectCallback(deselect_button_default);
        _onSelectCallback += new syvelinButtonsBoxSelectCallback(select_button_default);

        update_presentation();
    }
    public void onDestroy()
    {
        _baseItem.Term();
    }

    // Item events functions
    void onScreenChanged(float w, float h)
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;

        // Child buttons follow the box onto its new layer, as the title does.
        foreach (syvelinIGui3dButtonController oButton in _buttons)
        {
            oButton.item.layer = oObj.layer;
        }
    }
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;

        syvelinIGui3dButtonController oButton;
        foreach (syvelinIGui3dButtonController oController in _buttons)
        {
            oButton = oController;
            oButton.item.transparency = transparency;
        }
    }

    void onClicked(syvelinIGui3dButtonController oBtn)
    {
        // A button that is not in the list gives -1, which SelectButton clamps to 0.
        int id = _buttons.IndexOf(oBtn);
        SelectButton(id);
    }
    void deselect_button_default(syvelinIGui3dButtonController oBtn, int id)
    {
        // A fully transparent black alphaColor clears the selection tint.
        oBtn.item.mesh.alphaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }
    void deselect_button(syvelinIGui3dButtonController oBtn, int id)
    {
        if (_onDeselectCallback != null)
        {
            _onDeselectCallback(oBtn, id);
        }
    }
    void select_button_default(syvelinIGui3dButtonController oBtn, int id)
    {
        oBtn.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
    }
    void select_button(syvelinIGui3dButtonController oBtn, int id)
    {
        if (_onSelectCallback != null)
        {
            _onSelectCallback(oBtn, id);
        }
    }

    /// <summary>
    /// The text is refit first because the layout below reads its bounds.
    /// </summary>
    void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
        update_presentation_with_fix_button_size(_buttonSize);
    }
    /// <summary>
    /// Uses the same formulas as ReorderButtons but for one row holding every button.
    /// </summary>
    void update_bestfit()
    {
        Vector3 vOffset = Vector3.zero;
        if (_textItem.text != string.Empty)
        {
            vOffset = _textItem.textBounds.size;
        }

        _bestFitSize.x = (_buttonSize + _spaceBetweenItems) * _buttons.Count + _spaceBetweenItems + _baseItem.mesh.cornerRadius;
        _bestFitSize.y = _baseItem.mesh.cornerRadius + (vOffset.y * 2 + (_spaceBetweenItems + _buttonSize) * 1 + ((_baseItem.mesh.cornerRadius) - _spaceBetweenItems));
    }
    void update_presentation_with_fix_button_size(float btnFixedSize)
    {
        syvelinIGui3dButtonController oController;

        float halfCornerRadius = _baseItem.mesh.cornerRadius * 0.5f;

        Vector3 vOffset = Vector3.zero;
        if (_textItem.text != string.Empty)
        {
            vOffset = _textItem.textBounds.size;
        }

        Vector3 vBtnSize = new Vector3(btnFixedSize, btnFixedSize, 0.0f);
        // Layout starts half a corner radius in from the left and below the title by twice its
        // height plus the corner radius. Rows then step toward negative y.
        Vector3 vPosition = new Vector3(halfCornerRadius, vOffset.y * -2 - _baseItem.mesh.cornerRadius, -0.01f);

        if (_horizontalCount > 0)
        {
            int horizontalCount = 0;
            vPosition.x += _spaceBetweenItems;
            for (int i = 0; i < _buttons.Count; i++)
            {
                oController = _buttons[i];
                oController.item.size = vBtnSize;
                oController.item.transform.localPosition = vPosition;

                ++horizontalCount;

                // After _horizontalCount buttons the row wraps: y drops by one button plus a gap
                // and x resets. With 2 per row, buttons 0 and 1 fill the first row and button 2
                // starts the second.
                if (horizontalCount == _horizontalCount)
                {
                    horizontalCount = 0;
                    vPosition.y -= _spaceBetweenItems + vBtnSize.y;
                    vPosition.x = halfCornerRadius + _spaceBetweenItems;
                }
                else
                {
                    vPosition.x += _spaceBetweenItems + vBtnSize.x;
                }
            }
        }
        else
        {
            for (int i = 0; i < _buttons.Count; i++)
            {
                // With radius 0.1, spacing 0.01 and size 0.4, button 0 lands at x 0.06 and button
                // 1 at 0.47.
                vPosition.x = halfCornerRadius + _spaceBetweenItems + (vBtnSize.x + _spaceBetweenItems) * i;

                oController = _buttons[i];
                oController.item.size = vBtnSize;
                oController.item.transform.localPosition = vPosition;
            }
        }
    }

    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;

    /// <summary>
    /// Zero means one row with no wrapping.
    /// </summary>
    int _horizontalCount;

    List<syvelinIGui3dButtonController> _buttons = new List<syvelinIGui3dButtonController>();
    /// <summary>
    /// -1 means no button is selected.
    /// </summary>
    int _selectedButton = -1;

    Vector3 _bestFitSize = new Vector3(1.0f, 1.0f, 0.0f);

    float _spaceBetweenItems = 0.01f;
    float _buttonSize = 0.4f;

    syvelinButtonsBoxSelectCallback _onSelectCallback;
    syvelinButtonsBoxDeselectCallback _onDeselectCallback;
}
