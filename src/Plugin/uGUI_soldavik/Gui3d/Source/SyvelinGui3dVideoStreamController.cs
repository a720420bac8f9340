/*
 * Displays a video stream from a URL inside a 3D GUI item, either by fetching a JPEG image over
 * and over with WWW (format "jpeg") or by reading frames from an MjpegStream (format "mjpeg").
 * onAwake must run first: it builds the base mesh, a text item, an image background whose texture
 * receives the frames, and a spinning loader. Start opens the source and shows the loader.
 * onUpdate, run once per frame, copies a new frame into the texture, lays the widget out again,
 * and on the first frame hides the loader and fires the first-frame callback. update_presentation
 * fits the image to the item's size and centres the loader, and it also runs on screen and size
 * changes.
 */
using System;

using UnityEngine;

using syvelin;
using syvelin.Video;

public class syvelinGui3dVideoStreamController : syvelinIGui3dBaseController,
                                             syvelinIGui3dVideoStreamController
{
	// =============================================================================

	// /Private attributes -------------------------------------------
	
	private syvelinGui3dItem						_baseItem = null;
	private syvelinGui3dMeshText					_textItem = null;
	private syvelinIGui3dLoaderProController		_loader = null;
	private syvelinIGui3dBackgroundController		_image = null;

	/// <summary>
	/// Set by the first frame shown after a Start and cleared by Stop, so each new stream hides the
	/// loader and fires onFirstFrameCallback once.
	/// </summary>
	private bool								_bFirstFrameDone = false;
	private syvelin.Video.MjpegStream				_mjpeg = null;
	private WWW									_www = null;
	
	private string								_url = string.Empty;
	/// <summary>
	/// Start only compares this to "jpeg" and "mjpeg"; with any other value it just stops the
	/// current source.
	/// </summary>
	private string								_format = string.Empty;

	private syvelinVideoStreamOnStartCallback		_onStartCallback = null;
	private syvelinVideoStreamOnFirstFrameCallback	_onFirstFrameCallback = null;
	// =============================================================================

	public syvelinGui3dVideoStreamController()
	{
	}

	// =============================================================================

	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}

	public float zHeight
	{
		get { return 0f; }
	}

	public syvelinIGui3dLoaderProController loader
	{
		get { return _loader; }
	}

	public syvelinIGui3dBackgroundController image
	{
		get { return _image; }
	}

	public string url
	{
		get { return _url; }
		set { _url = value; }
	}

	public string format
	{
		get { return _format; }
		set { _format = value; }
	}

	public syvelinVideoStreamOnStartCallback onStart
	{
		get { return _onStartCallback; }
		set { _onStartCallback = value; }
	}

	public syvelinVideoStreamOnFirstFrameCallback onFirstFrameCallback
	{
		get { return _onFirstFrameCallback; }
		set { _onFirstFrameCallback = value; }
	}

	/// <summary>
	/// Calls Stop first, so a restart replaces any running request or stream. Both formats then
	/// show the loader and call onStart. This uses _loader, so onAwake must already have run.
	/// </summary>
	public void Start()
	{
		Stop();
		if (_url == null) return;

		if (_format == "jpeg")
		{
			if (_www == null)
			{
				_www = new WWW(_url);
	
				_loader.item.Show(true, false, 0, true);

				if (_onStartCallback != null) _onStartCallback(this);
			}
		}

		else
		if (_format == "mjpeg")
		{
			if (_mjpeg == null)
			{
				_mjpeg = new MjpegStream();
				_mjpeg.onErrorCallback += mjpeg_onError;
				}
	
			_mjpeg.source = _url;
			_mjpeg.Start();
			
			_loader.item.Show(true, false, 0, true);

			if (_onStartCallback != null) _onStartCallback(this);
		}
	}

	/// <summary>
	/// The WWW request is disposed only if it has finished. If it is still running, only the
	/// reference is cleared. Either way onUpdate then finds no source and draws nothing new.
	/// </summary>
	public void Stop()
	{

		_bFirstFrameDone = false;
		
		if (_mjpeg != null)
		{
			_mjpeg.Stop();
			_mjpeg.onErrorCallback -= mjpeg_onError;
			_mjpeg = null;
		}

		if (_www != null)
		{
			if (_www.isDone)
			{
				_www.Dispose();
				_www = null;
				}

			else
				_www = null;
		}
	}

	public void Update()
	{
		update_presentation();
	}

	// /Events  -------------------------------------------------------

	public void onAwake(GameObject oObj)
	{
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);

		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;

		// Background ---------------------------------------------

		_baseItem.mesh.isTrasparent = true;
		_baseItem.mesh.color = syvelinGui3dSystem.backgroundColor;
		_baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_baseItem.mesh.Update();

		// Text  ---------------------------------------------
		
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = new Vector3(0,0,-0.01f);

		// Sfondo ---------------------------------------------

		syvelinGui3dBackground oBg = syvelinGui3dSystem.Create3dBackground();
		oBg.gameObject.transform.parent = oObj.transform;
		oBg.gameObject.transform.localPosition = new Vector3(0,0,-0.01f);

		_image = oBg.syvelinController;
		_image.item.isInteractive = false;
		_image.item.size = Vector3.zero;
		_image.item.mesh.color = Color.white;
		_image.item.mesh.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);

		// /Loader Pro -----------------------------

		_loader = syvelinGui3dSystem.Create3dLoaderPro().syvelinController;
		_loader.item.name = "_loader";
		_loader.item.size = new Vector3(0.25f, 0.25f,0);
		_loader.item.transform.parent = oObj.transform;
		_loader.item.transform.localPosition = new Vector3(0, 0, -0.02f);
		_loader.color = syvelinGui3dSystem.skin.warningColor;
		_loader.speed = 360f;
		_loader.text.text = "...";
		_loader.Update();
		_loader.item.Show(true, false, 0, true);
	}

	public void onUpdate()
	{
		if (_mjpeg != null)
		{
			byte[] ptr = _mjpeg.DequeueFrame();

			if (ptr != null)
			{
				// LoadImage decodes the bytes and resizes the texture to the frame's size, and
				// update_presentation then reads that size to fit the image.
				_image.item.mesh.texture.LoadImage(ptr);
				update_presentation();
				ptr = null;

				if (_bFirstFrameDone == false)
				{
					_bFirstFrameDone = true;
					_loader.item.Show(false, false, 0, true);

					if (_onFirstFrameCallback != null) _onFirstFrameCallback(this, 1);
				}
			}

			_mjpeg.DeleteAllFrames();
		}

		else
		if (_www != null)
		{
			if (_www.isDone)
			{
				_www.LoadImageIntoTexture(_image.item.mesh.texture);
				update_presentation();
	
				_www.Dispose();
				_www = null;

				// Opening a new request on the same URL right after each finished one turns a
				// single-image URL into a polled sequence of frames.
				_www = new WWW(_url); // per lo streaming

				if (_bFirstFrameDone == false)
				{
					_bFirstFrameDone = true;
					_loader.item.Show(false, false, 0, true);
	
					if (_onFirstFrameCallback != null) _onFirstFrameCallback(this, 1);
				}

			}
		}
	}

	/// <summary>
	/// Stop runs before the texture is destroyed, so no source is left to load into it.
	/// </summary>
	public void onDestroy()
	{
		Stop();
		UnityEngine.Object.Destroy(_image.item.mesh.texture);
		_image.item.mesh.texture = null;
		_baseItem.Term();
	}

	public void CreateResource()
	{
		_image.item.mesh.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
	}
	/// <summary>
	/// Frees the texture and any queued frames. CreateResource puts a fresh empty texture in its
	/// place, so the two are used as a pair.
	/// </summary>
	public void DestroyResource()
	{
		UnityEngine.Object.Destroy(_image.item.mesh.texture);

		if (_mjpeg != null)
			_mjpeg.DeleteAllFrames();
	}

	// / Events -------------------------------------------------------

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int iLayer = oObj.layer;
		_loader.item.layer = iLayer;
		_image.item.layer = iLayer;
		_textItem.gameObject.layer = iLayer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void mjpeg_onError(syvelin.Video.IMjpegStream sender, object info)
	{
	}
	// =============================================================================

	private void update_presentation()
	{

		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		float w = 0;
		float h = 0;

		if (_image.item.mesh.texture != null)
		{
			w = _image.item.mesh.texture.width;
			h = _image.item.mesh.texture.height;

			Vector3 v = syvelinMathUtility.LetterBox(_baseItem.size, new Vector3(w, h));
			_image.item.mesh.size = v;
			
			Vector3 p = Vector3.zero;
			p.z = _image.item.gameObject.transform.localPosition.z;

			if (v.x != _baseItem.size.x)
				p.x = (_baseItem.size.x - v.x) * 0.5f;
			else
				p.y = (_baseItem.size.y - v.y) * -0.5f;

			_image.item.gameObject.transform.localPosition = p;

			_image.item.mesh.Update();

			// /Loader --------

			p.x = (_baseItem.size.x - _loader.item.size.x) * 0.5f;
			p.y = (_baseItem.size.y - _loader.item.size.y) * -0.5f;
			p.z = _loader.item.transform.localPosition.z;
			_loader.item.transform.localPosition = p;
			_loader.Update();
		}


		else
		{
			Vector3 p = Vector3.zero;
			p.x = (_baseItem.size.x - _loader.item.size.x) * 0.5f;
			p.y = (_baseItem.size.y - _loader.item.size.y) * -0.5f;
			p.z = _loader.item.transform.localPosition.z;
			_loader.item.transform.localPosition = p;
			_loader.Update();
		}
	}
}
