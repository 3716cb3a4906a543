// A plain stand-in for Unity (not Unity): values, assets, settings and services that the game's code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine {
  public record struct Vector2(float x, float y) {
    public static Vector2 zero = new Vector2(0, 0);
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
  }

  public record struct Vector3(float x, float y, float z);

  public record struct Rect(float x, float y, float width, float height) {
    public Rect(Rect source) : this(source.x, source.y, source.width, source.height) { }

    public bool Contains(Vector2 point) {
      return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public override string ToString() { return $"({x:0},{y:0} {width:0}x{height:0})"; }
  }

  public record struct Color(float r, float g, float b, float a) {
    public static Color white = new Color(1, 1, 1, 1);
    public static Color gray = new Color(.5f, .5f, .5f, 1);
  }

  public static class Mathf {
    public static int RoundToInt(float f) { return (int)Math.Round(f); }
    public static float Max(float a, float b) { return Math.Max(a, b); }
    public static float MoveTowards(float current, float target, float maxDelta) {
      return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }
  }

  public static class Time {
    public static float realtimeSinceStartup;
    /// <summary>
    /// Fixed at 1/60 s in this stub; in Unity, deltaTime is each frame's measured length.
    /// </summary>
    public static float deltaTime = 1 / 60f;
  }

  public static class Screen {
    public static int width;
    public static int height;
  }

  public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
  }

  public enum RuntimePlatform { LinuxPlayer, Android }
  public enum SystemLanguage { English, Chinese, Japanese }

  public static class Application {
    public static RuntimePlatform platform;
    public static SystemLanguage systemLanguage;
    public static string loadedLevelName;

    /// <summary>
    /// Only records the name and prints it; Unity replaces the scene's objects with those of the
    /// loaded scene.
    /// </summary>
    public static void LoadLevel(string name) {
      loadedLevelName = name;
      Console.WriteLine("load scene: " + name);
    }
  }

  public class Texture : Object {
    public int width;
    public int height;
  }

  public class Texture2D : Texture {
    public Texture2D(int width, int height) {
      this.width = width;
      this.height = height;
    }
  }

  public class Sprite : Object { }
  public class Font : Object { }

  public class AudioSource : Component {
    public float volume = 1;
  }

  public class GUITexture : Component {
    public Texture texture;
    public Rect pixelInset;

    // screen point, origin bottom left
    public bool HitTest(Vector3 screenPosition) {
      return pixelInset.Contains(new Vector2(screenPosition.x, screenPosition.y));
    }
  }

  public static class Resources {
    // an asset is a file under the Resources folder beside the program
    public static Object Load(string path, Type systemTypeInstance) {
      if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"))) {
        return null;
      }
      Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
      asset.name = Path.GetFileName(path);
      return asset;
    }
  }

  public static class PlayerPrefs {
    /// <summary>
    /// Held in memory for the run only; Unity's PlayerPrefs persist between runs.
    /// </summary>
    private static Dictionary<string, object> values = new Dictionary<string, object>();

    public static bool HasKey(string key) { return values.ContainsKey(key); }
    public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
    public static void SetInt(string key, int value) { values[key] = value; }
    public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    public static void SetString(string key, string value) { values[key] = value; }
    public static void DeleteAll() { values.Clear(); }
  }

  // A real HTTP GET, done in the constructor.
  public class WWW {
    public string text;
    public string error;
    public bool isDone;

    public WWW(string url) {
      try {
        using (HttpClient client = new HttpClient()) {
          HttpResponseMessage response = client.GetAsync(url).Result;
          text = response.Content.ReadAsStringAsync().Result;
          error = response.IsSuccessStatusCode ? null : response.StatusCode.ToString();
        }
      } catch (Exception e) {
        error = e.Message;
      }
      isDone = true;
    }
  }

  // The achievements service: it prints the id and answers success.
  public static class Social {
    public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
      Console.WriteLine("achievement: " + achievementID + " " + progress);
      callback(true);
    }
  }
}
