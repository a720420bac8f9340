/*
 * Draws a rectangular outline as a line chart around the host object, with an optional centred
 * label. onAwake makes the base item an empty, non-interactive mesh so only the lines and text
 * show, then creates both children and hooks the base item's events. Each Update, screen change or
 * size change regenerates the outline points for the current size from radius, steps and
 * cornersMask. The new points are then handed to the chart.
 */
using UnityEngine;

public class syvelinGui3dLineBorderProController : syvelinIGui3dBaseController, syvelinIGui3dLineBorderProController
{
	private	MonoBehaviour	_behaviour;

	private	syvelinGui3dItem	_baseItem;
	private	syvelinGui3dMeshText					_textItem;
	private	syvelinGui3dMeshChart					_lines;

	private	Vector3[]							_linesPoints;
	private	Color[]								_linesColors;
	
	/// <summary>
	/// radius, steps and cornersMask are read only when the outline is regenerated, so setting them
	/// shows on the next presentation update.
	/// </summary>
	private	float								_radius			= 0.03f;
	private	int									_steps			= 4;
	/// <summary>
	/// 15 sets the four lowest bits.
	/// </summary>
	private	int									_cornersMask	= 15;
	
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
		get { return 0.0f; }
	}

	#endregion

	#region syvelinIGui3dLineBorderProController

	public float radius
	{
		get { return _radius; }
		set { _radius = value; }
	}

	public int steps
	{
		get { return _steps; }
		set { _steps = value; }
	}

	public int cornersMask
	{
		get { return _cornersMask; }
		set { _cornersMask = value; }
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
		_behaviour	= behaviour;
		
		GameObject oBehaviourObj = _behaviour.gameObject;
		
		_baseItem	= new syvelinGui3dItem();
		_baseItem.Init(oBehaviourObj, oBehaviourObj.GetComponent<BoxCollider>(), this);

		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		_baseItem.onTransparencyCallback		+= onTransparencyChanged;
		
		// The empty base mesh leaves only the outline and label visible, and the base does not
		// take selection.
		_baseItem.mesh.isEmpty					= true;
		_baseItem.isInteractive					= false;

		Vector3 vBlendOffset					= new Vector3(0.0f, 0.0f, -0.001f);
		
		_textItem								= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name				= "_textItem";
		_textItem.text							= string.Empty;
		_textItem.anchor						= TextAnchor.MiddleCenter;
		_textItem.color							= syvelinGui3dSystem.skin.textColor;
		
		_textItem.gameObject.transform.parent	= oBehaviourObj.transform;
		_textItem.gameObject.transform.localPosition	= vBlendOffset;

		_lines									= new syvelinGui3dMeshChart();
		_lines.Init();
		_lines.gameObject.name					= "_lines";
		_lines.gameObject.transform.parent		= oBehaviourObj.transform;
		_lines.gameObject.transform.localPosition	= vBlendOffset;
		// The chart object is turned 90 degrees about z before any points are set, so every
		// outline is drawn in that rotated frame.
		_lines.gameObject.transform.Rotate(0.0f, 0.0f, 90.0f);
		_lines.eType							= EChartType.Line;
		_lines.color							= syvelinGui3dSystem.skin.lineColor;
	}
	
	public	void							onDestroy()
	{
		_lines.Term();

		_textItem.Term();
		
		_baseItem.Term();
	}
	
	#endregion
	
	#region Local
	
	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_textItem.gameObject.layer = oObj.layer;
		_lines.gameObject.layer = oObj.layer;
	}
	
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = transparency;
		_lines.transparency = transparency;
	}
	
	void update_presentation()
	{
		_textItem.containerSize	= _baseItem.size;
		_textItem.Update();
		
		Vector3 vSize						= _baseItem.size;

		// Fresh point and colour arrays come back through the out parameters on every call,
		// replacing the previous ones.
		syvelin.Unity.MeshFactory.CreateLineRectangle(vSize.x, _baseItem.size.y, _radius,
			_steps, _cornersMask,
			out _linesPoints, out _linesColors);

		_lines.SetLine(_linesPoints, _linesColors);
		_lines.Update();
	}
	
	#endregion
}
