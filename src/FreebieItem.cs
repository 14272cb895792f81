/*
 * Models a free store reward. A video freebie is granted through GRInAppPurchase.GetFreebie only
 * after its ad finishes. Other freebies open a social page if their type needs one and are granted
 * at once.
 */
using UnityEngine;

public class FreebieItem : StoreItem
{
	public const string facebookURL = "https://www.facebook.com/examplestudio";
	public const string twitterURL = "https://twitter.com/examplestudio";

	public FreebieType type {get; protected set;}

	public FreebieItem (ObfuscatedFile f, FreebieItemSettings settings) : base(f, settings.id)
	{
		title = settings.title;
		description = settings.description;
		buyText = settings.buyText;
		amount = settings.amount;
		icon = settings.icon;
		type = settings.type;
	}

	public override bool available
	{
		get
		{
			// Video freebies ignore purchased, so they can be claimed again whenever an ad is
			// ready; the other types can be claimed only once.
			if (type == FreebieType.VIDEO)
			{
				return GRAds.videoAvailable;
			}
			else
			{
				return !purchased;
			}
		}
	}

	public override void Purchase ()
	{
		if (type == FreebieType.VIDEO)
		{
			GRAds.ShowVideoAd(OnVideoWatched);
			return;
		}
		else
		{
			if (type == FreebieType.FACEBOOK)
			{
				Application.OpenURL(facebookURL);
			}
			else if (type == FreebieType.TWITTER)
			{
				Application.OpenURL(twitterURL);
			}
		}

		GRInAppPurchase.GetFreebie(this);
	}

	protected void OnVideoWatched (bool success, bool loaded)
	{
		// A failed video passes null, which GetFreebie turns into an OnItemPurchased event with a
		// null item.
		GRInAppPurchase.GetFreebie(success?this:null);
	}
}
