/*
 * Builds the GUI's cameras and widgets as new GameObjects under a given parent. Widget creation
 * repeats one pattern for each component type: CreateObject makes a named GameObject with a flat
 * unit BoxCollider, the widget component is added, and the layer is then set through the
 * component's controller item rather than on the GameObject. CreateOrthographicCamera makes an
 * orthographic camera that renders a single layer and clears only depth. The Pro variant switches
 * it to a solid color clear and adds a second component. syvelinGui3dSystem calls these creators
 * with its own transform and the main layer.
 */
using UnityEngine;

namespace syvelin.Unity
{
//! Creates the widgets: each one its GameObject under parent, a BoxCollider and its Pro component on layerID
    public class Factory
    {
        // -----------------------------
        #region Cameras
        public static Camera CreateOrthographicCamera(Transform parent, int layerID, float depth)
        {
            // The camera sits 100 units back along local negative z from its parent, so widgets
            // placed near the parent's z lie in front of it.
            GameObject go                   = new GameObject("syvelin.Unity.OrthographicCamera");
            go.transform.parent             = parent;
            go.transform.localPosition      = new Vector3(0, 0, -100);
            go.layer                        = layerID;

            Camera camera                   = go.AddComponent<Camera>();
            camera.orthographic             = true;
            // An orthographic size of 1 makes the view 2 world units tall, whatever the screen's
            // height in pixels.
            camera.orthographicSize         = 1.0f;
            camera.depth                    = depth;
            // The camera draws only its own layer. The & 31 keeps the shift within the 32 bits of
            // the mask, so a layerID of 33 would map to layer 1.
            camera.cullingMask              = 1 << (layerID & 31);
            // Clearing only depth lets this camera draw on top of whatever cameras of lower depth
            // have already drawn.
            camera.clearFlags               = CameraClearFlags.Depth;
            go.AddComponent<syvelinGui3dOrthogonalCamera>();

            return camera;
        }

        public static syvelinGui3dOrthogonalCameraPro CreateOrthographicCameraPro(Transform parent, int layerID, float depth)
        {
            Camera camera                   = CreateOrthographicCamera(parent, layerID, depth);
            // A solid color clear wipes what cameras of lower depth drew in this camera's
            // viewport. The GameObject also keeps the plain syvelinGui3dOrthogonalCamera that
            // CreateOrthographicCamera added.
            camera.clearFlags               = CameraClearFlags.SolidColor;

            return camera.gameObject.AddComponent<syvelinGui3dOrthogonalCameraPro>();
        }
        #endregion
        // -----------------------------
        #region Widgets
        //! A bare widget object: it stays on the default layer, so that setting its item's layer to layerID,
        //! once its widget is added, hands the layer on to the parts the widget made
        public static GameObject CreateObject(Transform parent, int layerID)
        {
            return CreateObject("syvelin.Unity.Object", parent);
        }

        //! The GameObject of a widget: under parent, with its BoxCollider
        public static GameObject CreateObject(string name, Transform parent)
        {
            GameObject go                   = new GameObject(name);
            go.transform.parent             = parent;

            BoxCollider boxCollider         = go.AddComponent<BoxCollider>();
            // Zero depth makes the collider a flat 1 × 1 square in the plane of the widget.
            boxCollider.size                = new Vector3(1.0f, 1.0f, 0);

            return go;
        }

