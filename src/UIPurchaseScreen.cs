using System;
using UnityEngine.UI;

/// <summary>
/// Offers a powerup for gold; when gold is short the gold shop opens and the offer stays up.
/// </summary>
public class UIPurchaseScreen : TweenVisible
{
	public Text powerupName;
	public Text description;
	public Text cost;
	public Text amount;

	protected CollectablePowerup _powerup;
	protected Action<CollectablePowerup> _onPurchased;

	public void Show(CollectablePowerup powerup, Action<CollectablePowerup> onPurchased)
	{
		_powerup = powerup;
		_onPurchased = onPurchased;
		powerupName.text = powerup.displayName;
		description.text = powerup.description;
		cost.text = powerup.refillCost.ToString();
		amount.text = powerup.purchaseAmount.ToString();
		Show();
	}

	public void Purchase()
	{
		// The powerup is cleared once bought, so a second click while the offer hides buys nothing.
		if (_powerup == null)
		{
			return;
		}

		if (!_powerup.Purchase())
		{
			UIPersistentElements.instance.iapMenu.Show(_powerup.refillCost, null, false, "powerup");
			return;
		}

		// Cleared first so a second click cannot report the purchase twice.
		var onPurchased = _onPurchased;
		_onPurchased = null;
		CollectablePowerup powerup = _powerup;
		_powerup = null;
		if (onPurchased != null)
		{
			onPurchased(powerup);
		}
		Hide();
	}

	public void Close()
	{
		_onPurchased = null;
		Hide();
	}
}
