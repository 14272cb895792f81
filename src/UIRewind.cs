/*
 * Offers a rewind that is either paid in gold or free. Show stores the purchase and decline
 * callbacks; Purchase charges the item when there is one, opens the currency shop and stays open
 * if the charge fails, then hides and runs the purchase callback.
 */
using UnityEngine.UI;

public class UIRewind : TweenVisible
{
	public Button closeButton;
	public Text cost;
	public UnityEngine.GameObject icon;
	protected System.Action _onPurchase;
	protected System.Action _onClose;

	protected CurrencyItem _item;

	public void Show(CurrencyItem item, System.Action purchaseCallback, System.Action declineCallback)
	{
		_onPurchase = purchaseCallback;
		_onClose = declineCallback;

		// The rewind is charged only once it is unlocked; otherwise it is free and the close
		// button is hidden, so the player can only accept.
		_item = _TEMP_Progress.progress.unlockedRewind ? item : null;

		if(_item != null)
		{
			closeButton.gameObject.SetActive(true);
			cost.text = _item.refillCost.ToString();
			icon.SetActive(true);
		}
		else
		{
			closeButton.gameObject.SetActive(false);
			cost.text = Language.Get("FREE");
			icon.SetActive(false);
		}

		Show();
	}

	public void Purchase()
	{
		if(_item != null)
		{
			if(!_item.Purchase())
			{
				UIPersistentElements.instance.iapMenu.Show(_item.refillCost, null, false, "rewind");

				return;
			}
			else
			{
				SZ3Analytics.GoldSpentEvent(
					_item.refillCost,
					_TEMP_Progress.progress.gold.amount,
					_TEMP_Progress.progress.currentLevel,
					_TEMP_Progress.energy.energy,
					"rewind");
			}
		}

		_item = null;

		// The callback is cleared before Hide, so a later Purchase or Close cannot run it a second
		// time.
		System.Action callback = _onPurchase;
		_onPurchase = null;
		Hide(callback);
	}

	public void Close()
	{
		System.Action callback = _onClose;
		_onClose = null;
		Hide(callback);
	}
}
