/*
 * The global alias lets any file name this class without its namespace. The static class serves
 * the 3d GUI built on System: style values read from System.skin or fixed, shared objects built on
 * demand, and creators that place widgets under System.transform on the main layer. The loader and
 * timer are built on first access of their properties, and the message box, modal region and blur
 * camera are each built on first use and reused afterwards; Init drops them all so that the next
 * use builds them again. ShowModalRegionUnder puts a screen-wide button behind an item,
 * SetBlurredBackground moves items to the no-blur layer and textures that region with the blur
 * camera's image, and HideModalRegion returns every moved item to its old layer.
 */
global using syvelinGui3dSystem = syvelin.Unity.Gui.syvelinGui3dSystem;

using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Unity.Gui
{
//! The Gui3d widgets and styles on top of System (which must be initialized first): all on the main layer
    public class syvelinGui3dSystem
    {
        // -----------------------------
        #region Global variables
        static syvelinIGui3dLoaderProController     _sharedLoaderPro            = null;
        static syvelinIGui3dTimerProController      _sharedTimerPro             = null;

        static syvelinIGui3dMessageBoxController    _messageBox                 = null;
        /// <summary>
        /// An absolute world z that the message box is given on every show.
        /// </summary>
        static float                                _messageBoxDepth            = -90.0f;

        static syvelinIGui3dButtonProController     _modalRegion                = null;
        static bool                                 _modalRegionHideOnClick     = true;
        static syvelinModalRegionFocusCallback      _onModalRegionFocusCallback = null;

        static syvelinIGui3dCameraBlurController    _cameraBlur                 = null;
        /// <summary>
        /// The original layer of each item that SetBlurredBackground moved, keyed by item, so that
        /// HideModalRegion can put it back.
        /// </summary>
        static Dictionary<syvelinIGui3dItem, int>   _blurredItemsLayer          = new Dictionary<syvelinIGui3dItem, int>();
        static Color                                _blurMaskColor              = Color.black;
        static float                                _blurMaskColorWeight        = 0.5f;
        #endregion
        // -----------------------------
        #region Styles
        public static syvelinIGui3dSkinPro skin                     { get { return System.skin; } }
        public static Color fontColor                               { get { return System.skin.textColor; } }
        /// <summary>
        /// Multiplying a Color by 0.5 scales alpha as well, so a white (1, 1, 1, 1) text color
        /// gives (0.5, 0.5, 0.5, 0.5).
        /// </summary>
        public static Color fontColorPlaceholder                    { get { return System.skin.textColor * 0.5f; } }
        public static Color selectionFontColor                      { get { return System.skin.textSelectedColor; } }
        public static Color backgroundColor                         { get { return System.skin.backgroundColor; } }
        public static Color backgroundColorWidget                   { get { return System.skin.itemBackgroundColor; } }
        public static Color cursorColor                             { get { return System.skin.selectionColor; } }
        public static Texture2D defaultCircleShadowTexture          { get { return System.skin.shadowCircleTexture; } }
        public static float fadeTime                                { get { return System.skin.showFadeTime; } }
        public static float fontSize                                { get { return 0.05f; } }
        public static float cornerRadiusWidget                      { get { return 0.02f; } }
        public static int cornerResolutionWidget                    { get { return 4; } }
        /// <summary>
        /// ShowModalRegionUnder subtracts this step from an item's z. Example: an item at z -5 puts
        /// the region at z -4.999.
        /// </summary>
        public static float zIterationStep                          { get { return -0.001f; } }
        public static float downThresholdTime                       { get { return 1.0f; } }
        public static Vector2 pixelTollerance                       { get { return System.pixelTollerance; } }
        public static int layerNoBlurID                             { get { return System.mainBlurLayerID; } }

        public static Color blurMaskColor
        {
            get { return _blurMaskColor; }
            set { _blurMaskColor = value; }
        }

        public static float blurMaskColorWeight
        {
            get { return _blurMaskColorWeight; }
            set { _blurMaskColorWeight = value; }
        }
        #endregion
        // -----------------------------
        #region Exposed Properties
        public static syvelinIGui3dOrthogonalCameraProController mainCamera  { get { return System.mainCamera; } }
        public static syvelinSelectionManager mainSelectionManager          { get { return System.mainCameraSelectionManager; } }
        public static Vector3 viewDelta                                     { get { return System.mainCamera.worldViewDelta; } }

        public static syvelinIGui3dLoaderProController sharedLoaderPro
        {
            get
            {
                // Reading either shared property builds both shared widgets if either is missing.
                BuildSharedResources();
                return _sharedLoaderPro;
            }
        }

        public static syvelinIGui3dTimerProController sharedTimerPro
        {
            get
            {
                BuildSharedResources();
                return _sharedTimerPro;
            }
        }
        #endregion
        // -----------------------------
        #region Init
        //! After System.Init (which calls it): the shared widgets are made anew in the new scene
        public static void Init(MonoBehaviour istance)
        {
            // Only the references are dropped; the objects are not destroyed here. The recorded
            // blurred layers are forgotten without being restored.
            _sharedLoaderPro    = null;
            _sharedTimerPro     = null;
            _messageBox         = null;
            _modalRegion        = null;
            _cameraBlur         = null;
            _blurredItemsLayer.Clear();
        }

        //! The loader and the timer that the components share, hidden until used
        public static void BuildSharedResources()
        {
            if (_sharedLoaderPro == null)
            {
                _sharedLoaderPro = Create3dLoaderPro().syvelinController;
                _sharedLoaderPro.item.name = "_sharedLoaderPro";
                _sharedLoaderPro.item.isActive = false;
            }
            if (_sharedTimerPro == null)
            {
                // The timer comes from Factory directly and the loader comes through
                // Create3dLoaderPro, but both end up under System.transform on the main layer.
                _sharedTimerPro = Factory.CreateTimer(System.transform, System.mainLayerID).syvelinController;
                _sharedTimerPro.item.name = "_sharedTimerPro";
                _sharedTimerPro.item.isActive = false;
            }
        }
        #endregion
        // -----------------------------
        #region MessageBox
        //! buttonsMask: 1 left, 2 center, 4 right; onButtonCallback gets 0, 1 or 2
        public static void ShowMessageBox(string strMessage, bool bAnimated, int buttonsMask, string strLeft, string strCenter, string strRight, syvelinMessageBoxOnButtonCallback onButtonCallback)
        {
            if (_messageBox == null)
            {
                // The box is built once from the plain syvelinGui3dMessageBox, and later calls
                // reuse and reconfigure it.
                syvelinGui3dMessageBox messageBox = Factory.CreateObject("syvelin.Unity.MessageBox", System.transform).AddComponent<syvelinGui3dMessageBox>();
                _messageBox = messageBox.syvelinController;
                _messageBox.item.name = "_sharedMessageBox";
                _messageBox.item.layer = System.mainLayerID;
            }

            _messageBox.item.isActive = true;
            // Every show resets the size, texts, button mask and callback, so nothing from an
            // earlier message carries over.
            _messageBox.item.size = new Vector3(1.5f, 0.75f, 0);
            _messageBox.text.text = strMessage;
            _messageBox.buttonLeft.text.text = strLeft;
            _messageBox.buttonCenter.text.text = strCenter;
            _messageBox.buttonRight.text.text = strRight;
            _messageBox.enableButtonsMask = buttonsMask;
            _messageBox.onButtonCallback = onButtonCallback;
            // The box is updated before AlignToScreen centers it. Its z is set after centering, so
            // the final depth is always _messageBoxDepth whatever the alignment did.
            _messageBox.Update();
            _messageBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

            Vector3 newPos = _messageBox.item.transform.position;
            newPos.z = _messageBoxDepth;
            _messageBox.item.transform.position = newPos;
            _messageBox.item.Show(true, bAnimated);
        }

        public static void HideMessageBox(bool bAnimated)
        {
            if (_messageBox != null && _messageBox.item.isActive)
            {
                // The callback is cleared before hiding, so the hidden box holds no reference to
                // the last caller's callback.
                _messageBox.onButtonCallback = null;
                _messageBox.item.Show(false, bAnimated);
            }
        }
        #endregion
        // -----------------------------
        #region Modal region
        //! A screen wide region just under item: a click on it calls onLostFocus (and hides it when bHideOnClick)
        public static void ShowModalRegionUnder(syvelinIGui3dItem item, bool bHideOnClick, bool bTransparent, syvelinModalRegionFocusCallback onLostFocus)
        {
            if (_modalRegion == null)
            {
                // The region is built once. The handlers set here read the static fields, so later
                // calls only need to change those fields.
                _modalRegion = System.CreateButton();
                _modalRegion.item.name = "_modalRegion";
                _modalRegion.text.text = string.Empty;
                _modalRegion.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
                _modalRegion.onClickedCallback = delegate(syvelinIGui3dButtonProController sender)
                {
                    // The callback is copied first because HideModalRegion sets
                    // _onModalRegionFocusCallback to null. Without the copy, a region that hides
                    // on click would never call it.
                    syvelinModalRegionFocusCallback onFocusCallback = _onModalRegionFocusCallback;
                    if (_modalRegionHideOnClick)
                        HideModalRegion();
                    if (onFocusCallback != null)
                        onFocusCallback();
                };
                // On a screen change an active region is resized to the new view. An inactive
                // region is left alone until the next show refits it.
                _modalRegion.item.onScreenChangedCallback += delegate(float w, float h)
                {
                    if (_modalRegion.item.isActive)
                        fit_modal_region();
                };
            }

            _modalRegionHideOnClick             = bHideOnClick;
            _onModalRegionFocusCallback         = onLostFocus;
            _modalRegion.item.isActive          = true;
            _modalRegion.item.layer             = item.layer;
            // Transparency is 1 for a see-through region and 0.5 otherwise; SetBlurredBackground
            // later sets it to 0.
            _modalRegion.item.transparency      = bTransparent ? 1.0f : 0.5f;
            // Clears any blur texture and mask weight left over from an earlier
            // SetBlurredBackground.
            _modalRegion.item.mesh.textureRender = null;
            _modalRegion.item.mesh.maskColorWeight = 0;
            fit_modal_region();

            Vector3 pos = _modalRegion.item.transform.position;
            // Only z follows the item; x and y stay where fit_modal_region centered them.
            pos.z = item.transform.position.z - zIterationStep;
            _modalRegion.item.transform.position = pos;
        }

        public static void HideModalRegion()
        {
            if (_modalRegion != null)
            {
                _modalRegion.item.isActive = false;
                _onModalRegionFocusCallback = null;
            }
            // Layers are restored even when no modal region was ever made, so a
            // SetBlurredBackground on its own is also undone here.
            foreach (KeyValuePair<syvelinIGui3dItem, int> blurred in _blurredItemsLayer)
                blurred.Key.layer = blurred.Value;
            _blurredItemsLayer.Clear();
        }

        //! item leaves the blurred layer (until HideModalRegion); the modal region under it shows the blurred scene
        public static void SetBlurredBackground(syvelinIGui3dItem item)
        {
            // Only the first call for an item records its layer. A repeat call would otherwise
            // record layerNoBlurID and lose the original.
            if (!_blurredItemsLayer.ContainsKey(item))
                _blurredItemsLayer.Add(item, item.layer);
            item.layer = layerNoBlurID;

            // Without an active modal region only the item's layer changes. To see the blur,
            // ShowModalRegionUnder has to be called first.
            if (_modalRegion != null && _modalRegion.item.isActive)
            {
                if (_cameraBlur == null)
                {
                    // Made once, with a culling mask for the main layer alone and depth 0, so it
                    // captures only what stays on that layer.
                    Camera camera = Factory.CreateOrthographicCamera(System.transform, System.mainLayerID, 0);
                    camera.name = "_cameraBlur";
                    _cameraBlur = camera.gameObject.AddComponent<syvelinGui3dCameraBlur>().syvelinController;
                }

                Vector2 offset, size;
                syvelinIGui3dMesh mesh  = _modalRegion.item.mesh;
                // The region itself also moves to the no-blur layer and its transparency drops to
                // 0, so it shows the blur texture in its area.
                _modalRegion.item.layer = layerNoBlurID;
                _modalRegion.item.transparency = 0.0f;
                // ComputeTextureBounds fills offset and size for the region's area within the blur
                // texture.
                _cameraBlur.ComputeTextureBounds(_modalRegion.item, out offset, out size);
                mesh.textureRender      = _cameraBlur.texture;
                mesh.textureOffset      = offset;
                mesh.textureSize        = size;
                // The mask color and weight are read at the time of this call, so later changes to
                // blurMaskColor or blurMaskColorWeight only apply on the next call.
                mesh.maskColor          = _blurMaskColor;
                mesh.maskColorWeight    = _blurMaskColorWeight;
            }
        }

        static void fit_modal_region()
        {
            // viewDelta is the main camera's world view size, so the region covers the whole view
            // before it is centered.
            _modalRegion.item.size = new Vector3(viewDelta.x, viewDelta.y, 0);
            _modalRegion.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        }
        #endregion
        // -----------------------------
        #region Create Widget
        public static Camera Create3dOrthographicCamera()
        {
            // Cameras made here have depth 2, and this includes the crop cameras of lists and tab
            // lists.
            return Factory.CreateOrthographicCamera(System.transform, System.mainLayerID, 2);
        }

        public static syvelinGui3dButton Create3dButton()
        {
            // The plain button that the color and dimmer controllers use for their parts.
            syvelinGui3dButton widget = Factory.CreateObject("syvelin.Unity.Button", System.transform).AddComponent<syvelinGui3dButton>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dButtonPro Create3dButtonPro()
        {
            return Factory.CreateButton(System.transform, System.mainLayerID);
        }

        public static syvelinGui3dButtonsBox Create3dButtonsBox()
        {
            syvelinGui3dButtonsBox widget = Factory.CreateObject("syvelin.Unity.ButtonsBox", System.transform).AddComponent<syvelinGui3dButtonsBox>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dText Create3dText()
        {
            syvelinGui3dText widget = Factory.CreateObject("syvelin.Unity.Text", System.transform).AddComponent<syvelinGui3dText>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dBackground Create3dBackground()
        {
            syvelinGui3dBackground widget = Factory.CreateObject("syvelin.Unity.Background", System.transform).AddComponent<syvelinGui3dBackground>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dAnchorPoint Create3dAnchorPoint()
        {
            syvelinGui3dAnchorPoint widget = Factory.CreateObject("syvelin.Unity.AnchorPoint", System.transform).AddComponent<syvelinGui3dAnchorPoint>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dSlider Create3dSlider()
        {
            syvelinGui3dSlider widget = Factory.CreateObject("syvelin.Unity.Slider", System.transform).AddComponent<syvelinGui3dSlider>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dTuner Create3dTuner()
        {
            syvelinGui3dTuner widget = Factory.CreateObject("syvelin.Unity.Tuner", System.transform).AddComponent<syvelinGui3dTuner>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dTunerWeek Create3dTunerWeek()
        {
            syvelinGui3dTunerWeek widget = Factory.CreateObject("syvelin.Unity.TunerWeek", System.transform).AddComponent<syvelinGui3dTunerWeek>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dColor Create3dColor()
        {
            syvelinGui3dColor widget = Factory.CreateObject("syvelin.Unity.Color", System.transform).AddComponent<syvelinGui3dColor>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dWebCameraImage Create3dWebCameraImage()
        {
            syvelinGui3dWebCameraImage widget = Factory.CreateObject("syvelin.Unity.WebCameraImage", System.transform).AddComponent<syvelinGui3dWebCameraImage>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dLogin2 Create3dLogin2()
        {
            syvelinGui3dLogin2 widget = Factory.CreateObject("syvelin.Unity.Login2", System.transform).AddComponent<syvelinGui3dLogin2>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        public static syvelinGui3dDeviceInputPro Create3dDeviceInputPro()
        {
            syvelinGui3dDeviceInputPro widget = Factory.CreateObject("syvelin.Unity.DeviceInput", System.transform).AddComponent<syvelinGui3dDeviceInputPro>();
            widget.syvelinController.item.layer = System.mainLayerID;
            return widget;
        }

        //! with bViewPort the list is cropped by a camera of its own
        public static syvelinGui3dList Create3dList(bool bViewPort)
        {
            syvelinGui3dList widget = Factory.CreateList(System.transform, System.mainLayerID);
            if (bViewPort)
                widget.syvelinController.AttachCropCamera(Create3dOrthographicCamera());
            return widget;
        }

        //! with bViewPort the tabs are cropped by a camera of their own
        public static syvelinGui3dTabList Create3dTabList(bool bViewPort)
        {
            syvelinGui3dTabList widget = Factory.CreateObject("syvelin.Unity.TabList", System.transform).AddComponent<syvelinGui3dTabList>();
            // The tab list exposes its item as syvelinIGui3dItem rather than through
            // syvelinController.item.
            widget.syvelinIGui3dItem.layer = System.mainLayerID;
            if (bViewPort)
                widget.syvelinIGui3dTabListController.tabsList.AttachCropCamera(Create3dOrthographicCamera());
            return widget;
        }

        public static syvelinGui3dTitleBarPro Create3dTitleBarPro()
        {
            return Factory.CreateTitleBar(System.transform, System.mainLayerID);
        }

        public static syvelinGui3dMessageBoxPro Create3dMessageBoxPro()
        {
            return Factory.CreateMessageBox(System.transform, System.mainLayerID);
        }

        public static syvelinGui3dLoaderPro Create3dLoaderPro()
        {
            return Factory.CreateLoader(System.transform, System.mainLayerID);
        }

        public static syvelinIGui3dTitleBarProController CreateTitleBar()
        {
            // These three pass the call straight to System and return its controller.
            return System.CreateTitleBar();
        }

        public static syvelinIGui3dDaysProController CreateDays()
        {
            return System.CreateDays();
        }

        public static syvelinIGui3dNumericPadProController CreateNumbericPad()
        {
            return System.CreateNumbericPad();
        }
        #endregion
        // -----------------------------
    }
}
