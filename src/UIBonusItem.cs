using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One roulette slot showing a bonus item's name and count, and where the marker sits over it.
/// </summary>
public class UIBonusItem : MonoBehaviour
{
    public Text text;
    public Text count;
    public Vector3 markerPosition;

    protected Vector3 _worldMarkerPosition;
    protected BonusItemData _data;

    public void SetData(BonusItemData d)
    {
        text.text = d.itemName;
        count.text = "x" + d.count;

        _data = d;
        _worldMarkerPosition = transform.TransformPoint(markerPosition);
    }

    public void PlaceMarker(Transform marker)
    {
        // The point stored in SetData is the offset in the item's space, so rotation and scale of
        // the item apply.
        marker.position = _worldMarkerPosition;
    }

    public void Select(LevelManager m)
    {
        _data.Select(m, _worldMarkerPosition);
    }
}
