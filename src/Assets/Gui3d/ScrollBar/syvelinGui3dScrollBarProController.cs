/*
 * This draws a scroll-bar thumb as a sized, positioned item inside the visible area of some
 * content. Callers set orientation, thickness, the visible and content areas and a position, then
 * call Update, which turns them into the item's size and local position. The thumb's length is
 * visible squared over content, and it slides with position from 0 to 1. Positions beyond that
 * range shrink it against the near or far edge. onAwake must run first, since it creates the item
 * on the host's BoxCollider, and onDestroy terminates that item.
 */
using static syvelin.Unity.Gui.System;
using UnityEngine;

public class syvelinGui3dScrollBarProController : syvelinIGui3dBaseController, syvelinIGui3dScrollBarProController {
    public syvelinGui3dScrollBarProController() {
    }

    public syvelinIGui3dItem item {
        get {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text {
        get {
            // This bar has no text mesh.
            return null;
        }
    }

    public float zHeight {
		get {
			return _zHeight;
		}
	}

    public EScrollBarOrientation orientation {
        get {
            return _eOrientation;
        }
        set {
            _eOrientation = value;
        }
    }

    public float thickness {
            get {
                return _thickness;
            }
            set {
                _thickness = value;
            }
        }

    public Vector3 visibleArea {
            get {
                return _visibleArea;
            }
            set {
                _visibleArea = value;
            }
        }

    public Vector3 contentArea {
            get {
                return _contentArea;
            }
            set {
                _contentArea = value;
            }
        }

    /// <summary>
    /// Scroll fraction: 0 puts the thumb at the start and 1 at the end. Values outside 0..1 are
    /// accepted and shrink the thumb.
    /// </summary>
    public float position {
            get {
                return _position;
            }
            set {
                _position = value;
            }
        }

    /// <summary>
    /// Setters only store values, so nothing moves until this runs or the screen changes.
    /// </summary>
    public void Update() {
        update_presentation();
    }

    // MonoBehaviour messages
    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;

        GameObject oGo = _behaviour.gameObject;
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oGo, oGo.GetComponent<BoxCollider>(), this);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        _zHeight = 0.0f;
    }

