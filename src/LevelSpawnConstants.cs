/*
 * Fixed level dimensions: a 20-row play area at scale 2, so 40 world units tall, with three
 * segments per screen.
 */
using UnityEngine;

public class LevelSpawnConstants {
  public const int playAreaHeight = 20;
  public const int scale = 2;
  public const int segmentsPerScreen = 3;

  public const int physicalPlayAreaHeight = playAreaHeight * scale;
  public const int height = playAreaHeight;
  public const int physicalHeight = playAreaHeight*scale;
}
