/*
 * Static front end for a 3D GUI hosted on one MonoBehaviour. Init must run first: it attaches the
 * system, input and keyboard components, loads the skin, and builds the main orthographic camera
 * plus separate cameras and shared widgets for popups, dropdowns and message boxes. The Show and
 * Hide calls switch those extra cameras on, register them with the main camera's selection
 * manager, and undo both when closed, often through callbacks that run once. Every Create method
 * builds a widget through Factory under the host's transform on the main layer and returns its
 * controller, so none of them work before Init has stored the host. All state is static and shared
 * by every caller.
 */
using System;

using UnityEngine;

namespace syvelin.Unity.Gui
{
//! Some functions for making easier use of the own system
    public class System
    {
        // -----------------------------
        #region Global variables
        static MonoBehaviour       _behaviour                 = null;
        static syvelinSystem           _system                    = null;
        static syvelinHIDManager       _hidManager                = null;

        /// <summary>
        /// Keyboard controller reused by every ShowKeyboard call; each call replaces its callback.
        /// </summary>
        static syvelinIKeyboardManagerController  _keboardManager = null;

        static syvelinGui3dSkinPro     _skin                      = null;

        static syvelinIGui3dOrthogonalCameraProController   _mainCamera          = null;
        static syvelinSelectionManager _mainCameraSelectionManager        = null;

        /// <summary>
        /// Click tolerance in pixels. Init resets it to 25 by 25 and overrides it from the screen
        /// DPI when a positive one is reported.
        /// </summary>
        static Vector2             _pixelTollerance           = new Vector2(25, 25);

        static float               _selectionAreaDepth        = -9.5f;

        static syvelinIGui3dMessageBoxProController  _messageBox              = null;

        /// <summary>
        /// z value forced onto the message box after it is centered, so it ends at this depth
        /// whatever alignment left there.
        /// </summary>
        static float               _messageBoxDepth           = -90;
        static Camera              _messageBoxCamera          = null;
        static int                 _messageBoxLayerID         =27;

        /// <summary>
        /// Widget currently moved onto the popup layer, with its own layer saved in _popupItemLayer
        /// so HideLayerPopUp can restore it; null means no popup is shown.
        /// </summary>
        static syvelinIGui3dBaseController              _popupItem          = null;
        static int                 _popupItemLayer            = 0;
        static float               _popupDepth                = -20.0f;
        static Camera              _popupCamera               = null;
        static int                 _popupLayerID              = 28;

        /// <summary>
        /// Full-width, fully transparent button placed 0.001 from the open dropdown list on z;
        /// clicking it closes the list.
        /// </summary>
        static syvelinIGui3dButtonProController _dropdownEventRegion     = null;
        static syvelinIGui3dListProController   _dropdownList            = null;
        static Camera              _dropdownCamera            = null;
        static int                 _dropdownLayerID           = 29;
        static float               _dropdownDepth             = -10.0f;

        static int                 _mainLayerID               = 30;
        static int                 _mainBlurLayerID           = 31;
        #endregion
        // -----------------------------
        #region Exposed Properties
        public static syvelinIGui3dSkinPro skin
        {
            get { return _skin; }
        }

        /// <summary>
        /// Throws a NullReferenceException if read before Init has stored the host behaviour.
        /// </summary>
        public static Transform transform
        {
            get { return _behaviour.transform; }
        }

        public static int dropdownLayerID
        {
            get { return _dropdownLayerID; }
        }

        public static int mainLayerID
        {
            get { return _mainLayerID; }
        }

        public static int mainBlurLayerID
        {
            get { return _mainBlurLayerID; }
        }

        public static Vector2 pixelTollerance
        {
            get { return _pixelTollerance; }
        }

        public static syvelinIGui3dOrthogonalCameraProController mainCamera
        {
            get { return _mainCamera; }
        }

        public static syvelinSelectionManager mainCameraSelectionManager
        {
            get { return _mainCameraSelectionManager; }
        }
        #endregion
        // -----------------------------
        #region Init/Term functions

