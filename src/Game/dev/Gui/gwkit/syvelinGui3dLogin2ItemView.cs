/*
 * Unity component that owns a syvelinGui3dLogin2ItemViewController, passes itself to it in Awake,
 * forwards OnDestroy to it and exposes it as syvelinController.
 */
using syvelin;
using UnityEngine;

public class syvelinGui3dLogin2ItemView : MonoBehaviour {
  private syvelinGui3dLogin2ItemViewController _controller = new syvelinGui3dLogin2ItemViewController ();

  public syvelinIGui3dLogin2ItemViewController syvelinController { get { return _controller; } }

  private void Awake () { useGUILayout = false; _controller.onAwake (this); }
  public void OnDestroy () { _controller.onDestroy (); }

  private void Start () { }
  private void Update () { }
}
