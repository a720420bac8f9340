/*
 * Displays a chart as a mesh on its own GameObject, and MeshFactory builds that mesh from data
 * kept in this object. Init must run first to create the object, its MeshFilter and MeshRenderer,
 * and to assign the skin's material. Callers then store data with SetLine, SetMixedLine,
 * SetAreaLine or the bar methods, pick eType, and call Update. The setters only keep data, so
 * nothing changes on screen until Update runs or isEmpty flips. Term clears and destroys the mesh
 * and material but leaves the GameObject in place.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using syvelin.Unity;

public class syvelinGui3dMeshChart : syvelinIGui3dMeshChart
{
	private GameObject _obj;
	private Transform _transform;
	private MeshFilter _meshFilter;
	private MeshRenderer _meshRender;
	
	/// <summary>
	/// When true, update_mesh empties the mesh instead of building the chart, whatever data is
	/// stored.
	/// </summary>
	private bool _isEmpty;

	private Vector3 _size = Vector3.zero;
	private Vector3 _canvasSize = Vector3.one;

	private EChartType _eType;
	
	private Vector3[] _linePointsPosition = new Vector3[0];
	private Color[] _lineColors = new Color[0];

	private Vector3[] _areaLinePosition = new Vector3[0];
	private Color _areaLineColor = Color.white;

	private int _barsCount;
	private int _barsStepsCount;
	/// <summary>
	/// Step count per bar. SetColumn and SetBars raise zero entries to 1, and _barsStepsCount holds
	/// their sum.
	/// </summary>
	private int[] _barsSteps = new int[0];
	private float[] _barsSpacesBetweenBars = new float[0];
	private float[] _barsWidth = new float[0];
	/// <summary>
	/// Flat per-step arrays ordered bar by bar (all steps of bar 0, then bar 1, and so on); their
	/// length should match _barsStepsCount.
	/// </summary>
	private float[] _barsStepsHeight = new float[0];
	private Color[] _barsStepsColors = new Color[0];

	private float _maxWidth;

	public GameObject gameObject { get { return _obj; } }
	public Transform transform { get { return _transform; } }
	/// <summary>
	/// Read from the bounds of the last built mesh.
	/// </summary>
	public Vector3 size { get { return _meshFilter.mesh.bounds.size; } set { } }
	public Vector3 canvasSize { get { return _canvasSize; } set { _canvasSize = value; } }
	public bool isTrasparent { get { return !_meshRender.enabled; } set { _meshRender.enabled = !value; } }
	/// <summary>
	/// Rebuilds or empties the mesh only when the value actually changes.
	/// </summary>
	public bool isEmpty { get { return _isEmpty; } set { if(_isEmpty != value) { _isEmpty = value; update_mesh(); } } }

	public float transparency { get { return _meshRender.material.GetFloat("_transparency"); } set { _meshRender.material.SetFloat("_transparency", value); } }

	public Color color { get { return _meshRender.material.color; } set { _meshRender.material.color = value; } }
	public Color alphaColor { get { return _meshRender.material.GetColor("_alphaColor"); } set { _meshRender.material.SetColor("_alphaColor", value); } }
	public Color maskColor { get { return _meshRender.material.GetColor("_maskColor"); } set { _meshRender.material.SetColor("_maskColor", value); } }
	public float maskColorWeight { get { return _meshRender.material.GetFloat("_maskColorWeight"); } set { _meshRender.material.SetFloat("_maskColorWeight", value); } }

	public Vector2[] uv { get { return _meshFilter.mesh.uv; } set { _meshFilter.mesh.uv = value; } }
	public Vector2[] uv1 { get { return _meshFilter.mesh.uv2; } set { _meshFilter.mesh.uv2 = value; } }

	public Texture2D texture { get { return _meshRender.material.GetTexture("_Texture0") as Texture2D; } set { _meshRender.material.SetTexture("_Texture0", value); } }
	public WebCamTexture textureWebCam { get { return _meshRender.material.GetTexture("_Texture0") as WebCamTexture; } set { _meshRender.material.SetTexture("_Texture0", value); } }
	public RenderTexture textureRender { get { return _meshRender.material.GetTexture("_Texture0") as RenderTexture; } set { _meshRender.material.SetTexture("_Texture0", value); } }
	public Vector2 textureSize { get { return _meshRender.material.GetTextureScale("_Texture0"); } set { _meshRender.material.SetTextureScale("_Texture0", value); } }
	public Vector2 textureOffset { get { return _meshRender.material.GetTextureOffset("_Texture0"); } set { _meshRender.material.SetTextureOffset("_Texture0", value); } }
	
	public Mesh mesh { get { return _meshFilter.mesh; } }

	public EChartType eType { get { return this._eType; } set { this._eType = value; } }
	
	/// <summary>
	/// Keeps the caller's arrays by reference, so later edits to them show up at the next Update.
	/// </summary>
	public void SetLine(Vector3[] positions, Color[] colors)
	{
		_linePointsPosition = positions;
		_lineColors = colors;
	}

	public void SetMixedLine(Vector3[] positions, Color[] colors)
	{
		_linePointsPosition = positions;
		_lineColors = colors;
	}

	public void SetAreaLine(Vector3[] positions, Color color)
	{
		_areaLinePosition= positions;
		_areaLineColor = color;
	}

	/// <summary>
	/// Takes all bar data at once and recomputes the total step count. barsSteps must hold at least
	/// barsCount entries and is edited in place, so the caller sees zeros turned into ones.
	/// Example: barsCount 3 and steps {2,0,3} become {2,1,3} with a total of 6, so barsStepsHeight
	/// and barsStepsColors need 6 entries.
	/// </summary>
	public void SetColumn(Int32 barsCount, Int32[] barsSteps, float[] spacesBetweenBars, float[] widthBars, float[] barsStepsHeight, Color[] barsStepsColors)
	{
		_barsCount = barsCount;
		_barsSteps = barsSteps;
		_barsSpacesBetweenBars = spacesBetweenBars;
		_barsWidth = widthBars;
		_barsStepsHeight = barsStepsHeight;
		_barsStepsColors = barsStepsColors;
		_barsStepsCount = 0;
		
		for(Int32 i=0; i<_barsCount; ++i)
		{
			if(_barsSteps[i] == 0)
				_barsSteps[i] = 1;
			_barsStepsCount += _barsSteps[i];
		}
	}

	/// <summary>
	/// Sets the bar count and keeps existing per-bar values, because Array.Resize copies what fits
	/// and zero-fills new slots. It then gives each zero-step bar one step and resizes the flat
	/// step arrays to the new total. Example: going from 0 to 3 bars gives steps {1,1,1} and 3 step
	/// slots.
	/// </summary>
	public void SetBars(Int32 nBars)
	{
		_barsCount = nBars;

		Array.Resize(ref _barsSteps, _barsCount);
		Array.Resize(ref _barsSpacesBetweenBars, _barsCount);
		Array.Resize(ref _barsWidth, _barsCount);
		_barsStepsCount = 0;
		
		for(Int32 i=0; i<_barsCount; ++i)
		{
			if(_barsSteps[i] == 0)
				_barsSteps[i] = 1;
			_barsStepsCount += _barsSteps[i];
		}

		Array.Resize(ref _barsStepsHeight, _barsStepsCount);
		Array.Resize(ref _barsStepsColors, _barsStepsCount);
	}

	/// <summary>
	/// Updates one bar and shifts the total by the change in its step count; out-of-range ids are
	/// ignored and 0 steps counts as 1. The flat arrays grow or shrink only at their end, so
	/// existing entries keep their indices. Example: a bar going from 2 to 4 steps raises the total
	/// by 2.
	/// </summary>
	public void SetBarProperties(Int32 idBar, float width, float space, Int32 steps)
	{
		if(steps == 0)
			steps = 1;

		if(idBar >= 0 && idBar < _barsCount)
		{
			Int32 n = _barsSteps[idBar];
			if(steps > n)
				_barsStepsCount += (steps - n);
			else
				_barsStepsCount -= (n - steps);

			_barsSpacesBetweenBars[idBar] = space;
			_barsWidth[idBar] = width;
			_barsSteps[idBar] = steps;
			
			Array.Resize(ref _barsStepsHeight, _barsStepsCount);
			Array.Resize(ref _barsStepsColors, _barsStepsCount);
		}
	}

	/// <summary>
	/// The flat index is idStep plus the step counts of all earlier bars. Example: steps {2,1,3},
	/// bar 2, step 1 gives 1 + 2 + 1 = 4. Out-of-range bar or step ids are ignored.
	/// </summary>
	public void SetBarStepProperties(Int32 idBar, Int32 idStep, float height, Color color)
	{
		if(idBar >= 0 && idBar < _barsCount && idStep >=0 && idStep < _barsSteps[idBar])
		{
			Int32 i = idStep;
			for(Int32 bar=0; bar<idBar; ++bar)
			{
				i += _barsSteps[bar];
			}
			_barsStepsHeight[i] = height;
			_barsStepsColors[i] = color;
		}
	}

	public void Clear()
	{
		clear_data();
	}

	public void Update()
	{
		update_mesh();
	}

	/// <summary>
	/// Empties all stored chart data and the mesh, but keeps eType, isEmpty, canvasSize and the
	/// material.
	/// </summary>
	private void clear_data()
	{
		_barsCount = 0;
		_barsStepsCount = 0;
		_barsSteps = new int[0];
		_barsSpacesBetweenBars = new float[0];
		_barsWidth = new float[0];
		_barsStepsHeight = new float[0];
		_barsStepsColors = new Color[0];
		
		_areaLinePosition = new Vector3[0];
		_areaLineColor = Color.white;
		
		_linePointsPosition = new Vector3[0];
		_lineColors = new Color[0];
		
		_meshFilter.mesh.Clear();
		_meshFilter.mesh.RecalculateBounds();
	}

	/// <summary>
	/// Must run before any member that touches the filter or renderer, since both are created here.
	/// </summary>
	public void Init()
	{
		//----- create game object
		_obj = new GameObject("syvelinGui3dMeshChart");
		_transform = _obj.transform;

		_meshFilter = _obj.AddComponent<MeshFilter>();

		_meshRender = _obj.AddComponent<MeshRenderer>();
		_meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		_meshRender.receiveShadows = false;
		_meshRender.enabled = true;
		_meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
		_meshRender.material.SetTexture("_Texture0", null);
	}

	public void Term()
	{
		_meshFilter.mesh.Clear();
		_meshFilter.mesh.RecalculateBounds();
		UnityEngine.Object.Destroy(_meshFilter.mesh);
		UnityEngine.Object.Destroy(_meshRender.material);
		_meshRender.material = null;
	}

	/// <summary>
	/// Each MeshFactory builder gets the current mesh to fill, and its return value is assigned
	/// back to the filter. Chart types without a case leave the mesh as it is.
	/// </summary>
	private void update_mesh()
	{
		if(_isEmpty)
		{
			_meshFilter.mesh.Clear();
			_meshFilter.mesh.RecalculateBounds();
		}
		else
		{
			switch(_eType)
			{
			case EChartType.Line:
				_meshFilter.mesh = MeshFactory.CreateChartLine(_linePointsPosition, _lineColors, _canvasSize, _meshFilter.mesh);
				break;
				
			case EChartType.MixedLine:
				_meshFilter.mesh = MeshFactory.CreateChartMixedLine(_linePointsPosition, _lineColors, _canvasSize, _meshFilter.mesh);
				break;
				
			case EChartType.AreaLine:
				_meshFilter.mesh = MeshFactory.CreateChartAreaLine(_areaLinePosition, _areaLineColor, _canvasSize, _meshFilter.mesh);
				break;
				
			case EChartType.Column:
				_meshFilter.mesh = MeshFactory.CreateChartColumn2(_barsCount, _barsSpacesBetweenBars, _barsWidth, _barsSteps, _barsStepsHeight, _barsStepsColors, _canvasSize, _meshFilter.mesh);
				break;
			}
		}
	}
}