        public static void Init(MonoBehaviour istance, int frameRate = 60, bool forceDesktopInput = false, syvelinEGui3dSkinPro eSkin = syvelinEGui3dSkinPro.Eve)
        {
            // Any exception ends initialization at the failing step and is only written to the
            // console, so later fields stay unset and the calls that use them will fail.
            try
            {
                // Releases the skin and references from an earlier Init, so calling Init again
                // starts from a fresh skin.
                Term();
                _behaviour                  = istance;
                _behaviour.useGUILayout     = false;
                GameObject      gameObject  = _behaviour.gameObject;
                gameObject.isStatic         = true;
                // These statics are set before the component is added, so they are already in
                // place when AddComponent runs its Awake.
                syvelinSystem.frameRate         = frameRate;
                syvelinSystem.forceDesktopInput = forceDesktopInput;

                _system                     = gameObject.AddComponent<syvelinSystem>();
                _hidManager                 = gameObject.AddComponent<syvelinHIDManager>();
                _keboardManager             = gameObject.AddComponent<syvelinKeyboardManager>().syvelinController;


                // Pixel tolleance
                _pixelTollerance            = new Vector2(25, 25);
                // Example: a DPI of 160 gives 160 / 100 * 10 = 16 pixels on both axes; a DPI of
                // zero or less keeps 25 by 25.
                if (syvelinSystem.dpi > 0.0f)
                {
                    _pixelTollerance.x      = syvelinSystem.dpi / 100.0f * 10.0f;
                    _pixelTollerance.y      = _pixelTollerance.x; 
                }

                _skin                       = new syvelinGui3dSkinPro();
                _skin.Init(eSkin);

                // Main Camera
                _mainCamera                 = Factory.CreateOrthographicCameraPro(_behaviour.transform, _mainLayerID, 1.0f).syvelinController;
                // Adds the blur layer to the camera's culling mask; the & 31 keeps the shift
                // inside the 32-bit mask.
                _mainCamera.camera.cullingMask |= 1 << (_mainBlurLayerID & 31);
                _mainCamera.camera.name     = "_mainCamera";

                _mainCamera.background.item.mesh.color   = _skin.backgroundSceneColor;
                _mainCamera.background.item.mesh.texture = _skin.backgroundSceneTexture;

                // The selection manager sits on the main camera, and each overlay camera registers
                // with it while shown.
                _mainCameraSelectionManager     = _mainCamera.camera.gameObject.AddComponent<syvelinSelectionManager>();

                // Popup Area
                _popupCamera                    = Factory.CreateOrthographicCamera(_behaviour.transform, _popupLayerID, 2);
                _popupCamera.name               = "_popupCamera";
                _popupCamera.gameObject.layer   = _popupLayerID;
                // The popup, dropdown and message box cameras also render the blur layer, and each
                // starts disabled until its Show method runs.
                _popupCamera.cullingMask       |= 1 << (_mainBlurLayerID & 31);
                _popupCamera.gameObject.SetActive(false);

                // Dropdown Area
                _dropdownCamera = Factory.CreateOrthographicCamera(_behaviour.transform, _dropdownLayerID, 3);
                _dropdownCamera.name                 = "_dropdownCamera";
                _dropdownCamera.gameObject.layer     = _dropdownLayerID;
                _dropdownCamera.cullingMask         |= 1 << (_mainBlurLayerID & 31);
                _dropdownCamera.gameObject.SetActive(false);

                // The dropdown list is built once here and reused; it is cropped to the dropdown
                // camera and kept inactive until ShowDropDown fills it.
                _dropdownList = CreateList();
                _dropdownList.item.name              = "_dropdownList";
                _dropdownList.item.layer             = _dropdownLayerID;
                _dropdownList.item.transform.parent  = gameObject.transform;
                _dropdownList.horizontal             = false;
                _dropdownList.item.mesh.color        = _skin.backgroundColor;
                _dropdownList.scrollBar.item.isActive= true;
                _dropdownList.AttachCropCamera(_dropdownCamera);
                _dropdownList.item.isActive   = false;

                // This region lives on the main layer rather than the dropdown layer.
                _dropdownEventRegion = Factory.CreateButton(_behaviour.transform, _mainLayerID).syvelinController;
                _dropdownEventRegion.item.name        = "_dropdownEventRegion";
                _dropdownEventRegion.text.text        = string.Empty;
                _dropdownEventRegion.item.isActive    = false;
                _dropdownEventRegion.item.transparency= 1.0f;

                // Given a handler that does nothing when its visual state changes.
                _dropdownEventRegion.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };

                // On every screen change it is resized to the main camera's world width by 2 units
                // tall and recentered, so it keeps spanning the screen width.
                _dropdownEventRegion.item.onScreenChangedCallback += delegate(float w, float h)
                {
                    _dropdownEventRegion.item.size              = new Vector3(mainCamera.worldViewDelta.x, 2, 0);
                    _dropdownEventRegion.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                };
                // Keeps the dropdown camera out of selection until ShowDropDown registers it.
                _mainCameraSelectionManager.syvelinUnRegisterViewport(_dropdownCamera);

                // Message Box area
                _messageBoxCamera = Factory.CreateOrthographicCamera(_behaviour.transform, _messageBoxLayerID, 3);
                _messageBoxCamera.name              = "_messageBoxCamera";
                _messageBoxCamera.gameObject.layer  = _messageBoxLayerID;
                _messageBoxCamera.cullingMask      |= 1 << (_mainBlurLayerID & 31);
                _messageBoxCamera.gameObject.SetActive(false);
                
                // A single message box is built here and reused by every ShowMessageBox call.
                _messageBox  = CreateMessageBox();
                _messageBox.item.name = "_messageBox";
                _messageBox.item.layer = _messageBoxLayerID;
                _messageBox.item.transform.parent = gameObject.transform;
                _messageBox.item.isActive = false;

                // Runs last, after all shared cameras and widgets exist.
                syvelinGui3dSystem.Init(_behaviour);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }


