using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One offer of the gold shop with its title, price text and icon.
/// </summary>
public class UIStoreListElement : UIListElement<StoreItem>
{
    public Text title;
    public Text buyText;
    public Image icon;

    public override void Refresh()
    {
        base.Refresh();

        title.text = _list.items[_index].title;
        buyText.text = _list.items[_index].buyText;
        icon.sprite = _list.items[_index].icon;
    }

    public void Purchase()
    {
        _list.items[_index].Purchase();
    }
}
