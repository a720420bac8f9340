/*
 * Shows a texture on a background panel, using a non-interactive button as the image surface, with
 * a centred label behind it. onAwake builds the background, label and image on the host object and
 * hooks the base item's events. Update and size or screen changes resize the label and image to
 * the panel. With letterBox set, the image is refitted to the texture's proportions and centred.
 * imageScale and letterBox are read only in update_presentation, so they take effect on its next
 * call; the other public properties write straight through to the meshes.
 */
using UnityEngine;

public class syvelinGui3dImageProController : syvelinIGui3dBaseController, syvelinIGui3dImageProController
{
	private	MonoBehaviour						_behaviour;

	private	syvelinGui3dItem						_baseItem;
	private	syvelinGui3dMeshText					_textItem;
	/// <summary>
	/// Depth of the frontmost child, the image at -0.002, reported through zHeight.
	/// </summary>
	private	float								_zHeight			= 0.0f;
	
	private	syvelinIGui3dButtonProController		_image;
	private	bool								_letterBox				= false;

	static	syvelinGui3dButtonProGfxEvent			it;

	#region syvelinIGui3dController

	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}	public float zHeight
	{
		get { return _zHeight; }
	}

	#endregion
	
	#region MonoBehavior
	
	public void Update()
	{
		update_presentation();
	}
	#endregion
	
	#region Engine Interface
	
	public	void							onAwake(MonoBehaviour behaviour)
	{
		_behaviour								= behaviour;
		
		GameObject oBehaviourObj = _behaviour.gameObject;
		
		_baseItem								= new syvelinGui3dItem();
		_baseItem.Init(oBehaviourObj, oBehaviourObj.GetComponent<BoxCollider>(), this);
		
		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		_baseItem.onTransparencyCallback		+= onTransparencyChanged;
		
		_baseItem.mesh.color					= syvelin.Unity.Gui.System.skin.backgroundColor;

		Vector3 vBlendOffset					= new Vector3(0.0f, 0.0f, -0.001f);

		_textItem								= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name				= "_textItem";
		_textItem.text							= "Image";
		_textItem.anchor						= TextAnchor.MiddleCenter;
		_textItem.color							= syvelin.Unity.Gui.System.skin.textColor;

		_textItem.gameObject.transform.parent	= oBehaviourObj.transform;
		_textItem.gameObject.transform.localPosition	= vBlendOffset;

		// The image moves a further 0.001 along -z, in front of the label.
		vBlendOffset.z							+= -0.001f;
		_image									= syvelin.Unity.Gui.System.CreateButton();
		_image.item.name						= "_image";
		_image.text.text						= string.Empty;
		_image.item.isInteractive				= false;
		_image.item.transform.parent			= oBehaviourObj.transform;
		// Assigned with =, so any state handler the created button had is replaced by one that
		// does nothing.
		_image.onGfxStateCallback				= (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
		{
			return;
		};
		_image.item.transform.localPosition		= vBlendOffset;
		_image.item.mesh.color					= Color.white;

		_zHeight								= vBlendOffset.z;
	}
	
	public	void							onDestroy()
	{
		_textItem.Term();
		
		_baseItem.Term();
	}

	#endregion

	#region Public

	public bool letterBox
	{
		get { return _letterBox; }
		set { _letterBox = value; }
	}

	public	Color							backgroundColor
	{
		get { return _baseItem.mesh.color; }
		set { _baseItem.mesh.color = value; }
	}

	public	Color							imageColor
	{
		get { return _image.item.mesh.color; }
		set { _image.item.mesh.color = value; }
	}

	public Vector3 imageScale
	{
		get { return _imageScale; }
		set { _imageScale = value; }
	}

	public Texture2D image
	{
		get { return _image.item.mesh.texture; }
		set { _image.item.mesh.texture = value; }
	}

	public Vector3 imageTextureOffset
	{
		get { return _image.item.mesh.textureOffset; }
		set { _image.item.mesh.textureOffset = value; }
	}

	public Vector3 imageTextureSize
	{
		get { return _image.item.mesh.textureSize; }
		set { _image.item.mesh.textureSize = value; }
	}

	#endregion
	
	#region Local
	
	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_image.item.layer = oObj.layer;
		_textItem.gameObject.layer = oObj.layer;
	}
	
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	void onTransparencyChanged(float transparency)
	{
		_image.item.transparency = transparency;
		_textItem.transparency = transparency;
	}

	private Vector3 _imageScale				= Vector3.one;

	void update_presentation()
	{
		_image.item.mesh.scale				= _imageScale;
		
        Vector3 vItemSize					= _baseItem.size;
        
		_textItem.containerSize				= vItemSize;
		// Without letterBox the image simply fills the whole panel.
		_image.item.size					= vItemSize;
        _textItem.Update();

		if (_letterBox)
		{
			Vector3 vImageSize;
			// With no texture, the fit uses a 1 x 1 aspect.
			vImageSize							= Vector3.one;
			Texture2D oImage					= _image.item.mesh.texture;
			if (oImage != null)
			{
				vImageSize.x					= oImage.width;
				vImageSize.y					= oImage.height;
			}
			
			_image.item.size					= syvelinMathUtility.LetterBox(vItemSize, vImageSize);

			Vector3 vPos						= _image.item.transform.localPosition;
			// Centres the fitted image, with y negated so the offset moves down into the panel.
			// Example: a 4 x 2 panel and a fitted 2 x 2 image give x 1 and y 0.
			vPos.x								= (_baseItem.size.x - _image.item.size.x) * 0.5f;
			vPos.y								= (_baseItem.size.y - _image.item.size.y) * -0.5f;
			_image.item.transform.localPosition	= vPos;
		}
	}
	#endregion
}
