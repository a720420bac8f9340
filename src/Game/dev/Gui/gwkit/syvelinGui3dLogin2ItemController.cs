/*
 * Drives one login entry in a 3d GUI list: a slidable main button showing the entry's name, color
 * and texture, plus a shadow, a favorite star and a red edit button with an icon. onAwake must run
 * first, since it builds every child and wires their callbacks. After that, Update and the screen
 * and size callbacks lay the children out again through update_presentation. A left gesture enters
 * edit mode and starts co_open; a right gesture, or a click while editing, starts co_close. A
 * click outside edit mode calls onLoginCallback, and assigning properties pushes name, colors,
 * texture and favorite state onto the children.
 */
using syvelin;
using UnityEngine;

public class syvelinGui3dLogin2ItemController : syvelinIGui3dBaseController, syvelinIGui3dLogin2ItemController {
  private MonoBehaviour _behaviour = null;
  private syvelinGui3dItem _baseItem = null;
  private syvelinGui3dMeshText _textItem = null;
  private syvelinIGui3dBackgroundController _shadow = null;
  private syvelinIGui3dLogin2Controller _loginItemRef = null;
  private syvelinIGui3dButtonController _slideItem = null;
  private syvelinIGui3dButtonController _favoriteItem = null;
  private syvelinIGui3dButtonController _editItem = null;
  private syvelinIGui3dButtonController _editIcon = null;
  /// <summary>
  /// Set by a left gesture or onStartEditModeCallback and cleared only by onEndEditModeCallback;
  /// onMainClicked reads it to choose between logging in and closing.
  /// </summary>
  private bool _isInEditMode = false;
  private syvelinLogin2ItemOnLoginCallback _onLoginCallback = null;
  /// <summary>
  /// Starts as a fresh instance, so the handlers that read color, nameColor and favorite have an
  /// object before anything is assigned.
  /// </summary>
  private syvelinLogin2ItemProperties _properties = new syvelinLogin2ItemProperties ();

  public syvelinIGui3dItem item { get { return _baseItem; } }
  public syvelinIGui3dMeshText text { get { return _textItem; } }
  public float zHeight { get { return 0.0f; } }
  public void Update () { this.update_presentation (); }

  public bool isInEditMode { get { return _isInEditMode; } }
  public syvelinIGui3dButtonController slideItem { get { return _slideItem; } }
  public syvelinIGui3dButtonController favoriteItem { get { return _favoriteItem; } }
  public syvelinIGui3dButtonController editItem { get { return _editItem; } }

  /// <summary>
  /// The setter runs set_properties at once, which writes to _slideItem and _favoriteItem, so it
  /// needs onAwake to have run first; changing fields on the returned object does not refresh the
  /// children.
  /// </summary>
  public syvelinLogin2ItemProperties properties { get { return _properties; } set { _properties = value; set_properties (); } }

  public syvelinIGui3dLogin2Controller loginItem { get { return _loginItemRef; } set { _loginItemRef = value; } }
  public syvelinLogin2ItemOnLoginCallback onLoginCallback { get { return _onLoginCallback; } set { _onLoginCallback = value; } }

  public void ExitFromEditMode () {
    // Stops any running open or close coroutine on the same behaviour, so two animations never run
    // at once.
    _behaviour.StopAllCoroutines ();
    // Unity cannot start a coroutine on an inactive object, hence the check; the coroutine is
    // looked up by name on the behaviour passed to onAwake.
    if (_baseItem.isActiveInHierarchy) _behaviour.StartCoroutine ("co_close");
  }

