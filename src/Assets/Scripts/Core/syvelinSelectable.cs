/*
 * One entry point, syvelinOnSelctionManager, runs this object's own callback first. Only then,
 * when parentNotify is set, does it look up the transform chain.
 */
using UnityEngine;

/// <summary>
/// Marks a GameObject as selectable by the syvelinSelectionManager, and hands the selection on:
/// to onSelectionCallBack, and with parentNotify to onChildrenNotify of the nearest selectable parent.
/// </summary>
public class syvelinSelectable : MonoBehaviour
{
	public delegate void syvelinOnSelectionCallBack(syvelinSelectionManager.SelectionData oData);
	public delegate void syvelinOnChildrenNotify(syvelinSelectionManager.SelectionData oData);

	private bool						_parentNotify;
	private syvelinOnSelectionCallBack	_onSelectionCallBack;
	private syvelinOnChildrenNotify		_onChildrenNotify;

	public bool parentNotify { get { return _parentNotify; } set { _parentNotify = value; } }
	public syvelinOnSelectionCallBack onSelectionCallBack { get { return _onSelectionCallBack; } set { _onSelectionCallBack = value; } }
	public syvelinOnChildrenNotify onChildrenNotify { get { return _onChildrenNotify; } set { _onChildrenNotify = value; } }

	public void syvelinOnSelctionManager(syvelinSelectionManager.SelectionData oData)
	{
		// A disabled component ignores the selection completely: neither callback runs and no
		// parent is told.
		if (!enabled)
			return;

		if (_onSelectionCallBack != null)
			_onSelectionCallBack(oData);

		if (_parentNotify)
		{
			for (Transform parent = transform.parent; parent != null; parent = parent.parent)
			{
				syvelinSelectable selectable = parent.GetComponent<syvelinSelectable>();
				if (selectable != null)
				{
					if (selectable._onChildrenNotify != null)
						selectable._onChildrenNotify(oData);
					// The search stops at the nearest selectable parent, whether or not that
					// parent has onChildrenNotify, so selectables higher up are never reached.
					break;
				}
			}
		}
	}
}
