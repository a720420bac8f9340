/*
 * Adds a border mesh to a GameObject supplied by the caller and exposes its shape and material
 * settings. Init attaches the filter and renderer, and the shape setters only store values.
 * Update, or a change to isEmpty, rebuilds the mesh: MeshFactory makes a fresh border of the
 * unscaled size, which is then shifted when scale is not one. Term destroys the mesh and material.
 */
using UnityEngine;

public class syvelinGui3dMeshBorder : syvelinIGui3dMeshBorder
{
   private MeshFilter   _meshFilter;
   private MeshRenderer _meshRender;
   /// <summary>
   /// _size drives the built border. _scale never resizes it and only decides the offset applied in
   /// update_mesh.
   /// </summary>
   private Vector3      _size       = Vector3.zero; 
   private Vector3      _scale      = Vector3.one; 
   private bool         _isEmpty;
   /// <summary>
   /// Passed through to CreateBorder unchanged; the default sets the four low bits.
   /// </summary>
   private int          _cornersMask   = 0xf;
   private bool         _isInner       = true; 
   private float        _thickness     = 0.05f;
   private int          _cornerResolution;
   private float        _cornerRadius;
   private int          _fade;

   //__________________________________________________________________________
   public GameObject gameObject 
   {
      // Reads through the filter, so it is only valid after Init.
      get { return _meshFilter.gameObject; }
   }

   //__________________________________________________________________________
   public Vector3 size
   {
      get { return _size; }
      set { _size = value; }
   }

   //__________________________________________________________________________
   public Vector3 scale
   {
      get { return _scale; }
      set { _scale = value; }
   }

   //__________________________________________________________________________
   public bool isTrasparent
   {
      get { return (_meshRender.enabled == false); }
      set { _meshRender.enabled = !value; }
   }

   //__________________________________________________________________________
   public bool isEmpty
   {
      get { return _isEmpty; }
      set 
      {
         // Only a real change rebuilds or clears the mesh; the other setters wait for Update.
         if (_isEmpty != value)
         {
            _isEmpty = value;
            update_mesh();
         }
      }
   }

   //__________________________________________________________________________
   public Color color
   {
      get { return _meshRender.material.color; }
      set { _meshRender.material.color = value; }
   }

   //__________________________________________________________________________
   public Color alphaColor
   {
      // This and the following material properties pass straight through to named properties of
      // the renderer's material, so they rely on its shader defining them.
      get { return _meshRender.material.GetColor("_alphaColor"); }
      set { _meshRender.material.SetColor("_alphaColor", value); }
   }

   //__________________________________________________________________________
   public Color maskColor
   {
      get { return _meshRender.material.GetColor("_maskColor"); }
      set { _meshRender.material.SetColor("_maskColor", value); }
   }

   //__________________________________________________________________________
   public float maskColorWeight
   {
      get { return _meshRender.material.GetFloat("_maskColorWeight"); }
      set { _meshRender.material.SetFloat("_maskColorWeight", value); }
   }

   //__________________________________________________________________________
   public float transparency
   {
      get { return _meshRender.material.GetFloat("_transparency"); }
      set { _meshRender.material.SetFloat("_transparency", value); }
   }

   //__________________________________________________________________________
   public Vector2[] uv
   {
      get { return _meshFilter.mesh.uv; }
      set { _meshFilter.mesh.uv = value; }
   }

   //__________________________________________________________________________
   public Vector2[] uv1
   {
      get { return _meshFilter.mesh.uv2; }
      set { _meshFilter.mesh.uv2 = value; }
   }

   //__________________________________________________________________________
   public Texture2D texture
   {
      // All three texture properties use the one _Texture0 slot, and each getter returns null when
      // the slot holds a different texture type.
      get { return _meshRender.material.GetTexture("_Texture0") as Texture2D; }
      set { _meshRender.material.SetTexture("_Texture0", value); }
   }

   //__________________________________________________________________________
   public WebCamTexture textureWebCam
   {
      get { return _meshRender.material.GetTexture("_Texture0") as WebCamTexture; }
      set { _meshRender.material.SetTexture("_Texture0", value); }
   }

