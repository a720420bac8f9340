/*
 * Base for meshes that build their own vertices. Init creates a GameObject named after the
 * concrete type, with a MeshFilter and a MeshRenderer using the skin's material. Update has the
 * subclass fill the mesh in onMeshUpdate and then refits its bounds. Term frees the mesh and the
 * material. Init must run first, since every other member reads those components.
 */
using UnityEngine;

// The base of the meshes that build their own vertices in onMeshUpdate (circle, colour circle).
public abstract class syvelinGui3dBaseMesh
{
	private GameObject _obj;
	private Transform _transform;
	private MeshFilter _meshFilter;
	private MeshRenderer _meshRender;
	private Vector3 _size = Vector3.one;

	public GameObject gameObject { get { return _obj; } }
	public Transform transform { get { return _transform; } }
	public Mesh mesh { get { return _meshFilter.mesh; } }
	public Vector3 size { get { return _size; } set { _size = value; } }
	public Color color { get { return _meshRender.material.color; } set { _meshRender.material.color = value; } }
	public float transparency { get { return _meshRender.material.GetFloat("_transparency"); } set { _meshRender.material.SetFloat("_transparency", value); } }
	public Texture2D texture { get { return _meshRender.material.GetTexture("_Texture0") as Texture2D; } set { _meshRender.material.SetTexture("_Texture0", value); } }

	public virtual void Init()
	{
		//----- create game object
		_obj = new GameObject(GetType().Name);
		_transform = _obj.transform;

		_meshFilter = _obj.AddComponent<MeshFilter>();

		_meshRender = _obj.AddComponent<MeshRenderer>();
		_meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		_meshRender.receiveShadows = false;
		_meshRender.enabled = true;
		// Renderer.material returns this renderer's own instance of the assigned material, so the
		// texture and colour setters leave the skin material alone. Term destroys that instance.
		_meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
		_meshRender.material.SetTexture("_Texture0", null);
	}

	public virtual void Term()
	{
		_meshFilter.mesh.Clear();
		UnityEngine.Object.Destroy(_meshFilter.mesh);
		UnityEngine.Object.Destroy(_meshRender.material);
		_meshRender.material = null;
	}

	public virtual void Update()
	{
		onMeshUpdate(_meshFilter.mesh);
		// The bounds are refit to the vertices that onMeshUpdate just wrote.
		_meshFilter.mesh.RecalculateBounds();
	}

	public abstract void onMeshUpdate(Mesh mesh);
}
