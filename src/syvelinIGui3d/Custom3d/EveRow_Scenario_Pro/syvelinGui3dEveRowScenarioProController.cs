/*
 * Adds a star button to a row built by the wrapped base row controller and keeps it sized, placed,
 * layered and faded with that row. onAwake must run first: it wakes the base row, hooks the base
 * item's screen, layer, size and transparency events, and creates the star as a child of the host
 * object. A star click flips a stored boolean and raises the value-change callback, then the
 * animation-start callback. SetValue sets the boolean directly and raises only the animation-start
 * callback. Most row properties and the click callbacks pass straight through to the base row.
 */
using syvelin.Unity;
using syvelin.Unity.Gui;
using System;
using UnityEngine;


/// <summary>
/// onSwitchCallback reads and writes the same storage as onValueChangeCallback, so setting one
/// replaces the other.
/// </summary>
public interface syvelinIGui3dEveRowScenarioProController: syvelinIGui3dBaseController
{
    syvelinIGui3dButtonProController scenario { get; }
    syvelinGui3dEveRowProController baseItemRow { get;  }
    syvelinIGui3dItem      item { get; }
    syvelinIGui3dMeshText  text { get; }
    
    float            zHeight { get; }
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }

    syvelinGui3dEveRowScenarioProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowScenarioProEvent animationStartChangeCallback { get; set; }
    syvelinGui3dEveRowProEvent onClickedCallback  { get; set; }

    bool GetValue();
    void SetValue(bool Newvalue);
    syvelinGui3dEveRowScenarioProEvent onSwitchCallback { get; set; }
    syvelinGui3dEveRowProEvent onClick { get; set; }
}

