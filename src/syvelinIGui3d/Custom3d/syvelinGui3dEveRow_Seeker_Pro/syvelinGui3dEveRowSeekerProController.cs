/*
 * Adds previous and next seeker buttons to a row built by the wrapped base row controller, keeps
 * them sized, placed, layered and faded with the row, and stores a play-or-stop value for each.
 * onAwake must run first: it wakes the base row, hooks its item's events and creates both buttons
 * as children of the host object. A click raises the value-change and start-animation callbacks
 * with that button's play value but stores nothing. SetValue stores the value in the matching slot
 * and raises only start-animation. Most row properties and the click callbacks pass straight
 * through to the base row.
 */
using syvelin.Unity;
using syvelin.Unity.Gui;
using System;
using UnityEngine;


/// <summary>
/// GetValue() returns both values, previous first. GetValue(bool) returns the next value for true
/// and the previous value for false. onPointerClickIncButtonCallback shares storage with
/// onValueChangeCallback.
/// </summary>
public interface syvelinIGui3dEveRowSeekerProController: syvelinIGui3dBaseController
{
    syvelinIGui3dButtonProController buttonPrev { get; }
    syvelinIGui3dButtonProController buttonNext { get; }
    syvelinGui3dEveRowProController baseItemRow { get;  }
    syvelinIGui3dItem      item { get; }
    syvelinIGui3dMeshText  text { get; }
    
    float            zHeight { get; }
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }

    void SetValue(SeekerValue value);
    SeekerValue[] GetValue();
    SeekerValue GetValue(bool nextButton);
    syvelinGui3dEveRowSeekerProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowSeekerProEvent onStartAnimationCallback { get; set; }
    syvelinGui3dEveRowProEvent onClickedCallback  { get; set; }
    syvelinGui3dEveRowSeekerProEvent onPointerClickIncButtonCallback { get; set; }
    syvelinGui3dEveRowProEvent onClick { get; set; }

}