        public static syvelinGui3dButtonPro CreateButton(Transform parent, int layerID)
        {
            // syvelinController is read right after AddComponent returns, so the component must
            // already have its controller and item built by then. The same holds for every creator
            // below.
            syvelinGui3dButtonPro widget = CreateObject("syvelin.Unity.Button", parent).AddComponent<syvelinGui3dButtonPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dButtonMatrixPro CreateButtonMatrix(Transform parent, int layerID)
        {
            syvelinGui3dButtonMatrixPro widget = CreateObject("syvelin.Unity.ButtonMatrix", parent).AddComponent<syvelinGui3dButtonMatrixPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dLoaderPro CreateLoader(Transform parent, int layerID)
        {
            // syvelinGui3dSystem builds its shared loader through this, under System.transform on
            // the main layer.
            syvelinGui3dLoaderPro widget = CreateObject("syvelin.Unity.Loader", parent).AddComponent<syvelinGui3dLoaderPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dTitleBarPro CreateTitleBar(Transform parent, int layerID)
        {
            syvelinGui3dTitleBarPro widget = CreateObject("syvelin.Unity.TitleBar", parent).AddComponent<syvelinGui3dTitleBarPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dWindowPro CreateWindow(Transform parent, int layerID)
        {
            syvelinGui3dWindowPro widget = CreateObject("syvelin.Unity.Window", parent).AddComponent<syvelinGui3dWindowPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dYearCalendarPro CreateYearCalendar(Transform parent, int layerID)
        {
            syvelinGui3dYearCalendarPro widget = CreateObject("syvelin.Unity.YearCalendar", parent).AddComponent<syvelinGui3dYearCalendarPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dNumericPadPro CreateNumbericPad(Transform parent, int layerID)
        {
            syvelinGui3dNumericPadPro widget = CreateObject("syvelin.Unity.NumericPad", parent).AddComponent<syvelinGui3dNumericPadPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dDaysPro CreateDays(Transform parent, int layerID)
        {
            syvelinGui3dDaysPro widget = CreateObject("syvelin.Unity.Days", parent).AddComponent<syvelinGui3dDaysPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dLineBorderPro CreateLineBorder(Transform parent, int layerID)
        {
            syvelinGui3dLineBorderPro widget = CreateObject("syvelin.Unity.LineBorder", parent).AddComponent<syvelinGui3dLineBorderPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dEventPro CreateEvent(Transform parent, int layerID)
        {
            syvelinGui3dEventPro widget = CreateObject("syvelin.Unity.Event", parent).AddComponent<syvelinGui3dEventPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dEventSummaryPro CreateEventSummary(Transform parent, int layerID)
        {
            syvelinGui3dEventSummaryPro widget = CreateObject("syvelin.Unity.EventSummary", parent).AddComponent<syvelinGui3dEventSummaryPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dTabPro CreateTab(Transform parent, int layerID)
        {
            syvelinGui3dTabPro widget = CreateObject("syvelin.Unity.Tab", parent).AddComponent<syvelinGui3dTabPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dYearTimerCalendarPro CreateYearTimerCalendar(Transform parent, int layerID)
        {
            syvelinGui3dYearTimerCalendarPro widget = CreateObject("syvelin.Unity.YearTimerCalendar", parent).AddComponent<syvelinGui3dYearTimerCalendarPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dTimerPro CreateTimer(Transform parent, int layerID)
        {
            // syvelinGui3dSystem.BuildSharedResources also uses this for the shared timer.
            syvelinGui3dTimerPro widget = CreateObject("syvelin.Unity.Timer", parent).AddComponent<syvelinGui3dTimerPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dList CreateList(Transform parent, int layerID)
        {
            // Returns the plain syvelinGui3dList rather than a Pro type.
            // syvelinGui3dSystem.Create3dList may attach a crop camera to it afterwards.
            syvelinGui3dList widget = CreateObject("syvelin.Unity.List", parent).AddComponent<syvelinGui3dList>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dScrollBarPro CreateScrollBar(Transform parent, int layerID)
        {
            syvelinGui3dScrollBarPro widget = CreateObject("syvelin.Unity.ScrollBar", parent).AddComponent<syvelinGui3dScrollBarPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dDropDownPro CreateDropDown(Transform parent, int layerID)
        {
            syvelinGui3dDropDownPro widget = CreateObject("syvelin.Unity.DropDown", parent).AddComponent<syvelinGui3dDropDownPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dDropDownItemPro CreateDropDownItem(Transform parent, int layerID)
        {
            syvelinGui3dDropDownItemPro widget = CreateObject("syvelin.Unity.DropDownItem", parent).AddComponent<syvelinGui3dDropDownItemPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dMessageBoxPro CreateMessageBox(Transform parent, int layerID)
        {
            // Builds a new Pro message box on every call. The shared message box in
            // syvelinGui3dSystem is a syvelinGui3dMessageBox added through CreateObject instead.
            syvelinGui3dMessageBoxPro widget = CreateObject("syvelin.Unity.MessageBox", parent).AddComponent<syvelinGui3dMessageBoxPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dResizePro CreateResize(Transform parent, int layerID)
        {
            syvelinGui3dResizePro widget = CreateObject("syvelin.Unity.Resize", parent).AddComponent<syvelinGui3dResizePro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dImagePro CreateImage(Transform parent, int layerID)
        {
            syvelinGui3dImagePro widget = CreateObject("syvelin.Unity.Image", parent).AddComponent<syvelinGui3dImagePro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dSliderPro CreateSlider(Transform parent, int layerID)
        {
            syvelinGui3dSliderPro widget = CreateObject("syvelin.Unity.Slider", parent).AddComponent<syvelinGui3dSliderPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dColorPro CreateColor(Transform parent, int layerID)
        {
            // syvelinGui3dSystem.Create3dColor uses the same object name but adds
            // syvelinGui3dColor instead of this Pro component.
            syvelinGui3dColorPro widget = CreateObject("syvelin.Unity.Color", parent).AddComponent<syvelinGui3dColorPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dTextPro CreateText(Transform parent, int layerID)
        {
            syvelinGui3dTextPro widget = CreateObject("syvelin.Unity.Text", parent).AddComponent<syvelinGui3dTextPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        public static syvelinGui3dLoginPro CreateLogin(Transform parent, int layerID)
        {
            syvelinGui3dLoginPro widget = CreateObject("syvelin.Unity.Login", parent).AddComponent<syvelinGui3dLoginPro>();
            widget.syvelinController.item.layer = layerID;
            return widget;
        }

        //! A menu under parent on the main layer; with bViewPort its list gets a crop camera of its own
        public static syvelinIGui3dMenuProController CreateMenu(Transform parent, bool bViewPort)
        {
            syvelinGui3dMenuPro widget = CreateObject("syvelin.Unity.Menu", parent).AddComponent<syvelinGui3dMenuPro>();
            // The layer comes from Gui.System's main layer rather than from an argument, unlike
            // the other creators.
            widget.syvelinController.item.layer = Gui.System.mainLayerID;
            if (bViewPort)
            {
                widget.syvelinController.CreateViewPort();
            }
            // Returns the controller rather than the component that the other creators return.
            return widget.syvelinController;
        }
        #endregion
        // -----------------------------
    }
}
