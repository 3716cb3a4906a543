using UnityEngine;

/// <summary>
/// Sets the volume of the scene's sounds.
/// </summary>
public class MusicPlay {
  private static MusicPlay instance = new MusicPlay();

  public static MusicPlay getInstance() {
    return instance;
  }

  public void setAudioSourceVol(string objectName, int index, float volume) {
    GameObject.Find(objectName).GetComponents<AudioSource>()[index].volume = volume;
  }
}
