using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Save file kept in the persistent data folder in a scrambled form, so it is not plainly
/// editable. Every change is written at once, so what is set survives even without Save.
/// </summary>
public class ObfuscatedFile : SaveFile
{
	protected string _path;

	public ObfuscatedFile(string fileName) : base(new Dictionary<string, string>())
	{
		_path = Path.Combine(Application.persistentDataPath, fileName);

		if (!File.Exists(_path))
			return;

		byte[] bytes = File.ReadAllBytes(_path);
		Scramble(bytes);

		using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				string key = reader.ReadString();
				_data[key] = reader.ReadString();
			}
		}
	}

	public override void Save()
	{
		MemoryStream stream = new MemoryStream();
		using (BinaryWriter writer = new BinaryWriter(stream))
		{
			writer.Write(_data.Count);
			foreach (KeyValuePair<string, string> pair in _data)
			{
				writer.Write(pair.Key);
				writer.Write(pair.Value);
			}
		}

		byte[] bytes = stream.ToArray();
		Scramble(bytes);
		File.WriteAllBytes(_path, bytes);
	}

	protected override void OnChanged()
	{
		Save();
	}

	/// <summary>
	/// Its own inverse: applying it twice gives the bytes back.
	/// </summary>
	protected static void Scramble(byte[] bytes)
	{
		for (int i = 0; i < bytes.Length; ++i)
		{
			bytes[i] ^= (byte)(0xA7 + i * 31);
		}
	}
}
