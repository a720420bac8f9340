/*
 * Builds and drives a bar-graph mesh on its own GameObject. Init creates the object and renderer,
 * then makes a 20-bar mesh through Rebuild, which asks MeshFactory for a mesh with the stored size
 * and bar count. update_mesh, reached through Update or the isEmpty setter, places each bar's four
 * vertices for the chosen visual and orientation. Bar colours live in the mesh's vertex colours:
 * SetDefaultColors paints a green-to-red ramp, and SetPosition and SetAlpha show a value by giving
 * bars below _lastIndex the max alpha and the rest the min alpha. The remaining properties forward
 * to shader parameters or to the mesh, and _isEmpty makes the colour methods return early and
 * update_mesh clear the mesh.
 */
using UnityEngine;

public class syvelinGui3dMeshBarGraph : syvelinIGui3dMeshBarGraph
{
   private GameObject            _obj;
   private Transform             _transform;
   private MeshFilter            _meshFilter;
   private MeshRenderer          _meshRender;
   /// <summary>
   /// Visual chosen at the last Rebuild; update_mesh switches on it to decide where vertices go.
   /// </summary>
   private EBarGraphVisual       _eMode          = EBarGraphVisual.Square;
   private EBarGraphOrientation  _eOrientation;
   /// <summary>
   /// Bar count; every colour loop assumes four vertices per bar, at indices bar*4 to bar*4+3.
   /// </summary>
   private int                   _barsCount;
   /// <summary>
   /// Alpha of dim and lit bars; both start at 0, so SetAlpha has to run (SetDefaultColors does it)
   /// before lit bars look different from dim ones.
   /// </summary>
   private float                 _minAlpha;
   private float                 _maxAlpha;
   /// <summary>
   /// Width (x) and height (y) of the graph; changing it lays nothing out until the next Update or
   /// Rebuild.
   /// </summary>
   private Vector3               _size           = Vector3.zero;
   private bool                  _isEmpty;
   /// <summary>
   /// Number of lit bars: bars 0 to _lastIndex-1 carry _maxAlpha. Rebuild resets it to 0, and
   /// SetPosition compares against it to repaint only the bars that changed.
   /// </summary>
   private int                   _lastIndex;

   //__________________________________________________________________________
   public GameObject gameObject 
   {
      get { return _obj; }
   }

   //__________________________________________________________________________
   public Transform transform
   {
      get { return _transform; }
   }

   //__________________________________________________________________________
   public Vector3 size
   {
      get { return _size; }
      set { _size = value; }
   }

   //__________________________________________________________________________
   public bool isTrasparent
   {
      // Transparent here means not drawn at all: the renderer is switched off, not faded.
      get { return (_meshRender.enabled == false); }
      set { _meshRender.enabled = !value; }
   }

