/*
 * Drives a 3D GUI chart widget made of a background item, a title text mesh, a stack of chart
 * meshes and free text labels, all parented under the widget's GameObject. onAwake must run first,
 * because it builds the base item and the first chart that most other members read through
 * _baseItem or _charts[_currentChart]. The per-chart properties (min, max, scale, eOrientation,
 * meshChart) act on whichever chart SetCurrentChart last selected. update_presentation lays out
 * each chart from its min/max range and orientation, then places the labels just in front of the
 * last chart; it runs on Update and on screen or item size changes. BuildFromJsonData turns a JSON
 * description like the one BuildDemoJson returns into labels and charts, and falls back to one
 * cleared chart when data is missing or parsing throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using syvelin;

public class syvelinGui3dChartController : syvelinIGui3dBaseController, syvelinIGui3dChartController
{
	/// <summary>
	/// Per-chart state: the mesh plus the orientation and value range that update_presentation uses
	/// for layout; min starts at 0 and max at 1.
	/// </summary>
	class ChartData
	{
		public syvelinGui3dMeshChart	mesh;
		public EChartOrientation	eOrientation;
		public float 				min;
		public float 				scale = 1.0f;
		public float 				max = 1.0f;
			
		/// <summary>
		/// Creates and initialises the mesh and parents it under oParent; the caller passes a
		/// distinct z so stacked charts sit at separate depths.
		/// </summary>
		public ChartData (GameObject oParent, Vector3 position)
		{
			mesh 					= new syvelinGui3dMeshChart ();
			mesh.Init ();
			mesh.color 				= Color.white;
			mesh.gameObject.transform.parent = oParent.transform;
			mesh.gameObject.transform.localPosition = position;
		}

		/// <summary>
		/// The mesh is terminated before its GameObject is destroyed, and the reference is dropped
		/// so this entry cannot be used again.
		/// </summary>
		public void Term ()
		{
			mesh.Term ();
			GameObject.Destroy (mesh.gameObject);
			mesh					= null;
		}
	}

	/// <summary>
	/// A label whose position and rotation are kept in item-relative form and reapplied on every
	/// layout; position x and y are fractions of the item size.
	/// </summary>
	class ChartTextData
	{
		public syvelinGui3dMeshText 	text;
		public Vector3				position = Vector3.zero;
		public Vector3				rotation = Vector3.zero;
		
		public ChartTextData (GameObject oParent, Vector3 vPosition, Vector3 vRotation)
		{
			position				= vPosition;
			rotation				= vRotation;

			text 					= new syvelinGui3dMeshText ();
			text.Init ();
			text.transform.parent = oParent.transform;
			// Sizes the container to the text bounds at creation; AddText sizes it again once the
			// real text is set.
			text.containerSize = text.textBounds.size;
		}

		public void Term ()
		{
			GameObject.Destroy (text.gameObject);
			text					= null;
		}
	}
	
	/// <summary>
	/// Background and collider item created in onAwake; its size drives all layout and its mesh
	/// colour is the shared chart background.
	/// </summary>
	syvelinGui3dItem							_baseItem;
	/// <summary>
	/// Title text whose container is stretched to the whole item on each layout.
	/// </summary>
	syvelinGui3dMeshText						_textItem;
	List<ChartData>							_charts = new List<ChartData>();
	List<ChartTextData>						_texts = new List<ChartTextData>();
	/// <summary>
	/// Index into _charts used by every per-chart property; SetCurrentChart keeps it within the
	/// list.
	/// </summary>
	int 									_currentChart;

	public syvelinGui3dChartController ()
	{}

	//--------------------------------------------------------------
	// syvelinIGui3dBaseController::API
	public syvelinIGui3dItem item
	{
		get
		{ 
			return _baseItem;
		}
	}

	public syvelinIGui3dMeshText text
	{
		get
		{
			return _textItem;
		}
	}

	public float zHeight
	{
		get
		{
			return 0.0f;
		}
	}
	
	
	//--------------------------------------------------------------
	// syvelinIGui3dChartController::API
	public void SetChartsCount (int count )
	{
		// Counts below 2 become 1, so zero or negative still leaves one chart for meshChart to
		// return.
		if (count < 2)
		{
			count = 1;
		}

		if (count != _charts.Count)
		{
			if (count > _charts.Count)
			{
				for (int i = _charts.Count; i < count; ++i)
				{
					// Chart i sits at z = -0.020 - i * 0.001, so chart 0 is at -0.020 and chart 2
					// at -0.022, each a step further along negative z.
					ChartData oData				= new ChartData (_baseItem.gameObject, new Vector3 (0, 0, -0.020f - (i * 0.001f)));

					// The index is appended to the object name, and the base item's layer is
					// copied so the new mesh renders with the widget.
					oData.mesh.gameObject.name	+= i;
					oData.mesh.gameObject.layer	= _baseItem.layer;
					_charts.Add (oData);
				}
			}
			else
			{
				// Shrinking removes from the end: for 5 charts down to 2, indices 4, 3 and 2 are
				// terminated, then RemoveRange(2, 3) drops the emptied slots.
				int 				nRemovedCharts = _charts.Count - count;
				int 				nLastItemIndex = _charts.Count - 1;
				for (int i = 0; i < nRemovedCharts; ++i)
				{
					ChartData 		oData = _charts[nLastItemIndex];
					oData.Term ();
					_charts[nLastItemIndex] = null;
					--nLastItemIndex;
				}
				_charts.RemoveRange (count, nRemovedCharts);
			}
		}
		// Selection always returns to chart 0, so any chart index chosen before this call no
		// longer applies.
		SetCurrentChart (0);
	}

	public void AddText (string strText, 
	                     Vector3 position, 
	                     Color color, 
	                     Vector3 rotation, 
	                     TextAnchor eAnchor, 
	                     FontStyle eStyle, 
	                     int fontSize = -1)
	{
		// Creates a label under the base item; the position and rotation given here are stored and
		// only applied in update_presentation.
		ChartTextData 		oData 		= new ChartTextData (_baseItem.gameObject, position, rotation);
		oData.text.editable 			= false;
		oData.text.color 				= color;
		oData.text.fontStyle 			= eStyle;
		oData.text.anchor 				= eAnchor;
		oData.text.text 				= strText;
		// Each new label renders its font at 1.5 times the default resolution.
		oData.text.fontResolution 		*= 1.5f;
		// Font size is scaled against 17 as a reference: pt 17 keeps the default size, pt 34
		// doubles it, and zero or negative keeps the default.
		if (fontSize > 0)
		{
			oData.text.fontSize		   *= fontSize / 17f;
		}
		// The text mesh is updated before textBounds is read, so the container fits the new
		// string.
		oData.text.Update ();
		oData.text.containerSize 		= oData.text.textBounds.size;
		oData.text.gameObject.layer		= _baseItem.layer;
		
		_texts.Add (oData);
	}

	/// <summary>
	/// Terminates every label and empties the list; the title text and the charts are left
	/// untouched.
	/// </summary>
	public void ClearText ()
	{
		for (int i = 0; i < _texts.Count; ++i)
		{
			ChartTextData 		oData 	= _texts[i];
			oData.Term ();
			_texts[i]					= null;
		}
		_texts.Clear ();
	}

	/// <summary>
	/// 0 is stored as given; an id at or past the count is clamped to the last chart, so 7 with 3
	/// charts selects 2.
	/// </summary>
	public void SetCurrentChart (int id)
	{
		if (id == 0)
		{
			_currentChart = id;
		}
		else if (id >= _charts.Count)
		{
			_currentChart = _charts.Count - 1;
		}
		else
		{
			_currentChart = id;
		}
	}

	/// <summary>
	/// Mesh of the selected chart; BuildFromJsonData fills it with bars or points through this
	/// property.
	/// </summary>
	public syvelinIGui3dMeshChart meshChart
	{
		get
		{
			return _charts[_currentChart].mesh;
		}
	}

	public EChartOrientation eOrientation
	{
		get
		{
			return _charts[_currentChart].eOrientation;
		}
		set
		{
			_charts[_currentChart].eOrientation	= value;
		}
	}
	
	/// <summary>
	/// One background shared by all charts, since it is the base item's mesh colour, so each
	/// chart's bg_rgba in BuildFromJsonData overwrites the one before.
	/// </summary>
	public Color backgroundColor
	{
		get
		{
			return _baseItem.mesh.color;
		}
		set
		{
			_baseItem.mesh.color			= value;
		}
	}

	public float scale
	{
		get
		{
			return _charts[_currentChart].scale;
		}
		// Clamps to the range 0 to 1: 1.5 is stored as 1 and -0.2 as 0.
		set
		{
			_charts[_currentChart].scale			= value;	
			if (  _charts[_currentChart].scale  >  1)
			{
				_charts[_currentChart].scale	 = 1;
			}
			if (  _charts[_currentChart].scale < 0)
			{
				_charts[_currentChart].scale	 = 0;
			}
		}
	}

	public float min
	{
		get
		{
			return _charts[_currentChart].min;
		}
		set
		{
			_charts[_currentChart].min		= value;
		}
	}

	public float max
	{
		get
		{
			return _charts[_currentChart].max;
		}
		set
		{
			_charts[_currentChart].max		= value;
		}
	}

	/// <summary>
	/// Re-runs the layout only; chart geometry is rebuilt by each mesh's own Update.
	/// </summary>
	public void Update ()
	{
		update_presentation ();
	}
	//--------------------------------------------------------------
	/// syvelinGui3dSystem::callbacks
	/// invoked by syvelinGui3dSystem
	public void onAwake (GameObject oObj)
	{
		// Builds the base item from the object and its BoxCollider with this controller as owner;
		// the background stays clear until JSON sets a colour.
		_baseItem								= new syvelinGui3dItem ();
		_baseItem.Init (oObj, oObj.GetComponent <BoxCollider>(), this);
		_baseItem.mesh.color					= Color.clear;
		_baseItem.mesh.cornerResolution			= syvelinGui3dSystem.cornerResolutionWidget;
		_baseItem.mesh.cornerRadius				= syvelinGui3dSystem.cornerRadiusWidget;
		_baseItem.mesh.Update ();
		// Screen, layer and size callbacks keep layout and render layers in step with the item.
		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		
		_textItem 								= new syvelinGui3dMeshText ();
		_textItem.Init ();
		_textItem.color 						= syvelinGui3dSystem.fontColor;
		
		_textItem.gameObject.transform.parent		= oObj.transform;
		// The title sits at z -0.01, between the item surface and the first chart at -0.020.
		_textItem.gameObject.transform.localPosition	= new Vector3 (0, 0, -0.01f);

		// Creates the first chart so the per-chart properties have a target from the start.
		SetChartsCount (1);
		SetCurrentChart (0);

		_baseItem.selectionCallbacks.onClickedCallback += onClicked;
	}

	public void onDestroy ()
	{
		// Terminates all charts, then the base item, then the labels.
		for (int i = 0; i < _charts.Count; ++i)
		{
			ChartData data 			= _charts [i];
			data.Term ();
			data					= null;
			_charts[i]				= null;
		}
		_charts.Clear ();
		_baseItem.Term ();

		ClearText ();
	}

	void onScreenChanged (float w, float h)
	{
		update_presentation ();
	}

	void onLayerChanged (GameObject oObj, int previousLayer)
	{
		// Copies the item's new layer to the title, every chart mesh and every label so they keep
		// rendering with the widget.
		_textItem.gameObject.layer		= oObj.layer;

		for (int i = 0; i < _charts.Count; ++i)
		{
			ChartData data				= _charts[i];
			data.mesh.gameObject.layer	= oObj.layer;
		}
		for (int i = 0; i < _texts.Count; ++i)
		{
			ChartTextData data			= _texts[i];
			data.text.gameObject.layer	= oObj.layer;
		}
	}

	void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation ();
	}

	void onClicked (syvelinSelectionManager.SelectionData oData)
	{
		RaycastHit hitInfo				= oData.selectionManager.syvelinHitInfo;
		// Converts the ray hit point from world space into the base item's local space.
		Vector3 vHitPoint				= _baseItem.transform.InverseTransformPoint(hitInfo.point);		
		ChartData data					= _charts[_currentChart];
	}

	void update_presentation ()
	{
		// update text container size
		_textItem.containerSize					= _baseItem.size;
		// The title container always covers the full item size.
		_textItem.Update ();

		float				z					= 0;
		for (int i = 0; i < _charts.Count; ++i)
		{
			ChartData 				data 		= _charts[i];
			Vector3					vOriginalPos= data.mesh.gameObject.transform.localPosition;
			float 					origZ 		= vOriginalPos.z;
			float					min  		= data.min;
			float					max  		= data.max;
			// d places the zero line as a fraction of the range: min -1 and max 2 give d = -1/3
			// and range 3; min equal to max makes range zero, so these divisions yield infinity or
			// NaN rather than throwing.
			float 					d 			= data.min / (data.max-data.min); 
			float 					range		= max - min;

			switch (data.eOrientation)
			{
				case EChartOrientation.Horizontal:
					// Rotation is reset to identity before the 90 degree turn about z so repeated
					// layouts do not add up the rotation.
					data.mesh.transform.localRotation		= Quaternion.identity;
					data.mesh.transform.Rotate (0, 0, 90);
					// Rotated charts swap axes: canvas width is item height over range and canvas
					// height is item width.
					data.mesh.canvasSize					= new Vector3 (_baseItem.size.y / range, _baseItem.size.x, 0);
					data.mesh.Update ();
					float x									= 0;
					// Lerp clamps its factor to 0..1; d = 0 puts the chart at -size.y, and |d| =
					// 1/3 puts it at two thirds of size.y below the origin.
					float y									= Mathf.Lerp (-_baseItem.size.y, 0, Mathf.Abs (d));
					data.mesh.transform.localPosition		= new Vector3(x, y, origZ);
				break;
					
				case EChartOrientation.Vertical:
					data.mesh.transform.localRotation		= Quaternion.identity;
					// With range 3 the canvas is a third of the item width, and Lerp with |d| =
					// 1/3 shifts the chart right by a third of the width.
					data.mesh.canvasSize					= new Vector3(_baseItem.size.x / range, _baseItem.size.y, 0);															
					data.mesh.Update ();
					float y0								= 0;
					float x1								= Mathf.Lerp(0, _baseItem.size.x, Mathf.Abs(d));
					data.mesh.transform.localPosition		= new Vector3(x1, y0, origZ);
				break;
			}
			
			// After the loop z holds the depth of the last chart, so labels go in front of the
			// whole stack.
			z 										= origZ;
		}
		// One chart at -0.020 puts labels at -0.021.
		z 											+= -0.001f;

		// text
		Vector3										itemSize = _baseItem.size;						
		for (int i = 0; i < _texts.Count; ++i)
		{
			ChartTextData 	textData				= _texts[i];
			// Rotation is reset before Rotate so the stored label rotation is applied once, not on
			// top of the last layout.
			textData.text.transform.localRotation	= Quaternion.identity;
			textData.text.containerSize				= textData.text.textBounds.size;
			// x is a fraction of the width; y is a fraction of the height shifted down by the full
			// height, so y 0 maps to -size.y, 0.5 to -0.5 * size.y, and 1 to 0.
			Vector3 pos								=  new Vector3(textData.position.x * itemSize.x, 
																	textData.position.y * itemSize.y - itemSize.y, 
																	z);
			textData.text.transform.localPosition	= pos;
			textData.text.transform.Rotate(textData.rotation);
		}
		
		
    }

	/// <summary>
	/// Builds a sample document with a "text" array of labels and a "data" array of five charts:
	/// column bars, an area line, a line, a line with per-point colours and a mixed line.
	/// </summary>
	public static string BuildDemoJson ()
	{
		string 	strText		= @"""text"":[
	{ ""name"":""Origin 0	"",""x"":""0"",""y"":""0"",""r"":""45"",""s"":""b"",""a"":""mr"",""pt"":""17"",""rgba"":""FFFFFFFF"" },
	{ ""name"":""Threshold (10)	"",""x"":""0"",""y"":""0.1"",""r"":""0"",""s"":""n"",""a"":""mr"",""pt"":""17"",""rgba"":""FFFFFF44"" },
	{ ""name"":""Average   (50)	"",""x"":""0"",""y"":""0.5"",""r"":""0"",""s"":""n"",""a"":""mr"",""pt"":""17"",""rgba"":""FFFFFFAA"" },
	{ ""name"":""Max      (100)	"",""x"":""0"",""y"":""1"",""r"":""0"",""s"":""n"",""a"":""mr"",""pt"":""17"",""rgba"":""FF000099"" },
	{ ""name"":""Bar 1"",""x"":""0"",""y"":""0"",""r"":""90"",""s"":""n"",""a"":""ur"",""pt"":""17"",""rgba"":""FF000099"" },
	{ ""name"":""Bar 2"",""x"":""0.3"",""y"":""0"",""r"":""90"",""s"":""n"",""a"":""ur"",""pt"":""17"",""rgba"":""FF000099"" },
	{ ""name"":""Bar 3"",""x"":""0.5"",""y"":""0"",""r"":""90"",""s"":""n"",""a"":""ur"",""pt"":""17"",""rgba"":""FF000099"" },
	{ ""name"":""Bar 4"",""x"":""0.8"",""y"":""0"",""r"":""90"",""s"":""n"",""a"":""ur"",""pt"":""17"",""rgba"":""FF000099"" },
	{ ""name"":""Bar 5"",""x"":""0.9"",""y"":""0"",""r"":""90"",""s"":""n"",""a"":""ur"",""pt"":""17"",""rgba"":""FF000099"" },
	{ ""name"":""Bar 6"",""x"":""1"",""y"":""0"",""r"":""90"",""s"":""n"",""a"":""ur"",""pt"":""17"",""rgba"":""FF000099"" }]";
		
		string 	strJsonColumnBars	= 
@"{
	""name"":""Random Column"",
	""type"":""column"",
	""min"":""-1"",
	""max"":""2"",
	""bg_rgba"":""FF00FF22"",
	""bars"":[
	  { ""w"":""0.1"", ""x"":""0."" 	, ""steps"":[ ""0.1"",	""0.4"",	""0.5"" ],		""rgba"":[ ""FF0000FF"",""00FF00FF"",""0000FFFF"" ] },
	  { ""w"":""0.1"", ""x"":""0.3""	, ""steps"":[ ""-0.1"",""-0.4"",""-0.5"" ],	""rgba"":[ ""FF0000EE"",""00FF00EE"",""0000FFEE"" ] },
	  { ""w"":""0.1"", ""x"":""0.5"" 	, ""steps"":[ ""0.1"",	""0.03"",	""0.3"" ],		""rgba"":[ ""FF0000DD"",""00FF00DD"",""0000FFDD"" ] },
	  { ""w"":""0.1"", ""x"":""0.8"" 	, ""steps"":[ ""0.1"",	""0.04"",	""0.4"" ],		""rgba"":[ ""FF0000CC"",""00FF00CC"",""0000FFCC"" ] },
	  { ""w"":""0.1"", ""x"":""0.9"" 	, ""steps"":[ ""0.1"",	""0.05"",	""0.5"" ],		""rgba"":[ ""FF0000BB"",""00FF00BB"",""0000FFBB"" ] },
	  { ""w"":""0.1"", ""x"":""1"" 		, ""steps"":[ ""0.1"",	""0.06"",	""0.6"" ],		""rgba"":[ ""FF0000AA"",""00FF00AA"",""0000FFAA"" ] }
	]}";
	
		string 	strJsonArealine	=
@"{
	""name"":""Random AreaLine"",
	""type"":""arealine"",
	""min"":""0"",
	""max"":""1"",
	""bg_rgba"":""FF000022"",
	""rgba"":""FFFFFF22"",
	""points"":[
	  { ""x"":""0."", ""y"":""0"" },
	  { ""x"":""1"", ""y"":""1"" }
	]}";

		string 	strJsonLine	=
@"{
	""name"":""Random Line"",
	""type"":""line"",
	""min"":""0"",
	""max"":""1"",
	""bg_rgba"":""FF000022"",
	""rgba"":""00FF00BB"",
	""points"":[
	  { ""x"":""0"", ""y"":""0.1"" },
	  { ""x"":""0.5"", ""y"":""0.8"" },
	  { ""x"":""0.75"", ""y"":""0"" },
	  { ""x"":""1"", ""y"":""1"" }
	]}";		 

		string 	strSpecColorLine	=			
@"{
	""name"":""Random Line"",
	""type"":""line"",
	""min"":""0"",
	""max"":""1"",
	""bg_rgba"":""FF000022"",
	""rgba"":""00FF00BB"",
	""points"":[
	  { ""x"":""0"", ""y"":""0.9"" },
	  { ""x"":""0.1"", ""y"":""0.8"" },
	  { ""x"":""0.3"", ""y"":""0.7"" },
	  { ""x"":""1"", ""y"":""0"" }
	],
	""colors"":[
	 ""FF0000FF"",	""FF000066"",
	 ""110000AA"",
	 ""0F00F0FF""
	]}";


		string 	strMixedLine	=			
@"{
	""name"":""Mixed Line"",
	""type"":""mixedline"",
	""min"":""0"",
	""max"":""1"",
	""bg_rgba"":""0000FF11"",
	""rgba"":""FFFFFFAA"",
	""points"":[
	  { ""x0"":""0"", ""y0"":""0"",""x1"":""1"", ""y1"":""0"" },
	  { ""x0"":""0"", ""y0"":""0.5"",""x1"":""1"", ""y1"":""0.5"" },
	  { ""x0"":""0"", ""y0"":""1"",""x1"":""1"", ""y1"":""1"" }
	],
	""colors"":[
	 ""FFFF00FF"",	""FFFFFFFF"",
	 ""FF0000FF""
	]}";


		// strText holds only the "text" key and its array, so wrapping it in braces with a "data"
		// array forms one JSON object.
		string 	strData	=	
	 		@"{" + strText + ",\"data\":[" + strJsonColumnBars + "," + strJsonArealine + "," + strJsonLine + "," + strSpecColorLine + "," + strMixedLine + "]}";
			
		return strData;
	}
	
	public void BuildFromJsonData (string strJsonData)
	{
		try
		{
			// Labels from a previous build are removed first; charts are resized later by
			// SetChartsCount.
			ClearText ();

			JSONNode 			oJNodeRoot 	= JSON.Parse (strJsonData);
			if (oJNodeRoot != null) // one root
			{
				JSONNode node;
				// Each label entry gives x and y as item fractions, r as z rotation in degrees
				// (Transform.Rotate takes degrees), pt as font size, s as style code and a as
				// anchor code.
				node = oJNodeRoot["text"];
				if (node != null)
				{
					JSONArray array = node.AsArray;
					for (int i = 0; i < array.Count; ++i)
					{
						JSONNode 		jNode		= array[i];
						FontStyle 		eFontStyle	= FontStyle.Normal;
						TextAnchor 		eAnchor		= TextAnchor.MiddleCenter;
						int 			fontSize	= -1;
						Vector3 		pos			= Vector3.zero;
						Vector3 		rot			= Vector3.zero;
						// Defaults used when an entry omits or misstates a field: Normal style,
						// MiddleCenter anchor, the system cursor colour.
						Color 			color		= syvelinGui3dSystem.cursorColor;
						string			name		= string.Empty;

						pos.x = jNode["x"].AsFloat;
						pos.y = jNode["y"].AsFloat;
						rot.z = jNode["r"].AsFloat;
						fontSize = jNode["pt"].AsInt;
						if (jNode["rgba"] != null)
						{
							color = syvelinMathUtility.ColorFromHex((string)jNode["rgba"]);
						}

						// An unknown style code leaves Normal in place.
						switch ((string)jNode["s"])
						{
							case "n": 
								eFontStyle = FontStyle.Normal;
							break;

							case "b": 
								eFontStyle = FontStyle.Bold;
							break;

							case "i": 
								eFontStyle = FontStyle.Italic;
							break;

							case "bi": 
								eFontStyle = FontStyle.BoldAndItalic;
							break;
						}

						// An unknown anchor code leaves MiddleCenter in place.
						switch ((string)jNode["a"])
						{
							case "ul":
								eAnchor = TextAnchor.UpperLeft;
							break;

							case "uc":
								eAnchor = TextAnchor.UpperCenter;
							break;

							case "ur":
								eAnchor = TextAnchor.UpperRight;
							break;

							case "ml":
								eAnchor = TextAnchor.MiddleLeft;
							break;

							case "mc":
								eAnchor = TextAnchor.MiddleCenter;
							break;

							case "mr":
								eAnchor = TextAnchor.MiddleRight;
							break;

							case "ll":
								eAnchor = TextAnchor.LowerLeft;
							break;

							case "lc":
								eAnchor = TextAnchor.LowerCenter;
							break;

							case "lr":
								eAnchor = TextAnchor.LowerRight;
							break;
						}
	
						name = (string)jNode["name"];
	
						AddText (name, pos, color, rot, eAnchor, eFontStyle, fontSize);
					}
				}

				JSONNode nData0 = oJNodeRoot["data"];
				JSONArray aJData = null;
				if (nData0 != null)
				{
						aJData = nData0.AsArray;
				} 
				
				if (aJData != null)
				{
					// One chart per data entry; an empty array still yields one chart, since
					// SetChartsCount raises counts below 2 to 1.
					SetChartsCount (aJData.Count);
					for (int i = 0; i < aJData.Count; ++i)
					{
						// Selecting chart i first makes min, max and meshChart below apply to that
						// chart.
						SetCurrentChart (i);
						JSONNode jData = aJData[i];
						EChartType eType = EChartType.Column;
						string sType = (string)jData["type"];
						// A type string matching none of the four names leaves the chart as a
						// column chart.
						if (sType.Equals("column")) eType = EChartType.Column;
						else if (sType.Equals("arealine")) eType = EChartType.AreaLine;
						else if (sType.Equals("line")) eType = EChartType.Line;
						else if (sType.Equals("mixedline")) eType = EChartType.MixedLine;
						string name	= (string)jData["name"];
						this.min = jData["min"].AsFloat;
						this.max = jData["max"].AsFloat;
						this.backgroundColor = syvelinMathUtility.ColorFromHex((string)jData["bg_rgba"]);
						meshChart.eType = eType;
						switch (eType)
						{
							case EChartType.Column:
							{
								JSONArray bars = jData["bars"].AsArray;
								// Bars are allocated first, then each bar gets width, x and step
								// count, then each step gets its value and the colour at the same
								// index in its rgba array.
								meshChart.SetBars (bars.Count);
								for (int iBar = 0; iBar < bars.Count; ++iBar)
								{
									JSONArray steps = bars[iBar]["steps"].AsArray;
									JSONArray colors = bars[iBar]["rgba"].AsArray;
									int nSteps = steps.Count;
									meshChart.SetBarProperties (iBar, bars[iBar]["w"].AsFloat, bars[iBar]["x"].AsFloat, nSteps);
									for (int iStep = 0; iStep < nSteps; ++iStep)
									{
                    					meshChart.SetBarStepProperties (iBar, iStep, steps[iStep].AsFloat, syvelinMathUtility.ColorFromHex((string)colors[iStep]));
									}
								}				
								break;
							}
							case EChartType.AreaLine:
							{
								JSONArray points = jData["points"].AsArray;
								string sRGBA = (string)jData["rgba"];
								Color fillColor = Color.white;
								// The fill colour stays white unless rgba is present and
								// non-empty.
								if (!string.IsNullOrEmpty(sRGBA))
								{
									fillColor = syvelinMathUtility.ColorFromHex((string)jData["rgba"]);
								}
								Vector3[] pointsFinal = new Vector3[points.Count];
								for (int iPoint = 0; iPoint < points.Count; ++iPoint)
								{
									JSONNode jPoint = points[iPoint];
									pointsFinal[iPoint] = new Vector3 (jPoint["x"].AsFloat, jPoint["y"].AsFloat, 0);
								}
								meshChart.SetAreaLine (pointsFinal, fillColor);
								break;
							}
							case EChartType.Line:
							{
								JSONArray points = jData["points"].AsArray;
								string sRGBA = (string)jData["rgba"];
								Color lineColor = Color.white;
								if (!string.IsNullOrEmpty(sRGBA))
								{
									lineColor = syvelinMathUtility.ColorFromHex((string)jData["rgba"]);
								}
								Color[] lineColors = new Color[points.Count];
								Vector3[] pointsFinal = new Vector3[points.Count];
								// With a colors array, a point whose entry comes back null falls
								// back to the line colour; without one, every point uses the line
								// colour.
								if (jData["colors"] != null)
								{
									JSONArray colors = jData["colors"].AsArray;
									for (int iPoint = 0; iPoint < points.Count; ++iPoint)
									{
										JSONNode jPoint = points[iPoint];
										pointsFinal[iPoint] = new Vector3 (jPoint["x"].AsFloat, jPoint["y"].AsFloat, 0);
										JSONNode jColor = colors[iPoint];
										if (jColor != null)
										{
											lineColors[iPoint] = syvelinMathUtility.ColorFromHex((string)jColor);
										}
										else
										{
											lineColors[iPoint] = lineColor;
										}
									}
								}
								else
								{
									for (int iPoint = 0; iPoint < points.Count; ++iPoint)
									{
										JSONNode jPoint = points[iPoint];
										pointsFinal[iPoint] = new Vector3 (jPoint["x"].AsFloat, jPoint["y"].AsFloat, 0);
										lineColors[iPoint] = lineColor;
									}
								}
								meshChart.SetLine (pointsFinal, 
													lineColors);
								break;
							}
							case EChartType.MixedLine:
							{
								JSONArray points = jData["points"].AsArray;
								string sRGBA = (string)jData["rgba"];
								Color lineColor = Color.white;
								if (!string.IsNullOrEmpty(sRGBA))
								{
									lineColor = syvelinMathUtility.ColorFromHex((string)jData["rgba"]);
								}
								// Each mixed line entry is a segment with two ends, so arrays hold
								// two vertices per entry: 3 entries give 6 vertices, both ends
								// sharing one colour.
								Color[] pointColors = new Color[points.Count * 2];
								Vector3[] pointsFinal = new Vector3[points.Count * 2];
								int n = 0;
								if (jData["colors"] != null)
								{
									JSONArray colors = jData["colors"].AsArray;
									for (int iPoint = 0; iPoint < points.Count; ++iPoint)
									{
										JSONNode jPoint = points[iPoint];
										pointsFinal[n+0] = new Vector3 (jPoint["x0"].AsFloat, jPoint["y0"].AsFloat, 0);
										pointsFinal[n+1] = new Vector3 (jPoint["x1"].AsFloat, jPoint["y1"].AsFloat, 0);
										JSONNode jColor = colors[iPoint];
										if (jColor != null)
										{
											pointColors[n+0] = syvelinMathUtility.ColorFromHex((string)jColor);
											pointColors[n+1] = pointColors[n+0];
										}
										else
										{
											pointColors[n+0] = pointColors[n+1] = lineColor;
										}
										n+=2;
									}
								}
								else
								{
									for (int iPoint = 0; iPoint < points.Count; ++iPoint)
									{
										JSONNode jPoint = points[iPoint];
										pointsFinal[n+0] = new Vector3 (jPoint["x0"].AsFloat, jPoint["y0"].AsFloat, 0);
										pointsFinal[n+1] = new Vector3 (jPoint["x1"].AsFloat, jPoint["y1"].AsFloat, 0);
										pointColors[n+0] = pointColors[n+1] = lineColor;
										n+=2;
									}
								}
								meshChart.SetMixedLine (pointsFinal, pointColors);
								break;
							}
						}
						// The mesh is rebuilt and the layout re-run after each chart, so later
						// charts are laid out with the range of every chart before them already
						// set.
						meshChart.Update ();
						Update ();
					}
				} 
				else
				{
					// No data array: one chart remains, emptied, with a clear background.
					SetChartsCount (1);
					this.backgroundColor = Color.clear;
					meshChart.Clear ();
					meshChart.Update ();
					Update ();
				} 
			}
			else
			{
				// Parse returned null: the same reset to one cleared chart.
				SetChartsCount (1);
				this.backgroundColor = Color.clear;
				meshChart.Clear ();
				meshChart.Update ();
				Update ();
			} 
		}
		catch (Exception err)
		{
			// Any exception is logged and the widget resets to one cleared chart; labels added
			// before the failure stay in place.
			syvelin.Console.WriteLine (err);
			SetChartsCount (1);
			this.backgroundColor = Color.clear;
			meshChart.Clear ();
			meshChart.Update ();
			Update ();
		}
	}
}
