/*
 * Wraps a GameObject as a GUI item with a text label over it, serving as an anchor point that can
 * refer to a node controller and to another anchor point. onAwake must be called first. It creates
 * the base item on the object's BoxCollider and a text child, and it subscribes to layer and size
 * changes. As a result, the text follows the item's layer and is laid out again on a resize.
 * Update redraws the mesh and fits the text to the item's size, while node and anchorSource are
 * plain references that other code sets and reads.
 */
using UnityEngine;

public class syvelinGui3dAnchorPointController : syvelinIGui3dBaseController, syvelinIGui3dAnchorPointController
{
	#region ANCHOR_POINT_IMPLEMENTATION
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
			// Anchor points report no depth of their own.
			return 0.0f; 
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dNodeController node
	{
		get { return this._node; }
		set { this._node = value; }
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dAnchorPointController anchorSource
	{
		get { return this._anchorSource; }
		set { this._anchorSource = value; }
	}
	//--------------------------------------------------------------------------------
	public void Update()
	{
		this._baseItem.mesh.Update();
		// The text is sized to the item before it updates, so its layout uses the current size.
		this._textItem.containerSize = this._baseItem.size;
		this._textItem.Update();
	}
	#endregion // ANCHOR_POINT_IMPLEMENTATION

	// Private members.
	private syvelinGui3dItem 						_baseItem;
	private syvelinGui3dMeshText 					_textItem;
	private syvelinIGui3dNodeController 			_node;
	private syvelinIGui3dAnchorPointController 	_anchorSource;

	//--------------------------------------------------------------------------------
	public void onAwake(GameObject oObj)
	{
		this._baseItem = new syvelinGui3dItem();
		// The item is bound to the object's BoxCollider and takes this controller as its owner.
		this._baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		this._baseItem.onLayerChangedCallback	+= this.onLayerChanged;
		this._baseItem.onSizeChangedCallback	+= this.onSizeChanged;

		this._textItem = new syvelinGui3dMeshText();
		this._textItem.Init();
		this._textItem.color									 = syvelinGui3dSystem.fontColor;
		this._textItem.gameObject.transform.parent				 = oObj.transform;
		// The text is a child placed at -0.01 z, off the item's plane, so it is not coplanar with
		// the item mesh.
		this._textItem.gameObject.transform.localPosition		 = new Vector3(0, 0, -0.01f);
	}

	//--------------------------------------------------------------------------------
	public void onDestroy()
	{
		this._baseItem.Term();
	}

	//--------------------------------------------------------------------------------
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// This keeps the label on the same layer as the item, so whatever renders that layer draws
		// both.
		this._textItem.gameObject.layer = oObj.layer;
	}

	//--------------------------------------------------------------------------------
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		this.Update();
	}
}
