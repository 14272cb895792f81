/*
 * Offer built by a BonusItem's GetData. Select hands the offer back to that item to apply.
 */
using UnityEngine;

public class BonusItemData
{
    public string itemName;
    public int count;
    public int index;

    protected BonusItem _item;

    public BonusItemData(BonusItem i)
    {
        _item = i;
    }

    public void Select(LevelManager m, Vector3 pos)
    {
        _item.Select(m, this, pos);
    }
}
