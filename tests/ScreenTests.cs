/*
 * Plays the level-select map through Scene: each test builds it from saved key=value words, runs
 * typed commands such as taps, keys, waits, method calls and typing, then checks the printed
 * screen or the saved prefs. Play runs one second before a test's own commands, and Do carries on
 * in the same scene, so a test can check, act and check again.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

// the tests share the Unity stand-in's static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that the example builds, with its typed commands.
public class ScreenTests {
  /// <summary>
  /// xUnit builds a new instance for each test, so this wipes the prefs and the static window flag
  /// that would otherwise carry over from the test before.
  /// </summary>
  public ScreenTests() {
    PlayerPrefs.DeleteAll();
    LivesEndWindow.isActive = false;
  }

  /// <summary>
  /// With no commands it only prints, which the exchange test uses to read the screen after a
  /// submit.
  /// </summary>
  static string Do(params string[] commands) {
    foreach (string command in commands) {
      Scene.Do(command);
    }
    return Scene.Print();
  }

  /// <summary>
  /// Empty entries are dropped, so an empty saved string builds with no stored values; the leading
  /// wait lets the scene start first.
  /// </summary>
  static string Play(string saved, params string[] commands) {
    Scene.Build(saved.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    return Do(new[] { "wait 1" }.Concat(commands).ToArray());
  }

  /// <summary>
  /// Same Unix-seconds clock as LifeTimeController, so the asserted time ranges line up with what
  /// it stores.
  /// </summary>
  static int Now() {
    return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
  }

  [Fact]
  public void MapShowsSavedMoneyLivesLevelAndCards() {
    string screen = Play("unlockLevels=0 Level1=4 playerExp=50 playerLevel=2 playerMoney=1200 PlayerLives=3");
    Assert.Contains("text Money: 1200", screen);
    Assert.Contains("text Lives: 3", screen);
    Assert.Contains("text heartCount: 3", screen);
    Assert.Contains("text PlayerLevel: 2", screen);
    // 0.14 is 50 of the 350 at GameCalculator.level[2], with playerLevel 2.
    Assert.Contains("image LevelBar: sprite  fill 0.14", screen);
    Assert.Contains("text totalCards: x 4", screen);
    Assert.Contains("draw cards4 ", screen);
    Assert.Contains("draw level2 ", screen);
    Assert.Contains("draw blocked3 ", screen);
  }

  [Theory]
  [InlineData("unlockLevels=0 Level1=4 resetLevels=1", "x 0", "draw blocked2 ")]
  [InlineData("Level1=4", "x 100500", "draw level5 ")]
  public void CardTotalIsResetOrUnlocked(string saved, string total, string icon) {
    string screen = Play(saved);
    Assert.Contains("text totalCards: " + total, screen);
    Assert.Contains(icon, screen);
    Assert.Equal(0, EncryptedPlayerPrefs.GetInt("resetLevels"));
  }

  [Fact]
  public void LevelBarIsFullPastTheLastPlayerLevel() {
    string screen = Play("playerLevel=20 playerExp=50");
    // GameCalculator.level has 16 entries, so 15 is its last index, and a saved 20 shows as 15
    // with a full bar.
    Assert.Contains("text PlayerLevel: 15", screen);
    Assert.Contains("fill 1", screen);
  }

  [Fact]
  public void LockedIconZoomsCardsCounterAndUnlockedOpensTheCards() {
    string screen = Play("unlockLevels=0 Level1=2 Level1Robbery=1", "tap 150 300");
    // The locked icon's tap grows the cards counter instead of opening cards.
    Assert.True(Scene.screen.cardsIcon.pixelInset.width > 67);
    Assert.DoesNotContain("draw cardback", screen);

    screen = Do("wait 1", "tap 100 150");
    // A wait lets the zoom end; level 1 then opens its cards, and the saved Robbery win shows as
    // its text.
    Assert.Contains("draw clubs (20,120 120x168)", screen);
    Assert.Contains("draw cardback (180,120 120x168)", screen);
    Assert.Contains("text robberyText: Robbery", screen);
    Assert.DoesNotContain("draw level1", screen);
    Assert.Equal(1, Level.curentLevelNumber);
    Assert.False(Scene.screen.setobj.activeSelf);
  }

  [Fact]
  public void ModeCardSpendsALifeAndLoadsTheLevel() {
    // With five lives and lifeTime=0, CheckLifes gives none because maxLives minus lives is 0, and
    // spending from full stores the current time; the last wait lets the card's zoom end before
    // the level loads.
    Play("lifeTime=0", "tap 100 150", "tap 400 200", "wait 1");
    Assert.Equal("Level1", Application.loadedLevelName);
    Assert.Equal(GameMode.Attack, Game.gameMode);
    Assert.Equal(4, EncryptedPlayerPrefs.GetInt("PlayerLives"));
    // the clock starts when a life is spent from full
    Assert.InRange(EncryptedPlayerPrefs.GetInt(LifeTimeController.timeKey), Now() - 2, Now());
  }

  [Fact]
  public void JokerShowsTipUntilFourModesAreWon() {
    string screen = Play("Level1Robbery=1 Level1Defend=1 Level1Attack=1", "tap 100 150", "tap 720 200");
    Assert.Contains("text Tip:", screen);
    Assert.DoesNotContain("text robberyText", screen);

    // Past two seconds the tip gives way to the cards, and the joker stays gray without loading.
    screen = Do("wait 2.1");
    Assert.DoesNotContain("text Tip:", screen);
    Assert.Contains("text robberyText: Robbery", screen);
    Assert.Contains("draw cardback (660,120 120x168) (gray)", screen);
    Assert.Null(Application.loadedLevelName);
  }

  [Fact]
  public void JokerStartsEndlessWhenFourModesAreWon() {
    string saved = "Level1Robbery=1 Level1Defend=1 Level1Attack=1 Level1Survival=1";
    string screen = Play(saved, "tap 280 150", "key escape", "tap 100 150");
    // The line ends right after the rect, so the joker is drawn without the gray tint.
    Assert.Contains("text endleText: Endless\n", screen);
    Assert.Contains("draw jocker (660,120 120x168)\n", screen);

    Do("tap 720 200", "wait 1");
    Assert.Equal("Level1", Application.loadedLevelName);
    Assert.Equal(GameMode.Endless, Game.gameMode);
  }

  [Theory]
  [InlineData("key escape")]
  [InlineData("tap 400 410")]
  public void BackKeyAndMapButtonCloseTheCards(string command) {
    string screen = Play("", "tap 100 150", command, "wait 2");
    Assert.Contains("draw level1 ", screen);
    Assert.DoesNotContain("draw clubs", screen);
    Assert.True(Scene.screen.setobj.activeSelf);
    Assert.Null(Application.loadedLevelName);
  }

  [Theory]
  [InlineData("key escape", "MainMenu")]
  [InlineData("tap 760 40", "MainMenu")]
  [InlineData("call MainBack", "MainMenu")]
  [InlineData("call MainBack1", "MainMenu")]
  [InlineData("call LoadShop", "Shop")]
  [InlineData("call LoadGetmore", "InAPScreen")]
  public void ButtonsLoadTheirScenes(string command, string scene) {
    Play("", command, "wait 2");
    Assert.Equal(scene, Application.loadedLevelName);
  }

  [Fact]
  public void LivesComeBackOneAPeriodUpToFive() {
    int now = Now();
    EncryptedPlayerPrefs.SetInt("PlayerLives", 0);
    // With no stored time, now is read back, so given is min(0 / 1800, 5) = 0 and the clock is
    // stored as now.
    LifeTimeController.CheckLifes();
    Assert.Equal(0, EncryptedPlayerPrefs.GetInt("PlayerLives"));
    Assert.InRange(EncryptedPlayerPrefs.GetInt(LifeTimeController.timeKey), now, now + 1);

    int time = now - 2 * LifeTimeController.period - 10;
    EncryptedPlayerPrefs.SetInt(LifeTimeController.timeKey, time);
    // 3610 seconds make two whole periods: two lives, and the time moves on by 3600, so the spare
    // 10 seconds count toward the next.
    LifeTimeController.CheckLifes();
    Assert.Equal(2, EncryptedPlayerPrefs.GetInt("PlayerLives"));
    Assert.Equal(time + 2 * LifeTimeController.period, EncryptedPlayerPrefs.GetInt(LifeTimeController.timeKey));

    EncryptedPlayerPrefs.SetInt(LifeTimeController.timeKey, now - 10 * LifeTimeController.period);
    // Ten periods give only maxLives - 2 = 3 more, capping lives at five.
    LifeTimeController.CheckLifes();
    Assert.Equal(5, EncryptedPlayerPrefs.GetInt("PlayerLives"));
  }

  [Fact]
  public void OutOfLivesWindowClosesOnBackKeyOrWhenALifeIsBack() {
    string screen = Play("PlayerLives=0", "tap 100 150", "tap 80 200", "wait 1");
    Assert.Contains("text LivesEndWindow:", screen);
    Assert.DoesNotContain("draw clubs", screen);

    screen = Do("key escape", "wait 2");
    Assert.DoesNotContain("text LivesEndWindow:", screen);
    Assert.Null(Application.loadedLevelName);

    Do("tap 100 150", "tap 240 200");
    Assert.True(LivesEndWindow.isActive);
    // Backdating one period lets the window's own CheckLifes restore a life, so it closes and
    // returns to the map.
    EncryptedPlayerPrefs.SetInt(LifeTimeController.timeKey, Now() - LifeTimeController.period);
    screen = Do("wait 0.1");
    Assert.False(LivesEndWindow.isActive);
    Assert.Contains("text Lives: 1", screen);
    Assert.Contains("draw level1 ", screen);
  }

  [Fact]
  public void LivesShowEverySecondAndOnResume() {
    Play("PlayerLives=1");
    EncryptedPlayerPrefs.SetInt(LifeTimeController.timeKey, Now() - LifeTimeController.period);
    Assert.Contains("text Lives: 2", Do("wait 1"));
    EncryptedPlayerPrefs.SetInt(LifeTimeController.timeKey, Now() - LifeTimeController.period);
    // Pausing refreshes the hearts at once: another period brings lives from 2 to 3.
    Assert.Contains("text heartCount: 3", Do("pause"));
  }

  [Fact]
  public void AchievementsAreReportedThreeSecondsAfterStart() {
    TextWriter console = Console.Out;
    StringWriter output = new StringWriter();
    Console.SetOut(output);
    try {
      // With the first wait, 2.9 seconds pass without a report and 3.1 seconds with one.
      Play("unlockLevels=0 Level1Attack=1 Level2Attack=1 Level3Attack=1 Level4Attack=1 Level5Attack=1", "wait 1.9");
      Assert.DoesNotContain("achievement", output.ToString());
      Do("wait 0.2");
    } finally {
      // Restoring in finally keeps a failed assert from leaving the console redirected for later
      // tests.
      Console.SetOut(console);
    }
    Assert.Contains("achievement: bomberMan 100", output.ToString());
    Assert.DoesNotContain("rich", output.ToString());
  }

  [Fact]
  public void ExchangeCodesShowTheirRewardOrTheErrorTitle() {
    const string error = "text title: 兑  换  码  错  误  !";
    // The listener answers on the same prefix as sdk.codeurl, and using stops it when the test
    // ends.
    using (HttpListener server = CodeServer.Start()) {
      Play("", "call showExchange true", "type HI63RE", "call ExchangeSubmit");
      Assert.Contains("获得 金币 X 5000", Do());
      // The same code a second time gets the error title.
      string screen = Do("call HideCodeInfo", "call showExchange true", "type HI63RE", "call ExchangeSubmit");
      Assert.Contains(error, screen);
      Assert.Contains("sprite pop-duihuanma1", screen);
      Assert.Contains("获得 金币 X 39000", Do("type GOLD39", "call ExchangeSubmit"));
      Assert.Contains(error, Do("call HideCodeInfo", "call showExchange true", "type NOPE", "call ExchangeSubmit"));
      Assert.Contains(error, Do("call showExchange true", "type", "call ExchangeSubmit"));
    }
  }
}