public class syvelinGui3dEveRowScenarioProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowScenarioProController
    {
        private MonoBehaviour             _behaviour;
        private syvelinIGui3dButtonProController _scenario;
        private syvelinGui3dEveRowProController  _baseItem = new syvelinGui3dEveRowProController();

        private Single                   _zHeight;
        private syvelinGui3dEveRowScenarioProEvent  _onValueChangeCallback;
        private syvelinGui3dEveRowScenarioProEvent  _animationStartChangeCallback;
        private syvelinGui3dEveRowProEvent         _onClickedCallback;

        /// <summary>
        /// Starts false. Only star clicks with a value-change listener present and SetValue change
        /// it.
        /// </summary>
        private Boolean state;

        public syvelinIGui3dButtonProController scenario { get { return _scenario; } }
        // Base Interface
        public syvelinGui3dEveRowProController   baseItemRow { get { return _baseItem; } }

        public syvelinIGui3dItem        item { get { return _baseItem.item; } }
        public syvelinIGui3dMeshText    text { get { return _baseItem.text; } }

        public Single              zHeight { get { return _zHeight; } }
        public Boolean isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
        public Boolean isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }

        public syvelinGui3dEveRowScenarioProEvent  onValueChangeCallback {  get{ return _onValueChangeCallback; } set{ _onValueChangeCallback = value; } }
        public syvelinGui3dEveRowScenarioProEvent  animationStartChangeCallback {  get{ return _animationStartChangeCallback; } set{ _animationStartChangeCallback = value; } }
        /// <summary>
        /// The previous handler is removed from the base row before the new one is added, so
        /// reassigning replaces it instead of stacking. onClick, by contrast, overwrites the base
        /// row's whole delegate, including this handler.
        /// </summary>
        public syvelinGui3dEveRowProEvent         onClickedCallback { get{ return _onClickedCallback; } set{ _baseItem.onClickedCallback -= _onClickedCallback; _onClickedCallback = value; _baseItem.onClickedCallback += _onClickedCallback; } }
        public syvelinGui3dEveRowScenarioProEvent  onSwitchCallback {  get{ return _onValueChangeCallback; } set{ _onValueChangeCallback = value; } }
        public syvelinGui3dEveRowProEvent         onClick { get{ return _baseItem.onClickedCallback; } set{ _baseItem.onClickedCallback = value; } }

        public void Update()
        {
            update_presentation();
        }

        public void onAwake(MonoBehaviour behaviour)
        {
            _behaviour      = behaviour;
            GameObject oObj = _behaviour.gameObject;

            // The base row must wake first, because item and text come from it and its events are
            // hooked next.
            _baseItem.onAwake(behaviour);
            _baseItem.item.onScreenChangedCallback  += onScreenChanged;
            _baseItem.item.onLayerChangedCallback   += onLayerChanged;
            _baseItem.item.onSizeChangedCallback    += onSizeChanged;
            _baseItem.item.onTransparencyCallback   += onTransparencyChanged;


            // Places the star 0.001 along negative local z, just off the row's plane. The same
            // value is published as zHeight.
            UnityEngine.Vector3 zStd        = new UnityEngine.Vector3(0f, 0f, -0.001f);
            _scenario                    = syvelin.Unity.Gui.System.CreateButton();
            _scenario.item.gameObject.transform.parent = oObj.transform;
            _scenario.item.gameObject.transform.localPosition = new UnityEngine.Vector3(_scenario.item.gameObject.transform.localPosition.x,
                    _scenario.item.gameObject.transform.localPosition.y,
                    zStd.z);
            _scenario.text.text = string.Empty;
            _scenario.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
            // The atlas entry packs texture size in x and y and texture offset in z and w, as the
            // next two lines unpack.
            UnityEngine.Vector4 uv = syvelin.Unity.Gui.System.skin.eveIcons.Get("star");
            _scenario.item.mesh.textureSize = new UnityEngine.Vector2(uv.x, uv.y);
            _scenario.item.mesh.textureOffset = new UnityEngine.Vector2(uv.z, uv.w);
            _scenario.toggle = false;
            // Swaps to the selected atlas on Selected and back to the normal atlas on NotSelected.
            // Other states leave the texture as it is. The captured uv variable is reused for
            // both.
            _scenario.onGfxStateCallback = ((syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
            {
                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                {
                    _scenario.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
                    uv = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("star");
                    _scenario.item.mesh.textureSize = new UnityEngine.Vector2(uv.x, uv.y);
                    _scenario.item.mesh.textureOffset = new UnityEngine.Vector2(uv.z, uv.w);
                }
                else
                    if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
                {
                    _scenario.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
                    uv = syvelin.Unity.Gui.System.skin.eveIcons.Get("star");
                    _scenario.item.mesh.textureSize = new UnityEngine.Vector2(uv.x, uv.y);
                    _scenario.item.mesh.textureOffset = new UnityEngine.Vector2(uv.z, uv.w);
                }
            });
            _scenario.item.mesh.color = UnityEngine.Color.white;
            // The toggle depends on a value-change listener. Without one a click leaves state
            // unchanged and raises nothing. With one, state flips before the listener runs, so it
            // reads the new value, and animation-start follows only after it.
            _scenario.onClickedCallback =((syvelinIGui3dButtonProController sender) =>
            {
                if (_onValueChangeCallback != null)
                {
                    state = !state;
                    _onValueChangeCallback(this);
                    if (_animationStartChangeCallback != null)
                        _animationStartChangeCallback(this);
                }
            });

            _zHeight = zStd.z;
        }


        public void onDestroy()
        {
            _baseItem.onDestroy();
        }

        private void onScreenChanged(Single w, Single h)
        {
            update_presentation();
        }

        /// <summary>
        /// The star follows the base object's new layer. The previous layer is not used.
        /// </summary>
        private void onLayerChanged(GameObject oObj, Int32 previousLayer)
        {
            _scenario.item.layer = oObj.layer;
        }

        private void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
        {
            update_presentation();
        }

        /// <summary>
        /// Fading the row fades the star by the same amount.
        /// </summary>
        private void onTransparencyChanged(Single transparency)
        {
            _scenario.item.transparency = transparency;
        }

        /// <summary>
        /// Sizes the star as a square whose side s is half of msUtility.CalculateHeightRow(0). It
        /// is placed at x = width - 1.5s and y = -height/2 + s/2, keeping its z. For a 400 by 60
        /// row with s = 30 that gives x = 355 and y = -15. It runs on screen and size changes, and
        /// whenever Update is called.
        /// </summary>
        private void update_presentation()
        {
            UnityEngine.Vector3 zSize = _baseItem.item.size;
            _scenario.item.size = new UnityEngine.Vector3(zSize.x * 0.06f, zSize.x *0.06f, 0f);
            UnityEngine.Vector3 zPos = _scenario.item.gameObject.transform.localPosition;
            _scenario.item.size = new UnityEngine.Vector3(msUtility.CalculateHeightRow(0) / 2, msUtility.CalculateHeightRow(0) / 2, 0);
            _scenario.item.gameObject.transform.localPosition = new UnityEngine.Vector3(zSize.x - _scenario.item.size.x - (_scenario.item.size.x * 0.5f), -zSize.y / 2 + _scenario.item.size.y / 2, zPos.z);
        }
        public Boolean GetValue()
        {
            return state;
        }
        /// <summary>
        /// Raises animation-start even when the value is unchanged. It never raises the
        /// value-change callback.
        /// </summary>
        public void SetValue(Boolean newValue)
        {
            state = newValue;
            if (_animationStartChangeCallback != null)
                _animationStartChangeCallback(this);
        }
}