public class syvelinGui3dEveRowSeekerProController : syvelinIGui3dBaseController, syvelinIGui3dEveRowSeekerProController
    {
        private MonoBehaviour             _behaviour;
        private syvelinIGui3dButtonProController _buttonPrev;
        private syvelinIGui3dButtonProController _buttonNext;
        private syvelinGui3dEveRowProController  _baseItem = new syvelinGui3dEveRowProController();

        private Single                   _zHeight;
        /// <summary>
        /// Both slots hold the enum's default value until SetValue assigns them. Button clicks
        /// never write them.
        /// </summary>
        private SeekerValue              _buttonPrevValue;
        private SeekerValue              _buttonNextValue;


        private syvelinGui3dEveRowSeekerProEvent  _onValueChangeCallback;
        private syvelinGui3dEveRowSeekerProEvent  _onStartAnimationCallback;
        private syvelinGui3dEveRowProEvent         _onClickedCallback;

        public syvelinIGui3dButtonProController buttonPrev { get { return _buttonPrev; } }
        public syvelinIGui3dButtonProController buttonNext { get { return _buttonNext; } }
        // Base Interface
        public syvelinGui3dEveRowProController   baseItemRow { get { return _baseItem; } }

        public syvelinIGui3dItem        item { get { return _baseItem.item; } }
        public syvelinIGui3dMeshText    text { get { return _baseItem.text; } }

        public Single              zHeight { get { return _zHeight; } }
        public Boolean isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
        public Boolean isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }

        public syvelinGui3dEveRowSeekerProEvent  onValueChangeCallback {  get{ return _onValueChangeCallback; } set{ _onValueChangeCallback = value; } }
        public syvelinGui3dEveRowSeekerProEvent  onStartAnimationCallback {  get{ return _onStartAnimationCallback; } set{ _onStartAnimationCallback = value; } }
        /// <summary>
        /// The previous handler is removed from the base row before the new one is added, so
        /// reassigning replaces it. onClick overwrites the base row's whole delegate, this handler
        /// included.
        /// </summary>
        public syvelinGui3dEveRowProEvent         onClickedCallback { get{ return _onClickedCallback; } set{ _baseItem.onClickedCallback -= _onClickedCallback; _onClickedCallback = value; _baseItem.onClickedCallback += _onClickedCallback; } }
        /// <summary>
        /// Aliases onValueChangeCallback, so setting either replaces the other.
        /// </summary>
        public syvelinGui3dEveRowSeekerProEvent  onPointerClickIncButtonCallback {  get{ return _onValueChangeCallback; } set{ _onValueChangeCallback = value; } }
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


            // Places both buttons 0.001 along negative local z, just off the row's plane. The same
            // value is published as zHeight.
            UnityEngine.Vector3 zStd        = new UnityEngine.Vector3(0f, 0f, -0.001f);
            _buttonPrev                    = syvelin.Unity.Gui.System.CreateButton();
            _buttonPrev.item.name = "prev";
            _buttonPrev.item.gameObject.transform.parent = oObj.transform;
            _buttonPrev.item.gameObject.transform.localPosition = new UnityEngine.Vector3(_buttonPrev.item.gameObject.transform.localPosition.x,
                    _buttonPrev.item.gameObject.transform.localPosition.y,
                    zStd.z);
            _buttonPrev.text.text = string.Empty;
            _buttonPrev.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveSeekerTexture;
            // Both buttons share one seeker texture. The previous button's copy is rotated 180
            // degrees so it faces the other way.
            _buttonPrev.item.mesh.RotateUV(180);
            _buttonPrev.item.mesh.scale = new UnityEngine.Vector3(0.8f, 0.8f);
           _buttonPrev.item.mesh.color = UnityEngine.Color.white;
            _buttonPrev.onGfxStateCallback = ((syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
            {
            });
            // Unlike the scenario row, each callback is raised on its own null check.
            // Start-animation fires even with no value-change listener. The stored previous value
            // is not updated, so GetValue still reports whatever SetValue last stored.
            _buttonPrev.onClickedCallback += ((syvelinIGui3dButtonProController sender) =>
            {
                if (_onValueChangeCallback != null)
                {
                    _onValueChangeCallback(this, SeekerValue.prevPlay);
                }
                if(_onStartAnimationCallback!=null)
                {
                    _onStartAnimationCallback.Invoke(this, SeekerValue.prevPlay);
                }
            });
            // Built like the previous button but without the UV rotation, so the texture keeps its
            // own direction.
            _buttonNext                    = syvelin.Unity.Gui.System.CreateButton();
            _buttonNext.item.gameObject.transform.parent = oObj.transform;
            _buttonNext.item.gameObject.transform.localPosition = new UnityEngine.Vector3(_buttonNext.item.gameObject.transform.localPosition.x,
                      _buttonNext.item.gameObject.transform.localPosition.y,
                      zStd.z);
            _buttonNext.text.text = string.Empty;
            _buttonNext.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveSeekerTexture;
            _buttonNext.item.mesh.scale = new UnityEngine.Vector3(0.8f, 0.8f);
            _buttonNext.item.name = "next";
            _buttonNext.item.mesh.color = UnityEngine.Color.white;
            _buttonNext.onGfxStateCallback = ((syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
            {
            });
            _buttonNext.onClickedCallback +=((syvelinIGui3dButtonProController sender) =>
            {
                if (_onValueChangeCallback != null)
                {
                    _onValueChangeCallback(this,SeekerValue.nextPlay);
                }
                if (_onStartAnimationCallback != null)
                {
                    _onStartAnimationCallback.Invoke(this, SeekerValue.nextPlay);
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

        private void onLayerChanged(GameObject oObj, Int32 previousLayer)
        {
            // The chained assignment moves both buttons to the base object's new layer. The
            // previous layer is not used.
            _buttonPrev.item.layer = 
            _buttonNext.item.layer = oObj.layer;
        }

        private void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
        {
            update_presentation();
        }

        private void onTransparencyChanged(Single transparency)
        {
            // The chained assignment fades both buttons by the row's transparency.
            _buttonPrev.item.transparency = 
            _buttonNext.item.transparency = transparency;
        }

        /// <summary>
        /// Each button is a square whose side s is half of msUtility.CalculateHeightRow(0),
        /// bottom-aligned by y = -height/2 + s/2. Next sits at x = width - 1.5s and previous a
        /// further 2s to the left. For a 400-wide row with s = 30, next is at x = 355 and previous
        /// at x = 295. Each keeps its current z.
        /// </summary>
        private void update_presentation()
        {
            UnityEngine.Vector3 zSize = _baseItem.item.size;
            _buttonNext.item.size = new UnityEngine.Vector3(zSize.x * 0.06f, zSize.x *0.06f, 0f);
            UnityEngine.Vector3 zPos = _buttonNext.item.gameObject.transform.localPosition;
            _buttonNext.item.size = new UnityEngine.Vector3(msUtility.CalculateHeightRow(0)/2, msUtility.CalculateHeightRow(0)/2, 0);
            _buttonNext.item.gameObject.transform.localPosition = new UnityEngine.Vector3(zSize.x -_buttonNext.item.size.x - (_buttonNext.item.size.x * 0.5f),-zSize.y/2 + _buttonNext.item.size.y/2, zPos.z);
            _buttonPrev.item.size = new UnityEngine.Vector3(zSize.x * 0.06f, zSize.x * 0.06f, 0f);
            UnityEngine.Vector3 zPos2 = _buttonPrev.item.gameObject.transform.localPosition;
            _buttonPrev.item.size = new UnityEngine.Vector3(msUtility.CalculateHeightRow(0) / 2, msUtility.CalculateHeightRow(0) / 2, 0);
            _buttonPrev.item.gameObject.transform.localPosition = new UnityEngine.Vector3(zSize.x - _buttonPrev.item.size.x - (_buttonPrev.item.size.x * 0.5f) - (_buttonPrev.item.size.x*2), -zSize.y / 2 + _buttonPrev.item.size.y / 2, zPos2.z);
        }
        /// <summary>
        /// Play and stop values for next go to the next slot, and those for previous go to the
        /// previous slot. Each raises start-animation, even if the value is unchanged. The
        /// value-change callback is never raised. Any other value is ignored and nothing is raised.
        /// </summary>
        public void SetValue(SeekerValue value)
        {
            switch (value)
            {
                case SeekerValue.nextPlay:
                    _buttonNextValue = value;
                    if (_onStartAnimationCallback != null)
                    {
                        _onStartAnimationCallback.Invoke(this,value);
                    }
                    break;
                case SeekerValue.nextStop:
                    _buttonNextValue = value;
                    if (_onStartAnimationCallback != null)
                    {
                        _onStartAnimationCallback.Invoke(this, value);
                    }
                    break;
                case SeekerValue.prevPlay:
                    _buttonPrevValue = value;
                    if (_onStartAnimationCallback != null)
                    {
                        _onStartAnimationCallback.Invoke(this, value);
                    }
                    break;
                case SeekerValue.prevStop:
                    _buttonPrevValue = value;
                    if (_onStartAnimationCallback != null)
                    {
                        _onStartAnimationCallback.Invoke(this, value);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Builds a fresh two-element array on every call, with previous at index 0 and next at
        /// index 1. Changing it does not touch the stored values.
        /// </summary>
        public SeekerValue[] GetValue()
        {
            SeekerValue[] value = new SeekerValue[] { _buttonPrevValue, _buttonNextValue };
            return value;
        }
        public SeekerValue GetValue( Boolean nextButton)
        {
            return nextButton? _buttonNextValue : _buttonPrevValue;
        }
}