        public static void Term()
        {
            try
            {
                // The null check makes Term do nothing to the skin before the first Init or when
                // called twice.
                if (_skin != null)
                {
                    _skin.Term();
                    _skin = null;
                }

                // Only these references are cleared; the keyboard manager, cameras and widgets
                // keep their values.
                _hidManager = null;
                _system     = null;

            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion
        // -----------------------------
        #region Keyboard area
        public static void ShowKeyboard(syvelinIGui3dTextProController text)
        {
            // Always false, so OpenKeyboard is never asked for the native keyboard from here.
            bool showNativeKeyboard = false;

            // Keeps the keyboard's secure mode in step with whether the target text is a password
            // field.
            if (_keboardManager.secure != text.text.password)
            {
                _keboardManager.secure = text.text.password;
            }


            // Overwrites any previous handler; on any keyboard action it closes the keyboard and
            // clears itself, so each handler fires once.
            _keboardManager.onKeyboardCallback =
                (sender, eAction, textController) =>
                {
                    _keboardManager.CloseKeyboard();
                    sender.onKeyboardCallback = null;
                };

            _keboardManager.OpenKeyboard(text, showNativeKeyboard);
        }


        public static void HideKeyboard()
        {
            _keboardManager.CloseKeyboard();
        }
        #endregion
        // -----------------------------
        #region MessageBox Area

        public static void ShowMessageBox(string strMessage)
        {
            // The camera is activated and registered before the box is shown, so the box can be
            // drawn and selected.
            _messageBoxCamera.gameObject.SetActive(true);
            _mainCameraSelectionManager.syvelinRegisterViewport(_messageBoxCamera);

            _messageBox.item.isActive = true;
            _messageBox.selectionAreaColor = _skin.warningColor;
            _messageBox.message = strMessage;
            // Order matters: fit to text, center, update, then override only z, since alignment
            // sets the whole position.
            _messageBox.FitToText();
            _messageBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            _messageBox.Update();
            Vector3 newPos = _messageBox.item.transform.position;
            newPos.z = _messageBoxDepth;
            _messageBox.item.transform.position = newPos;

            // Declared as null first so the delegate can refer to itself and remove its own
            // subscription.
            syvelinGui3dMessageBoxProControllerEvent onSelectionArea = null;

            // A hit on the selection area closes the box: viewport unregistered, camera off, box
            // hidden, handler removed, so the next ShowMessageBox adds a fresh one.
            onSelectionArea = delegate(syvelinIGui3dMessageBoxProController sender)
            {
                _mainCameraSelectionManager.syvelinUnRegisterViewport(_messageBoxCamera);
                _messageBoxCamera.gameObject.SetActive(false);
                _messageBox.item.isActive = false;
                _messageBox.onSelectionAreaCallback -= onSelectionArea;
            };
            _messageBox.onSelectionAreaCallback += onSelectionArea;
        }

        #endregion
        // -----------------------------
        #region PopUp Area

        public static void ShowLayerPopUp(syvelinIGui3dBaseController item)
        {
            // Hiding first puts any previously moved widget back on its own layer before a new one
            // is taken.
            HideLayerPopUp();
            _popupCamera.gameObject.SetActive(true);
            _mainCameraSelectionManager.syvelinRegisterViewport(_popupCamera);

            _popupItem = item;
            // Saves the widget's layer and moves it onto the popup layer, which the popup camera
            // renders.
            _popupItemLayer = item.item.layer;
            item.item.layer = _popupLayerID;
        }

        public static void HideLayerPopUp()
        {
            // With no popup shown, only the camera is unregistered and switched off.
            if (_popupItem != null)            
            {
                _popupItem.item.layer = _popupItemLayer;
                _popupItemLayer = 0;
                _popupItem = null;
            }
            _mainCameraSelectionManager.syvelinUnRegisterViewport(_popupCamera);
            _popupCamera.gameObject.SetActive(false);
        }
        #endregion
        // -----------------------------
        #region DropDown Menu

        public static void ShowDropDown(syvelinIGui3dDropDownProController dropdown)
        {
            // While the list is open, a second dropdown cannot open until the first is closed.
            if (_dropdownList.item.isActive)
                return;

            _mainCameraSelectionManager.syvelinRegisterViewport(_dropdownCamera);

            Vector3 eventArealPos           = _dropdownEventRegion.item.transform.position;
            Vector3 itemSize                = dropdown.item.size;
            Vector3 itemPos                 = dropdown.item.transform.position;

            // Full height is one row per item; overflow is what does not fit in the dropdown's own
            // row. Example: rows 0.2 high and 5 items give 1.0 full and 0.8 overflow; a single
            // item gives 0 and the method returns.
            float fullVisibleDropDownHeight = itemSize.y * dropdown.countItems;


            float overflowHeight            =  fullVisibleDropDownHeight - itemSize.y;
            float maxDropDownHeight         = overflowHeight;
            

            if (overflowHeight <= 0)
                return;

            // The list starts one row below the dropdown at _dropdownDepth, and its height limit
            // is 1 plus that y, capped at the full height. Example: item y 0.3 and rows 0.2 give
            // list y 0.1 and limit 1.1, capped to 1.0.
            Vector3 listPos                 = new Vector3(itemPos.x, itemPos.y - itemSize.y, _dropdownDepth);
            maxDropDownHeight               = 1 + listPos.y;

            if (fullVisibleDropDownHeight< maxDropDownHeight)
                maxDropDownHeight           = fullVisibleDropDownHeight;

            Vector3 listSize                = new Vector3(itemSize.x, maxDropDownHeight, 0);
            // The list is widened to the longest text plus the icon width plus 0.01 when that is
            // wider than the dropdown.
            float maxItemTextLength         = dropdown.maxTextLength + dropdown.icon.item.size.x + 0.01f;

            if (maxItemTextLength > itemSize.x)
                listSize.x   = maxItemTextLength;
                
            eventArealPos.z                 = listPos.z + 0.001f; 

            _dropdownEventRegion.item.isActive = true;

            _dropdownEventRegion.item.transform.position = eventArealPos;
            // Close handler shared by a click on the event region and by the list's selection
            // callback: it unregisters the viewport, hides both widgets, empties the list and
            // turns the camera off.
            _dropdownEventRegion.onClickedCallback = delegate(syvelinIGui3dButtonProController sender)
            {
                _mainCameraSelectionManager.syvelinUnRegisterViewport(_dropdownCamera);
                _dropdownEventRegion.item.isActive      = false;
                _dropdownList.item.isActive             = false;
                _dropdownList.RemoveAllItems();
                _dropdownCamera.gameObject.SetActive(false);
            };

            bool bAlignContent = false;

            // Out of screen YES
            if (listPos.y < -0.3f)
            {
                maxDropDownHeight = 
                    _mainCamera.worldViewDelta.y - 
                    (_mainCamera.worldViewDelta.y * 0.5f + itemPos.y);
               
                if (fullVisibleDropDownHeight < maxDropDownHeight)
                    maxDropDownHeight = fullVisibleDropDownHeight;

                // Makes the list align its content once the rows are added.
                bAlignContent       = true;

                listPos.y           = itemPos.y + maxDropDownHeight;
                listSize.y          = maxDropDownHeight;
            }

            _dropdownCamera.gameObject.SetActive(true);

            _dropdownList.item.size      = listSize;
            _dropdownList.item.transform.position = listPos;
            _dropdownList.item.isActive   = true;

            // The chosen row's index among the list's children becomes the dropdown's selected
            // item. A null selection changes nothing there, and the close handler runs in both
            // cases.
            _dropdownList.onSelectionChangedCallback = delegate(syvelinIGui3dListProController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost)
            {
                if (selected != null)
                {
                    int indxSelected = _dropdownList.children.IndexOf(selected);
                    dropdown.selectedItem = indxSelected;
                    dropdown.Update();
                }
                // The close handler ignores its sender, so null is passed.
                _dropdownEventRegion.onClickedCallback(null);
                return;
            };

            // Rows are rebuilt from the dropdown's items every time it opens; a style matching
            // neither case leaves the list empty.
            switch (dropdown.eVisualItemsStyle)
            {
                case syvelinGui3dDropDownProController.EVisualItemsStyle.EveClassic:
                    {
                        syvelinIGui3dDropDownItemProController item = null;
                        syvelinGui3dDropDownProController.Item dropdownItem;
                        // make me transparent
                        _dropdownList.item.transparency = dropdown.item.transparency;
                        // bUnderlay flips before each use, so rows alternate starting with colour
                        // B: row 0 B, row 1 A, row 2 B.
                        bool bUnderlay = true;
                        for (int i = 0; i < dropdown.countItems; ++i)
                        {
                            dropdownItem  = dropdown.GetItem(i);
                            item          = CreateDropDownItem();
                            item.item.transparency = dropdown.item.transparency;
                            bUnderlay     = !bUnderlay;
                            if (bUnderlay)
                                item.item.mesh.color    = _skin.eveBackgroundColorA;
                            else
                                item.item.mesh.color    = _skin.eveBackgroundColorB;
                            item.item.size    = new Vector3(listSize.x, itemSize.y, 0);
                            item.text.text    = dropdownItem.name;
                            item.icon.item.mesh.color = item.text.color = dropdownItem.color;

                            item.icon.item.mesh.texture         = dropdownItem.texture;
                            // The leading components of textureTransform give the icon's texture
                            // size, and its z and w give the texture offset.
                            item.icon.item.mesh.textureSize     = dropdownItem.textureTransform;
                            item.icon.item.mesh.textureOffset   = new Vector3(dropdownItem.textureTransform.z, dropdownItem.textureTransform.w);

                            item.Update();
                            _dropdownList.AddItem(item);
                        }
                    }
                    break;
                case syvelinGui3dDropDownProController.EVisualItemsStyle.Normal:
                    {
                        // Normal style uses a fixed 0.2 list transparency and the dropdown's own
                        // width, undoing the widening done for long texts.
                        _dropdownList.item.transparency = 0.2f;

                        listSize.x = dropdown.item.size.x;
                        _dropdownList.item.size = listSize;

                        syvelinIGui3dDropDownItemProController item      = null;
                        syvelinGui3dDropDownProController.Item dropdownItem;
                        for (int i = 0; i < dropdown.countItems; ++i)
                        {
                            dropdownItem            = dropdown.GetItem(i);
                            item                    = CreateDropDownItem();
                            item.item.transparency  = dropdown.item.transparency;
                            item.line               = false;
                            item.item.mesh.texture  = null;
                            // The row background has no texture, and its colour is scaled to 0.3;
                            // Unity Color multiplication scales alpha too.
                            item.item.mesh.color    *= 0.3f;
                            item.item.size          = new Vector3(listSize.x, itemSize.y, 0);
                            item.text.overflow      = false;
                            item.text.text          = dropdownItem.name;
                            item.icon.item.mesh.color = item.text.color = dropdownItem.color;
                            item.icon.item.mesh.texture = dropdownItem.texture;
                            item.icon.item.mesh.textureSize     = dropdownItem.textureTransform;
                            item.icon.item.mesh.textureOffset   = new Vector3(dropdownItem.textureTransform.z, dropdownItem.textureTransform.w);
                            item.Update();
                            _dropdownList.AddItem(item);
                        }

                        break;
                     }
            }

            // Only lists moved above the dropdown align their content.
            if(bAlignContent)
                _dropdownList.AlignContent(true);

            _dropdownList.Update();
        }

        #endregion
        // -----------------------------
        #region Create Widget
        public static GameObject CreateObject()
        {
            // Like every Create method below, Factory builds the object under the host transform
            // on the main layer, so these need Init to have run.
            return Factory.CreateObject(_behaviour.transform, _mainLayerID);
        }


        public static syvelinIGui3dButtonProController CreateButton()
        {
            return Factory.CreateButton(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dButtonMatrixProController CreateButtonMatrix()
        {
            return Factory.CreateButtonMatrix(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dLoaderProController CreateLoader()
        {
            return Factory.CreateLoader(_behaviour.transform, _mainLayerID).syvelinController;
        }

        public static syvelinIGui3dTitleBarProController CreateTitleBar()
        {
            return Factory.CreateTitleBar(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dWindowProController CreateWindow()
        {
            return Factory.CreateWindow(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dYearCalendarProController CreateYearCalendar()
        {
            return Factory.CreateYearCalendar(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dNumericPadProController CreateNumbericPad()
        {
            return Factory.CreateNumbericPad(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dDaysProController CreateDays()
        {
            return Factory.CreateDays(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dLineBorderProController CreateLineBorder()
        {
            return Factory.CreateLineBorder(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dEventProController CreateEvent()
        {
            return Factory.CreateEvent(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dEventSummaryProController CreateEventSummary()
        {
            return Factory.CreateEventSummary(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dTabProController CreateTab()
        {
            return Factory.CreateTab(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dYearTimerCalendarProController CreateYearTimerCalendar()
        {
            return Factory.CreateYearTimerCalendar(_behaviour.transform, _mainLayerID).syvelinController;
        }

        public static syvelinIGui3dTimerProController CreateTimer()
        {
            return Factory.CreateTimer(_behaviour.transform, _mainLayerID).syvelinController;
        }

        public static syvelinIGui3dListProController CreateList()
        {
            // Init uses this for the shared dropdown list.
            return Factory.CreateList(_behaviour.transform, _mainLayerID).syvelinController;
        }

        public static syvelinIGui3dScrollBarProController CreateScrollBar()
        {
            return Factory.CreateScrollBar(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dDropDownProController CreateDropDown()
        {
            return Factory.CreateDropDown(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dDropDownItemProController CreateDropDownItem()
        {
            // ShowDropDown creates a new one for every row each time it opens, and the close
            // handler's RemoveAllItems empties the list again.
            return Factory.CreateDropDownItem(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dMessageBoxProController CreateMessageBox()
        {
            // Init uses this once for the shared message box.
            return Factory.CreateMessageBox(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dResizeProController CreateResize()
        {
            return Factory.CreateResize(_behaviour.transform, _mainLayerID).syvelinController;
        }
        public static syvelinIGui3dImageProController CreateImage()
        {
            return Factory.CreateImage(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dSliderProController CreateSlider()
        {
            return Factory.CreateSlider(_behaviour.transform, _mainLayerID).syvelinController;
        }

        public static syvelinIGui3dColorProController CreateColor()
        {
            return Factory.CreateColor(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dTextProController CreateText()
        {
            return Factory.CreateText(_behaviour.transform, _mainLayerID).syvelinController;
        }


        public static syvelinIGui3dLoginProController CreateLogin()
        {
            return Factory.CreateLogin(_behaviour.transform, _mainLayerID).syvelinController;
        }
        #endregion
        // -----------------------------
    }
}
