using UnityEngine;

/// <summary>
/// One row of a UIList, showing the item at its index in the parent's list.
/// </summary>
public class UIListElement<T> : MonoBehaviour
{
	protected UIList<T> _list;
	protected int _index;

	public virtual void Initialize(UIList<T> parent, int listIndex)
	{
		_list = parent;
		_index = listIndex;
	}

	public virtual void Refresh()
	{
	}
}
