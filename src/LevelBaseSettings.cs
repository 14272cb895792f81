/*
 * Holds a level's segment layout and derives grid and world sizes from it, taking the fixed height
 * and scale from LevelSpawnConstants.
 */
using UnityEngine;

public class LevelBaseSettings : ScriptableObject {
  public const string levelSettingsDirectory = "SpawnSettings/";

  public int areas;
  public int segmentWidth = 11;

  /// <summary>
  /// Cell counts times scale give world size: 5 areas give 7 segments, a width of 77 cells and a
  /// physicalWidth of 154.
  /// </summary>
  public int width { get { return segments * segmentWidth; } }
  public int physicalWidth { get { return width * scale; } }

  public int playAreaWidth { get { return LevelSpawnConstants.segmentsPerScreen * segmentWidth; } }
  public int physicalPlayAreaWidth { get { return playAreaWidth * scale; } }

  /// <summary>
  /// Float division: with the default segment width, 33 by 20 gives 1.65.
  /// </summary>
  public float playAreaAspect { get { return (float)playAreaWidth / (float)playAreaHeight; } }

  /// <summary>
  /// areas + segmentsPerScreen - 1; with 3 per screen, 5 areas give 7 segments.
  /// </summary>
  public int segments { get { return areas + (LevelSpawnConstants.segmentsPerScreen - 1); } }

  public int moveDistance { get { return segmentWidth * scale; } }

  public int playAreaHeight { get { return LevelSpawnConstants.playAreaHeight; } }
  public int physicalPlayAreaHeight { get { return LevelSpawnConstants.physicalPlayAreaHeight; } }
  public int scale { get { return LevelSpawnConstants.scale; } }
  public int height { get { return LevelSpawnConstants.height; } }
  public int physicalHeight { get { return LevelSpawnConstants.physicalHeight; } }
  public int segmentsPerScreen { get { return LevelSpawnConstants.segmentsPerScreen; } }
  public int physicalSegmentWidth { get { return segmentWidth * scale; } }

  public static LevelBaseSettings LoadSettings(string n) {
    // The as cast yields null when nothing of this type loads from that path.
    return Resources.Load(levelSettingsDirectory + n) as LevelBaseSettings;
  }
}