  public void onAwake (MonoBehaviour behaviour) {
    _behaviour = behaviour;

    GameObject gameObject = _behaviour.gameObject;
    BoxCollider collider = gameObject.GetComponent <BoxCollider> ();

    // Stepped so each child gets its own depth: text at -0.01, the slide button at -0.02, the
    // shadow at -0.011 and the star at -0.02 under the slide button, the edit button at -0.015 and
    // its icon 0.001 further.
    Vector3 zOffset = new Vector3 (0.0f, 0.0f, -0.01f);

    _baseItem = new syvelinGui3dItem ();
    _baseItem.Init (gameObject, collider, this);
    _baseItem.onScreenChangedCallback += this.onScreenChanged;
    _baseItem.onLayerChangedCallback += this.onLayerChanged;
    _baseItem.onSizeChangedCallback += this.onSizeChanged;
    // The root takes no input; touches go to _slideItem, which carries the gesture and selection
    // callbacks.
    _baseItem.isInteractive = false;
    _baseItem.mesh.isTrasparent = true;
    _baseItem.mesh.Update ();

    _textItem = new syvelinGui3dMeshText ();
    _textItem.Init (); // initialize from preferences
    _textItem.editable = false;
    _textItem.gameObject.transform.parent = gameObject.transform;
    _textItem.gameObject.transform.localPosition = zOffset;
    zOffset.z -= 0.01f;

    // create main 3d button for passing the selection events to this class
    _slideItem = syvelinGui3dSystem.Create3dButton ().syvelinController;
    _slideItem.item.gameObject.name = "_slideItem";
    _slideItem.item.isGesturable = true;
    _slideItem.item.onGestureCallback += this.onMainGesture;
    // A drag used for a slide gesture then ends as a lost click, so it does not also trigger a
    // login through onMainClicked.
    _slideItem.item.selectionCallbacks.lostClickIfDragged = true;
    _slideItem.item.selectionCallbacks.onDownCallback += this.onMainDown;
    _slideItem.item.selectionCallbacks.onUpCallback += this.onMainUp;
    _slideItem.item.selectionCallbacks.onClickedCallback += this.onMainClicked;
    _slideItem.item.selectionCallbacks.onLostClickCallback += this.onMainLost;
    _slideItem.item.gameObject.transform.parent = gameObject.transform;
    _slideItem.item.gameObject.transform.localPosition = zOffset;
    _slideItem.text.editable = false;
    _slideItem.text.fontSize = syvelinGui3dSystem.fontSize * 1.5f; // a little bit bigger than regular fontSize
    _slideItem.text.anchor = TextAnchor.MiddleCenter;
    _slideItem.text.color = syvelinGui3dSystem.fontColor;
    _slideItem.text.fontStyle = FontStyle.Bold;
    _slideItem.text.Update ();

    _shadow = syvelinGui3dSystem.Create3dBackground ().syvelinController;
    _shadow.item.gameObject.name = "_shadow";
    _shadow.item.isInteractive = false;
    _shadow.item.mesh.color = Color.black;
    _shadow.item.mesh.texture = syvelinGui3dSystem.defaultCircleShadowTexture;
    _shadow.item.mesh.Update ();
    _shadow.text.gameObject.SetActive (false);
    // Parented to the slide button, so it moves together with it.
    _shadow.item.gameObject.transform.parent = _slideItem.item.transform;
    _shadow.item.gameObject.transform.localPosition = new Vector3 ( zOffset.x, zOffset.y, -0.011f );

    // create favorite button at the bottom right of this login item ready to be slided out on the bottom right corner
    _favoriteItem = syvelinGui3dSystem.Create3dButton ().syvelinController;
    _favoriteItem.item.gameObject.name = "_favoriteItem";
    _favoriteItem.item.mesh.color = Color.white;
    _favoriteItem.item.mesh.texture = syvelinGui3dSystem.skin.icons.texture;
    _favoriteItem.onUpCallback += delegate (syvelinIGui3dButtonController oBtn) {
      _favoriteItem.item.mesh.color = Color.white;
    };
    _favoriteItem.onDownCallback += delegate (syvelinIGui3dButtonController oBtn) {
      _favoriteItem.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
    };
    // Get packs the atlas rectangle of the icon into a Vector4: size in x and y, offset in z and
    // w, as the next two lines unpack it.
    Vector4 imageInfo = syvelinGui3dSystem.skin.icons.Get ("starred");
    _favoriteItem.item.mesh.textureSize = new Vector2 (imageInfo.x, imageInfo.y);
    _favoriteItem.item.mesh.textureOffset = new Vector2 (imageInfo.z, imageInfo.w);
    _favoriteItem.texture = syvelinGui3dSystem.skin.icons.texture;
    _favoriteItem.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;
    _favoriteItem.item.selectionCallbacks.lostClickIfDragged = true;
    _favoriteItem.onClickedCallback += this.onFavoriteCliecked;
    _favoriteItem.item.gameObject.transform.parent = _slideItem.item.gameObject.transform;
    _favoriteItem.item.gameObject.transform.localPosition = zOffset;
    // The star reports to its parent, the slide button, whose onChildrenNotify relays the data to
    // the root's handler when one is set.
    _favoriteItem.item.selectable.parentNotify = true; // notify to parent
    _slideItem.item.selectable.onChildrenNotify += delegate( syvelinSelectionManager.SelectionData oData ) {
      if ( _baseItem.selectable.onChildrenNotify != null ) _baseItem.selectable.onChildrenNotify( oData );
    };

    // create edit button at the top right of this login item ready to be mark this item to be edited
    _editItem = syvelinGui3dSystem.Create3dButton ().syvelinController;
    _editItem.item.gameObject.name = "_editItem";
    _editItem.item.gameObject.transform.parent = gameObject.transform;
    // Parented to the root rather than the slide button, so it stays in place when the slide
    // button moves.
    _editItem.item.gameObject.transform.localPosition = new Vector3 ( 0.0f, 0.0f, -0.015f );
    // The icon is not interactive, so the edit button's press state is mirrored onto it by hand.
    _editItem.onUpCallback += delegate (syvelinIGui3dButtonController oBtn) {
      _editIcon.selected = false;
      _editIcon.Update ();
    };
    _editItem.onDownCallback += delegate (syvelinIGui3dButtonController oBtn) {
      _editIcon.selected = true;
      _editIcon.Update ();
    };
    _editItem.onClickedCallback += this.onEditClicked;
    _editItem.item.mesh.color = Color.red;
    _editItem.text.color = Color.white;

    _editIcon = syvelinGui3dSystem.Create3dButton ().syvelinController;
    _editIcon.item.gameObject.name = "_editIcon";
    _editIcon.item.gameObject.transform.parent = _editItem.item.transform;
    _editIcon.item.gameObject.transform.localPosition = new Vector3 ( 0.0f, 0.0f, -0.001f );
    _editIcon.item.isInteractive = false;
    _editIcon.texture = syvelinGui3dSystem.skin.icons.texture;
    _editIcon.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;
    imageInfo = syvelinGui3dSystem.skin.icons.Get ("edit");
    _editIcon.item.mesh.textureSize = new Vector2 (imageInfo.x, imageInfo.y);
    _editIcon.item.mesh.textureOffset = new Vector2 (imageInfo.z, imageInfo.w);
    _editIcon.Update ();
  }

