/*
 * Component for a login row whose slide item moves sideways. co_open tells the controller that
 * edit mode starts, then slides left by the edit item's width. co_close slides back to x 0, then
 * tells the controller that edit mode ended. Awake and OnDestroy are forwarded to the controller.
 */
using System.Collections;
using UnityEngine;

public class syvelinGui3dLogin2Item : MonoBehaviour {
  private syvelinGui3dLogin2ItemController _controller = new syvelinGui3dLogin2ItemController ();

  public syvelinIGui3dLogin2ItemController syvelinController { get { return _controller; } }

  private void Awake () { useGUILayout = false; _controller.onAwake (this); }
  public void OnDestroy () { _controller.onDestroy (); }

  // slides the item to the left to show its edit button
  private IEnumerator co_open () {
    _controller.onStartEditModeCallback ();
    yield return co_slide (-_controller.editItem.item.size.x);
  }

  // slides the item back in place
  private IEnumerator co_close () {
    yield return co_slide (0.0f);
    _controller.onEndEditModeCallback ();
  }

  private IEnumerator co_slide (float x) {
    Transform slide = _controller.slideItem.item.transform;
    Vector3 start = slide.localPosition;
    Vector3 end = new Vector3 (x, start.y, start.z);
    float time = 0.0f;
    while (time < syvelinGui3dSystem.fadeTime) {
      time += Time.deltaTime;
      slide.localPosition = Vector3.Lerp (start, end, time / syvelinGui3dSystem.fadeTime);
      yield return null;
    }
    // Lerp clamps the fraction at 1, and this final set also covers a fade time of zero or less,
    // when the loop never runs.
    slide.localPosition = end;
  }
}
