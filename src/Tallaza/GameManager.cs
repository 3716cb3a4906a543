/*
 * Each method loads one scene by name through Application.LoadLevel, StartNewGame the level its
 * caller names.
 */
using UnityEngine;

/// <summary>
/// Loads the game's scenes.
/// </summary>
public static class GameManager {
  public static void MainMenu() {
    Application.LoadLevel("MainMenu");
  }

  public static void StartNewGame(string levelName) {
    Application.LoadLevel(levelName);
  }

  public static void Shop() {
    Application.LoadLevel("Shop");
  }

  public static void InAPScreen(bool flag) {
    Application.LoadLevel("InAPScreen");
  }
}
