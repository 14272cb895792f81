using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a list it does not own: one element per item, made from elementPrefab under this object
/// and reused on later refreshes; elements beyond the item count are hidden.
/// </summary>
public class UIList<T> : MonoBehaviour
{
	public GameObject elementPrefab;

	public List<T> items { get; protected set; }

	protected List<UIListElement<T>> _elements = new List<UIListElement<T>>();

	/// <summary>
	/// Keeps the list itself, so later changes to it show on the next Refresh.
	/// </summary>
	public void Initialize(List<T> list)
	{
		items = list;
		Refresh();
	}

	public virtual void Refresh()
	{
		for (var i = _elements.Count; i < items.Count; i++)
		{
			var element = Instantiate(elementPrefab).GetComponent<UIListElement<T>>();
			element.transform.SetParent(transform, false);
			element.Initialize(this, i);
			_elements.Add(element);
		}
		for (var i = 0; i < _elements.Count; i++)
		{
			var shown = i < items.Count;
			_elements[i].gameObject.SetActive(shown);
			if (shown)
			{
				_elements[i].Refresh();
			}
		}
	}
}
