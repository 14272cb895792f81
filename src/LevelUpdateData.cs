/*
 * Holds one level's update record, a version and a difficulty modifier. It reads and writes the
 * record with BinaryReader and BinaryWriter as a UInt16 version followed by a float, and WriteData
 * first writes the level id as a UInt16.
 */
using System;
using System.IO;

public class LevelUpdateData
{
	public int levelId {get; protected set;}
	public int version {get; protected set;}
	public float difficultyModifier {get; protected set;}
	
	public LevelUpdateData(int id, int v, float mod)
	{
		levelId = id;
		version = v;
		difficultyModifier = mod;
	}
	
	public LevelUpdateData(int id, BinaryReader reader)
	{
		levelId = id;
		version = reader.ReadUInt16();
		difficultyModifier = reader.ReadSingle();
	}
	
	public void UpdateData(BinaryReader reader)
	{
		int v = reader.ReadUInt16();
		float mod = reader.ReadSingle();
		// Both fields are read before the check so the stream stays aligned for the next record
		// even when this one is ignored; a version equal to or older than the current one never
		// overwrites it.
		if(v <= version)
			return;
		
		version = v;
		difficultyModifier = mod;
	}
	
	public void WriteData(BinaryWriter writer)
	{
		writer.Write((UInt16)levelId);
		writer.Write((UInt16)version);
		writer.Write(difficultyModifier);
	}
}