  public void onDestroy () { _baseItem.Term (); }

  public void onStartEditModeCallback () { _isInEditMode = true; }
  public void onEndEditModeCallback () { _isInEditMode = false; }

  private void onScreenChanged (float w, float h) { this.update_presentation (); }
  /// <summary>
  /// Copies the root's new layer onto every child and onto the text object, so the whole entry
  /// stays on one layer.
  /// </summary>
  private void onLayerChanged (GameObject oObj, int previousLayer) {
    GameObject gameObject = _textItem.gameObject;
    int layer = oObj.layer;
    _shadow.item.layer = layer;
    _editIcon.item.layer = layer;
    _editItem.item.layer = layer;
    _favoriteItem.item.layer = layer;
    _slideItem.item.layer = layer;
    gameObject.layer = layer;
  }
  private void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { this.update_presentation (); }

  private void onMainDown (syvelinSelectionManager.SelectionData oData) {
    Color color = syvelinGui3dSystem.skin.selectionColor;
    // Forced to full alpha, so the pressed highlight is opaque whatever alpha the skin color has.
    color.a = 1.0f;
    _slideItem.text.color = _slideItem.item.mesh.color = color;
    _slideItem.text.Update ();
  }
  private void onMainUp (syvelinSelectionManager.SelectionData oData) {
    // Up and lost click both restore the colors from _properties, which undoes the highlight set
    // in onMainDown.
    _slideItem.item.mesh.color = _properties.color;
    _slideItem.text.color = _properties.nameColor;
    _slideItem.text.Update ();
  }
  private void onMainClicked (syvelinSelectionManager.SelectionData oData) {
    // Outside edit mode, a click hands this controller to the login callback. In edit mode, the
    // click only closes the item.
    if ( _isInEditMode == false ) {
      // call delegate
      if ( _onLoginCallback != null ) _onLoginCallback.Invoke ( this );
    } else {
      _behaviour.StopAllCoroutines ();
      if (_baseItem.isActiveInHierarchy) _behaviour.StartCoroutine ("co_close");
    }
  }
  private void onMainLost (syvelinSelectionManager.SelectionData oData) {
    _slideItem.item.mesh.color = _properties.color;
    _slideItem.text.color = _properties.nameColor;
    _slideItem.text.Update ();
  }
  /// <summary>
  /// Gestures other than Left and Right are ignored; Right starts co_close without clearing
  /// _isInEditMode.
  /// </summary>
  private void onMainGesture (syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture) {
    switch (eGesture) {
    case syvelinGestureCallbacks.EGesture.Left:
      _isInEditMode = true;
      _behaviour.StopAllCoroutines ();
      if (_baseItem.isActiveInHierarchy) _behaviour.StartCoroutine ("co_open");
      break;
    case syvelinGestureCallbacks.EGesture.Right:
      _behaviour.StopAllCoroutines ();
      if (_baseItem.isActiveInHierarchy) _behaviour.StartCoroutine ("co_close");
      break;
    }
  }

