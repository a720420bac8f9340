/*
 * Wraps a base button controller as a loader row. The host component calls onAwake, which wakes
 * the button and subscribes to the item's screen, layer, size and transparency events. It also
 * aligns the label left and records a depth offset. Layer and transparency changes are copied to
 * the base item, and screen or size changes call the layout method. Selection notifications from
 * the item's children go to the base item's selection callbacks with its own GameObject. onDestroy
 * only forwards to the button.
 */
using UnityEngine;

public interface syvelinIGui3dEveLoaderProController: syvelinIGui3dBaseController
{
}

public class syvelinGui3dEveLoaderProController: syvelinIGui3dBaseController, syvelinIGui3dEveLoaderProController
{
  private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

  private syvelinIGui3dSliderProController _slider = null;
  
  private float _zHeight = 0.0f;

  public syvelinGui3dEveLoaderProController()
  {
  }

  public syvelinIGui3dItem item
  {
    get {
      return _base.item;
    }
  }

  public syvelinIGui3dMeshText text
  {
    get {
      return _base.text;
    }
  }

  public float zHeight
  {
    get {
      return _base.zHeight + _zHeight;
    }
  }

  public void Update()
  {
    _base.Update();
    update_presentation();
  }
  
  public void onAwake(MonoBehaviour behaviour)
  {
    _base.onAwake(behaviour);
    
    _base.onGfxStateCallback += onGfxState;
    
    item.onScreenChangedCallback += onScreenChanged;
    item.onLayerChangedCallback += onLayerChanged;
    item.onSizeChangedCallback += onSizeChanged;
    item.onTransparencyCallback += onTransparencyChanged;
  
    text.anchor = TextAnchor.MiddleLeft;
    text.Update();

    Vector3 offset = Vector3.zero;
  
    // _zHeight is the base zHeight at wake time minus 0.001, and zHeight adds the current base
    // zHeight to it; a base of 0.002 gives 0.002 + 0.001 = 0.003.
    offset.z = _base.zHeight + -0.001f;
 
     _zHeight = offset.z;
   
    item.selectable.onChildrenNotify += delegate(syvelinSelectionManager.SelectionData oData) {
        _base.item.selectionCallbacks.Parse(oData, _base.item.gameObject);
    };
}
  
  public void onDestroy()
  {
    _base.onDestroy();
  }

  private void onScreenChanged(float w, float h)
  {   
    update_presentation();  
  }
  
  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    _base.item.layer = oObj.layer;
  }
  
  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    update_presentation();
  }

  private void onTransparencyChanged(float transparency)
  {
    _base.item.transparency = transparency;
  }

  private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
  {
  }
  
  private void update_presentation()
  {
  }

  private void onChildrenNotified(syvelinSelectionManager.SelectionData oData)
  {
    _base.item.selectionCallbacks.Parse(oData, _base.item.gameObject);
  }
}
