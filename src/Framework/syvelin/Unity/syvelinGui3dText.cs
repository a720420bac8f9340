/*
 * Drives an editable 3D text field: a base item supplies size, layer and selection events, and a
 * mesh text child renders the string. A click on an editable field opens the on-screen keyboard.
 * The keyboard's callback copies the typed text back, moves the cursor, and raises the begin,
 * change, end or cancel callback. The first field to wake creates one cursor object, and all
 * fields share it through static state; the static owner marks which field may move it. onAwake
 * must run before any other member, because it creates the items they use.
 */
using UnityEngine;

public class syvelinGui3dTextController : syvelinIGui3dBaseController, syvelinIGui3dTextController
{
    syvelinGui3dItem _baseItem = null;

    syvelinGui3dMeshText _textItem = null;

    TouchScreenKeyboardType _keyboadType = TouchScreenKeyboardType.Default;
    bool _keyboadAlert = false;
    bool _keyboadAutoCorrection = false;

    syvelinTextOnEditBeginCallback  _onEditBeginCallback = null;
    syvelinTextOnEditChangeCallback _onEditChangeCallback = null;
    syvelinTextOnEditEndCallback    _onEditEndCallback = null;
    syvelinTextOnEditCancelCallback _onEditCancelCallback = null;

    static bool _arabic = false;
    
    /// <summary>
    /// Shared by every text controller; created in the first onAwake and not recreated here.
    /// </summary>
    static syvelinIGui3dBackgroundController   _cursor = null;
    /// <summary>
    /// The field that last opened the keyboard; update_cursor moves the cursor only for this field.
    /// </summary>
    static syvelinIGui3dTextController         _currentCursorTextObject = null;

    /// <summary>
    /// Direction of the cursor pulse: true fades out, false fades in. It is kept per field,
    /// although the cursor it animates is shared.
    /// </summary>
    bool        _bSwap = false;
    string      _lastValue = "";

    static public syvelinIGui3dTextController currentCursorTextObject
    {
        get { return _currentCursorTextObject; }
    }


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

    public TouchScreenKeyboardType keyboadType
    {
        set { _keyboadType = value; }
        get { return _keyboadType; }
    }

    public bool keyboadSecure
    {
        // Secure entry is the mesh text's password flag, which is also passed to the keyboard on
        // click.
        set { _textItem.password = value; }
        get { return _textItem.password; }
    }

    public bool keyboadAlert
    {
        set { _keyboadAlert = value; }
        get { return _keyboadAlert; }
    }

    public bool keyboadAutoCorrection
    {
        set { _keyboadAutoCorrection = value; }
        get { return _keyboadAutoCorrection; }
    }

    public syvelinTextOnEditBeginCallback onEditBeginCallback
    {
        set { _onEditBeginCallback = value; }
        get { return _onEditBeginCallback; }
    }

    public syvelinTextOnEditChangeCallback onEditChangeCallback
    {
        set { _onEditChangeCallback = value; }
        get { return _onEditChangeCallback; }
    }

    public syvelinTextOnEditEndCallback onEditEndCallback
    {
        set { _onEditEndCallback = value; }
        get { return _onEditEndCallback; }
    }

    public syvelinTextOnEditCancelCallback onEditCancelCallback
    {
        set { _onEditCancelCallback = value; }
        get { return _onEditCancelCallback; }
    }


    public void Update()
    {
        // Text is laid out first so the cursor reads up-to-date text bounds.
        update_presentation();

        update_cursor();
    }

    
    public void onAwake(GameObject oObj)
    {
        _baseItem = new syvelinGui3dItem();

        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
        _baseItem.selectionCallbacks.onLostClickCallback += onLostClick;
        _baseItem.selectionCallbacks.onLostFocusCallback += onLostFocus;

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0.0f,
                                                                   0.0f,
                                                                  -0.01f);

