/*
 * Shows a live WebCamTexture inside a 3D GUI item. A top bar and a bottom bar (button meshes)
 * cover everything outside a visible area. No camera texture exists until Resize creates one, and
 * Play and Stop only act on that texture. onUpdate attaches the texture to the image button once
 * the camera delivers a frame. update_presentation then scales the image to the item's full width
 * and sizes the bars from visibleArea. CreateTexture2D copies the current camera pixels,
 * optionally cropped to the visible height.
 */
using System;

using UnityEngine;

using syvelin;

public class syvelinGui3dWebCameraImageController : syvelinIGui3dBaseController,
                                                syvelinIGui3dWebCameraImageController
{
	// /Private attributes -------------------------------------------
	
	private MonoBehaviour						_behaviour = null;
	private syvelinGui3dItem						_baseItem = null;
	private syvelinGui3dMeshText					_textItem = null;
	private syvelinIGui3dButtonController			_btnWebImage = null;
	private syvelinIGui3dButtonController			_btnTop = null;
	private syvelinIGui3dButtonController			_btnBottom = null;
	private WebCamTexture						_webCamTexture = null;
	/// <summary>
	/// Only y is used: it is the height left open between the bars, in item units.
	/// </summary>
	private Vector2								_visibleArea = Vector2.zero;
	
	// =============================================================================

	#region syvelinIGui3dBaseController protocol

	public syvelinIGui3dItem item
	{
		get { return _baseItem;  }
	}
	
	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}

	public float zHeight
	{
		get { return 0f; }
	}

	public void Update()
	{
		update_presentation();
	}

	#endregion

	#region syvelinIGui3dWebCameraImageController protocol

	public Vector2 visibleArea
	{
		get { return _visibleArea; }
		set { _visibleArea = value; }
	}

	/// <summary>
	/// The getter reads only the top bar, and the setter colours both bars.
	/// </summary>
	public Color colorBars
	{
		get { return _btnTop.item.mesh.color; }
		set { _btnBottom.item.mesh.color = _btnTop.item.mesh.color = value; }
	}

	public bool isPlaying
	{
		get { return (_webCamTexture == null ? false : _webCamTexture.isPlaying); }
	}

	public void Play()
	{
		if (_webCamTexture != null)
		if (_webCamTexture.isPlaying == false)
		_webCamTexture.Play();
	}

	public void Stop()
	{
		if (_webCamTexture != null)
		if (_webCamTexture.isPlaying)
		_webCamTexture.Stop();
	}

	/// <summary>
	/// Remembers whether the camera was playing, replaces the texture with one at the requested
	/// size and fps, and resumes playback if it was playing. The mesh still points at the old
	/// texture, so onUpdate attaches the new one on its first frame.
	/// </summary>
	public void Resize(int w, int h, int fps = 15)
	{
		bool bPlay = isPlaying;
		destroy_webtexture();
		
		_webCamTexture = new WebCamTexture(w, h, fps);
	
		if (bPlay == true)
			_webCamTexture.Play();
	}

	/// <summary>
	/// Needs a camera texture and returns a new Texture2D on each call. Example: visibleArea.y 0.5
	/// and an image height of 1 give fK 0.5. A 640x480 camera then gives iHeight 240 and i 120, so
	/// the middle 240 rows are copied.
	/// </summary>
	public Texture2D CreateTexture2D(bool bVisibleArea = true)
	{
		Texture2D texture2D = null;
		
		if (bVisibleArea)
		{
			float fK = _visibleArea.y / _btnWebImage.item.size.y;
			
			int iWidth = _webCamTexture.width;
			int iHeight = (int)(_webCamTexture.height * fK);
			int i = (int)((_webCamTexture.height - iHeight) * 0.5f);
			
			Color[] aColors = _webCamTexture.GetPixels(0, i, iWidth, iHeight);
			
			texture2D = new Texture2D(iWidth, iHeight, TextureFormat.RGB24, false);
			texture2D.SetPixels(aColors);
			texture2D.Apply();
		}
		
		else
		{
			texture2D = new Texture2D(_webCamTexture.width, _webCamTexture.height);
			texture2D.SetPixels(_webCamTexture.GetPixels());
			texture2D.Apply();
		}
		
		return texture2D;
	}

	#endregion

	// /Events --------------------------------------------------

	public void onAwake(MonoBehaviour behaviour)
	{
		// zOffset is lowered after the text and after the image, which puts the text at -0.01, the
		// image at -0.02 and both bars at -0.03. The image stays black until a camera frame
		// arrives.
		_behaviour = behaviour;
		GameObject oObj = _behaviour.gameObject;
		Vector3 zOffset = new Vector3(0,0,-0.01f);
		
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		
		_baseItem.mesh.isTrasparent = true;
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.mesh.Update();

		// Text  ---------------------------------------------
		
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.editable = false;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = zOffset;
		zOffset.z -= 0.01f;

		_btnWebImage = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnWebImage.item.gameObject.name = "_btnWebImage";
		_btnWebImage.item.mesh.color = Color.black;
		_btnWebImage.item.transform.parent = oObj.transform;
		_btnWebImage.item.transform.localPosition = zOffset;
		zOffset.z -= 0.01f;
		
		_btnTop = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnTop.item.gameObject.name = "_btnTop";
		_btnTop.item.transform.parent = oObj.transform;
		_btnTop.item.transform.localPosition = zOffset;
		
		_btnBottom = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnBottom.item.gameObject.name = "_btnBottom";
		_btnBottom.item.transform.parent = oObj.transform;
		_btnBottom.item.transform.localPosition = zOffset;
	}

	public void onDestroy()
	{
		_baseItem.Term();
		destroy_webtexture();
	}
	
	/// <summary>
	/// Waiting for didUpdateThisFrame means the texture has a real frame and size before it is
	/// attached. The reference check attaches each texture only once.
	/// </summary>
	public void onUpdate()
	{
		if (_webCamTexture == null)
			return;
		
		if (_webCamTexture.isPlaying && _webCamTexture.didUpdateThisFrame)
		if (_btnWebImage.item.mesh.textureWebCam != _webCamTexture)
			on_webcam_texture_view();
	}
	
	// /Events ---------------------------------------------------
	
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int iLayer = oObj.layer;
		_btnBottom.item.layer = iLayer;
		_btnTop.item.layer = iLayer;
		_btnWebImage.item.layer = iLayer;
		_textItem.gameObject.layer = iLayer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	// =============================================================================
	
	private void on_webcam_texture_view()
	{
		_btnWebImage.item.mesh.textureWebCam = _webCamTexture;
		_btnWebImage.item.mesh.color = Color.white;
		
		update_presentation();
	}
	
	/// <summary>
	/// Stops the camera before destroying the texture and clearing the field.
	/// </summary>
	private void destroy_webtexture()
	{
		if (_webCamTexture != null)
		{
			_webCamTexture.Stop();

			UnityEngine.Object.Destroy(_webCamTexture);
			_webCamTexture = null;
		}
	}

	/// <summary>
	/// The image is letterboxed and then scaled by itemWidth / letterboxWidth, so it fills the
	/// width and may overflow in height. Example: a 2 x 1 item and a letterbox of 1.333 x 1 give a
	/// ratio of 1.5 and a size of 2 x 1.5, so vPos.y = (1 - 1.5) * -0.5 = 0.25.
	/// </summary>
	private void update_presentation()
	{
		_baseItem.mesh.Update();
		_textItem.containerSize = _baseItem.size;
		_textItem.offset = new Vector3(_baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0f);
		_textItem.Update();
		

		_btnWebImage.item.size = _baseItem.size;
	
		// Aggiorno le dimensioni mantenendo le originali proporzioni
		Vector3 vSizeWeb = _btnWebImage.item.size;
		
		if (_webCamTexture != null)
		{
			vSizeWeb = syvelinMathUtility.LetterBox(_btnWebImage.item.size, new Vector3(_webCamTexture.width, _webCamTexture.height));
			
			float fRatio = _baseItem.size.x / vSizeWeb.x;
			vSizeWeb.x *= fRatio;
			vSizeWeb.y *= fRatio;
		}
		
		_btnWebImage.item.size = vSizeWeb;

		// Position
		Vector3 vPos = Vector3.zero;
		vPos.z = _btnWebImage.item.gameObject.transform.localPosition.z;
		
		if (vSizeWeb.x != _baseItem.size.x)
			vPos.x = (_baseItem.size.x - vSizeWeb.x) * 0.5f;
		else
			vPos.y = (_baseItem.size.y - vSizeWeb.y) * -0.5f;

		_btnWebImage.item.gameObject.transform.localPosition = vPos;

		// Bottom/ top buttons
				
		Vector3 vWebPosition = _btnWebImage.item.transform.localPosition;
		// Example: an item height of 1, visibleArea.y 0.5 and an image y of 0.25 give fOffset 0.25
		// and a top bar height of 0.5. The bottom bar then goes to y = -(1 - 0.5 + 0.25) = -0.75.
		float fOffset = (_baseItem.size.y - _visibleArea.y) * 0.5f;

		vPos = _btnTop.item.transform.localPosition;
		vPos.y = vWebPosition.y;
		_btnTop.item.transform.localPosition = vPos;
		_btnTop.item.size = new Vector3(_baseItem.size.x, fOffset + vWebPosition.y, 0f);
		
		vPos.y = -(_baseItem.size.y - _btnTop.item.size.y + vWebPosition.y);
		_btnBottom.item.gameObject.transform.localPosition = vPos;
		_btnBottom.item.size = _btnTop.item.size;
	}
}
