/*
 * Builds a 3D list widget on top of a Unity object. In Awake it initializes the item with the
 * object's BoxCollider and subscribes to the item's screen, layer, size, transparency and
 * selection events. It then creates a child "_driver" object whose selectable routes child
 * selection data back into the item, and a cursor button parented under that driver. The
 * controller is initialized last, and the pro controller after it. Unity's Update and LateUpdate
 * go to the controller, drag events move the driver, and layer and transparency changes are copied
 * to the driver, text, cursor and each child.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dList : MonoBehaviour {
  syvelinIGui3dButtonProController _cursor;
  GameObject _driver;

  /// <summary>
  /// Created with the component so that Awake can initialize them before any event handler below
  /// reads them.
  /// </summary>
  syvelinGui3dItem _gui3d = new syvelinGui3dItem();
  syvelinGui3dListController _controller = new syvelinGui3dListController();
  syvelinGui3dListProController _controllerPro = new syvelinGui3dListProController();

  public syvelinIGui3dItem syvelinIGui3dItem { get { return (_gui3d ); } }
  public syvelinIGui3dListController syvelinIGui3dListController { get { return (_controller ); } }
  public syvelinIGui3dListProController syvelinController { get { return (_controllerPro ); } }

  void Awake () {
    useGUILayout = false;

    // Gui3d

    _gui3d.Init (gameObject, GetComponent <BoxCollider> (), _controller);
    
    // Events

    _gui3d.onScreenChangedCallback += syvelin_OnScreenChanged;
    _gui3d.onLayerChangedCallback += syvelin_OnLayerChanged;
    _gui3d.onSizeChangedCallback += syvelin_OnSizeChanged;
    _gui3d.onTransparencyCallback += syvelin_onTransparencyChanged;
    _gui3d.selectionCallbacks.onFocusCallback += syvelin_OnFocus;
    _gui3d.selectionCallbacks.onDownCallback += syvelin_OnDown;
    _gui3d.selectionCallbacks.onUpCallback += syvelin_OnUp;
    _gui3d.selectionCallbacks.onDragStartCallback += syvelin_OnDragStart;
    _gui3d.selectionCallbacks.onDragCallback += syvelin_OnDrag;
    _gui3d.selectionCallbacks.onDragEndCallback += syvelin_OnDragEnd;
    _gui3d.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
    _gui3d.selectionCallbacks.onLostClickCallback += syvelin_OnLostClick;
    _gui3d.selectionCallbacks.onLostFocusCallback += syvelin_OnLostFocus;

    // Driver

    _driver = new GameObject ("_driver");
    // The driver starts on the item's layer, and later layer changes are copied to it by
    // syvelin_OnLayerChanged.
    _driver.layer = _gui3d.layer;
    _driver.transform.parent = transform;

    syvelinSelectable selectable = _driver.AddComponent <syvelinSelectable>();
    // With parentNotify set, selection data is passed to syvelin_OnChildrenNotify, which parses it
    // into the item's selection callbacks for this gameObject.
    selectable.parentNotify = true;
    selectable.onChildrenNotify += syvelin_OnChildrenNotify;

    // Cursor
    
    _cursor = syvelin.Unity.Gui.System.CreateButton();
    _cursor.item.name = "_cursor";
    _cursor.label = string.Empty;
    // Assigns a handler with an empty body, so graphic state changes of the cursor run no code
    // here.
    _cursor.onGfxStateCallback = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) { };
    _cursor.item.transform.parent = _driver.transform;
    
    syvelinIGui3dItem cursorItem = _cursor.item;

    cursorItem.layer = _gui3d.layer;
    cursorItem.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;
    cursorItem.mesh.texture = syvelin.Unity.Gui.System.skin.listCursorTexture;
      
    // Controller

    _controller.Init (_gui3d, _driver, _cursor.item);
    _controllerPro.onAwake (this, _gui3d, _controller);
  }

  void LateUpdate () {
    _controller.LateUpdate();
  }

  void Update () {
    _controller.Update();
  }

  void OnDestroy () {
    _gui3d.Term();
    _controller.Term();
    _controllerPro.onDestroy();
  }

  void OnEnable () {
    // Passes the current screen size on each enable, so the controller is updated even if the
    // screen changed while the object was disabled.
    _controller.onScreenChanged( syvelinSystem.width, syvelinSystem.height );
  }
      
  // Callbacks: Children

  void syvelin_OnChildrenNotify ( syvelinSelectionManager.SelectionData oData ) {
    _gui3d.selectionCallbacks.Parse( oData, gameObject );
  }

  // Callbacks: IGui3d

  void syvelin_OnScreenChanged ( float w, float h ) {
    _controller.onScreenChanged( w, h );
  }

  void syvelin_OnLayerChanged ( GameObject oObj, int previousLayer ) {
    // A chained assignment copies oObj.layer to the driver, the controller's text object and the
    // cursor, and the loop below copies it to each child.
    _driver.layer
    = _controller.text.gameObject.layer
    = _cursor.item.layer
    = oObj.layer
    ;

    foreach ( syvelinIGui3dBaseController iGui3d in _controller.children ) {
      iGui3d.item.layer = oObj.layer;
    }
  }

  void syvelin_OnSizeChanged ( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) {
  }

  void syvelin_onTransparencyChanged ( float transparency ) {
    _cursor.item.transparency = transparency;
      
    foreach ( syvelinIGui3dBaseController iGui3d in _controller.children ) {
      iGui3d.item.transparency = transparency;
    }
  }

  // Callbacks: syvelinSelectable

  void syvelin_OnFocus ( syvelinSelectionManager.SelectionData oData ) {
  }

  void syvelin_OnLostFocus ( syvelinSelectionManager.SelectionData oData ) {
  }

  void syvelin_OnClicked ( syvelinSelectionManager.SelectionData oData ) {
  }

  void syvelin_OnLostClick ( syvelinSelectionManager.SelectionData oData ) {
  }

  void syvelin_OnDown ( syvelinSelectionManager.SelectionData oData ) {
    _controller.onDown();
  }

  void syvelin_OnUp ( syvelinSelectionManager.SelectionData oData ) {
    _controller.onUp();
  }

  void syvelin_OnDragStart ( syvelinSelectionManager.SelectionData oData ) {
    // The draggable is parsed against the driver transform before the controller's onDragStart
    // runs.
    _controller.draggable.ParseBegin( oData, _driver.transform );
    _controller.onDragStart();
  }

  void syvelin_OnDrag ( syvelinSelectionManager.SelectionData oData ) {
    _controller.draggable.ParseDrag( oData, _driver.transform );
    // The driver's position is taken from the draggable after parsing, so the driver and the
    // cursor parented under it move with the drag.
    _driver.transform.position = _controller.draggable.position;
    _controller.onDrag();
  }

  void syvelin_OnDragEnd ( syvelinSelectionManager.SelectionData oData ) {
    // The drag is closed on the draggable before the controller's onDragEnd runs.
    _controller.draggable.ParseEnd( oData, _driver.transform );
    _controller.onDragEnd();
  }
}
