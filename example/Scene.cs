// Plays Unity's part: builds the level-select scene, runs its frames and feeds it typed input.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {
  public static SelectLevelScreen screen;

  /// <summary>
  /// Each object joins GameObject.all when constructed, so Print lists it in creation order.
  /// </summary>
  static GameObject Node(string name, Transform parent = null, bool active = true) {
    GameObject node = new GameObject(name);
    node.SetActive(active);
    if (parent != null) {
      node.transform.SetParent(parent);
    }
    return node;
  }

  static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() {
    return Node(name, parent, active).AddComponent<T>();
  }

  static Texture2D Texture(string name, int width, int height) {
    return new Texture2D(width, height) { name = name };
  }

  static GUITexture GuiTexture(string name, int width, int height, Rect inset) {
    GUITexture gui = Add<GUITexture>(name);
    gui.texture = Texture(name, width, height);
    gui.pixelInset = inset;
    return gui;
  }

  // each argument KEY=VALUE is a saved-game int
  public static void Build(params string[] saved) {
    // Clears objects, behaviours, pending invokes, coroutines, time and the loaded scene name,
    // which Main's loop tests.
    PlayerLoop.Reset();
    // An argument such as PlayerLives=0 stores 0 under PlayerLives; one without '=' throws at
    // pair[1], and a non-integer value throws in int.Parse.
    foreach (string[] pair in saved.Select(a => a.Split('='))) {
      EncryptedPlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
    }
    Application.platform = RuntimePlatform.Android;
    Screen.width = 800;
    Screen.height = 480;

    // Two sources on the camera, so MusicPlay.setAudioSourceVol("Main Camera", ...) finds one at
    // index 0 and one at index 1.
    GameObject camera = Node("Main Camera");
    camera.AddComponent<AudioSource>();
    camera.AddComponent<AudioSource>();
    Add<AudioSource>("exchange");
    screen = Add<SelectLevelScreen>("SelectLevelScreen");
    Add<Darkness>("Darkness").texture = Texture("darkness", 1, 1);
    // Built inactive: PlayerLoop sends Update only to active behaviours, so the window's life
    // check waits until Show activates it.
    GameObject window = Node("LivesEndWindow", null, false);
    window.AddComponent<LivesEndWindow>();
    window.AddComponent<Text>().text = "Out of lives: wait for one to come back";

    SelectLevelScreen s = screen;
    s.liveWindow = window;
    // On the 800x480 screen, BaseGUI.CalcBackgroundRect would give scale max(800/1024, 480/640) =
    // 0.78125 and inset (0,-10 800x500), cropping 10 pixels top and bottom.
    s.background = GuiTexture("map", 1024, 640, new Rect());
    s.fonts = new[] { new Font() };
    // needCards is (i - 1) * 4, so Level1 needs 0 cards and Level5 needs 16.
    s.levels = Enumerable.Range(1, 5).Select(i => new LevelIconButton {
      levelName = "Level" + i, levelNumber = i, needCards = (i - 1) * 4,
      icon = Texture("level" + i, 120, 120), blockedIcon = Texture("blocked" + i, 120, 120)
    }).ToArray();
    s.cardsIcons = Enumerable.Range(1, 5).Select(i => Texture("cards" + i, 40, 40)).ToArray();
    foreach (string card in new[] { "clubs", "diamonds", "spades", "hearts", "jocker", "cardback" }) {
      // Sets the public field of that name; a name SelectLevelScreen lacks gives null from
      // GetField and a NullReferenceException at SetValue.
      typeof(SelectLevelScreen).GetField(card).SetValue(s, Texture(card, 100, 140));
    }
    s.mapbutIcon = Texture("mapbutton", 120, 60);
    s.m_tipText = Add<Text>("Tip", null, false);
    s.m_tipText.text = "Win the four modes to open Endless";
    s.m_levelText = Add<Text>("PlayerLevel");
    s.m_moneyText = Add<Text>("Money");
    s.m_heartText = Add<Text>("Lives");
    s.m_levelImage = Add<Image>("LevelBar");
    s.setobj = Add<Setting>("Settings").gameObject;
    s.exitButton = GuiTexture("exit", 60, 60, new Rect(730, 410, 60, 60));
    s.cardsIcon = GuiTexture("cardsIcon", 40, 40, new Rect(0, 0, 40, 40));
    foreach (string label in new[] { "totalCards", "robberyText", "defendText", "atackText", "survText", "endleText", "heartCount" }) {
      typeof(SelectLevelScreen).GetField(label).SetValue(s, Add<SysFontText>(label));
    }
    s.exchange = Add<Image>("ExchangeDialog", null, false);
    Add<Text>("title", s.exchange.transform);
    // Builds ExchangeDialog/InputField/Text, the path that the type command walks with FindChild.
    Add<Text>("Text", Node("InputField", s.exchange.transform).transform);
    s.codeMessageBox = Node("CodeMessageBox", null, false);
    Add<Text>("info", s.codeMessageBox.transform);
  }

  static void Wait(float seconds) {
    // Runs seconds * 60 frames of 1/60 s each, so wait 0.5 runs 30 frames; a scene load stops it
    // early.
    for (int i = 0; i < seconds * 60 && Application.loadedLevelName == null; i++) {
      PlayerLoop.Frame();
    }
  }

  // one typed command
  public static void Do(string line) {
    // Splits at the first space only, so "tap 400 240" gives "tap" and "400 240"; an unknown
    // command does nothing, yet Main still prints.
    string[] words = line.Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : "";
    switch (words[0]) {
    case "tap":
      float[] xy = rest.Split(' ').Select(float.Parse).ToArray();
      PlayerLoop.Frame(new Vector2(xy[0], xy[1]));
      break;
    case "key":
      // Any other key word runs a frame with no input.
      PlayerLoop.Frame(escape: rest == "escape");
      break;
    case "wait":
      Wait(float.Parse(rest));
      break;
    case "call":
      string[] call = rest.Split(' ');
      // Each argument after the method name must parse as bool; one frame then runs so that the
      // call's effect is drawn.
      typeof(SelectLevelScreen).GetMethod(call[0]).Invoke(screen, call.Skip(1).Select(a => (object)bool.Parse(a)).ToArray());
      PlayerLoop.Frame();
      break;
    case "type":
      screen.exchange.transform.FindChild("InputField").FindChild("Text").GetComponent<Text>().text = rest;
      break;
    case "pause":
      PlayerLoop.SendAll("OnApplicationPause", true);
      PlayerLoop.SendAll("OnApplicationPause", false);
      break;
    }
  }

  static string Gray(Color color) {
    return color == Color.gray ? " (gray)" : "";
  }

  public static string Print() {
    StringBuilder text = new StringBuilder();
    // activeInHierarchy also skips children of inactive objects, such as the exchange dialog's
    // title.
    foreach (GameObject node in GameObject.all.Where(g => g.activeInHierarchy)) {
      foreach (Component c in node.GetComponents<Component>()) {
        switch (c) {
        case GUITexture gui:
          text.AppendLine($"gui {gui.texture.name} {gui.pixelInset}");
          break;
        case Text label:
          text.AppendLine($"text {node.name}: {label.text}");
          break;
        case SysFontText label:
          text.AppendLine($"text {node.name}: {label.Text}{Gray(label.FontColor)}");
          break;
        case Image image:
          // A missing sprite prints empty, and a fill of 0.333 prints 0.33.
          text.AppendLine($"image {node.name}: sprite {image.sprite?.name} fill {image.fillAmount:0.##}");
          break;
        }
      }
    }
    // Frame clears drawn before its last OnGUI pass, so this lists the last repaint only.
    foreach (var drawn in GUI.drawn) {
      text.AppendLine($"draw {drawn.texture} {drawn.rect}{Gray(drawn.color)}");
    }
    return text.ToString();
  }

  static void Main(string[] args) {
    Build(args);
    string line;
    // Ends at the end of input or as soon as a command has loaded a scene; after a load nothing
    // more is printed.
    while (Application.loadedLevelName == null && (line = Console.ReadLine()) != null) {
      Console.WriteLine("> " + line);
      Do(line.Trim());
      if (Application.loadedLevelName == null) {
        Console.Write(Print());
      }
    }
    // at the end of input the screen runs on a little, so that a fade under way ends
    Wait(2);
  }
}
