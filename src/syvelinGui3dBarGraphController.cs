/*
 * A bar graph widget: a transparent base item, a text label and a bar graph mesh that shows where
 * value lies between min and max. Setting min, max or value recomputes the bar position at once
 * through update_value. Screen and size changes run update_presentation again to fit the text and
 * graph to the item. Layer and transparency changes are passed to the text and the graph. onAwake
 * must run before any property is set, because update_value uses the graph mesh.
 */
using UnityEngine;

public class syvelinGui3dBarGraphController : syvelinIGui3dBaseController, syvelinIGui3dBarGraphController
{
	private syvelinGui3dItem			_baseItem;
	private syvelinGui3dMeshText		_textItem;
	private syvelinGui3dMeshBarGraph	_meshBarGraph;
	/// <summary>
	/// The defaults give a range of 0 to 1 with the bar at 0.
	/// </summary>
	private float					_min	= 0.0f;
	private float					_max	= 1.0f;
	private float					_value	= 0.0f;

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0; } }
	public syvelinIGui3dMeshBarGraph meshBarGraph { get { return _meshBarGraph; } }

	public float min
	{
		get { return _min; }
		set { _min = value; update_value(); }
	}

	public float max
	{
		get { return _max; }
		set { _max = value; update_value(); }
	}

	public float value
	{
		get { return _value; }
		set { _value = value; update_value(); }
	}

	public void Update()
	{
		update_presentation();
	}

	public void onAwake(GameObject oObj)
	{
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		// The base mesh is hidden, so only the graph and the text are seen.
		_baseItem.mesh.isTrasparent = true;

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.color = syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);

		_meshBarGraph = new syvelinGui3dMeshBarGraph();
		_meshBarGraph.Init();
		_meshBarGraph.gameObject.name = "_meshBarGraph";
		_meshBarGraph.gameObject.layer = oObj.layer;
		_meshBarGraph.transform.parent = oObj.transform;
		// The graph sits between the item's plane and the text at -0.01 z.
		_meshBarGraph.transform.localPosition = new Vector3(0, 0, -0.005f);
	}

	public void onDestroy()
	{
		_meshBarGraph.Term();
		_textItem.Term();
		_baseItem.Term();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_textItem.gameObject.layer = _meshBarGraph.gameObject.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = _meshBarGraph.transparency = transparency;
	}

	private void update_value()
	{
		float range = _max - _min;
		// The position is (value - min) / (max - min): min 10, max 20 and value 15 give 0.5. It is
		// not clamped, so 25 gives 1.5, and an empty range gives 0 rather than a division by zero.
		_meshBarGraph.SetPosition(range != 0.0f ? (_value - _min) / range : 0.0f);
	}

	private void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		_meshBarGraph.size = _baseItem.size;
		_meshBarGraph.Update();
	}
}
