// The scenes, built the way the engine would load them: every object the scripts find by field or
// tag, wired as a designer would in the editor. Art is blank: images are plain coloured objects.
using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Computed once for the class: a Resources folder beside the running program's base directory,
    /// the folder every Data call reads from.
    /// </summary>
    static string resources = Path.Combine(AppContext.BaseDirectory, "Resources");

    /// <summary>
    /// Binds each builder to a scene index and a name; nothing is built here, because the methods
    /// are only passed along as delegates.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, "Main", BuildMain);
        Engine.RegisterScene(1, "Text", BuildText);
        Engine.RegisterScene(2, "FinaleScene v2", BuildFinale);
    }

    static string Data(string file)
    {
        // Reads the whole file as one string. A missing file makes File.ReadAllText throw, so the
        // scene build stops at that step instead of carrying on with an empty template.
        return File.ReadAllText(Path.Combine(resources, file));
    }

    static GameObject Obj(string name, GameObject parent, string tag = null)
    {
        // With a null parent the object stays at the scene root. A tag is set only when one is
        // passed, so untagged objects keep the default.
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.SetParent(parent.transform);
        if (tag != null)
            g.tag = tag;
        return g;
    }

    static T Add<T>(string name, GameObject parent, string tag = null) where T : Component
    {
        // Every component gets a fresh object of its own, so no two components built this way
        // share a GameObject.
        return Obj(name, parent, tag).AddComponent<T>();
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent, float alpha = 1f)
    {
        Image i = Add<Image>(name, parent);
        // Every image gets the same mid grey and only alpha varies. With 0 the object is present
        // and wired but not visible until a script changes its colour.
        i.color = new Color(0.5f, 0.5f, 0.5f, alpha);
        return i;
    }

    // A UI Button on its own Image, clicked through the typed commands.
    static Button Click(string name, GameObject parent, Action onClick, string label = null)
    {
        Image i = Img(name, parent);
        // The Button sits on the same object as the Image, which is its clickable graphic.
        Button b = i.gameObject.AddComponent<Button>();
        // The given action is the only listener, so a click runs exactly that callback.
        b.onClick.AddListener(onClick);
        // The label is a child named Label and exists only when a label is passed; unlabelled
        // buttons have no text child.
        if (label != null)
            Text("Label", i.gameObject, label);
        return b;
    }

    // A pressable game button: [Top [Text], StepHint, HintImage, SettingsImage, HintText, HintTitle,
    // Underline, LangImage], each part a field of ButtonScript.
    static ButtonScript Button(string name, GameObject parent, GameObject[] mgrs)
    {
        Image back = Img(name, parent);
        // The back image's object carries the ButtonScript. Every part below is its child, and the
        // Text is nested one level deeper under Top.
        ButtonScript b = back.gameObject.AddComponent<ButtonScript>();
        Image top = Img("Top", back.gameObject);
        b.topImage = top.gameObject;
        b.myDisplayText = Text("Text", top.gameObject);
        b.myHint = Text("StepHint", back.gameObject);
        // The hint, settings, underline and language images start at alpha 0: hidden, but already
        // assigned.
        b.hintImage = Img("HintImage", back.gameObject, 0f);
        b.settingsImage = Img("SettingsImage", back.gameObject, 0f);
        b.myHintText = Text("HintText", back.gameObject);
        b.myHintTitle = Text("HintTitle", back.gameObject);
        b.myUnderLine = Img("Underline", back.gameObject, 0f);
        b.myLangImage = Img("LangImage", back.gameObject, 0f);
        b.depressValue = 10f;
        // Starting grey for the reflection pass below.
        float shade = 0.3f;
        // Gives every public Color field of ButtonScript a grey. The shades run 0.3, 0.35, 0.4 and
        // so on in steps of 0.05, wrapping to 0.3 once the value passes 0.9. Reflection returns
        // fields in no guaranteed order, so which field gets which shade is unspecified; only
        // consecutive fields differ.
        foreach (FieldInfo f in typeof(ButtonScript).GetFields())
        {
            if (f.FieldType == typeof(Color))
            {
                f.SetValue(b, new Color(shade, shade, shade, 1f));
                shade = shade > 0.9f ? 0.3f : shade + 0.05f;
            }
        }
        // mgrs is read by position and must follow BuildMain's order: 0 level, 1 animation, 2
        // game, 3 sound, 4 player, 5 UI, 6 social. An array shorter than seven throws
        // IndexOutOfRangeException here, and a reordered one miswires every button without any
        // error.
        b.levelMgr = mgrs[0];
        b.animateMgr = mgrs[1];
        b.gameMgr = mgrs[2];
        b.audioMgr = mgrs[3];
        b.playerMgr = mgrs[4];
        b.uiMgr = mgrs[5];
        b.socialMgr = mgrs[6];
        return b;
    }

    // A menu or daily entry: [Number, Highlight (Image) [Text], Label]; a settings entry:
    // [Number [Text], Highlight [Image, Text], Label].
    static GameObject Entry(string name, GameObject parent, string label, bool settings = false)
    {
        // An entry's children are, in order, Number, Highlight and Label; the root itself carries
        // no graphic.
        GameObject e = Obj(name, parent);
        Text("Text", Obj("Number", e), "");
        // Menu entries make Highlight an image; settings entries make it a plain object that holds
        // a Marker image instead.
        GameObject highlight = settings ? Obj("Highlight", e) : Img("Highlight", e).gameObject;
        if (settings)
            Img("Marker", highlight);
        // The highlighted form wraps the label, so STORY shows as "> STORY <".
        Text("Text", highlight, "> " + label + " <");
        // Starts hidden, so only the plain Label shows until something activates the highlight.
        highlight.SetActive(false);
        Text("Label", e, label);
        return e;
    }

    static void BuildMain()
    {
        // Managers, each on its own object.
        ManagerScript game = Add<ManagerScript>("GameManager", null, "GameController");
        LevelsScript levels = Add<LevelsScript>("LevelManager", null, "LevelManager");
        AnimateScript animate = Add<AnimateScript>("AnimationManager", null, "AnimationController");
        // The sound manager is a bare object so that its AudioSources can be added before
        // AudioScript.
        GameObject soundObj = Obj("SoundManager", null, "SoundController");
        PlayerScript player = Add<PlayerScript>("PlayerManager", null, "Player");
        UIScript ui = Add<UIScript>("UIManager", null, "UIManager");
        SocialScript social = Add<SocialScript>("SocialManager", null, "SocialMgr");
        // From here on the managers carry no tag, so a lookup by tag cannot reach them; they are
        // wired through the fields set later.
        CursorScript cursor = Add<CursorScript>("CursorManager", null);
        LocalizationManager localization = Add<LocalizationManager>("LocalizationManager", null);
        AdScript ads = Add<AdScript>("AdManager", null);
        IAPScript iap = Add<IAPScript>("IAPManager", null);
        AnalyticsScript analytics = Add<AnalyticsScript>("AnalyticsManager", null);
        ClickyScript clicky = Add<ClickyScript>("ClickyManager", null);
        TutorialScript tutorial = Add<TutorialScript>("TutorialManager", null);
        DailyScript daily = Add<DailyScript>("DailyManager", null);
        LevelDataManager levelData = Add<LevelDataManager>("LevelDataManager", null);
        MenuAnimationScript menuAnimation = Add<MenuAnimationScript>("MenuAnimation", null);
        MapManagerScript map = Add<MapManagerScript>("MapManager", null);
        TransitionManagerScript transition = Add<TransitionManagerScript>("TransitionManager", null);
        DotAnimationScript dots = Add<DotAnimationScript>("DotAnimation", null);
        // The four AudioSources go on first, so they are already present on the object when
        // AudioScript is added.
        for (int i = 0; i < 4; i++)
            soundObj.AddComponent<AudioSource>();
        AudioScript sound = soundObj.AddComponent<AudioScript>();
        // Each clip is an empty AudioClip carrying only a name. The position of each name in this
        // list is its index in allClips.
        string[] clipNames = { "click1", "click2", "click3", "click4", "release1", "release2", "release3", "release4", "win", "start", "lose", "logo" };
        sound.allClips = new AudioClip[clipNames.Length];
        for (int i = 0; i < clipNames.Length; i++)
            sound.allClips[i] = new AudioClip { name = clipNames[i] };
        // The positional manager list handed to every Button call: level, animation, game, sound,
        // player, UI, social.
        GameObject[] mgrs = { levels.gameObject, animate.gameObject, game.gameObject, soundObj, player.gameObject, ui.gameObject, social.gameObject };

        GameObject canvas = Obj("Canvas", null);

        // The game screen.
        GameObject gamePanel = Obj("Game", canvas);
        GameObject screen = Obj("Screen", gamePanel);
        Image speech = Img("Speech", screen, 0f);
        // The speech bubble is wired as its GameObject, not as the Image.
        ui.speechText = speech.gameObject;
        ui.currentSumText = Text("Display", screen);
        ui.numofTriesText = Text("Moves", screen);
        ui.movesBackdrop = Img("MovesBack", screen, 0f);
        ui.levelText = Text("Level", screen);
        GameObject goals = Obj("Goals", gamePanel);
        ui.targetText = Text("GoalLabel", goals, "GOAL");
        ui.goalBackdrop = Img("GoalBack", goals, 0f);
        ui.goalBackgroundBig = Img("GoalBackBig", goals, 0f);
        ui.goalBackgroundSmall = Img("GoalBackSmall", goals, 0f);
        // Ten goal slots, each a hidden image with a Text child. Both arrays are filled in the
        // same loop, so levelGoalBack[i] and levelGoalText[i] always belong together.
        ui.levelGoalText = new TextMeshProUGUI[10];
        ui.levelGoalBack = new Image[10];
        for (int i = 0; i < 10; i++)
        {
            ui.levelGoalBack[i] = Img("Goal" + i, goals, 0f);
            ui.levelGoalText[i] = Text("Text", ui.levelGoalBack[i].gameObject);
        }
        // Six pairs of portal markers on the screen. Each image starts hidden, is told apart only
        // by its sprite name (portal-in or portal-out), and carries a HintButtonScript.
        ui.bottomPortalArrows = new GameObject[6];
        ui.topPortalArrows = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            ui.bottomPortalArrows[i] = Img("BottomPortal" + i, screen, 0f).gameObject;
            ui.bottomPortalArrows[i].GetComponent<Image>().sprite = new Sprite { name = "portal-in" };
            ui.bottomPortalArrows[i].AddComponent<HintButtonScript>();
            ui.topPortalArrows[i] = Img("TopPortal" + i, screen, 0f).gameObject;
            ui.topPortalArrows[i].GetComponent<Image>().sprite = new Sprite { name = "portal-out" };
            ui.topPortalArrows[i].AddComponent<HintButtonScript>();
        }

        // Six cursor slots, each with the children Box, Text and Underline. The text starts as a
        // single space, and values stays an array of six nulls.
        cursor.cursors = new GameObject[6];
        cursor.values = new string[6];
        GameObject cursorParent = Obj("Cursors", screen);
        for (int i = 0; i < 6; i++)
        {
            GameObject c = Obj("Cursor" + i, cursorParent);
            Img("Box", c, 0f);
            Text("Text", c, " ");
            Img("Underline", c, 0f);
            cursor.cursors[i] = c;
        }
        cursor.cursorParent = cursorParent;
        cursor.cursorModeButton = Img("CursorMode", screen).gameObject;
        cursor.cursorModeText = Text("Text", cursor.cursorModeButton);
        // The cursor and the UI hold the same Display text object, so a write through either field
        // shows in both.
        cursor.currentSumText = ui.currentSumText;

        GameObject board = Obj("Board", gamePanel);
        // Nine grid buttons. myButtonIndex is set after construction, so the i-th button knows it
        // is slot i.
        game.allButtons = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            ButtonScript b = Button("Grid" + i, board, mgrs);
            b.myButtonIndex = i;
            game.allButtons[i] = b.gameObject;
        }
        // Assigns the same array reference, so allOperatorButtons and allButtons are one array.
        game.buttons.allOperatorButtons = game.allButtons;
        ButtonScript up = Button("Up", board, mgrs);
        ButtonScript left = Button("Left", board, mgrs);
        ButtonScript down = Button("Down", board, mgrs);
        ButtonScript right = Button("Right", board, mgrs);
        // The arrow order in this array is up, left, down, right.
        game.buttons.allArrowButtons = new GameObject[] { up.gameObject, left.gameObject, down.gameObject, right.gameObject };
        game.buttons.enterButton = Button("Enter", board, mgrs).gameObject;
        game.buttons.clearButton = Button("Clear", board, mgrs).gameObject;
        game.buttons.hintButton = Button("Hint", board, mgrs).gameObject;
        game.buttons.menuButton = Button("Menu", board, mgrs).gameObject;
        game.buttons.settingButton = Button("Settings", board, mgrs).gameObject;
        game.buttons.createButton = Button("Create", board, mgrs).gameObject;
        // The cursor holds the very same arrow and enter objects as game.buttons.
        cursor.upArrow = up.gameObject;
        cursor.leftArrow = left.gameObject;
        cursor.downArrow = down.gameObject;
        cursor.rightArrow = right.gameObject;
        cursor.enterButton = game.buttons.enterButton;

        // The sticker the R and T keys peel.
        animate.mainGamePanel = gamePanel;
        // A panel on a canvas is moved through its RectTransform (cameraShakeMainPanel).
        gamePanel.AddComponent<RectTransform>();
        // The sticker and its parts are children of the game panel, so they move with it.
        GameObject sticker = Obj("Sticker", gamePanel);
        animate.pageCurl = sticker;
        animate.back = Img("StickerBack", sticker, 0f).gameObject;
        animate.front = Img("StickerFront", sticker, 0f).gameObject;
        animate.stickerText = Text("StickerText", sticker, "PEEL");
        // White with alpha 0, so the PEEL text starts invisible.
        animate.stickerText.color = new Color(1f, 1f, 1f, 0f);
        // The start and end markers are separate children of the sticker, each carrying its own
        // RectTransform.
        animate.startPos = Obj("StickerStart", sticker).AddComponent<RectTransform>();
        animate.endPos = Obj("StickerEnd", sticker).AddComponent<RectTransform>();

        // The menu and its intro.
        GameObject menuPanel = Obj("MenuPanel", canvas);
        ui.menuPanel = menuPanel;
        menuAnimation.logo = Img("Logo", menuPanel, 0f).gameObject;
        // The intro cover, the city and the explosion back are the only full-alpha images in the
        // menu; the other menu images start at alpha 0.
        menuAnimation.cover = Img("IntroCover", menuPanel).gameObject;
        menuAnimation.city = Img("City", menuPanel).gameObject;
        menuAnimation.cityParent = Obj("CityParts", menuPanel);
        menuAnimation.bodyShadowParent = Obj("ShadowParts", menuPanel);
        // Four hidden parts under each parent; the same names repeat under both parents.
        for (int i = 0; i < 4; i++)
        {
            Img("Part" + i, menuAnimation.cityParent, 0f);
            Img("Part" + i, menuAnimation.bodyShadowParent, 0f);
        }
        menuAnimation.bodyShadow = Img("BodyShadow", menuPanel, 0f);
        menuAnimation.explosionBack = Img("ExplosionBack", menuPanel).gameObject;
        menuAnimation.explosion = Img("Explosion", menuPanel, 0f);
        menuAnimation.clickyParent = Obj("Clicky", menuPanel);
        // The Clicky group starts inactive.
        menuAnimation.clickyParent.SetActive(false);
        menuAnimation.title = Img("Title", menuPanel, 0f).gameObject;
        menuAnimation.buttonsBack = Obj("MenuButtonsBack", menuPanel);
        // Both fields point at the same object, so the back pieces and the menu buttons parent are
        // one hierarchy.
        menuAnimation.buttonsParent = menuAnimation.buttonsBack;
        // Three backs of three hidden pieces each, nine images in all.
        for (int i = 0; i < 3; i++)
        {
            GameObject piece = Obj("Back" + i, menuAnimation.buttonsBack);
            for (int j = 0; j < 3; j++)
                Img("Piece" + j, piece, 0f);
        }
        menuAnimation.buttons = Obj("MenuButtons", menuPanel);
        // The cursor keeps the three menu entries, and the group holding them starts inactive.
        cursor.storyButton = Entry("Story", menuAnimation.buttons, "STORY");
        cursor.dailyButton = Entry("Daily", menuAnimation.buttons, "DAILY");
        cursor.settingsButton = Entry("SettingsEntry", menuAnimation.buttons, "SETTINGS");
        menuAnimation.buttons.SetActive(false);
        menuAnimation.editButtons = Obj("EditMenuButtons", menuPanel);
        // The edit menu repeats Story, Daily and Settings and adds Edit and Reset. Of these, only
        // Edit is kept in a field; the others exist only as children of editButtons.
        Entry("EditStory", menuAnimation.editButtons, "STORY");
        Entry("EditDaily", menuAnimation.editButtons, "DAILY");
        Entry("EditSettings", menuAnimation.editButtons, "SETTINGS");
        menuAnimation.editButton = Entry("Edit", menuAnimation.editButtons, "EDIT");
        Entry("Reset", menuAnimation.editButtons, "RESET");
        menuAnimation.editButtons.SetActive(false);
        // The full-panel block calls skipIntro when clicked. Its grey is replaced with fully
        // transparent black, so it catches taps without showing.
        menuAnimation.screenBlock = Click("ScreenBlock", menuPanel, menuAnimation.skipIntro).GetComponent<Image>();
        menuAnimation.screenBlock.color = new Color(0f, 0f, 0f, 0f);
        menuAnimation.white = Color.white;
        menuAnimation.black = Color.black;
        // Intro timings used by the menu animation: flash 0.2, explosion 0.5, delay 0.1.
        menuAnimation.flashTime = 0.2f;
        menuAnimation.explosionTime = 0.5f;
        menuAnimation.delayTime = 0.1f;

        // The daily challenge panel.
        GameObject dailyPanel = Obj("DailyPanel", canvas);
        ui.dailyModePanel = dailyPanel;
        // Both daily labels are wired as objects; the completion label starts inactive.
        cursor.dailyChallengeParent = Text("DailyChallenge", dailyPanel, "DAILY CHALLENGE").gameObject;
        cursor.dailyChallengeComplete = Text("DailyComplete", dailyPanel, "CHALLENGE COMPLETE").gameObject;
        cursor.dailyChallengeComplete.SetActive(false);
        menuAnimation.dailyButtons = Obj("DailyButtons", dailyPanel);
        cursor.dailyStartButton = Entry("DailyStart", menuAnimation.dailyButtons, "START");
        GameObject dailyBack = Entry("DailyBack", menuAnimation.dailyButtons, "BACK");
        // The Back entry's root has no Image, so the Button goes straight onto it and calls
        // dailyToMenu on click.
        Button dailyBackButton = dailyBack.AddComponent<Button>();
        dailyBackButton.onClick.AddListener(cursor.dailyToMenu);
        // The whole daily panel starts inactive.
        dailyPanel.SetActive(false);

        // The settings panel: the list on the left, touch buttons on the right.
        GameObject settingsPanel = Obj("SettingsPanel", canvas);
        ui.settingsPanel = settingsPanel;
        GameObject list = Obj("SettingsList", settingsPanel);
        cursor.settingsParent = list;
        // The order of the Entry calls into the list is the order of settingsButtons below.
        GameObject levelEntry = Entry("LevelSelect", list, "LEVEL", true);
        // currLevel is a fourth child, Value, on the Level entry after its Label, and it is the
        // same object as ui.levelSelectLevelText.
        cursor.currLevel = Text("Value", levelEntry, "1");
        ui.levelSelectLevelText = cursor.currLevel;
        cursor.musicVol = Text("Value", Entry("Music", list, "MUSIC", true), "ON");
        GameObject removeAds = Entry("RemoveAds", list, "REMOVE ADS", true);
        cursor.rewardText = Text("Value", Entry("Reward", list, "REWARD VIDEO", true), "OFF");
        cursor.englishButton = Entry("English", list, "ENGLISH", true);
        cursor.englishText = Text("Value", cursor.englishButton, "");
        cursor.twitterButton = Entry("Twitter", list, "TWITTER", true);
        // Restore is created inside this initializer, after Twitter and before Back, so it is the
        // seventh child of the list.
        ui.adSettingsButtons = new GameObject[] { removeAds, Entry("Restore", list, "RESTORE", true) };
        Entry("Back", list, "BACK", true);
        // Sized from the list's children at this point, which is eight entries, copied in child
        // order.
        cursor.settingsButtons = new GameObject[list.transform.childCount];
        for (int i = 0; i < cursor.settingsButtons.Length; i++)
            cursor.settingsButtons[i] = list.transform.GetChild(i).gameObject;
        // Runs parallel to settingsButtons: state i names entry i, so levelSelect goes with
        // LevelSelect and restore with the seventh child, Restore. Adding an entry to the list
        // needs a matching state at the same index.
        cursor.allSettingsStates = new CursorScript.settingsState[] { CursorScript.settingsState.levelSelect, CursorScript.settingsState.music, CursorScript.settingsState.removeAds, CursorScript.settingsState.reward, CursorScript.settingsState.english, CursorScript.settingsState.twitter, CursorScript.settingsState.restore, CursorScript.settingsState.back };
        // The SFX value sits on the panel, not in the list, so it is not counted among the
        // settings entries; it starts inactive.
        cursor.sfxVol = Text("SfxVolume", settingsPanel, "10");
        cursor.sfxVol.gameObject.SetActive(false);
        GameObject rightSide = Obj("SettingsRight", settingsPanel);
        cursor.settingsParentRight = rightSide;
        // Each touch button on the right side is given its type, made active and labelled.
        Preset(Button("LevelUp", rightSide, mgrs), ButtonScript.ButtonType.levelincrement, "+");
        Preset(Button("LevelDown", rightSide, mgrs), ButtonScript.ButtonType.leveldecrement, "-");
        // The sign-in buttons get an empty label; their status shows in a separate Status text
        // child that starts at SIGN IN.
        ButtonScript googlePlay = Preset(Button("GooglePlay", rightSide, mgrs), ButtonScript.ButtonType.googleplay, "");
        cursor.googlePlayText = Text("Status", googlePlay.gameObject, "SIGN IN");
        ButtonScript gameCenter = Preset(Button("GameCenter", rightSide, mgrs), ButtonScript.ButtonType.gamecenter, "");
        cursor.gameCenterText = Text("Status", gameCenter.gameObject, "SIGN IN");
        Preset(Button("Achievements", rightSide, mgrs), ButtonScript.ButtonType.achievements, "ACHIEVEMENTS");
        Preset(Button("Leaderboard", rightSide, mgrs), ButtonScript.ButtonType.leaderboard, "LEADERBOARD");
        ButtonScript language = Preset(Button("Language", rightSide, mgrs), ButtonScript.ButtonType.engLang, "");
        // The language label sits beside the button on the right side, not inside it.
        ui.languageButtonText = Text("LanguageText", rightSide, "ENGLISH");
        ui.englangGreenSprite = new Sprite { name = "englang-green" };
        ui.englangGraySprite = new Sprite { name = "englang-gray" };
        // The language image starts on the gray sprite. A white colour shows the sprite untinted,
        // replacing the hidden grey that Img set.
        language.myLangImage.sprite = ui.englangGraySprite;
        language.myLangImage.color = Color.white;
        Click("SettingsBack", settingsPanel, cursor.settingsToMenu, "BACK");

        // The tutorial panel over the game screen.
        GameObject tutorialPanel = Click("TutorialPanel", canvas, tutorial.nextStep).gameObject;
        // The game and tutorial managers share the one panel object.
        game.tutorialPanel = tutorialPanel;
        tutorial.tutorialPanel = tutorialPanel;
        tutorial.step1Text = Text("Step1", tutorialPanel, "TAP THE BUTTONS");
        tutorial.step1Arrow = Img("Arrow1", tutorialPanel);
        tutorial.step1Arrow.sprite = new Sprite { name = "arrow" };
        tutorial.step2Text = Text("Step2", tutorialPanel, "REACH THE GOAL");
        tutorial.step2Arrow = Img("Arrow2", tutorialPanel);
        // Both arrows use the same Sprite instance.
        tutorial.step2Arrow.sprite = tutorial.step1Arrow.sprite;
        tutorial.gameMgr = game.gameObject;
        tutorial.clickyMgr = clicky.gameObject;
        tutorial.animateMgr = animate.gameObject;
        tutorial.playerMgr = player.gameObject;

        // The world map the finale shows.
        GameObject worldMap = Obj("WorldMap", canvas);
        // The menu animation and the map manager share the world map object.
        menuAnimation.worldMap = worldMap;
        map.worldMapPanel = worldMap;
        // The map holds the game screen's existing goals and screen objects instead of building
        // its own.
        map.goalsPanel = goals;
        map.screenPanel = screen;
        map.blockScreen = Img("MapBlock", worldMap, 0f);
        map.nameBack = Img("NameBack", worldMap, 0f);
        map.accessPointNumber = Text("AccessPoint", worldMap);
        map.countryName = Text("Region", worldMap);
        string[] regions = { "NORTH AMERICA", "NORTH AFRICA", "SOUTH AMERICA", "SOUTH AFRICA", "EUROPE", "MIDDLE EAST", "RUSSIA", "INDIA", "SOUTH EAST ASIA", "AUSTRALIA" };
        // Regions and countries pair by index, and number is the index plus one: EUROPE, at index
        // 4, gets number 5.
        MapManagerScript.oneCountry[] countries = { map.countries.northAmerica, map.countries.northAfrica, map.countries.southAmerica, map.countries.southAfrica, map.countries.europe, map.countries.middleEast, map.countries.russia, map.countries.india, map.countries.southEastAsia, map.countries.australia };
        for (int i = 0; i < countries.Length; i++)
        {
            countries[i].name = regions[i];
            countries[i].number = i + 1;
            // Fill and outline are full-alpha images, named Fill0 to Fill9 and Outline0 to
            // Outline9.
            countries[i].fill = Img("Fill" + i, worldMap);
            countries[i].outline = Img("Outline" + i, worldMap);
        }
        map.flashTime = 0.2f;
        map.flashLoopTime = 0.5f;
        map.mapDelay = 1f;
        map.screen = Color.black;
        map.text = Color.white;
        // The map starts inactive.
        worldMap.SetActive(false);

        // The level editor: panels open at scale 0, a numpad and the operator list. Its controls are
        // blank images, tapped by name.
        GameObject editor = Obj("Editor", canvas);
        levelData.background = Img("EditBackground", editor, 0f);
        levelData.editColor = new Color(0.2f, 0.3f, 0.6f, 1f);
        levelData.playColor = new Color(0.1f, 0.1f, 0.1f, 1f);
        // Save calls storeLevel and starts hidden.
        levelData.saveButton = Click("Save", editor, levelData.storeLevel, "SAVE").gameObject;
        levelData.saveButton.SetActive(false);
        levelData.dot = Img("Dot", editor).gameObject;
        // Each edit control opens its panel by passing true; the panel's OK control, built by
        // Panel, passes false.
        Click("EditMoves", editor, () => levelData.editMoves(true));
        Click("EditTotal", editor, () => levelData.editStartingTotal(true));
        Click("EditLevel", editor, () => levelData.editLevelID(true));
        Click("EditGoals", editor, () => levelData.editGoals(true));
        Click("EditPortals", editor, () => levelData.editPortals(true));
        Click("HidePanels", editor, levelData.hidePanels);
        levelData.movesPanel = Panel("MovesPanel", editor, "MovesDone", () => levelData.editMoves(false));
        // The Value text is added after the OK control, so it is the panel's second child.
        levelData.currentMovesText = Text("Value", levelData.movesPanel, "0");
        levelData.totalPanel = Panel("TotalPanel", editor, "TotalDone", () => levelData.editStartingTotal(false));
        levelData.currentTotalText = Text("Value", levelData.totalPanel, "0");
        levelData.levelIDPanel = Panel("LevelPanel", editor, "LevelDone", () => levelData.editLevelID(false));
        levelData.currentLevelText = Text("Value", levelData.levelIDPanel, "0");
        Click("LevelIdUp", levelData.levelIDPanel, () => levelData.increaseLevel(true), "+");
        Click("LevelIdDown", levelData.levelIDPanel, () => levelData.increaseLevel(false), "-");
        levelData.buttonEditPanel = Panel("ButtonPanel", editor, "ButtonDone", () => levelData.editButton(false));
        // The preview is a full game button with the same manager wiring as the grid.
        levelData.buttonEdit = Button("ButtonPreview", levelData.buttonEditPanel, mgrs).gameObject;
        levelData.firstString = Text("Value1", levelData.buttonEditPanel, "0");
        levelData.secondString = Text("Value2", levelData.buttonEditPanel, "0");
        levelData.highlightText = Img("ValueHighlight", levelData.buttonEditPanel);
        Click("EditValue1", levelData.buttonEditPanel, () => levelData.editValues(1), "1ST");
        Click("EditValue2", levelData.buttonEditPanel, () => levelData.editValues(2), "2ND");
        Click("DeleteButton", levelData.buttonEditPanel, levelData.deleteButton, "DELETE");
        // The dropdown is a bare component; its choices are driven by the Op buttons below.
        levelData.chooseOperator = Add<Dropdown>("Operator", levelData.buttonEditPanel);
        // The listener ignores the new value and calls changeOperator without arguments, so the
        // dropdown's value must already be set when the event fires.
        levelData.chooseOperator.onValueChanged.AddListener(v => levelData.changeOperator());
        // One Op button per operatorType value. A tap sets the dropdown to that value's integer
        // and only then fires the event, so for the value whose integer is 2, value becomes 2
        // before changeOperator runs.
        foreach (LevelsScript.operatorType type in Enum.GetValues(typeof(LevelsScript.operatorType)))
        {
            int index = (int)type;
            Click("Op" + type, levelData.chooseOperator.gameObject, () =>
            {
                levelData.chooseOperator.value = index;
                levelData.chooseOperator.onValueChanged.Invoke(index);
            });
        }
        levelData.goalPanel = Panel("GoalPanel", editor, "GoalsDone", () => levelData.editGoals(false));
        levelData.goalParent = Obj("GoalSlots", levelData.goalPanel);
        // The loop copies i into slot, so each closure sends its own digit: GoalSlot3 sends "3".
        // Capturing the shared loop variable directly would make every slot send "10".
        for (int i = 0; i < 10; i++)
        {
            string slot = i.ToString();
            Text("Text", Click("GoalSlot" + i, levelData.goalParent, () => levelData.numPadButton(slot)).gameObject);
        }
        levelData.portalPanel = Panel("PortalPanel", editor, "PortalsDone", () => levelData.editPortals(false));
        levelData.topPortalParent = Obj("TopSlots", levelData.portalPanel);
        levelData.bottomPortalParent = Obj("BottomSlots", levelData.portalPanel);
        // Top slots send "1" to "6" and bottom slots send "-1" to "-6", so PortalBottom2 sends
        // "-2"; the sign tells top from bottom.
        for (int i = 1; i <= 6; i++)
        {
            string top = i.ToString();
            string bottom = (-i).ToString();
            Text("Text", Click("PortalTop" + i, levelData.topPortalParent, () => levelData.numPadButton(top)).gameObject, "^");
            Text("Text", Click("PortalBottom" + i, levelData.bottomPortalParent, () => levelData.numPadButton(bottom)).gameObject, "v");
        }
        // NONE sends "0".
        Click("PortalNone", levelData.portalPanel, () => levelData.numPadButton("0"), "NONE");
        GameObject numpad = Obj("Numpad", editor);
        // The digit keys send "0" to "9"; NumClear sends "-1".
        for (int i = 0; i < 10; i++)
        {
            string digit = i.ToString();
            Click("Num" + i, numpad, () => levelData.numPadButton(digit));
        }
        Click("NumClear", numpad, () => levelData.numPadButton("-1"));
        levelData.gameMgr = game.gameObject;
        levelData.uiMgr = ui.gameObject;
        // The level being edited, as set in the inspector: one blank operation per grid button.
        levelData.currentLevel.allOperations = new LevelsScript.oneOperation[9];
        for (int i = 0; i < 9; i++)
            levelData.currentLevel.allOperations[i] = new LevelsScript.oneOperation { thisString = "0", anotherString = "0" };
        levelData.fileName = "levels";
        // levels.json is read while the scene is built, so a missing file stops the build here.
        levelData.jsonTemplate = Data("levels.json");

        // Cover images and panels.
        ui.gameScreenCover = Img("GameCover", gamePanel, 0f);
        // Each prompt panel is a text object. Any close control is attached first, and then the
        // panel is set inactive.
        ui.dailyHintPanel = Text("DailyHintPanel", canvas, "WATCH A VIDEO FOR A HINT?").gameObject;
        ui.dailyHintPanel.SetActive(false);
        ui.ratemePanel = Text("RatemePanel", canvas, "ENJOYING THE GAME? RATE ME!").gameObject;
        Click("RatemeClose", ui.ratemePanel, ui.closeRatemePanel, "CLOSE");
        ui.ratemePanel.SetActive(false);
        ui.removeAdsPanel = Text("RemoveAdsPanel", canvas, "REMOVE ADS?").gameObject;
        Click("RemoveAdsClose", ui.removeAdsPanel, () => ui.triggerRemoveAdPanel(false), "CLOSE");
        ui.removeAdsPanel.SetActive(false);
        // The level value the rate-me prompt is tied to.
        ui.ratemeLevel = 6;
        game.coverImage = Img("Cover", canvas, 0f).gameObject;
        clicky.face = Img("ClickyFace", screen);
        clicky.winFace = new Sprite { name = "clicky-happy" };
        clicky.loseFace = new Sprite { name = "clicky-sad" };
        clicky.playingFace = new Sprite { name = "clicky" };
        // The face starts on the playing sprite. The win and lose faces are separate blank
        // sprites, told apart by name.
        clicky.face.sprite = clicky.playingFace;
        transition.cover = Img("TransitionCover", canvas, 0f);
        // Keeps the transition cover out of pointer raycasts, so it never swallows taps on the UI
        // beneath it.
        transition.cover.raycastTarget = false;
        // StartButton is a bare object with no graphic and no Button.
        game.startButton = Obj("StartButton", canvas);

        // Manager links a designer sets in the inspector.
        game.playerMgr = player.gameObject;
        game.soundMgr = soundObj;
        game.animateMgr = animate.gameObject;
        game.uiMgr = ui.gameObject;
        game.levelsMgr = levels.gameObject;
        game.tutMgr = tutorial.gameObject;
        game.adMgr = ads.gameObject;
        game.analyticsMgr = analytics.gameObject;
        game.clickyMgr = clicky.gameObject;
        game.iapMgr = iap.gameObject;
        animate.uiMgr = ui.gameObject;
        animate.levelMgr = levels.gameObject;
        animate.audioMgr = soundObj;
        animate.gameMgr = game.gameObject;
        animate.clickyMgr = clicky.gameObject;
        sound.gameMgr = game.gameObject;
        cursor.uiMgr = ui.gameObject;
        cursor.gameMgr = game.gameObject;
        levels.gameMgr = game.gameObject;
        player.uiMgr = ui.gameObject;
        ui.gameMgr = game.gameObject;
        ui.socialMgr = social.gameObject;
        // The button font is a blank asset identified only by its name.
        localization.buttonFont = new TMP_FontAsset { name = "CJK" };

        // Designer values.
        string[][] letters = { new[] { "O" }, new[] { "I" }, new[] { "A", "B", "C" }, new[] { "D", "E", "F" }, new[] { "G", "H", "I" }, new[] { "J", "K", "L" }, new[] { "M", "N", "O" }, new[] { "P", "Q", "R", "S" }, new[] { "T", "U", "V" }, new[] { "W", "X", "Y", "Z" } };
        cursor.abc = new CursorScript.oneDigit[10];
        for (int i = 0; i < 10; i++)
            cursor.abc[i] = new CursorScript.oneDigit { letters = letters[i] };
        cursor.secretCode = new int[] { 2, 2, 4, 4, 1, 3, 1, 3 };
        // Sized from secretCode, eight entries, so both arrays always have the same length.
        cursor.buttonSeq = new int[cursor.secretCode.Length];
        ads.minimumLevelToShowAd = 5;
        ads.adLevelInterval = 3;
        // Sized 6 to match the six product IDs; adding a seventh ID without resizing throws
        // IndexOutOfRangeException.
        iap.allIAPs = new IAPScript.oneIAP[6];
        string[] products = { "hints5", "hints15", "hints40", "hints100", "hints250", "removeads" };
        for (int i = 0; i < products.Length; i++)
            iap.allIAPs[i] = new IAPScript.oneIAP { productID = products[i] };
        // Three more templates read from Resources; each stops the build if its file is missing.
        clicky.jsonTemplate = Data("clicky.json");
        daily.jsonTemplate = Data("daily.json");
        localization.jsonTemplate = Data("strings.json");
    }

    static ButtonScript Preset(ButtonScript b, ButtonScript.ButtonType type, string label)
    {
        // Sets the type, marks the button active and writes the label into its Top text, then
        // returns the same button so calls can be chained.
        b.myType = type;
        b.isActive = true;
        b.myDisplayText.text = label;
        return b;
    }

    // An editor panel, closed (scale 0) until its control opens it, with its close control.
    static GameObject Panel(string name, GameObject parent, string done, Action close)
    {
        GameObject p = Img(name, parent).gameObject;
        // Uses scale zero rather than SetActive(false), so the panel stays active and wired while
        // shrunk to nothing.
        p.transform.localScale = Vector3.zero;
        // The panel's own OK control runs close.
        Click(done, p, close, "OK");
        return p;
    }

    static void BuildText()
    {
        LocalizeScript text = Add<LocalizeScript>("TextManager", null, "TextManager");
        // The text scene holds one tagged manager with a single font entry, whose LCD font is a
        // blank named asset.
        text.allFonts = new LocalizeScript.oneFont[] { new LocalizeScript.oneFont { thisLCDFontMat = new TMP_FontAsset { name = "LCD" } } };
    }

    static void BuildFinale()
    {
        // The finale scene holds only its tagged manager.
        Add<FinaleScript>("FinaleManager", null, "FinaleManager");
    }
}
