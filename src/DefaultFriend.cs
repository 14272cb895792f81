/*
 * Serializable record pairing a name and sprite with an id that the Inspector hides.
 */
using UnityEngine;

[System.Serializable]
public class DefaultFriend {
  public string name;
  public Sprite image;
  [SerializeField, HideInInspector]
  public int id;
}
