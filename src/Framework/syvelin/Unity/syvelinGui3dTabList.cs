/*
 * Builds a tab list on the item's GameObject. Awake initialises the Gui3d item with its
 * BoxCollider and controller, then adds two children: a driver object for the tab contents and a
 * tab list offset -0.01 on local z. It then hands the item, the driver and the list controller to
 * the controller, so that call needs all three made first. Screen changes and tab selection
 * changes are forwarded to the controller.
 */
using UnityEngine;

public class syvelinGui3dTabList : MonoBehaviour {
  GameObject _driver;
  syvelinGui3dList _tabs;

  syvelinGui3dItem _gui3d = new syvelinGui3dItem();
  syvelinGui3dTabListController _controller = new syvelinGui3dTabListController();

  public syvelinIGui3dItem syvelinIGui3dItem { get { return (_gui3d ); } }
  public syvelinIGui3dTabListController syvelinIGui3dTabListController { get { return (_controller ); } }

  void Awake () {
    useGUILayout = false;

    // Gui3d

    _gui3d.Init (gameObject, GetComponent <BoxCollider> (), _controller);
    _gui3d.onScreenChangedCallback += syvelin_OnScreenChanged;
    _gui3d.onLayerChangedCallback += syvelin_OnLayerChanged;

    // Driver of the tab contents

    _driver = new GameObject ("_driver");
    _driver.layer = _gui3d.layer;
    _driver.transform.parent = transform;

    // Tabs

    _tabs = syvelinGui3dSystem.Create3dList (false);
    _tabs.name = "_tabs";
    _tabs.transform.parent = transform;
    _tabs.transform.localPosition = new Vector3 (0.0f, 0.0f, -0.01f);
    _tabs.syvelinIGui3dListController.onSelectionChangeCallback += syvelin_OnTabSelectionChange;

    // Controller

    _controller.Init (_gui3d, _driver, _tabs.syvelinIGui3dListController);
  }

  void OnDestroy () {
    _gui3d.Term();
    _controller.Term();
  }

  // Callbacks

  void syvelin_OnScreenChanged ( float w, float h ) {
    _controller.onScreenChanged( w, h );
  }

  void syvelin_OnLayerChanged ( GameObject oObj, int previousLayer ) {
    // The assignment is chained right to left, so the item's new layer reaches the tab list, the
    // controller's text and the driver in one statement.
    _driver.layer
    = _controller.text.gameObject.layer
    = _tabs.syvelinIGui3dItem.layer
    = oObj.layer
    ;
  }

  void syvelin_OnTabSelectionChange ( syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost ) {
    _controller.onTabSelectionChange( selected, lost );
  }
}