    public void onDestroy() {
        _baseItem.Term();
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
    /// <summary>
    /// Starts from the current size and local position and overwrites only the x and y fields the
    /// orientation uses, so z is kept. y is negated so the bar extends downward from the top.
    /// </summary>
    private void update_presentation() {
        Vector3 vNewSize = _baseItem.size;
        Vector3 vNewPos = _baseItem.transform.localPosition;

        switch (_eOrientation) {
            case EScrollBarOrientation.RightVertical:
                // When the content fits, the thumb collapses to zero size and parks on the right
                // edge.
                if (_visibleArea.y >= _contentArea.y) {
                    vNewSize.y = vNewSize.x = 0.0f;
                    vNewPos.x = visibleArea.x - _thickness;
                    vNewPos.y = -(visibleArea.y - vNewSize.y);
                }
                else {
                    vNewSize.x = _thickness;
                    // With visible 2 and content 8 the thumb is 2*2/8 = 0.5 long. The zero check
                    // guards the division.
                    vNewSize.y = (_contentArea.y == 0.0f) ? 0.0f : (_visibleArea.y * _visibleArea.y / _contentArea.y);

                    vNewPos.x = _visibleArea.x - _thickness;
                    // Offset is position times the free track. With visible 2, thumb 0.5 and
                    // position 0.5, the thumb starts 0.75 down (y -0.75). At position 1 its bottom
                    // meets the area's bottom.
                    vNewPos.y = -(_position * visibleArea.y - _position * vNewSize.y);

                    // Overscroll past the end: position 1.2 keeps 80% of the length and pins the
                    // thumb to the bottom.
                    if (_position > 1.0f) {
                        vNewSize.y *= (1.0f - (_position - 1.0f));
                        vNewPos.y = -(visibleArea.y - vNewSize.y);
                    }
                    else if (_position < 0.0f) {
                        vNewSize.y *= (1.0f + _position);
                        vNewPos.y = 0.0f;
                    }
                }
                break;
            case EScrollBarOrientation.LeftVertical:
                // Same rules as the right bar, but along the left edge at x 0.
                if (_visibleArea.y >= _contentArea.y) {
                    vNewSize.y = vNewSize.x = 0.0f;
                    vNewPos.x = 0.0f;
                    vNewPos.y = -(visibleArea.y - vNewSize.y);
                }
                else {
                    vNewSize.x = _thickness;
                    vNewSize.y = (_contentArea.y == 0.0f) ? 0.0f : (_visibleArea.y * _visibleArea.y / _contentArea.y);

                    vNewPos.x = 0.0f;
                    vNewPos.y = -(_position * visibleArea.y - _position * vNewSize.y);

                    if (_position > 1.0f) {
                        vNewSize.y *= (1.0f - (_position - 1.0f));
                        vNewPos.y = -(visibleArea.y - vNewSize.y);
                    }
                    else if (_position < 0.0f) {
                        vNewSize.y *= (1.0f + _position);
                        vNewPos.y = 0.0f;
                    }
                }
                break;
            case EScrollBarOrientation.BottomHorizontal:
                // Horizontal bars swap the axes: length along x, thickness along y, pinned to the
                // bottom.
                if (_visibleArea.x >= _contentArea.x) {
                    vNewSize.y = vNewSize.x = 0.0f;
                    vNewPos.x = 0.0f;
                    vNewPos.y = -(_visibleArea.y - _thickness);
                }
                else {
                    // With visible 4 and content 10 the thumb is 4*4/10 = 1.6 wide.
                    vNewSize.x = (_contentArea.x == 0.0f) ? 0.0f : (_visibleArea.x * _visibleArea.x / _contentArea.x);
                    vNewSize.y = _thickness;

                    vNewPos.x = _position * visibleArea.x - _position * vNewSize.x;
                    vNewPos.y = -(_visibleArea.y - _thickness);

                    // Past the end, the shrunken thumb's right edge is pinned to the area's right
                    // edge.
                    if (_position > 1.0f) {
                        vNewSize.x *= (1.0f - (_position - 1.0f));
                        vNewPos.x = visibleArea.x - vNewSize.x;
                    }
                    else if (_position < 0.0f) {
                        vNewSize.x *= (1.0f + _position);
                        vNewPos.x = 0.0f;
                    }
                }
                break;
            case EScrollBarOrientation.TopHorizontal:
                // Along the top edge at y 0, and a fitting content still gives a zero-size thumb.
                if (_visibleArea.x >= _contentArea.x) {
                    vNewSize.y = vNewSize.x = 0.0f;
                    vNewPos.x = _position * visibleArea.x - _position * vNewSize.x;
                    vNewPos.y = 0.0f;
                }
                else {
                    vNewSize.x = (_contentArea.x == 0.0f) ? 0.0f : (_visibleArea.x * _visibleArea.x / _contentArea.x);
                    vNewSize.y = _thickness;

                    vNewPos.x = _position * visibleArea.x - _position * vNewSize.x;
                    vNewPos.y = 0.0f;

                    if (_position > 1.0f) {
                        vNewSize.x *= (1.0f - (_position - 1.0f));
                        vNewPos.x = visibleArea.x - vNewSize.x;
                    }
                    else if (_position < 0.0f) {
                        vNewSize.x *= (1.0f + _position);
                        vNewPos.x = 0.0f;
                    }
                }
                break;
            default: break;
        }

        // Size is written before position, and both go back to the item in one pass.
        _baseItem.size = vNewSize;
        _baseItem.transform.localPosition = vNewPos;
    }
    #endregion

    #region Fields
    private MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem = null;
    private float _zHeight = 0.0f;
    private float _position = 0.0f;
    private EScrollBarOrientation _eOrientation;
    /// <summary>
    /// Both areas start at 1×1×1, so the thumb stays collapsed until content exceeds the visible
    /// area.
    /// </summary>
    private float _thickness = 0.05f;
    private Vector3 _visibleArea = Vector3.one;
    private Vector3 _contentArea = Vector3.one;
    #endregion
}
