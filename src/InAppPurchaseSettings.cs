/*
 * Defines the serializable per-item purchase and freebie configuration. InAppPurchaseSettings is
 * the ScriptableObject asset holding both arrays, and Load reads it from Resources at its path
 * constant.
 */
using System;
using UnityEngine;

[Serializable]
public class RetrievedInfo
{
	public string title;
	public string price;
	public string description;
	public string currencyCode;
}

[Serializable]
public class IAPItemSettings
{
	/// <summary>
	/// Each store has its own identifier field; the Android class matches product ids against
	/// androidIdentifier, and the test class uses testIdentifier.
	/// </summary>
	public string id, testIdentifier, iOSIdentifier, androidIdentifier, amazonIdentifier;
	public RetrievedInfo defaultSettings;
	public RetrievedInfo testSettings;
	public Sprite icon;
	public int amount;
	public bool consumable;
}

[Serializable]
public class FreebieItemSettings
{
	public string id;
	public FreebieType type;
	public string title;
	public string description;
	public string buyText;
	public Sprite icon;
	public int amount;
}

public class InAppPurchaseSettings : ScriptableObject
{
	public const string path = "IAP/IAPSettings";
	
	public IAPItemSettings[] items;
	public FreebieItemSettings[] freebies;
	
	public static InAppPurchaseSettings Load()
	{
		InAppPurchaseSettings cookieObj = Resources.Load(path) as InAppPurchaseSettings;
		// A missing asset, or one of another type, gives null after a warning, and that null is
		// returned to the caller unchanged.
		if(cookieObj == null)
			Debug.LogWarning("No iap settings scriptable object!");
		return cookieObj;
	}
}