   //__________________________________________________________________________
   public bool isEmpty
   {
      get { return _isEmpty; }
      set 
      {
         // Only a real change does work. Leaving the empty state rebuilds the mesh from the stored
         // count, mode and orientation and repaints the default colours, because the mesh was
         // cleared; update_mesh then lays out the new vertices, or clears the mesh when going
         // empty.
         if (_isEmpty != value)
         {
            _isEmpty = value;
            if (_isEmpty == false)
            {
               Rebuild(_barsCount, _eMode, _eOrientation);
               SetDefaultColors();
            }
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
      // uv1 maps to the mesh's second UV channel, uv2.
      get { return _meshFilter.mesh.uv2; }
      set { _meshFilter.mesh.uv2 = value; }
   }

   //__________________________________________________________________________
   public Texture2D texture
   {
      // texture, textureWebCam and textureRender share the _Texture0 slot; because of the as cast,
      // each getter returns null when the slot holds a different texture type.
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
   public EBarGraphVisual eMode
   {
      get { return _eMode; }
   }

   //__________________________________________________________________________
   public EBarGraphOrientation eOrientation
   {
      get { return _eOrientation; }
   }

   //__________________________________________________________________________
   public int barsCount
   {
      get { return _barsCount; }
   }

   //__________________________________________________________________________
   public Mesh mesh
   {
      get { return _meshFilter.mesh; }
   }

   //__________________________________________________________________________
   public void Rebuild
      (
      int                 nBars,
      EBarGraphVisual     eMode         = EBarGraphVisual.Square,
      EBarGraphOrientation eOrientation = EBarGraphOrientation.Horizontal) 
   {
      // Resetting _lastIndex means no bar counts as lit after a rebuild; the next SetPosition
      // relights from bar 0.
      _barsCount = nBars;
      _lastIndex = 0;
      _eMode = eMode;
      _eOrientation = eOrientation;
      // An empty graph keeps a cleared mesh but still records count, mode and orientation, so the
      // isEmpty setter can rebuild from them later.
      if (_isEmpty)
      {
         _meshFilter.mesh.Clear();
         _meshFilter.mesh.RecalculateBounds();
      }
      else
      {
         // The factory gets width, height, bar count and a gap of width/(2*bars), the same
         // spaceSize update_mesh uses for Square; width 2 with 20 bars gives 0.05. The current
         // mesh is passed in and the returned one assigned.
         _meshFilter.mesh = syvelin.Unity.MeshFactory.CreateBarGraph(_size.x, _size.y, _barsCount, _size.x / (_barsCount * 2), _meshFilter.mesh);
      }
   }

   //__________________________________________________________________________
   public void SetAlpha(float min, float max) 
   {
      bool       isChanged = false;
      if (_minAlpha != min)
      {
         _minAlpha = min;
         isChanged = true;
      }
      if (_maxAlpha != max)
      {
         _maxAlpha = max;
         isChanged = true;
      }
      // The new values are stored before this test, so an empty graph still keeps them. Calling
      // with an unchanged pair repaints nothing, which also means SetDefaultColors' SetAlpha(0.2,
      // 1) has no effect once those values are set.
      if ((_isEmpty) || (isChanged == false))
      {
         return;
      }
      Color[] colors = _meshFilter.mesh.colors;

      // Every bar is repainted: bars below _lastIndex get _maxAlpha on all four corners, the rest
      // _minAlpha; rgb is left as it was.
      for (int i = 0; i < _barsCount; i++)
      {
         int       index = i * 4;
         if (i < _lastIndex)
         {
            colors[index + 0].a = 
               colors[index + 1].a = 
               colors[index + 2].a = 
               colors[index + 3].a = _maxAlpha;
         }
         else
         {
            colors[index + 0].a = 
               colors[index + 1].a = 
               colors[index + 2].a = 
               colors[index + 3].a = _minAlpha;
         }
      }
      _meshFilter.mesh.colors = colors;
   }

   //__________________________________________________________________________
   public void SetColor(Color color, int startBar)
   {
      if (_isEmpty)
      {
         return;
      }
      Color[]  colors =_meshFilter.mesh.colors;

      // Paints every bar from startBar to the end and resets its alpha to _minAlpha, so lit bars
      // in that range are dimmed while _lastIndex stays the same; a startBar at or past _barsCount
      // changes nothing.
      for (int i = startBar; i < _barsCount; i++)
      {
         int       index = i * 4;
         colors[index + 0].r = 
            colors[index + 1].r = 
            colors[index + 2].r = 
            colors[index + 3].r = color.r;

         colors[index + 0].g = 
            colors[index + 1].g = 
            colors[index + 2].g = 
            colors[index + 3].g = color.g;

         colors[index + 0].b = 
            colors[index + 1].b = 
            colors[index + 2].b = 
            colors[index + 3].b = color.b;

         colors[index + 0].a = 
            colors[index + 1].a = 
            colors[index + 2].a = 
            colors[index + 3].a = _minAlpha;
      }
      _meshFilter.mesh.colors = colors;
   }

   //__________________________________________________________________________
   public void SetPosition(float position)
   {
      if (_isEmpty)
      {
         return;
      }
      // position is a fraction of the whole graph, clamped to 0..1.
      if (position > 1)
      {
         position = 1;
      }
      if (position < 0)
      {
         position = 0;
      }
      // Truncation turns the fraction into a lit-bar count: with 20 bars, 0.5 gives 10 (bars 0-9
      // lit), 0.99 gives 19, and only 1 lights all 20.
      int   index = (int)(position * _barsCount);
      int   start = 0;
      int   end   = _barsCount;

      // Only bars between the old and the new count are repainted: rising from 4 to 10 lights bars
      // 4-9, falling from 10 to 4 dims bars 4-9, and an unchanged count writes nothing.
      if (index > _lastIndex)
      {
         start = _lastIndex;
         end   = index;
      }
      else if (index < _lastIndex)
      {
         start = index;
         end   = _lastIndex;
      }
      else
      {
         return;
      }

      Color[]  colors =_meshFilter.mesh.colors;

      for (int i = start; i < end; i++)
      {
         int       index2 = i * 4;
         // In the range, i < index holds for every bar when rising and for none when falling, so
         // one test serves both directions.
         if (i < index)
         {
            colors[index2 + 0].a = 
               colors[index2 + 1].a = 
               colors[index2 + 2].a = 
               colors[index2 + 3].a = _maxAlpha;
         }
         else
         {
            colors[index2 + 0].a = 
               colors[index2 + 1].a = 
               colors[index2 + 2].a = 
               colors[index2 + 3].a = _minAlpha;
         }
      }
      _meshFilter.mesh.colors = colors;
      // Stored after the write, so the next call works out its range from what the mesh now shows.
      _lastIndex = index;
   }

   //__________________________________________________________________________
   public void SetDefaultColors()
   {
      int   size     = _barsCount;
      // Dim 0.2 and lit 1.0 are set first, so the SetColor calls below paint with alpha 0.2.
      SetAlpha(0.2f, 1.0f);

      Color            orange   = new Color32(255, 165, 000, 255);
      // colors and times pair by index into gradient keys: green at 0, yellow at 0.6, orange at
      // 0.85 and red at 1, with each middle colour given twice at the same time.
      Color[]          colors   = { Color.green, Color.yellow, Color.yellow, orange, orange, Color.red   };
      float[]          times    = { 0           , 0.6f       , 0.6f       , 0.85f, 0.85f, 1               };
      // Bar i maps to percent i/(bars-1), so the first bar takes the colour at 0 and the last the
      // colour at 1; with 20 bars, bar 10 sits at 10/19, about 0.53.
      float            slice    = (1.0f / (size - 1));

      for (int i = 0; i < size; ++i)
      {
         float   percent  = (slice * i);
         // Each SetColor paints from bar i to the end, so later calls overwrite the higher bars
         // and bar i ends with its own gradient colour; every bar also ends at _minAlpha.
         SetColor(syvelinMathUtility.Gradient(colors, times, percent), i);
      }
   }

   //__________________________________________________________________________
   public void Update() 
   {
      // Needed after a size change, since the size setter only stores the value.
      update_mesh();
   }

   //__________________________________________________________________________
   public void Init()
   {
      _obj              = new GameObject("syvelinIGui3dMeshBarGraph");
      _transform        = _obj.transform;
      _meshFilter       = _obj.AddComponent<MeshFilter>();
      _meshRender       = _obj.AddComponent<MeshRenderer>();
      _meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
      _meshRender.receiveShadows = false;
      _meshRender.enabled = true;
      _meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
      _meshRender.material.SetTexture("_Texture0", null);

      // _size is still zero here, so vertices get a real layout only after size is set and Update
      // runs.
      Rebuild(20, EBarGraphVisual.Square, EBarGraphOrientation.Horizontal);
      SetDefaultColors();
   }

   //__________________________________________________________________________
   public void Term()
   {
      // Clears and destroys the mesh and the material; the GameObject itself is not destroyed
      // here.
      _meshFilter.mesh.Clear();
      _meshFilter.mesh.RecalculateBounds();
      Object.Destroy(_meshFilter.mesh);
      Object.Destroy(_meshRender.material);
      _meshRender.material = null;
   }

   //__________________________________________________________________________
   private void update_mesh()
   {
      // An empty graph ends with a cleared mesh whose bounds are recomputed, and nothing else is
      // laid out.
      if (_isEmpty)
      {
         _meshFilter.mesh.Clear();
         _meshFilter.mesh.RecalculateBounds();
         return;
      }
      Vector3  size = _size;
      // Vertices and UVs are read from the mesh, rewritten and assigned back at the end. Each loop
      // walks the vertices four at a time, one bar per step, so it relies on vertexCount being
      // four times the bar count. Corners 0 and 1 form one edge of a bar, 2 and 3 the opposite
      // edge.
      Vector3[]   verts = _meshFilter.mesh.vertices;
      Vector2[]	  uvs   = _meshFilter.mesh.uv;
      int         vertCount = _meshFilter.mesh.vertexCount;
      int         index     = 0;

      switch (_eMode)
      {
      case EBarGraphVisual.Square:
         switch (_eOrientation)
         {
         case EBarGraphOrientation.Horizontal:
            {
               // Bars run left to right, from y 0 down to -size.y, each inner wide with a
               // spaceSize gap. With width 2 and 20 bars: space 0.05, slice 0.1025, inner 0.0525,
               // so bar k starts at 0.1025k and the last ends at 1.9475 + 0.0525 = 2. In general
               // n*slice - space equals the width exactly.
               float       spaceSize = size.x / (_barsCount * 2);
               float       sliceSize = (size.x / _barsCount) + (spaceSize / _barsCount);
               float       inner     = sliceSize - spaceSize;

               for (int i = 0; i < vertCount;)
               {
                  float x = sliceSize * index;
                        // U runs 0..1 across the width and V runs from 0 at the top to -1 at the
                        // bottom, following the vertex y.
                        uvs [i + 0]  = new Vector2(x / size.x, 0);
                        uvs [i + 2]  = new Vector2(uvs[i + 0].x, -1);

                        verts [i + 0]  = new Vector2(x, 0); 
                        verts [i + 2]  = new Vector2(x, -size.y);

                        x += inner;
                        uvs [i + 1]  = new Vector2(x / size.x, 0);
                        uvs [i + 3]  = new Vector2(uvs[i + 1].x, -1);

                        verts [i + 1]  = new Vector2(x, 0); 
                        verts [i + 3]  = new Vector2(x, -size.y);

                  index++;
                  i = i + 4;
               }
               break;
            }
         case EBarGraphOrientation.Vertical:
            {
               float       spaceSize = size.y / (_barsCount * 2);
               float       sliceSize = (size.y / _barsCount) + (spaceSize / _barsCount);
               float       inner     = sliceSize - spaceSize;

               for (int i = 0; i < vertCount;)
               {
                  // y = -size.y + slice*index, so bar 0 sits at the bottom and bars stack upwards,
                  // each as wide as the graph and inner tall; the last ends at y 0 by the same
                  // n*slice - space sum.
                  float y = -size.y - sliceSize * -index;

                  uvs [i + 0]  = new Vector2(0, y / size.y);
                  uvs [i + 2]  = new Vector2(1, uvs[i + 0].y);

                  verts [i + 0]  = new Vector2(0, y); 
                  verts [i + 2]  = new Vector2(size.x, y);

                  y += inner;
                  uvs [i + 1]  = new Vector2(0, y / size.y);
                  uvs [i + 3]  = new Vector2(1, uvs[i + 1].y);

                  verts [i + 1]  = new Vector2(0, y); 
                  verts [i + 3]  = new Vector2(size.x, y);
                           
                  index++;
                  i = i + 4;
               }
               break;
            }
         }
         break;
      case EBarGraphVisual.SquareIncrease:
         {
            // Same left-to-right layout with a narrower gap of width/(4*bars), but each bar's top
            // rises with its first vertex index: top = -size.y + size.y*(i+3)/vertCount. With 80
            // vertices and height 0.5, bar 0 tops at -0.48125 and bar 19 at -0.00625; every bottom
            // sits at -size.y.
            float       spaceSize = size.x / (_barsCount * 4);
            float       sliceSize = (size.x / _barsCount) + (spaceSize / _barsCount);
            float       inner     = sliceSize - spaceSize;
            float       sliceUpSie = size.y / -vertCount;
            float       sliceUp    = 0;

            for (int i = 0; i < vertCount;)
            {
               float x  = sliceSize * index;
                     sliceUp = -size.y - sliceUpSie * (i + 3);
                     // V follows the top edge as top/size.y, while the bottom corners keep V -1.
                     uvs [i + 0]  = new Vector2(x / size.x, sliceUp / size.y);
                     uvs [i + 2]  = new Vector2(uvs[i + 0].x, -1);
                     verts [i + 0]  = new Vector2(x, sliceUp); 
                     verts [i + 2]  = new Vector2(x, -size.y);
                     x += inner;
                     uvs [i + 1]  = new Vector2(x / size.x, uvs[i + 0].y);
                     uvs [i + 3]  = new Vector2(uvs[i + 1].x, -1);
                     verts [i + 1]  = new Vector2(x, sliceUp); 
                     verts [i + 3]  = new Vector2(x, -size.y);
               index++;
               i = i + 4;
            }
            break;
         }
      case EBarGraphVisual.SquareDecrease:
         {
            // Mirrors the rising case with top = -size.y*i/vertCount, so bar 0 reaches y 0 and
            // later bars get shorter; with 80 vertices and height 0.5 the last top is -0.475.
            float spaceSize = size.x / (_barsCount * 2);
            float sliceSize = (size.x / _barsCount) + (spaceSize / _barsCount);
            float inner     = sliceSize - spaceSize;
            float sliceUpSie = size.y / -vertCount;
            float sliceUp    = 0;

            for (int i = 0; i < vertCount;)
            {
               float x  = sliceSize * index;
               sliceUp = sliceUpSie * i;
               uvs [i + 0]  = new Vector2(x / size.x, sliceUp / size.y);
               uvs [i + 2]  = new Vector2(uvs[i + 0].x, -1);
               verts [i + 0]  = new Vector2(x, sliceUp); 
               verts [i + 2]  = new Vector2(x, -size.y);
               x += inner;
               uvs [i + 1]  = new Vector2(x / size.x, uvs[i + 0].y);
               uvs [i + 3]  = new Vector2(uvs[i + 1].x, -1);
               verts [i + 1]  = new Vector2(x, sliceUp); 
               verts [i + 3]  = new Vector2(x, -size.y);
               index++;
               i = i + 4;
            }
            break;
         }
      case EBarGraphVisual.Circle:
         {
            // From here size holds half the item size, the ring's radii. Bars are ring segments
            // from 1 to 0.7 of those radii, spaced step = arcAngle/bars apart, where arcAngle is a
            // full turn less 1.5707964 radians. Each bar covers 0.8 of a step, leaving the rest as
            // gap.
            size *= 0.5f;
            float spaceSize  = size.x / (_barsCount * 2);
            float sliceSize  = (size.x / _barsCount) + (spaceSize / _barsCount);
            float inner      = sliceSize - spaceSize;

            float arcAngle = Mathf.PI * 2.0f - 1.5707964f;
            float step     = arcAngle / _barsCount;
            float slice    = Mathf.PI * 0.25f;

            inner    = step * 0.8f;
            Vector2 pos = Vector2.zero;

            for (int i = 0; i < vertCount;)
            {
               // x uses sin and y uses cos, so angle 0 points up and angles grow clockwise; bar 0
               // starts at pi + pi/4, toward the lower left. With size (2, 2), its outer start
               // corner is (-0.707, -0.707), scaled by 1 and shifted to (0.293, -1.707).
               float angle = index * step + Mathf.PI + slice;

               pos.x        = Mathf.Sin(angle);
               pos.y        = Mathf.Cos(angle);
               verts[i+0]   = pos;
               verts[i+2]   = pos * 0.7f;

               pos.x        = Mathf.Sin(angle + inner);
               pos.y        = Mathf.Cos(angle + inner);
               verts[i+1]   = pos;
               verts[i+3]   = pos * 0.7f;

               verts [i + 0].x  *= size.x;
               verts [i + 0].y  *= size.y;
               verts [i + 1].x  *= size.x;
               verts [i + 1].y  *= size.y;
               verts [i + 2].x  *= size.x;
               verts [i + 2].y  *= size.y;
               verts [i + 3].x  *= size.x;
               verts [i + 3].y  *= size.y;

               // Shifting by the radii puts the ring's centre at (size.x/2, -size.y/2), the middle
               // of an item that grows right and down from its origin.
               verts [i + 0].x  += size.x;
               verts [i + 0].y  -= size.y;
               verts [i + 1].x  += size.x;
               verts [i + 1].y  -= size.y;
               verts [i + 2].x  += size.x;
               verts [i + 2].y  -= size.y;
               verts [i + 3].x  += size.x;
               verts [i + 3].y  -= size.y;
               index++;
               i = i + 4;
            }
            break;
         }
      }
      // Assigning both arrays back commits the layout; in Circle mode the UVs go back as they were
      // read.
      _meshFilter.mesh.vertices = verts;
      _meshFilter.mesh.uv = uvs;
   }
}
