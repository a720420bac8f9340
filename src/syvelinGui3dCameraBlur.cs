using sysrand = System.Random;

using UnityEngine;

using System;

/// <summary>
/// Camera effect that draws a full-screen quad after each render and writes only a constant alpha.
/// </summary>
public class syvelinGui3dCameraBlur : MonoBehaviour {
    Material m_mat;
    private syvelinGui3dCameraBlurController _controller = new syvelinGui3dCameraBlurController();
    float m_alpha = 1;

    public syvelinIGui3dCameraBlurController syvelinController
    {
        get
        {
            return _controller;
        }
    }

	/// called when gameObject is instantiated or enabled
	private void Awake() {
        // Passes the Camera on this object, so the component belongs on a camera object.
        _controller.onAwake(GetComponent<Camera>());
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    /// In "OnEnable()", you can do something when the object is actived.
    private void OnEnable() {

	}
	
	/// In "OnDisable()", you can do something when the object is inactived.
	private void OnDisable() {
    }

	// init values for the gameObject (called after Awake of all instatiated objects)
	private void Start () {
        // Inline shader source. ColorMask A leaves RGB untouched and writes the _Alpha constant
        // into the alpha channel only.
        m_mat = new Material("Shader \"Syvelin./Camera Blur Color\" {Properties { _Alpha(\"Alpha\", Float)=1.0 } SubShader {    Pass {        ZTest Always Cull Off ZWrite Off        ColorMask A        SetTexture [_Dummy] {            constantColor(0,0,0,[_Alpha]) combine constant        }    }}}");

    }

    // game logic
    private void Update () {
		
	}

    /// <summary>
    /// m_mat is created in Start, so this relies on Start having run first. LoadOrtho maps 0..1 to
    /// the viewport, so the four vertices cover the whole screen.
    /// </summary>
    private void OnPostRender()
    {
        GL.PushMatrix();
        GL.LoadOrtho();
        m_mat.SetFloat("_Alpha", m_alpha);
        m_mat.SetPass(0);
        GL.Begin(GL.QUADS);
        GL.Vertex3(0, 0, 0.1f);
        GL.Vertex3(1, 0, 0.1f);
        GL.Vertex3(1, 1, 0.1f);
        GL.Vertex3(0, 1, 0.1f);
        GL.End();
        GL.PopMatrix();
    }
}
