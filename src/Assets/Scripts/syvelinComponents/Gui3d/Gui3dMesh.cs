/*
 * Two types work together here. A snapshot holds a mesh's colour and texture settings. A wrapper
 * adds a MeshFilter and MeshRenderer to a given object and draws a rounded rectangle. update_mesh
 * asks MeshFactory for the shape at the scaled size, centres it inside the unscaled size and
 * rotates its UVs. It runs only on Update, RotateUV or an isEmpty change, so size, scale and
 * corner setters take effect at the next Update. Snapshots are kept by integer id, and
 * SetGraphicState can put them back on the material.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dMeshGraphicState
{
	public Color color = Color.clear;
	public bool isColored = false;
	public Texture2D texture = null;
	public Vector2 textureSize = Vector2.one;
	public Vector2 textureOffset = Vector2.zero;
}

public class syvelinGui3dMesh : syvelinIGui3dMesh
{
	// corner bits of MeshFactory.CreateRectangle
	public static class Corners
	{
		/// <summary>
		/// Corner flags are single bits combined with |; the default mask 0xf sets all four.
		/// </summary>
		public const int TopLeft = 1 << 0;
		public const int TopRight = 1 << 1;
		public const int BottomRight = 1 << 2;
		public const int BottomLeft = 1 << 3;
	}

	public enum eMeshCorner
	{
		TOP_LEFT = Corners.TopLeft,
		TOP_RIGHT = Corners.TopRight,
		BOTTOM_RIGHT = Corners.BottomRight,
		BOTTOM_LEFT = Corners.BottomLeft,
	}

	private MeshFilter _meshFilter;
	private MeshRenderer _meshRender;
	private Vector3 _size = Vector3.zero;
	private Vector3 _scale = Vector3.one;
	private bool _isEmpty;
	private bool _isColored;
	private int _cornersMask = 0xf;
	private int _cornerResolution;
	private float _cornerRadius;
	private float _uvRotation;
	/// <summary>
	/// Stays null until the first SaveCurrentGraphicStateAs; GetGraphicState and SetGraphicState
	/// treat null as no saved states.
	/// </summary>
	private Dictionary<int, syvelinGui3dMeshGraphicState> _mapStates;
	private syvelinGui3dMeshOnGraphicStateSavedCallback _onGraphicStateSaved;

	public GameObject gameObject { get { return _meshFilter.gameObject; } }
	public Vector3 size { get { return _size; } set { _size = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }
	/// <summary>
	/// True hides the mesh by disabling the renderer; the shader transparency value is not touched.
	/// </summary>
	public bool isTrasparent { get { return !_meshRender.enabled; } set { _meshRender.enabled = !value; } }
	/// <summary>
	/// Rebuilds only when the value changes: true clears the mesh, false regenerates it.
	/// </summary>
	public bool isEmpty { get { return _isEmpty; } set { if(_isEmpty != value) { _isEmpty = value; update_mesh(); } } }
	public bool isColored { get { return _isColored; } set { _isColored = value; } }

	public Color color { get { return _meshRender.material.color; } set { _meshRender.material.color = value; } }
	public Color alphaColor { get { return _meshRender.material.GetColor("_alphaColor"); } set { _meshRender.material.SetColor("_alphaColor", value); } }
	public Color maskColor { get { return _meshRender.material.GetColor("_maskColor"); } set { _meshRender.material.SetColor("_maskColor", value); } }
	public float maskColorWeight { get { return _meshRender.material.GetFloat("_maskColorWeight"); } set { _meshRender.material.SetFloat("_maskColorWeight", value); } }
	public float transparency { get { return _meshRender.material.GetFloat("_transparency"); } set { _meshRender.material.SetFloat("_transparency", value); } }

	public Vector2[] uv { get { return _meshFilter.mesh.uv; } set { _meshFilter.mesh.uv = value; } }
	public Vector2[] uv1 { get { return _meshFilter.mesh.uv2; } set { _meshFilter.mesh.uv2 = value; } }

	public Texture2D texture { get { return _meshRender.material.GetTexture("_Texture0") as Texture2D; } set { _meshRender.material.SetTexture("_Texture0", value); } }
	public WebCamTexture textureWebCam { get { return _meshRender.material.GetTexture("_Texture0") as WebCamTexture; } set { _meshRender.material.SetTexture("_Texture0", value); } }
	public RenderTexture textureRender { get { return _meshRender.material.GetTexture("_Texture0") as RenderTexture; } set { _meshRender.material.SetTexture("_Texture0", value); } }
	public Vector2 textureSize { get { return _meshRender.material.GetTextureScale("_Texture0"); } set { _meshRender.material.SetTextureScale("_Texture0", value); } }
	public Vector2 textureOffset { get { return _meshRender.material.GetTextureOffset("_Texture0"); } set { _meshRender.material.SetTextureOffset("_Texture0", value); } }

	public int cornerMask { get { return _cornersMask; } set { _cornersMask = value; } }
	public int cornerResolution { get { return _cornerResolution; } set { _cornerResolution = value; } }
	public float cornerRadius { get { return _cornerRadius; } set { _cornerRadius = value; } }

	public Mesh mesh { get { return _meshFilter.mesh; } }

	public syvelinGui3dMeshOnGraphicStateSavedCallback onGraphicStateSaved { get { return _onGraphicStateSaved; } set { _onGraphicStateSaved = value; } }

	public void Update()
	{
		update_mesh();
	}

	public void RotateUV(float eulerAngle)
	{
		_uvRotation = eulerAngle;
		update_mesh();
	}

	/// <summary>
	/// Copies the material's colour, texture, scale and offset plus the isColored flag. Saving
	/// again under an id overwrites the earlier snapshot.
	/// </summary>
	public void SaveCurrentGraphicStateAs(int id)
	{
		if(_mapStates == null)
			_mapStates = new Dictionary<int, syvelinGui3dMeshGraphicState>();
		syvelinGui3dMeshGraphicState gs = new syvelinGui3dMeshGraphicState();
		gs.color = this.color;
		gs.isColored = this.isColored;
		gs.texture = this.texture;
		gs.textureSize = this.textureSize;
		gs.textureOffset = this.textureOffset;
		_mapStates[id] = gs;

		if(_onGraphicStateSaved != null)
			_onGraphicStateSaved(this, id);
	}

	/// <summary>
	/// An unknown id changes nothing. The values go to the material only, and the geometry is not
	/// rebuilt.
	/// </summary>
	public void SetGraphicState(int id)
	{
		if(_mapStates != null && _mapStates.ContainsKey(id))
		{
			syvelinGui3dMeshGraphicState gs = _mapStates[id];
			this.color = gs.color;
			this.isColored = gs.isColored;
			this.texture = gs.texture;
			this.textureSize = gs.textureSize;
			this.textureOffset = gs.textureOffset;
		}
	}

	/// <summary>
	/// Returns the stored object itself, so changing its fields changes what a later
	/// SetGraphicState applies.
	/// </summary>
	public syvelinGui3dMeshGraphicState GetGraphicState(int id)
	{
		syvelinGui3dMeshGraphicState result = null;
		if(_mapStates != null)
			_mapStates.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// Must run once before any other member, since they all go through the filter and renderer
	/// created here.
	/// </summary>
	public void Init(GameObject oObj)
	{
		_meshFilter = oObj.AddComponent<MeshFilter>();
		_meshRender = oObj.AddComponent<MeshRenderer>();
		_meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		_meshRender.receiveShadows = false;
		_meshRender.enabled = true;
		_meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
		_meshRender.material.SetTexture("_Texture0", null);
	}

	/// <summary>
	/// Empties and destroys the mesh and the material, but leaves the MeshFilter and MeshRenderer
	/// components on the object.
	/// </summary>
	public void Term()
	{
		_meshFilter.mesh.Clear();
		_meshFilter.mesh.RecalculateBounds();
		UnityEngine.Object.Destroy(_meshFilter.mesh);
		UnityEngine.Object.Destroy(_meshRender.material);
		_meshRender.material = null;
	}

	// a rounded rectangle from (0, 0) to (size.x, -size.y), scaled around its centre
	private void update_mesh()
	{
		// An empty mesh stays cleared until isEmpty turns false again.
		if(_isEmpty)
		{
			_meshFilter.mesh.Clear();
			_meshFilter.mesh.RecalculateBounds();
			return;
		}
		float sizeX = _size.x * _scale.x;
		float sizeY = _size.y * _scale.y;

		_meshFilter.mesh = MeshFactory.CreateRectangle(sizeX, sizeY, _cornerRadius, _cornerResolution, _cornersMask, _meshFilter.mesh);

		Mesh oMesh = _meshFilter.mesh;
		// The vertices are moved to centre the shape when scale is not 1. With size (100, 40) and
		// scale (0.5, 0.5), sizeX is 50 and sizeY is 20, and add is (25, -10, 0). The shape then
		// spans x 25..75 and y -10..-30, inside the unscaled 0..100 by 0..-40.
		if(sizeX != _size.x || sizeY != _size.y)
		{
			Vector3 add = new Vector3((_size.x - sizeX) * 0.5f, (_size.y - sizeY) * -0.5f, 0.0f);
			Vector3[] verts = oMesh.vertices;
			for(int i = 0; i < verts.Length; i++)
				verts[i] += add;
			oMesh.vertices = verts;
			oMesh.RecalculateBounds();
		}

		// Rotates the UVs around the texture centre (0.5, 0.5): at 90 degrees, uv (1, 0.5) becomes
		// (0.5, 1).
		if(_uvRotation != 0.0f)
		{
			Quaternion q = Quaternion.Euler(0.0f, 0.0f, _uvRotation);
			Vector2 center = new Vector2(0.5f, 0.5f);
			Vector2[] uvs = oMesh.uv;
			for(int i = 0; i < uvs.Length; i++)
				uvs[i] = (Vector2)(q * (Vector3)(uvs[i] - center)) + center;
			oMesh.uv = uvs;
		}
	}
}
