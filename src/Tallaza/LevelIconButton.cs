using System;
using UnityEngine;

/// <summary>
/// A level's icon on the map, set in the scene.
/// </summary>
[Serializable]
public class LevelIconButton {
  public string levelName;
  public int levelNumber;
  public int needCards;
  public Texture icon;
  public Texture blockedIcon;
  public Vector2 coords;
}
