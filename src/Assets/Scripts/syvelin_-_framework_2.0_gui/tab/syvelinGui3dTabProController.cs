/*
 * Drives a paged tab view in 3D space: a box-collider base item holds a text mesh, two arrow
 * buttons and one strip button per tab, which acts as a page indicator. Arrow clicks, horizontal
 * drags and quick swipes all move currentID; the currentID setter clamps the value, updates the
 * indicator strips and raises onChangedCallback. The page content itself is not drawn here.
 * Instead, two shared "slots" (current page and neighbour page) are filled with page index,
 * progress, x position and rotation, then passed to the interact callbacks so outside code can
 * place the pages. The slots swap roles whenever the page changes. onAwake must run before any
 * other member, because it creates the base item, text and arrows.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dTabProController : syvelinIGui3dBaseController, syvelinIGui3dTabProController {
    public enum EMode { Translate, Rotate }

    private float _zHeight;
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dButtonProController _nextButton;
    private syvelinIGui3dButtonProController _prevButton;
    /// <summary>
    /// Indicator buttons in page order; a tab's id is its index in this list.
    /// </summary>
    private List<syvelinIGui3dButtonProController> _tabs = new List<syvelinIGui3dButtonProController>();
    private EMode _mode = EMode.Translate;
    /// <summary>
    /// Both ids start at -1, meaning no page; the setter and update_tabs_selection treat any
    /// out-of-range id as absent.
    /// </summary>
    private int _previousID = -1;
    private int _currentID = -1;
    private syvelinGui3dTabProEvent _onChangedCallback;
    /// <summary>
    /// Each of these receives the same four two-element arrays, indexed by _resourceID and
    /// _shadowID, so handlers must read the slot roles from those arrays rather than assume slot 0
    /// is the current page.
    /// </summary>
    private syvelinGui3dTabProChangeEvent _onInteractStartCallback, _onInteractCallback, _onInteractEndCallback;
    /// <summary>
    /// Height of each indicator strip; visibleSize and update_presentation derive the strip row and
    /// usable area from it.
    /// </summary>
    private float _tab_selection_height = 0.025f;
    /// <summary>
    /// Two slots: _resourceID addresses the page being shown or dragged, _shadowID the neighbour
    /// coming in or going out; index -1 in a slot means no page there.
    /// </summary>
    private int[] _visibleIndices = new int[] { -1, -1 };
    private float[] _visiblePositions = new float[2];
    private Quaternion[] _visibleQuaternions = new Quaternion[] { Quaternion.identity, Quaternion.identity };
    /// <summary>
    /// Per-slot progress in 0..1: the current slot goes from 0 toward 1 as it leaves, and the
    /// shadow slot holds the complement.
    /// </summary>
    private float[] _visibleDeltas = new float[2];
    /// <summary>
    /// Starts at 0 while _shadowID starts at 1; page changes swap the two values, so each always
    /// names the other slot.
    /// </summary>
    private int _resourceID;
    private int _shadowID = 1;
    /// <summary>
    /// Drag anchors set in onDragStart: pointer x as a fraction of the base width, and the
    /// base-to-pointer offset in world units.
    /// </summary>
    private float _startPosition, _offsetPosition;

    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }
    public EMode mode { get { return _mode; } set { _mode = value; } }
    public int currentID {
        get { return _currentID; }
        set {
            int tmp = value;
            // Clamps to 0..Count-1; with no tabs the second test lowers 0 to -1, so the id returns
            // to "no page".
            if (tmp < 0) tmp = 0; if (tmp > _tabs.Count - 1) tmp = _tabs.Count - 1;
            if (_currentID != tmp) {
                _previousID = _currentID; _currentID = tmp;
                update_tabs_selection();
                if (_onChangedCallback != null) _onChangedCallback(this);
            }
        }
    }
    public int previousID { get { return _previousID; } }
    public int tabsCount { get { return _tabs.Count; } }
    /// <summary>
    /// Base size less three strip heights, e.g. a height of 1 gives 1 - 0.075 = 0.925.
    /// </summary>
    public Vector3 visibleSize {
        get {
            Vector3 size = _baseItem.size;
            size.y -= _tab_selection_height * 3f;
            return size;
        }
    }

    /// <summary>
    /// The new tab is parented under the base item as a non-interactive toggle; it only gets its
    /// size and slot in the strip row on the next update_presentation call, for example through
    /// Update.
    /// </summary>
    public syvelinIGui3dButtonProController AddTab(string name) {
        syvelinIGui3dButtonProController button = syvelin.Unity.Gui.System.CreateButton();
        button.item.name = name;
        button.item.transform.parent = _baseItem.transform;
        button.item.transform.localPosition = _textItem.transform.localPosition;
        button.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        button.onGfxStateCallback += onGfxTab;
        button.toggle = true;
        button.label = string.Empty;
        button.item.isInteractive = false;
        _tabs.Add(button);
        return button;
    }

    /// <summary>
    /// Destroys each tab's GameObject and empties the list; currentID and previousID keep their
    /// values.
    /// </summary>
    public void ClearAllTabs() {
        for (int i = 0; i < _tabs.Count; i++) Object.Destroy(_tabs[i].item.gameObject);
        _tabs.Clear();
    }

    public string GetTabName(int id) {
        if (id > -1 && id < _tabs.Count) return _tabs[id].item.name;
        else return string.Empty;
    }

    /// <summary>
    /// Lays out the children, then reapplies the selection, then resets both slots and raises
    /// onInteractStartCallback, on each call.
    /// </summary>
    public void Update() { update_presentation(); update_tabs_selection(); update_tabs_content(); }

    public syvelinGui3dTabProEvent onChangedCallback { get { return _onChangedCallback; } set { _onChangedCallback = value; } }
    public syvelinGui3dTabProChangeEvent onInteractStartCallback { get { return _onInteractStartCallback; } set { _onInteractStartCallback = value; } }
    public syvelinGui3dTabProChangeEvent onInteractCallback { get { return _onInteractCallback; } set { _onInteractCallback = value; } }
    public syvelinGui3dTabProChangeEvent onInteractEndCallback { get { return _onInteractEndCallback; } set { _onInteractEndCallback = value; } }

    /// <summary>
    /// Needs a BoxCollider on the behaviour's GameObject, which is handed to the base item's Init.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;
        GameObject go = _behaviour.gameObject;
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(go, go.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.selectionCallbacks.onDragStartCallback += onDragStart;
        _baseItem.selectionCallbacks.onDragCallback += onDrag;
        _baseItem.selectionCallbacks.onDragEndCallback += onDragEnd;
        _baseItem.isGesturable = true;
        _baseItem.onGestureCallback += onGesture;
        // Passes selection data reported by child objects to the base item's selection parser, so
        // presses on the arrows or strips can still reach the drag callbacks.
        _baseItem.selectable.onChildrenNotify += (oData) => { _baseItem.selectionCallbacks.Parse(oData, _baseItem.gameObject); };
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
        // Small local z offset so the text and arrows sit just off the base surface; it is kept as
        // zHeight.
        Vector3 offset = new Vector3(0f, 0f, -0.001f);

        //Instantiate and configure text...
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = go.transform;
        _textItem.gameObject.transform.localPosition = offset;

        //Instantiate arrows...
        _prevButton = syvelin.Unity.Gui.System.CreateButton();
        _prevButton.item.name = "_prevButton";
        _prevButton.label = string.Empty;
        _prevButton.toggle = false;
        Vector4 v4 = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
        _prevButton.item.mesh.textureSize = new Vector3(v4.x, v4.y);
        _prevButton.item.mesh.textureOffset = new Vector3(v4.z, v4.w);
        _prevButton.item.mesh.scale = new Vector3(0.5f, 0.5f, 0f);
        _prevButton.onGfxStateCallback += onGfxButtonsNavigation;
        // The setter clamps, so pressing this on the first page leaves currentID unchanged and
        // fires no change event, but the slots are still reset and onInteractStartCallback still
        // runs.
        _prevButton.onClickedCallback += (sender) => { currentID = currentID - 1; update_tabs_selection(); update_tabs_content(); };
        _prevButton.item.transform.parent = go.transform;
        _prevButton.item.transform.localPosition = offset;

        _nextButton = syvelin.Unity.Gui.System.CreateButton();
        _nextButton.item.name = "_nextButton";
        _nextButton.label = string.Empty;
        _nextButton.toggle = false;
        v4 = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
        _nextButton.item.mesh.textureSize = new Vector3(v4.x, v4.y);
        _nextButton.item.mesh.textureOffset = new Vector3(v4.z, v4.w);
        _nextButton.item.mesh.scale = new Vector3(0.5f, 0.5f, 0f);
        _nextButton.onGfxStateCallback += onGfxButtonsNavigation;
        _nextButton.onClickedCallback += (sender) => { currentID = currentID + 1; update_tabs_selection(); update_tabs_content(); };
        _nextButton.item.transform.parent = go.transform;
        _nextButton.item.transform.localPosition = offset;
        // Returns the same -0.001 offset used for the text and arrows.
        _zHeight = offset.z;
    }

    /// <summary>
    /// Terminates only the text and base item; the arrows and tabs are GameObjects and are not
    /// handled here.
    /// </summary>
    public void onDestroy() { _textItem.Term(); _baseItem.Term(); }

    private void onScreenChanged(float w, float h) { update_presentation(); }

    /// <summary>
    /// Copies the base object's new layer to every child so they all render and are picked on the
    /// same layer.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer) {
        for (int i = 0; i < _tabs.Count; i++) _tabs[i].item.layer = oObj.layer;
        int layer = oObj.layer; _textItem.gameObject.layer = layer; _nextButton.item.layer = layer; _prevButton.item.layer = layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { update_presentation(); }

    private void onTransparencyChanged(float transparency) {
        for (int i = 0; i < _tabs.Count; i++) _tabs[i].item.transparency = transparency;
        float t = transparency; _textItem.transparency = t; _nextButton.item.transparency = t; _prevButton.item.transparency = t;
    }

    /// <summary>
    /// Projects the pointer onto the base item's depth, so x can be compared in world units. For
    /// example, base x 0, width 2 and pointer x 1 give _startPosition 0.5 and _offsetPosition -1.
    /// Then both slots are reset to rest, with the previous page one width to the left.
    /// </summary>
    private void onDragStart(syvelinSelectionManager.SelectionData oData) {
        Vector3 screen_pos = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
        Vector3 world_pos = oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, screen_pos.z));
        _startPosition = (world_pos.x - _baseItem.transform.position.x) / _baseItem.size.x;
        _offsetPosition = _baseItem.transform.position.x - world_pos.x;
        _visibleIndices[_resourceID] = _currentID;
        _visiblePositions[_resourceID] = _baseItem.transform.position.x;
        _visibleQuaternions[_resourceID] = Quaternion.identity;
        _visibleIndices[_shadowID] = _previousID;
        _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
        _visibleQuaternions[_shadowID] = Quaternion.identity;
        _visibleDeltas[_resourceID] = 0f;
        _visibleDeltas[_shadowID] = 1f;
        if (_onInteractStartCallback != null) _onInteractStartCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
    }

    /// <summary>
    /// Each move computes a signed progress, picks the neighbour page in that direction, fills both
    /// slots and raises onInteractCallback.
    /// </summary>
    private void onDrag(syvelinSelectionManager.SelectionData oData) {
        Vector3 screen_pos = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
        Vector3 world_pos = oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, screen_pos.z));
        // Positive when the pointer has moved left, which means moving toward the next page. With
        // width 2, a start of 0.5 and the pointer at 0.4 relative to base, the result is 0.5 - 0.2
        // = 0.3.
        float delta_sign = _startPosition - (world_pos.x - _baseItem.transform.position.x) / _baseItem.size.x;

        int nextID = _currentID;
        _visibleIndices[_resourceID] = _currentID;
        // Current slot progress is |delta|, and the shadow gets the rest: 0.3 gives 0.3 and 0.7.
        _visibleDeltas[_resourceID] = delta_sign < 0f ? -delta_sign : delta_sign;
        _visibleDeltas[_shadowID] = 1f - _visibleDeltas[_resourceID];
        float angle, m;
        Vector3 unit_circle;
        if (delta_sign > 0f) {
            nextID++;
            // On the last page there is no next one. Progress is damped to Lerp(0.5, 0, shadow),
            // e.g. 0.7 gives 0.15, and the page follows only a quarter of the pointer's travel,
            // while the shadow index becomes -1.
            if (_currentID == _tabs.Count - 1) {
                _visibleDeltas[_resourceID] = Mathf.Lerp(0.5f, 0f, _visibleDeltas[_shadowID]);
                if (_mode == EMode.Translate) _visiblePositions[_resourceID] = Mathf.Lerp(_baseItem.transform.position.x, _offsetPosition + world_pos.x, 0.25f);
                else _visiblePositions[_resourceID] = _baseItem.transform.position.x;
                _visibleIndices[_shadowID] = -1;
            } else {
                if (_mode == EMode.Translate) _visiblePositions[_resourceID] = _offsetPosition + world_pos.x;
                _visibleIndices[_shadowID] = nextID;
            }

            // Translate keeps the incoming page exactly one width to the right of the current one.
            if (_mode == EMode.Translate) _visiblePositions[_shadowID] = _visiblePositions[_resourceID] + _baseItem.size.x;
            else {
                _visiblePositions[_resourceID] = _baseItem.transform.position.x;
                // The current page turns from 0° to 90° about y in proportion to progress, e.g.
                // 0.3 gives 27°.
                _visibleQuaternions[_resourceID] = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0f, 90f, 0f), _visibleDeltas[_resourceID]);
                angle = _visibleQuaternions[_resourceID].eulerAngles.y * Mathf.Deg2Rad;
                unit_circle = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)).normalized;
                // The shadow x is offset by the base size projected on the turned direction. With
                // 27° and size.z 0 that is about 0.891 width, so m is about 0.109 and the shadow
                // angle is asin(-0.109) + 90°, about 83.7°. If m is 1 or more, the angle stays 0.
                float d = Vector3.Dot(_baseItem.size, unit_circle); _visiblePositions[_shadowID] = _baseItem.transform.position.x + d;
                m = (_baseItem.size.x - d) / _baseItem.size.x; angle = 0f;
                if (m < 1f) angle = Mathf.Asin(-m) * Mathf.Rad2Deg + 90f;
                _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, angle, 0f);
            }
            // Once the drag passes half a width, the base item's gesture is invalidated, so the
            // drag and not a swipe decides the page.
            if (delta_sign >= 0.5f) _baseItem.InvalidateGesture();
        } else if (delta_sign < 0f) {
            nextID--;
            // On the first page there is no previous one. The page follows a quarter of the
            // pointer in both modes, progress is damped, and the shadow index becomes -1.
            if (_currentID == 0) {
                _visibleDeltas[_resourceID] = Mathf.Lerp(0.5f, 0f, _visibleDeltas[_shadowID]);
                if (_mode == EMode.Translate) _visiblePositions[_resourceID] = Mathf.Lerp(_baseItem.transform.position.x, _offsetPosition + world_pos.x, 0.25f);
                else _visiblePositions[_resourceID] = Mathf.Lerp(_baseItem.transform.position.x, _offsetPosition + world_pos.x, 0.25f);
                _visibleIndices[_shadowID] = -1;
            } else {
                if (_mode == EMode.Translate) _visiblePositions[_resourceID] = _offsetPosition + world_pos.x;
                else _visiblePositions[_resourceID] = _offsetPosition + world_pos.x;
                _visibleIndices[_shadowID] = nextID;
            }

            if (_mode == EMode.Translate) _visiblePositions[_shadowID] = _visiblePositions[_resourceID] - _baseItem.size.x;
            else {
                // w is the width still covered after the pointer shift, e.g. a shift of 0.3 width
                // leaves 0.7 width. That gives m 0.7 and a current-page angle of asin(-0.7) + 90°,
                // about 45.6°.
                float w = _baseItem.size.x - (_visiblePositions[_resourceID] - _baseItem.transform.position.x);
                m = w / _baseItem.size.x; angle = 0f;
                if (m < 1f) angle = Mathf.Asin(-m) * Mathf.Rad2Deg + 90f;
                _visibleQuaternions[_resourceID] = Quaternion.Euler(0f, angle, 0f);
                _visiblePositions[_shadowID] = _baseItem.transform.position.x;
                // The incoming page uses the covered share instead: progress 0.3 gives m 0.3 and
                // about 72.5°.
                w = _baseItem.size.x * _visibleDeltas[_resourceID];
                m = w / _baseItem.size.x; angle = 0f;
                if (m < 1f) angle = Mathf.Asin(-m) * Mathf.Rad2Deg + 90f;
                _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, angle, 0f);
            }
            if (delta_sign <= -0.5f) _baseItem.InvalidateGesture();
        } else _visibleIndices[_shadowID] = -1;

        if (_onInteractCallback != null) _onInteractCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
    }

    /// <summary>
    /// Settles the drag. Passing half a width in either direction commits the page change, unless
    /// the current page is at that edge; otherwise the page snaps back. The slots are then reset
    /// and handed to onInteractEndCallback.
    /// </summary>
    private void onDragEnd(syvelinSelectionManager.SelectionData oData) {
        Vector3 screen_pos = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
        Vector3 world_pos = oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, screen_pos.z));
        float delta_sign = _startPosition - (world_pos.x - _baseItem.transform.position.x) / _baseItem.size.x;
        int tmp, nextID = _currentID;
        if (delta_sign > 0f) {
            if (delta_sign >= 0.5f) {
                // Swapping the slot ids turns the incoming neighbour into the current slot, so its
                // data keeps continuity with the drag.
                if (_currentID != _tabs.Count - 1) { nextID++; tmp = _resourceID; _resourceID = _shadowID; _shadowID = tmp; }

                // After a forward change, the outgoing page is parked one width left in Translate,
                // or at the base x in Rotate.
                if (_mode == EMode.Translate) _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
                else _visiblePositions[_shadowID] = _baseItem.transform.position.x;
                _baseItem.InvalidateGesture();
            } else _visiblePositions[_shadowID] = _baseItem.transform.position.x + _baseItem.size.x;
        } else if (delta_sign < 0f) {
            if (delta_sign <= -0.5f) {
                if (_currentID != 0) { nextID--; tmp = _resourceID; _resourceID = _shadowID; _shadowID = tmp; }

                // After a backward change, or at the first page, the outgoing page is parked one
                // width right.
                _visiblePositions[_shadowID] = _baseItem.transform.position.x + _baseItem.size.x;
                _baseItem.InvalidateGesture();
            } else if (_mode == EMode.Translate) _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
            else _visiblePositions[_shadowID] = _baseItem.transform.position.x;
        }
        // The setter clamps the id and raises onChangedCallback only if the id actually changed.
        currentID = nextID;
        _visibleIndices[_resourceID] = _currentID;
        _visiblePositions[_resourceID] = _baseItem.transform.position.x;
        _visibleDeltas[_resourceID] = 0f;
        _visibleDeltas[_shadowID] = 1f;
        // Rotate leaves the current page facing forward and the shadow turned 90°, which matches
        // the rest pose the drag starts from.
        if (_mode == EMode.Rotate) {
            _visibleQuaternions[_resourceID] = Quaternion.identity;
            _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, 90f, 0f);
        }
        if (_onInteractEndCallback != null) _onInteractEndCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
    }

    /// <summary>
    /// Only swipes of 0.1 or less in duration change the page; slower gestures are ignored.
    /// </summary>
    private void onGesture(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture) {
        int tmp, nextID = _currentID;
        if (sender.duration <= 0.1f) {
            switch (eGesture) {
                // A right swipe goes to the previous page. On the first page only the shadow
                // position is set to -1, and no callback fires.
                case syvelinGestureCallbacks.EGesture.Right:
                    _visibleIndices[_resourceID] = _currentID;
                    _visiblePositions[_resourceID] = _baseItem.transform.position.x;
                    _visibleIndices[_shadowID] = _previousID;
                    _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
                    if (_currentID == 0) _visiblePositions[_shadowID] = -1f;
                    else {
                        // The same swap-and-settle steps as a committed backward drag in
                        // onDragEnd.
                        nextID--; tmp = _resourceID; _resourceID = _shadowID; _shadowID = tmp;
                        _visiblePositions[_shadowID] = _baseItem.transform.position.x + _baseItem.size.x;
                        currentID = nextID;
                        _visibleIndices[_resourceID] = _currentID;
                        _visiblePositions[_resourceID] = _baseItem.transform.position.x;
                        _visibleDeltas[_resourceID] = 0f;
                        _visibleDeltas[_shadowID] = 1f;
                        if (_mode == EMode.Rotate) {
                            _visibleQuaternions[_resourceID] = Quaternion.identity;
                            _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, 90f, 0f);
                        }
                        if (_onInteractEndCallback != null) _onInteractEndCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
                    }
                    break;
                default: break;
                // A left swipe goes to the next page, mirroring the right swipe. The case order
                // inside the switch has no effect.
                case syvelinGestureCallbacks.EGesture.Left:
                    _visibleIndices[_resourceID] = _currentID;
                    _visiblePositions[_resourceID] = _baseItem.transform.position.x;
                    _visibleIndices[_shadowID] = _previousID;
                    // On the last page nothing changes apart from the shadow position being set to
                    // -1.
                    if (_currentID == _tabs.Count - 1) _visiblePositions[_shadowID] = -1f;
                    else {
                        nextID++; tmp = _resourceID; _resourceID = _shadowID; _shadowID = tmp;
                        if (_mode == EMode.Translate) _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
                        else _visiblePositions[_shadowID] = _baseItem.transform.position.x;
                        currentID = nextID;
                        _visibleIndices[_resourceID] = _currentID;
                        _visiblePositions[_resourceID] = _baseItem.transform.position.x;
                        _visibleDeltas[_resourceID] = 0f;
                        _visibleDeltas[_shadowID] = 1f;
                        if (_mode == EMode.Rotate) {
                            _visibleQuaternions[_resourceID] = Quaternion.identity;
                            _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, 90f, 0f);
                        }
                        if (_onInteractEndCallback != null) _onInteractEndCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// A selected strip is drawn opaque white; the others are drawn grey at 0.3 alpha, whatever the
    /// state.
    /// </summary>
    private void onGfxTab(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
        if (sender.selected == true) sender.item.mesh.color = Color.white;
        else sender.item.mesh.color = new Color(0.5f, 0.5f, 0.5f, 0.3f);
    }

    /// <summary>
    /// Styles the arrows from the skin; states without a case keep their current look.
    /// </summary>
    private void onGfxButtonsNavigation(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
        switch (eState) {
            case syvelinGui3dButtonProController.EGfxState.Selected:
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor; sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                break;
            case syvelinGui3dButtonProController.EGfxState.LongDown:
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f; sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f; sender.text.Update();
                break;
            case syvelinGui3dButtonProController.EGfxState.NotSelected:
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor * 0.5f; sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                break;
            case syvelinGui3dButtonProController.EGfxState.Disable:
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor; sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                break;
        }
    }

    /// <summary>
    /// Puts both slots at rest, with the current page at base x and the previous page one width
    /// left. It then raises onInteractStartCallback, not the end callback.
    /// </summary>
    private void update_tabs_content() {
        _visibleIndices[_resourceID] = _currentID;
        _visiblePositions[_resourceID] = _baseItem.transform.position.x;
        _visibleQuaternions[_resourceID] = Quaternion.identity;
        _visibleIndices[_shadowID] = _previousID;
        _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
        _visibleQuaternions[_shadowID] = Quaternion.identity;
        _visibleDeltas[_resourceID] = 0f;
        _visibleDeltas[_shadowID] = 1f;
        if (_onInteractStartCallback != null) _onInteractStartCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
    }

    /// <summary>
    /// Marks the current strip selected and clears the previous one; ids outside the list, such as
    /// -1, are skipped.
    /// </summary>
    private void update_tabs_selection() {
        if (_currentID >= 0 && _currentID < _tabs.Count) _tabs[_currentID].selected = true;
        if (_previousID >= 0 && _previousID < _tabs.Count) _tabs[_previousID].selected = false;
    }

    /// <summary>
    /// Sizes the text to the base, lays out the strip row, then places the square arrows at both
    /// ends of the base.
    /// </summary>
    private void update_presentation() {
        _textItem.containerSize = _baseItem.size; _textItem.Update();
        if (_tabs.Count > 0) {
            Vector3 scale = Vector3.one, size = _baseItem.size, pos = _textItem.transform.localPosition;
            // The strips share the full width. For a 2×1 base with 4 tabs, each strip is 0.5 ×
            // 0.025 and sits at x 0, 0.5, 1 or 1.5, with y -(1 - 0.05) = -0.95.
            size.x = size.x / _tabs.Count;
            size.y = _tab_selection_height;
            pos.y = -(_baseItem.size.y - _tab_selection_height * 2f);
            float aspect = size.x / size.y;
            // Keeps the mesh aspect: the aspect 20 in that example makes scale.x 0.05.
            if (aspect >= 1f) scale.x = scale.x / aspect;
            else scale.y = scale.y * aspect;
            for (int i = 0; i < _tabs.Count; i++) {
                pos.x = i * size.x;
                _tabs[i].item.mesh.scale = scale;
                _tabs[i].item.size = size;
                _tabs[i].item.transform.localPosition = pos;
            }
        }
        // Overrides the 0.5 arrow mesh scale set in onAwake.
        Vector3 prevNextButtonsScale = new Vector3(0.3f, 0.3f, 0f);
        Vector3 prevNextButtonsSize = _baseItem.size;
        // Each arrow is a square with side equal to the base height.
        prevNextButtonsSize.x = prevNextButtonsSize.y = _baseItem.size.y;
        _prevButton.item.mesh.scale = prevNextButtonsScale;
        _prevButton.item.size = prevNextButtonsSize;
        Vector3 pPos = _prevButton.item.transform.localPosition;
        pPos.x = 0f; pPos.y = 0f;
        _prevButton.item.transform.localPosition = pPos;
        _nextButton.item.mesh.scale = prevNextButtonsScale;
        _nextButton.item.size = prevNextButtonsSize;
        // The next arrow's right edge lines up with the base width, e.g. width 2 and height 1 put
        // it at x 1.
        pPos.x = _baseItem.size.x - prevNextButtonsSize.x;
        _nextButton.item.transform.localPosition = pPos;
    }
}
