/*
 * Represents a graph node whose input and output ports are anchor-point objects. Each port is
 * created on demand, parented to the node's transform and given a back reference to the node.
 * onAwake wraps the game object in a syvelinGui3dItem and adds a text mesh. The item's layer
 * callback copies the layer to the text and to every port, and its size callback reruns the port
 * layout. update_presentaion stacks inputs in a column left of the node and outputs in a column
 * right of it, in list order. Added or removed ports are only repositioned on the next Update or
 * size change.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dNodeController : syvelinIGui3dBaseController, syvelinIGui3dNodeController
{
	#region NODE_IMPLEMENTATION
	//--------------------------------------------------------------------------------
	public syvelinIGui3dItem item
	{
		get { 
			return this._baseItem;
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dMeshText text
	{
		get { 
			return this._textItem;
		}
	}
	//--------------------------------------------------------------------------------
	public float zHeight
	{
		get { 
			return 0.0f; 
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dAnchorPointController AddInputPort(string name, Color color)
	{
		// The caller picks the port's name and colour, and the node field gives the anchor a link
		// back to this node. The port is appended, so its GetInputPort index equals the count
		// before the call.
		syvelinIGui3dAnchorPointController newAnchor = syvelinGui3dSystem.Create3dAnchorPoint().syvelinController;
		newAnchor.item.gameObject.name 			 = name;
		newAnchor.item.mesh.color 				 = color;
		newAnchor.item.transform.parent			 = this._baseItem.transform;
		newAnchor.node				 			 = this;
		this._inputs.Add(newAnchor);
		return newAnchor;
	}

	//--------------------------------------------------------------------------------
	public syvelinIGui3dAnchorPointController RemoveInputPort(syvelinIGui3dAnchorPointController anchor)
	{
		if (anchor == null)
			return null;

		// Returns the same anchor if it was in the list and null otherwise; this method neither
		// destroys nor unparents the anchor's object.
		return this._inputs.Remove(anchor) ? anchor : null;
	}

	//--------------------------------------------------------------------------------
	public syvelinIGui3dAnchorPointController GetInputPort(int index)
	{
		// Any index outside the list, including a negative one, gives null instead of throwing.
		return (index >= 0 && index < this._inputs.Count) ? this._inputs[index] : null;
	}

	//--------------------------------------------------------------------------------
	public syvelinIGui3dAnchorPointController AddOutputPort(string name, Color color)
	{
		syvelinIGui3dAnchorPointController newAnchor = syvelinGui3dSystem.Create3dAnchorPoint().syvelinController;
		newAnchor.item.gameObject.name 			 = name;
		newAnchor.item.mesh.color 				 = color;
		newAnchor.item.transform.parent			 = this._baseItem.transform;
		newAnchor.node				 			 = this;
		this._outputs.Add(newAnchor);
		return newAnchor;
	}

	//--------------------------------------------------------------------------------
	public syvelinIGui3dAnchorPointController RemoveOutputPort(syvelinIGui3dAnchorPointController anchor)
	{
		if (anchor == null)
			return null;

		// Same rule as RemoveInputPort: the anchor comes back only if it was registered as an
		// output.
		return this._outputs.Remove(anchor) ? anchor : null;
	}

	//--------------------------------------------------------------------------------
	public syvelinIGui3dAnchorPointController GetOutputPort(int index)
	{
		return (index >= 0 && index < this._outputs.Count) ? this._outputs[index] : null;
	}

	//--------------------------------------------------------------------------------
	public void Update()
	{
		this.update_presentaion();
	}
	#endregion // NODE_IMPLEMENTATION

	// Private members.
	private syvelinGui3dItem 								_baseItem;
	private syvelinGui3dMeshText 							_textItem;
	/// <summary>
	/// The order in these lists is the top-to-bottom order of the port columns.
	/// </summary>
	private List<syvelinIGui3dAnchorPointController> 		_inputs = new List<syvelinIGui3dAnchorPointController>();
	private List<syvelinIGui3dAnchorPointController> 		_outputs = new List<syvelinIGui3dAnchorPointController>();

	//--------------------------------------------------------------------------------
	public void onAwake(GameObject oObj)
	{
		this._baseItem = new syvelinGui3dItem();
		this._baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		this._baseItem.onScreenChangedCallback	+= this.onScreenChanged;
		this._baseItem.onLayerChangedCallback	+= this.onLayerChanged;
		this._baseItem.onSizeChangedCallback	+= this.onSizeChanged;

		this._textItem = new syvelinGui3dMeshText();
		this._textItem.Init();
		this._textItem.color									 = syvelinGui3dSystem.fontColor;
		this._textItem.gameObject.transform.parent				 = oObj.transform;
		// Offset to z -0.01 from the node mesh; unlike the other controllers, no anchor or
		// container size is set for this text.
		this._textItem.gameObject.transform.localPosition		 = new Vector3(0, 0, -0.01f);
	}

	//--------------------------------------------------------------------------------
	public void onDestroy()
	{
		this._baseItem.Term();
	}

	//--------------------------------------------------------------------------------
	private void onScreenChanged(float w, float h)
	{
	}

	//--------------------------------------------------------------------------------
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Unity does not pass a layer to children on reparenting, so ports added after a layer
		// change keep their own layer until the next change.
		this._textItem.gameObject.layer = oObj.layer;
		foreach (syvelinIGui3dAnchorPointController current in this._inputs) {
			current.item.gameObject.layer = oObj.layer;
		}
		foreach (syvelinIGui3dAnchorPointController current in this._outputs) {
			current.item.gameObject.layer = oObj.layer;
		}
	}

	//--------------------------------------------------------------------------------
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		this.update_presentaion();
	}

	//--------------------------------------------------------------------------------
	private void update_presentaion()
	{
		// Every port is 0.1 square with 0.01 gaps; inputs start at x = -0.11, so their right edge
		// sits 0.01 left of the node's origin.
		Vector3 baseSize = new Vector3(0.1f, 0.1f, 0.0f);
		Vector3 offset = new Vector3(0.01f, 0.01f, 0.0f);
		Vector3 localPos = new Vector3(-(baseSize.x + offset.x), 0.0f, 0.0f);

		foreach (syvelinIGui3dAnchorPointController current in this._inputs) {
			current.item.size = baseSize;
			current.item.transform.localPosition = localPos;
			// Each port moves the next one 0.11 lower: the first at y 0, the second at -0.11, the
			// third at -0.22.
			localPos.y -= baseSize.y + offset.y;
		}
		
		// Outputs start 0.01 past the node's right edge, so a node 1 wide puts them at x 1.01,
		// again stepping down from y 0.
		localPos.x = this._baseItem.size.x + offset.x;
		localPos.y = 0.0f;
		foreach (syvelinIGui3dAnchorPointController current in this._outputs) {
			current.item.size = baseSize;
			current.item.transform.localPosition = localPos;
			localPos.y -= baseSize.y + offset.y;
		}
	}
}
