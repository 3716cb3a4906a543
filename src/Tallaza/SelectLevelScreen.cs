/*
 * Runs the level-selection screen: it draws the map's level icons with immediate-mode GUI, and
 * once a level is picked it draws one card per game mode plus a map button. Picking a mode checks
 * lives, sets the game mode and fades out to start the level. Unlocked levels and per-mode flags
 * are read from encrypted player prefs when the screen starts and when a level is picked. The
 * `selectedlevel` and `isExchangeHidden` fields decide what `OnGUI` draws each frame. A
 * redeem-code popup and a reward message box pause that drawing while they are open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level selection screen with the game mode cards.
/// </summary>
public class SelectLevelScreen : BaseGUI{
  private Vector2 resolution;
  private Vector2 percent;


  /// <summary>
  /// Shared fade object, taken from `Darkness.instance` in `Start`; most button clicks act only
  /// while it reports `isFaded`.
  /// </summary>
  private Darkness darkness;
  private int quoteNumber;

  private LevelIconButton _selectedlevel;
  /// <summary>
  /// Setting this also shows or hides the five mode labels, so the labels appear exactly while a
  /// level is chosen; `HideCards` and the Escape key clear it.
  /// </summary>
  private LevelIconButton selectedlevel
  {
    get { return _selectedlevel; }
    set {
      ToggleTexts(value != null);
      _selectedlevel = value;
    }
  }

  public Text m_tipText;
  public Text m_levelText;
  public GameObject setobj;
  public Transform target;
  public float speed;
  public GameObject liveWindow;
  public GameObject image;
  /// <summary>
  /// Static, so the chosen level name stays readable after this screen is gone; it is set together
  /// with `selectedlevel` when a level icon is clicked.
  /// </summary>
  public static string selectedLevelName;
  public LevelIconButton[] levels;
  public Texture[] cardsIcons;
  public Text m_moneyText;
  public Text m_heartText;
  public Image m_levelImage;

  private const int cardsCount = 5;

  public Texture clubs;
  public Texture diamonds;
  public Texture spades;
  public Texture hearts;
  public Texture jocker;

  public Texture cardback;

  public Texture mapbutIcon;

  private MyRect clubsRect;
  private MyRect diamondsRect;
  private MyRect spadesRect;
  private MyRect heartsRect;
  private MyRect endlessRect;

  private Rect clubsTextRect;
  private Rect diamondsTextRect;
  private Rect spadesTextRect;
  private Rect heartsTextRect;
  private Rect endlessTextRect;
  private Rect cardNumRect;
  private MyRect mapbutRect;

  private int playerHasCards;
  private Vector2 shopCoords;
  private float scaleCoeff;

  /// <summary>
  /// Points to the last instance that ran `Awake`, giving other scripts a static handle to this
  /// screen.
  /// </summary>
  public static SelectLevelScreen m_selectScreen;

  // coordinates of "shop" icon in percentage
  public Vector2 shopIconPosition;

  public GUITexture exitButton;
  public GUITexture cardsIcon;
  public GUITexture heartIcon;


  public Image exchange;
  public Texture2D shopiconjp;
  public Texture2D shopiconko;
  public Texture2D shopicontw;
  public Texture2D shopiconru;
  //user defined font
  public SysFontText totalCards;
  public SysFontText robberyText;
  public SysFontText defendText;
  public SysFontText atackText;
  public SysFontText survText;
  public SysFontText endleText;
  public SysFontText heartCount;
  public GameObject codeMessageBox;

  private bool backButtonDown;
  private bool alldone;
  /// <summary>
  /// While true, `OnGUI` draws the level icons or mode cards; the redeem-code popup and reward
  /// message box set it to false, which stops that drawing behind them.
  /// </summary>
  private bool isExchangeHidden = true;
  /// <summary>
  /// Maps each of the four mode flags to the value stored under "&lt;levelName&gt;&lt;mode&gt;"; it
  /// is rebuilt every time a level is picked, and a value of 1 shows the mode's face card.
  /// </summary>
  private Dictionary<GameMode, int> enabledModes = new Dictionary<GameMode, int>(4);

  /// <summary>
  /// Refreshes lives and coins on resume only, because lives can regenerate while the app is
  /// paused.
  /// </summary>
  void OnApplicationPause(bool paused) {
    if (paused) {
      return;
    }
    RefreshLives();
  }
  void Awake() {
    m_selectScreen = this;
  }

  /// <summary>
  /// Lets `LifeTimeController` update the stored life count first, then shows that count in both
  /// life labels and shows the coin count.
  /// </summary>
  public void RefreshLives() {
    LifeTimeController.CheckLifes();
    int lifes = EncryptedPlayerPrefs.GetInt("PlayerLives", LifeTimeController.maxLives);
    heartCount.Text = lifes.ToString();

    int coins = EncryptedPlayerPrefs.GetInt("playerMoney", 0);
    m_moneyText.text = "" + coins;
    m_heartText.text = "" + lifes;
  }

  public void MainBack() {
    Application.LoadLevel("MainMenu");
  }

  /// <summary>
  /// Start order matters: icon positions come from the background scale before any drawing, and the
  /// card total is summed and saved before it is read back for the label.
  /// </summary>
  void Start () {
    MusicPlay.getInstance().setAudioSourceVol("Main Camera", 1, 0);
    RefreshLives();
    CalcLevelButtonRects();

    // A nonzero "resetLevels" flag clears every level's card count once and then clears itself, so
    // the reset runs only once.
    if(EncryptedPlayerPrefs.GetInt("resetLevels", 0) > 0){
      Debug.Log("reset cards");
      foreach(LevelIconButton level in levels){
        EncryptedPlayerPrefs.SetInt(level.levelName, 0);
      }
      EncryptedPlayerPrefs.SetInt("resetLevels", 0);
    }

    foreach(LevelIconButton levelButton in levels){
      playerHasCards += EncryptedPlayerPrefs.GetInt(levelButton.levelName, 0);
    }
    // With "unlockLevels" at its default of 1, the summed card count is replaced by a fixed large
    // value, so every `needCards` check passes.
    if(EncryptedPlayerPrefs.GetInt("unlockLevels", 1) == 1){
      playerHasCards = 100500;
    }
    EncryptedPlayerPrefs.SetInt("playerHasCards", playerHasCards);

    resolution = new Vector2(Screen.width, Screen.height);
    // The scale factor is relative to an 800x480 layout; screens taller than 480 keep a scale of
    // 1.
    percent = new Vector2(resolution.x/800, resolution.y/480);
    if(resolution.y > 480){
      percent.x = 1.0f;
      percent.y = 1.0f;
    }

    darkness = Darkness.instance;
    if(darkness != null){darkness.FadeIn(null);}
    selectedlevel = null;
    CalcRects();
    useGUILayout = false;

    playerHasCards = EncryptedPlayerPrefs.GetInt("playerHasCards");
    totalCards.Text = "x " + playerHasCards;
    robberyText.Text = Localizer.Instance.Robbery();
    defendText.Text = Localizer.Instance.Defend();
    survText.Text = Localizer.Instance.Survival();
    atackText.Text = Localizer.Instance.Attack();
    endleText.Text = Localizer.Instance.Endless();
    ToggleTexts(false);
    _percent = Screen.width / 480f;
    CalcTopButtons();
    CalcBackgroundRect();

    Invoke("CheckForAchievement", 3);

    int coins = EncryptedPlayerPrefs.GetInt("playerMoney", 0);
    m_moneyText.text = "" + coins;
    int lifes = EncryptedPlayerPrefs.GetInt("PlayerLives", LifeTimeController.maxLives);
    m_heartText.text = "" + lifes;

    int exp = EncryptedPlayerPrefs.GetInt("playerExp", 0);
    int playerLevel = EncryptedPlayerPrefs.GetInt("playerLevel");
    // A level past the last index of `GameCalculator.level` is clamped and shown with a full bar.
    // Otherwise the bar fill is experience over that level's threshold: 50 exp at a 200 threshold
    // gives 0.25.
    if (playerLevel > GameCalculator.level.Length - 1) {
      playerLevel = GameCalculator.level.Length - 1;
      m_levelImage.fillAmount = 1;
    } else {
      int limit = GameCalculator.level[playerLevel];
      m_levelImage.fillAmount = (float)exp / limit;
    }
    m_levelText.text = ""+playerLevel;
    ShowAD();
  }

  void OnDestroy() {
  }

  void ShowAD() {
  }

  private void ToggleTexts(bool flag) {
    robberyText.gameObject.SetActive(flag);
    defendText.gameObject.SetActive(flag);
    survText.gameObject.SetActive(flag);
    atackText.gameObject.SetActive(flag);
    endleText.gameObject.SetActive(flag);
  }

  // Calculates cards AND modes
  void CheckForAchievement() {
    if (levels[levels.Length - 1].needCards <= playerHasCards) {
      if (Application.platform == RuntimePlatform.Android) {
        AchievementController.UnlockAchievement(AchievementController.cityIsYours);
      }
      if (EncryptedPlayerPrefs.GetInt("playerLevel") == 15 && Application.platform == RuntimePlatform.Android) {
        AchievementController.UnlockAchievement(AchievementController.godFather);
      }
    }
    int total = 0;
    foreach (LevelIconButton levelButton in levels) {
      total += EncryptedPlayerPrefs.GetInt(levelButton.levelName + GameMode.Attack);
    }
    if (total == levels.Length && Application.platform == RuntimePlatform.Android) {
      AchievementController.UnlockAchievement(AchievementController.bomberMan);
    }
    total = 0;
    foreach (LevelIconButton levelButton in levels) {
      total += EncryptedPlayerPrefs.GetInt(levelButton.levelName + GameMode.Robbery);
    }
    if (total == levels.Length && Application.platform == RuntimePlatform.Android) {
      AchievementController.UnlockAchievement(AchievementController.rich);
    }
    total = 0;
    foreach (LevelIconButton levelButton in levels) {
      total += EncryptedPlayerPrefs.GetInt(levelButton.levelName + GameMode.Survival);
    }
    if (total == levels.Length && Application.platform == RuntimePlatform.Android) {
      AchievementController.UnlockAchievement(AchievementController.killingMachine);
    }
  }

  void Update(){
    Vector2 touchPos = Vector2.zero;
    // Escape first steps back from the mode cards to the map and restores `setobj`; only from the
    // map does it fade to the main menu. It does nothing while the lives window is open.
    if(Input.GetKeyDown(KeyCode.Escape) && !LivesEndWindow.isActive){
      if (selectedlevel != null) {
        selectedlevel = null;
        setobj.SetActive(true);
      } else {
        darkness.FadeOut(GameManager.MainMenu, 1.5f);
      }
    }

    //slow update for lives timeout
    if (Time.realtimeSinceStartup%1 > .98f) {
      RefreshLives();
    }

    // Keeps the position of the last touch that began this frame; with no new touch the position
    // stays at zero.
    for(int i = 0; i < Input.touchCount; i++){
      Touch t = Input.GetTouch(i);
      if (t.phase == TouchPhase.Began) {
        touchPos = t.position;
      }
    }

    if(darkness.isFaded && CheckButtonTouch(exitButton, touchPos)){
      Darkness.instance.FadeOut(GameManager.MainMenu);
    }
  }

  /// <summary>
  /// `backButtonDown` latches after a hit and is cleared only by `OnTouched` when the zoom
  /// animation ends, so repeat taps during the animation return false.
  /// </summary>
  private bool CheckButtonTouch(GUITexture button, Vector3 touchPos){
    if (!backButtonDown) {
      backButtonDown = button.HitTest (touchPos);
      if (backButtonDown) {
        StartCoroutine (MainMenu.TapZoomIN(button, 30.0f, OnTouched));
        return true;
      }
    }
    return false;
  }

  private void OnTouched() {
    backButtonDown = false;
  }

  void OnGUI(){
    // Font size follows screen height: 480 px gives 26, and the Japanese layout scales it by 0.7
    // to 18.
    int fontSize = Mathf.RoundToInt(Screen.height*0.05f+2);

    GUIStyle labelStyle = GUI.skin.GetStyle("Label");
    labelStyle.alignment = TextAnchor.UpperLeft;
    GUI.skin.font = fonts[0];

    if(Localizer.Instance.isjp){
      fontSize = Mathf.RoundToInt(fontSize*0.7f);
    }
    labelStyle.font = GUI.skin.font;
    labelStyle.fontSize = fontSize;

    if (isExchangeHidden) {
      if (selectedlevel == null) {
        DrawLevelIcons();
      } else {
        ShowSelectMode();
      }
    }

    // The darkness overlay is drawn after the cards whenever a level is selected, whether or not
    // the exchange popup hides the cards.
    if (selectedlevel != null) {
      Darkness.instance.DrawDarkness();
    }
  }

  private void DrawLevelIcons() {
    // Nothing is drawn while the lives window is open, so the icons cannot be clicked behind it.
    if (LivesEndWindow.isActive) {
      return;
    }

    int count = levels.Length;
    float buttonCoordX;
    float buttonCoordY;
    Rect levelButton;
    for (int i = 0; i < count; i++){
      LevelIconButton iconButton = levels[i];
      buttonCoordX = iconButton.coords.x;
      buttonCoordY = iconButton.coords.y;
      levelButton = new Rect(buttonCoordX, buttonCoordY,
        iconButton.icon.width * scaleCoeff, iconButton.icon.height * scaleCoeff);
      // A level is unlocked when the player's card total reaches its `needCards`; locked levels
      // draw `blockedIcon`.
      bool canShow = (playerHasCards >= levels[i].needCards);

      if(MainMenu.Button(levelButton,
                         canShow ? levels[i].icon : levels[i].blockedIcon,
                         canShow) && darkness.isFaded){
        // Tapping a locked level pulses the cards counter and returns, which skips the remaining
        // icons and badges for this GUI pass.
        if (!canShow) {
          StartCoroutine(MainMenu.TapZoomIN(cardsIcon, 20));
          return;
        }
        selectedlevel = iconButton;
        selectedLevelName = selectedlevel.levelName;
        enabledModes.Clear();
        enabledModes.Add(GameMode.Robbery,
                         EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Robbery));
        enabledModes.Add(GameMode.Defend,
                         EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Defend));
        enabledModes.Add(GameMode.Attack,
                         EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Attack));
        enabledModes.Add(GameMode.Survival,
                         EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Survival));
        // All four flags must equal 1 for the endless card to unlock; the non-short-circuit `&`
        // evaluates all four.
        alldone = (enabledModes[GameMode.Robbery] == 1) &
                  (enabledModes[GameMode.Defend] == 1) &
                      (enabledModes[GameMode.Attack] == 1) &
                          (enabledModes[GameMode.Survival] == 1);
        // The card rects are recomputed, the settings object is hidden and locked, and the level
        // number is published before the next pass draws the mode cards.
        CalcRects();
        setobj.SetActive(false);
        setobj.GetComponent<Setting>().canMove = false;
        Level.curentLevelNumber = selectedlevel.levelNumber;
      }
      // A stored card count n draws badge `cardsIcons[n-1]`, so counts must stay within that
      // array. The badge shifts right by 5 scaled pixels and down by a third of its own height,
      // since the `percent.y` terms cancel.
      int cards = EncryptedPlayerPrefs.GetInt(levels[i].levelName);
      if (cards > 0) {
        levelButton.width = cardsIcons[cards-1].width * scaleCoeff;
        levelButton.height = cardsIcons[cards-1].height * scaleCoeff;
        levelButton.x += 5 * percent.x;
        levelButton.y += levelButton.height * percent.y / (3 * percent.y);
        GUI.DrawTexture(levelButton, cardsIcons[cards-1]);
      }
    }
  }

  public void ShowSelectMode() {
    // While the lives window or the endless tip is showing, the mode labels are hidden and no
    // cards are drawn.
    if (LivesEndWindow.isActive || m_tipText.gameObject.active) {

      ToggleTexts(false);
      return;
    }
    GUIStyle labelStyle = GUI.skin.GetStyle("Label");
    labelStyle.alignment = TextAnchor.UpperCenter;
    bool canShow = false;

    // Each card shows its face when its flag is 1, otherwise the card back. A click with lives
    // available sets `Game.gameMode` and fades out into `StartLevel`. Without lives, the cards
    // close and the lives window opens.
    canShow = enabledModes[GameMode.Robbery] == 1;
    GUI.depth = -1;//set the cards top layer
    if (MainMenu.Button(this, clubsRect, canShow ? clubs : cardback) && darkness.isFaded){
      if (LifeTimeController.IsAllowToPlay(true)) {
        MakeSound();
        Game.gameMode = GameMode.Robbery;
        Darkness.instance.FadeOut(StartLevel, 0.5f);
      } else {
        showByLives();
        return;
      }
    }
    canShow = enabledModes[GameMode.Defend] == 1;
    if (MainMenu.Button(this, diamondsRect, canShow ? diamonds : cardback) && darkness.isFaded){
      if (LifeTimeController.IsAllowToPlay(true)) {
        MakeSound();
        Game.gameMode = GameMode.Defend;
        Darkness.instance.FadeOut(StartLevel, 0.5f);
      } else {
        HideCards();
        showByLives();
        return;
      }
    }
    canShow = enabledModes[GameMode.Attack] == 1;
    if (MainMenu.Button(this, spadesRect, canShow ? spades : cardback) && darkness.isFaded){
      if (LifeTimeController.IsAllowToPlay(true)) {
        MakeSound();
        Game.gameMode = GameMode.Attack;
        Darkness.instance.FadeOut(StartLevel, 0.5f);
      } else {
        showByLives();
        return;
      }
    }
    canShow = enabledModes[GameMode.Survival] == 1;
    if (MainMenu.Button(this, heartsRect, canShow ? hearts : cardback) && darkness.isFaded){
      if (LifeTimeController.IsAllowToPlay(true)) {
        MakeSound();
        Game.gameMode = GameMode.Survival;
        Darkness.instance.FadeOut(StartLevel, 0.5f);
      } else {
        showByLives();
        return;
      }
    }
    // Until all four modes are done, the endless card is drawn grey as a card back, and clicking
    // it shows the tip for two seconds.
    if (!alldone) {
      endleText.FontColor = Color.gray;
      GUI.color = Color.gray;
      if (MainMenu.Button(this, endlessRect, cardback)) {
        m_tipText.gameObject.SetActive(true);
        Invoke("disTip",2f);
      }
    } else {
      endleText.FontColor = Color.white;
      if (MainMenu.Button(this, endlessRect, jocker) && darkness.isFaded) {
        if (LifeTimeController.IsAllowToPlay(true)) {
          MakeSound();
          Game.gameMode = GameMode.Endless;
          Darkness.instance.FadeOut(StartLevel, 0.5f);
        } else {
          showByLives();
          return;
        }
      }
    } 
    // The colour and alignment are reset so the map button and later GUI draws are not tinted grey
    // or centred.
    GUI.color = Color.white;
    labelStyle.alignment = TextAnchor.UpperLeft;
    if (MainMenu.Button(this, mapbutRect, mapbutIcon, HideCards, true)) {
      HideCards();
      setobj.SetActive(true);
    }
  }

  /// <summary>
  /// Called by `Invoke` after the endless tip; it hides the tip and restores the labels for the
  /// current selection.
  /// </summary>
  public void disTip() {
    m_tipText.gameObject.SetActive(false);
    ToggleTexts(selectedlevel != null);
    ShowSelectMode();
  }

  /// <summary>
  /// Drops the selection first so the mode cards stop drawing under the lives window.
  /// </summary>
  public void showByLives() {
    HideCards();
    liveWindow.GetComponent<LivesEndWindow>().Show();
  }
  public void MainBack1() {
    MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
    Application.LoadLevel("MainMenu");
  }

  void HideCards(){
    selectedlevel = null;
    Debug.Log("HideCards()");
  }

  void MakeSound(){
  }

  /// <summary>
  /// Runs as the fade-out callback, so `selectedlevel` must still be set when the fade ends.
  /// </summary>
  void StartLevel(){
    Game.SelectedLevelName = selectedlevel.levelName;
    GameManager.StartNewGame(selectedlevel.levelName);
  }

  void OnTimeout() {
    RefreshLives();
    HideCards();
  }

  /// <summary>
  /// Fits the background so it covers the screen and centres the overflow. For example, a 1024x512
  /// background on an 800x480 screen has texture aspect 2, greater than 1.67, so scale = 480/512 =
  /// 0.9375 and offset.x = -(960-800)/2 = -80. Level 0 then sits at (4.4, 159.4). The level
  /// positions are fixed points on the background, and `levels` needs at least five entries.
  /// </summary>
  private void CalcLevelButtonRects()  {
    float backgroundWidth = background.texture.width;
    float backgroundHeight = background.texture.height;

    float textureAspect = backgroundWidth / backgroundHeight;
    float screenAspect = (float)Screen.width / Screen.height;

    Vector2 offset = new Vector2();
    if (screenAspect < textureAspect)
    {
      scaleCoeff = Screen.height / backgroundHeight;
      offset = new Vector2(-(backgroundWidth*scaleCoeff - Screen.width) / 2, 0f);
    } else {
      scaleCoeff = Screen.width / backgroundWidth;
      offset = new Vector2( 0, -(backgroundHeight*scaleCoeff - Screen.height) / 2f);
    }

    levels[0].coords = new Vector2(90 * scaleCoeff + offset.x, 170 * scaleCoeff + offset.y);
    levels[1].coords = new Vector2(330 * scaleCoeff + offset.x, 170 * scaleCoeff + offset.y);
    levels[2].coords = new Vector2(150 * scaleCoeff + offset.x, 360 * scaleCoeff + offset.y);
    levels[3].coords = new Vector2(780 * scaleCoeff + offset.x, 340 * scaleCoeff + offset.y);
    levels[4].coords = new Vector2(680 * scaleCoeff + offset.x, 200 * scaleCoeff + offset.y);
    shopCoords = new Vector2(330 * scaleCoeff + offset.x, 340 * scaleCoeff + offset.y);
  }

  float _percent;// for android and ios
  /// <summary>
  /// Splits the screen into five equal columns and centres one card of 35% screen height in each.
  /// On 800x480 each column is 160 wide and each card 168 tall, with card tops at 25% of the
  /// height. The text rects follow the same columns at 62% of the height. The map button is centred
  /// at 75% of the height and is 21% of the height tall.
  /// </summary>
  private void CalcRects(){
    float width = Screen.width/(float)cardsCount;
    float btnHeight = Screen.height * .35f;
    float btnWidth = clubs.width * (btnHeight / clubs.height);
    float textHeight = Screen.height * .11f;
    float textWidth = btnWidth;
    //clubs
    Rect rect = new Rect((width-btnWidth)/2,
                               Screen.height*.25f,
                               btnWidth,
                               btnHeight);
    Rect textRect = new Rect((width - textWidth)/2,
                          Screen.height*.62f,
                          textWidth,
                          textHeight);
    clubsRect = new MyRect(){rect = rect};
    clubsTextRect = new Rect(textRect);
    //diamonds
    rect.x += width;
    textRect.x += width;
    diamondsRect = new MyRect(){rect = rect};
    diamondsTextRect = new Rect(textRect);
    //spades
    rect.x += width;
    textRect.x += width;
    spadesRect = new MyRect(){rect = rect};
    spadesTextRect = new Rect(textRect);
    //hearts
    rect.x += width;
    textRect.x += width;
    heartsRect = new MyRect(){rect = rect};
    heartsTextRect = new Rect(textRect);
    //endless
    rect.x += width;
    textRect.x += width;
    endlessRect = new MyRect(){rect = rect};
    endlessTextRect = new Rect(textRect);


    //mapCards
    float mapHeight = Screen.height * .21f;
    float mapWidth = mapbutIcon.width * (mapHeight / mapbutIcon.height);
    Rect mapRect = new Rect((Screen.width-mapWidth)/2,
                               Screen.height*.75f,
                               mapWidth,
                               mapHeight);
    mapbutRect = new MyRect(){rect = mapRect};
  }

  /// <summary>
  /// Scales all four inset values by `_percent` (`Screen.width / 480`), so a 960-wide screen
  /// doubles them.
  /// </summary>
  private void AdjustResolution(GUITexture obj){
    obj.pixelInset = new Rect(obj.pixelInset.x * _percent,
                             obj.pixelInset.y * _percent,
                             obj.pixelInset.width * _percent,
                             obj.pixelInset.height * _percent);
  }

  /// <summary>
  /// Keeps the cards icon 1% from the left with its top at 99% of the screen height, scaling its
  /// inset size by `_percent`.
  /// </summary>
  private void CalcTopButtons() {
    cardsIcon.pixelInset = new Rect(Screen.width * .01f, Screen.height * .99f - cardsIcon.pixelInset.height * _percent,
                                    cardsIcon.pixelInset.width * _percent,
                                    cardsIcon.pixelInset.height * _percent);
  }

  /// <summary>
  /// Opens the redeem-code popup with an empty input. `normal` chooses the prompt sprite and title;
  /// false chooses the error sprite and title. Drawing of the level GUI is stopped while the popup
  /// is open.
  /// </summary>
  public void showExchange(bool normal) {
    MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
    isExchangeHidden = false;
    exchange.gameObject.SetActive(true);
    Transform title= exchange.transform.FindChild("title");
    Transform input = exchange.transform.FindChild("InputField");
    Transform textInput = input.transform.FindChild("Text");
    textInput.GetComponent<Text>().text = string.Empty;
    if (normal) {
      exchange.sprite = (Sprite)Resources.Load("tallaza/img/pop-duihuanma0",typeof(Sprite));
      title.GetComponent<Text>().text = "输  入  兑  换  码";
    } else {
      exchange.sprite = (Sprite)Resources.Load("tallaza/img/pop-duihuanma1",typeof(Sprite));
      title.GetComponent<Text>().text = "兑  换  码  错  误  !";
    } 
  }

  public void HideExchange() {
    MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
    isExchangeHidden = true;
    exchange.gameObject.SetActive(false);
  }
  
  /// <summary>
  /// An empty code shows the error view. The fixed built-in code grants reward type 6 once,
  /// recorded in the plain "loc_code" pref, and shows the error view on reuse. Any other code is
  /// sent to the server.
  /// </summary>
  public void ExchangeSubmit() {
    MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
    Transform input = exchange.transform.FindChild("InputField");
    Transform textInput = input.transform.FindChild("Text");
    string code = textInput.GetComponent<Text>().text;
    if (code.Length > 0) {
      if (code.CompareTo("HI63RE") == 0) {
        if (PlayerPrefs.HasKey("loc_code") && PlayerPrefs.GetInt("loc_code") == 1) {
          showExchange(false);
        } else {
          ShowCodeInfo(6);
          PlayerPrefs.SetInt("loc_code", 1);
          HideExchange();
        }
      } else {
        StartCoroutine(GetCode(code));
      }
    } else {
      showExchange(false);
    }
  }

  /// <summary>
  /// Looks up the code at `sdk.codeurl` followed by the code. A reply of "error", or a reply that
  /// is not an integer, shows the error view. An integer closes the popup and shows the matching
  /// reward message. On a request error nothing changes and the popup stays open.
  /// </summary>
  private IEnumerator GetCode(string code) {
    string url = sdk.codeurl + code;
    WWW www = new WWW(url);
    yield return www;
    if (www.isDone && string.IsNullOrEmpty(www.error)) {
      if (www.text.CompareTo("error") == 0) {
        showExchange(false);
      } else {
        int number;
        if (int.TryParse(www.text, out number)) {
          HideExchange();
          ShowCodeInfo(number);
          // Set after `HideExchange` so the level GUI stays hidden behind the reward message until
          // `HideCodeInfo` restores it.
          isExchangeHidden = false;
        } else {
          showExchange(false);
        }
      }
    }
  }

  /// <summary>
  /// Shows the message box with a fixed header and appends the reward line for types 1 to 6; any
  /// other type leaves only the header.
  /// </summary>
  public void ShowCodeInfo(int type) {
    codeMessageBox.SetActive(true);
    Transform info = codeMessageBox.transform.FindChild("info");
    string tips = "输入成功\n\n获得 ";
    switch(type) {
    case 1:
      tips += "金币 X 18000";
      break;
    case 2:
      tips += "金币 X 39000";
      break;
    case 3:
      tips += "金币 X 84000";
      break;
    case 4:
      tips += "金币 X 90000，全武器解锁";
      break;
    case 5:
      tips += "金币 X 10000，体力x5";
      break;
    case 6:
      tips += "金币 X 5000";
      break;
    }
    info.GetComponent<Text>().text = tips; 
  }

  /// <summary>
  /// Closes the reward message and lets `OnGUI` draw the level GUI again.
  /// </summary>
  public void HideCodeInfo() {
    MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
    codeMessageBox.SetActive(false);
    isExchangeHidden = true;
  }

  public void LoadShop(){
    MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
    GameManager.Shop();
  }

  public void LoadGetmore(){
    MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
    GameManager.InAPScreen(false);
    Debug.Log(" LoadGetmore()");

  }
}

/// <summary>
/// Pairs a weapon with its upgrade stats and GUI textures. `weaponID` and `price` read from the
/// weapon, and `isBought` reads and writes through to `upgradeStats`, so both must be assigned
/// before these properties are used.
/// </summary>
public class WeaponIcon{
  public bool primary;
  public IWeapon weapon;
  public WeaponParams upgradeStats;
  public GUITexture guiTexture;
  public GUITexture lockIcon;
  public Transform _transform;
  public static string sec="YOUR_SECRET_HERE";
  public string weaponID{get{return weapon.weaponID;}}
  public int price{get{return weapon.price;}}
  public bool isBought{get{return upgradeStats.isBought; }set{upgradeStats.isBought = value;}}
}