  private void onFavoriteCliecked (syvelinIGui3dButtonController oFavorite) {
    // Toggles the star first and then compares it with the stored flag; the container is told only
    // when the two differ.
    oFavorite.selected = !oFavorite.selected;
    oFavorite.Update ();
    if (_properties.favorite != oFavorite.selected) {
      _properties.favorite = oFavorite.selected;
      // notify to login container
      _loginItemRef.SetLoginFavorite (this);
    }
  }
  private void onEditClicked (syvelinIGui3dButtonController oEdit) {
    // Opens the shared item view of the container for this entry, and does nothing while no
    // container is assigned.
    if (_loginItemRef != null) _loginItemRef.sharedItemView.Show (this);
  }

  private void set_properties () {
    _slideItem.item.mesh.color = _properties.color;
    _slideItem.item.mesh.maskColor = _properties.color;
    // A weight of 0 leaves the mask color without effect.
    _slideItem.item.mesh.maskColorWeight = 0.0f;
    _slideItem.item.mesh.texture = _properties.texture;
    _slideItem.text.text = _properties.name;
    _slideItem.text.color = _properties.nameColor;
    _slideItem.text.Update ();
    _favoriteItem.selected = _properties.favorite;
    _favoriteItem.Update ();
  }

  /// <summary>
  /// Worked example with a base size of (4, 1): the star is 0.4 by 0.4 at x 3.6, the edit button is
  /// 1 by 1 at x 3, and its icon is 0.25 by 0.25 at (0.375, -0.375).
  /// </summary>
  private void update_presentation () {
    _baseItem.mesh.Update ();

    _textItem.containerSize = _baseItem.size;
    _textItem.offset = new Vector3 ( _baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0.0f );
    _textItem.Update ();

    _slideItem.item.size = _baseItem.size;
    _shadow.item.size = _baseItem.size;

    Vector3 relPosition = Vector3.zero;

    // _favoriteItem.size
    Vector3 favoriteItemSize = _slideItem.item.size;
    // The star is square, each side 10% of the slide button's width.
    favoriteItemSize.x *= 0.1f;
    favoriteItemSize.y = favoriteItemSize.x;
    _favoriteItem.item.size = favoriteItemSize;
    // set _favoriteItem relative rightButtonPosition
    relPosition = _favoriteItem.item.transform.localPosition; // for store x offset
    // Uses the gap between the item size and the scaled mesh size; halved and negated, it gives
    // the star's vertical position.
    relPosition.y = (_slideItem.item.size.y - _slideItem.item.mesh.size.y * slideItem.item.mesh.scale.y) * -0.5f;
    // Aligns the star's x with the right edge: width minus star width.
    relPosition.x = _slideItem.item.size.x - favoriteItemSize.x;
    _favoriteItem.item.transform.localPosition = relPosition;

    // _editItem.size
    favoriteItemSize = _baseItem.size;
    favoriteItemSize.x *= 0.25f;
    _editItem.item.size = favoriteItemSize;
    Vector3 editItemSize = favoriteItemSize;
    editItemSize.x = editItemSize.y;
    // The icon is made square using the button's height, then scaled to a quarter.
    editItemSize *= 0.25f;                  // size of edit icon is proportional to edit button
    _editIcon.item.size = editItemSize;
    Vector3 relEditIconPosition = _editIcon.item.transform.localPosition;
    // The icon's offset is half the button minus half the icon on each axis, with y negated.
    relEditIconPosition.x = favoriteItemSize.x * 0.5f - editItemSize.x * 0.5f;
    relEditIconPosition.y = -(favoriteItemSize.y * 0.5f - editItemSize.y * 0.5f);
    _editIcon.item.transform.localPosition = relEditIconPosition;

    // set _editItem relative anchors - top right corner
    relPosition = _editItem.item.transform.localPosition; // for store x offset
    // Places the edit button at the root's width minus its own width, keeping the current y and z.
    relPosition.x = _baseItem.size.x - favoriteItemSize.x;
    _editItem.item.transform.localPosition = relPosition;

  }
}