        // Only the first field creates the cursor. Calling init and then term leaves it hidden,
        // but already set to this field's layer and text colour.
        if (_cursor == null)
        {
            _cursor = syvelinGui3dSystem.Create3dBackground().syvelinController;
            _cursor.item.isInteractive = _cursor.item.isGesturable = _cursor.item.isDraggable = false;
            _cursor.item.gameObject.name = "text_cursor";

            init_cursor();
            term_cursor();
        }
    }

    public void onDestroy()
    {
        _baseItem.Term();
    }

    public void UpdateCursorPulse(float speed)
    {
        Color cColor = _cursor.item.mesh.color;

        // Reverses at the ends: alpha may step past 0 or 1 for one call, is pinned back on the
        // next, and the direction flips. With speed 2 at 0.1 s per frame, alpha moves 0.2 per
        // call, so a full fade takes 0.5 s.
        if (cColor.a >= 1.0f)
        {
            cColor.a = 1.0f;
            _bSwap = true;
        }
        else if (cColor.a <= 0.0f)
        {
            cColor.a = 0.0f;
            _bSwap = false;
        }

        if (_bSwap == true)
        {
            cColor.a -= Time.deltaTime * speed;
        }
        else
        {
            cColor.a += Time.deltaTime * speed;
        }

        _cursor.item.mesh.color = cColor;
    }


    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    
    void onOpenTouchScreenKeyboard(syvelin.Unity.syvelinSystem.EKeybordAction   eAction, string strText)
    {
        switch (eAction)
        {
            // Live typing: the text and the cursor follow each keystroke, and the change callback
            // fires.
            case syvelin.Unity.syvelinSystem.EKeybordAction.Active:
                _textItem.text = strText;
                _textItem.Update();
                update_cursor();
                if (_onEditChangeCallback != null)
                {
                    _onEditChangeCallback(this);
                }
                break;

            // Both done actions end editing the same way: the text is kept, the cursor is hidden
            // and the end callback is raised.
            case syvelin.Unity.syvelinSystem.EKeybordAction.DoneWithoutConfirm:
                _textItem.text = strText;
                _textItem.Update();
                term_cursor();
                if (_onEditEndCallback != null)
                {
                    _onEditEndCallback(this);
                }
                break;

            case syvelin.Unity.syvelinSystem.EKeybordAction.Done:
                _textItem.text = strText;
                _textItem.Update();
                term_cursor();
                if (_onEditEndCallback != null)
                {
                    _onEditEndCallback(this);
                }
                break;

            // Cancel still writes whatever text the keyboard reports, then hides the cursor
            // directly and raises only the cancel callback.
            case syvelin.Unity.syvelinSystem.EKeybordAction.Cancel:
                _textItem.text = strText;
                _textItem.Update();
                _cursor.item.gameObject.SetActive(false);
                if (_onEditCancelCallback != null)
                {
                    _onEditCancelCallback(this);
                }
                break;
        }
    }

    void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        // A non-editable field ignores clicks: no keyboard, no cursor and no callbacks.
        if (_textItem.editable == true)
        {
            _currentCursorTextObject = this;
            _lastValue = _textItem.text;

            syvelin.Unity.syvelinSystem.OpenTouchScreenKeyboard(onOpenTouchScreenKeyboard, 
                                                        _textItem.text, 
                                                        _textItem.textPlaceholder, 
                                                        _keyboadType, 
                                                        _textItem.password, 
                                                        _keyboadAlert, 
                                                        false, 
                                                        _keyboadAutoCorrection);

            // Ownership is taken and the cursor shown before update_cursor runs, because
            // update_cursor returns early otherwise.
            init_cursor();
            update_cursor();

            if (_onEditBeginCallback != null)
            {
                _onEditBeginCallback(this);
            }
        }
    }

    void onLostClick(syvelinSelectionManager.SelectionData oData)
    {
        // The cursor is shared, so losing click or focus hides it whichever field currently owns
        // it.
        syvelin.Unity.syvelinSystem.CloseTouchScreenKeyboard(true);
        term_cursor();
    }

    void onLostFocus(syvelinSelectionManager.SelectionData oData)
    {
        syvelin.Unity.syvelinSystem.CloseTouchScreenKeyboard(true);
        term_cursor();
    }

    void update_presentation()
    {
        // The text container follows the base item's current size.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }

    void init_cursor()
    {
        _cursor.item.gameObject.SetActive(true);
        _cursor.item.layer = _baseItem.layer;
        _cursor.item.mesh.color = _textItem.color;
    }

    void term_cursor()
    {
        _cursor.item.gameObject.SetActive(false);
    }

    void update_cursor()
    {
        // Only the owning field moves the cursor, and only while the cursor is shown.
        if ((_cursor.item.gameObject.activeSelf == false) || (_currentCursorTextObject != this))
            return;

        int nOffset = 0;

        // Trailing spaces are counted and added as width using MeasureSpace: for "ab  " this gives
        // 4 - 2 = 2 spaces.
        if (_textItem.text.EndsWith(" "))
        {
            nOffset = _textItem.text.Length - _textItem.text.TrimEnd(' ').Length;
        }

        Bounds pBounds = _textItem.textBounds;
        Vector3 vMax = pBounds.max;
        Vector3 vSize = pBounds.size;

        vMax.x += nOffset * _textItem.MeasureSpace();
        // The cursor sits at the right end of the text bounds, vertically at the base item's world
        // y.
        vMax.y = _baseItem.transform.position.y;

        // Empty text has no extent to follow, so the cursor goes to the text object's x and z, at
        // the base item's y.
        if (_textItem.text.Length == 0)
        {
            Vector3 vPosition = _textItem.transform.position;

            vMax = _baseItem.transform.position;
            vMax.x = vPosition.x;
            vMax.z = vPosition.z;
        }


        // Width is the font size and height is the base item height, each times the base item's
        // world scale.
        _cursor.item.size = new Vector3(_textItem.fontSize * _baseItem.transform.lossyScale.x,
                                        _baseItem.size.y * _baseItem.transform.lossyScale.y, 0.0f);
        _cursor.item.transform.position = vMax;
    }
}
