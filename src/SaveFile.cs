/*
 * Keeps named values as strings in a dictionary given by the subclass, written and read with the
 * invariant culture so text saved under one locale parses under another. Every setter goes through
 * SetString, which with Clear calls OnChanged for subclasses to react to edits; writing out is
 * left to the subclass's Save. Getters give the caller's default only for a missing key; present
 * but malformed text makes the parse throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Keys and values kept as invariant-culture strings; a missing key gives the getter's default.
/// </summary>
public abstract class SaveFile
{
	protected Dictionary<string, string> _data;

	protected SaveFile(Dictionary<string, string> data)
	{
		_data = data;
	}

	public abstract void Save();

	public void Clear()
	{
		_data.Clear();
		OnChanged();
	}

	public string GetString(string key, string defaultValue = null)
	{
		string value;
		return _data.TryGetValue(key, out value) ? value : defaultValue;
	}

	public int GetInt(string key, int defaultValue = 0)
	{
		string value = GetString(key);
		return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
	}

	public bool GetBool(string key, bool defaultValue = false)
	{
		string value = GetString(key);
		return value == null ? defaultValue : bool.Parse(value);
	}

	public float GetFloat(string key, float defaultValue = 0f)
	{
		string value = GetString(key);
		return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
	}

	public DateTime GetDateTime(string key, DateTime defaultValue = default(DateTime))
	{
		string value = GetString(key);
		return value == null ? defaultValue : DateTime.FromBinary(long.Parse(value, CultureInfo.InvariantCulture));
	}

	protected void SetString(string key, string value)
	{
		_data[key] = value;
		OnChanged();
	}

	public void SetInt(string key, int value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public void SetBool(string key, bool value)
	{
		SetString(key, value.ToString());
	}

	public void SetFloat(string key, float value)
	{
		// The round-trip format keeps enough digits that GetFloat reads back exactly the stored
		// float.
		SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public void SetDateTime(string key, DateTime value)
	{
		// ToBinary packs the ticks and the Kind into one long, which FromBinary in GetDateTime
		// restores.
		SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
	}

	protected virtual void OnChanged()
	{
	}
}