   //__________________________________________________________________________
   public RenderTexture textureRender
   {
      get { return _meshRender.material.GetTexture("_Texture0") as RenderTexture; }
      set { _meshRender.material.SetTexture("_Texture0", value); }
   }

   //__________________________________________________________________________
   public Vector2 textureSize
   {
      get { return _meshRender.material.GetTextureScale("_Texture0"); }
      set { _meshRender.material.SetTextureScale("_Texture0", value); }
   }

   //__________________________________________________________________________
   public Vector2 textureOffset
   {
      get { return _meshRender.material.GetTextureOffset("_Texture0"); }
      set { _meshRender.material.SetTextureOffset("_Texture0", value); }
   }

   //__________________________________________________________________________
   public Mesh mesh
   {
      get { return _meshFilter.mesh; }
   }

   //__________________________________________________________________________
   public int cornerMask
   {
      // Changing this or any of the other shape settings below has no effect until Update rebuilds
      // the mesh.
      get { return _cornersMask; }
      set { _cornersMask = value; }
   }

   //__________________________________________________________________________
   public int cornerResolution
   {
      get { return _cornerResolution; }
      set { _cornerResolution = value; }
   }

   //__________________________________________________________________________
   public float cornerRadius
   {
      get { return _cornerRadius; }
      set { _cornerRadius = value; }
   }

   //__________________________________________________________________________
   public bool isInner
   {
      get { return _isInner; }
      set { _isInner = value; }
   }

   //__________________________________________________________________________
   public float thickness
   {
      get { return _thickness; }
      set { _thickness = value; }
   }

   //__________________________________________________________________________
   public int fade
   {
      get { return _fade; }
      set { _fade = value; }
   }

   //__________________________________________________________________________
   public void Update() 
   {
      update_mesh();
   }

   //__________________________________________________________________________
   public void Init(GameObject oObj)
   {
      // Components are added to the caller's object rather than to a new one.
      _meshFilter       = oObj.AddComponent<MeshFilter>();
      _meshRender       = oObj.AddComponent<MeshRenderer>();
      _meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
      _meshRender.receiveShadows = false;
      _meshRender.enabled = true;
      // The material comes from the shared GUI skin, and its texture slot is cleared right after.
      _meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
      _meshRender.material.SetTexture("_Texture0", null);
   }

   //__________________________________________________________________________
   public void Term()
   {
      // Clearing first empties the mesh at once, since Object.Destroy only takes effect later in
      // the frame. The GameObject itself is left to its owner.
      _meshFilter.mesh.Clear();
      _meshFilter.mesh.RecalculateBounds();
      Object.Destroy(_meshFilter.mesh);
      Object.Destroy(_meshRender.material);
      _meshRender.material = null;
   }

   //__________________________________________________________________________
   private void update_mesh()
   {
      if (_isEmpty)
      {
         _meshFilter.mesh.Clear();
         _meshFilter.mesh.RecalculateBounds();
         return;
      }
      // The scaled extents are only compared against _size; CreateBorder below always receives the
      // unscaled size.
      float sizeX = _size.x * _scale.x;
      float sizeY = _size.y * _scale.y;

      // The current mesh is passed in to be reused.
      _meshFilter.mesh  = syvelin.Unity.MeshFactory.CreateBorder(_size.x, _size.y, _thickness, _isInner, _cornerRadius, _cornerResolution, _cornersMask, _fade, _meshFilter.mesh);
      // With a scale other than one, the vertices are moved but not resized: right by half the
      // lost width and down by half the lost height. Size 4×4 at scale 0.5 gives addX 1 and addY
      // -1; at scale 2 they become -2 and 2, a shift left and up.
      if (_scale != Vector3.one)
      {
         float      addX = 0;
         float      addY = 0;

         if (sizeX != _size.x)
         {
            addX = (_size.x - sizeX) * 0.5f;
         }
         if (sizeY != _size.y)
         {
            addY = (_size.y - sizeY) * -0.5f;
         }

         // Mesh.vertices returns a copy, so the shifted array must be assigned back to take
         // effect.
         Vector3[] verts  = _meshFilter.mesh.vertices;

         for (int i = 0; i < verts.Length; i++)
         {
            verts[i].x += addX; 
            verts[i].y += addY;
         }
         _meshFilter.mesh.vertices = verts;
      }
   }
}
