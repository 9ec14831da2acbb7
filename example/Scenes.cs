// The host's scenes, built in code: just the objects and fields the scenes' scripts read, no art.
// Each scene's buttons are listed by name with the one call that button makes.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each scene builder starts with Begin, so Buttons and Watched hold only the entries of the scene
/// built last.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One name can stand for several objects: "restart" is made in the HUD, the win dialog and the
    /// lost dialog, and all of them share one call.
    /// </summary>
    public class Button
    {
        public List<GameObject> objects = new List<GameObject>();
        /// <summary>
        /// The call given by the first Press under this name; later Presses with the same name keep
        /// it and only add their object.
        /// </summary>
        public Action call;
    }

    /// <summary>
    /// Keyed by the press name, which need not be the object's name; see the objName argument of
    /// Press.
    /// </summary>
    public static readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
    /// <summary>Panels and dialogs whose showing the host reports.</summary>
    public static readonly List<GameObject> Watched = new List<GameObject>();

    /// <summary>
    /// Only maps each scene name to its builder method; nothing is built here.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("Game", Game);
    }

    /// <summary>
    /// The parent is attached before SetActive, so an object made with active false starts hidden
    /// under its parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>
    /// Returns its argument so it can wrap Obj inline.
    /// </summary>
    static GameObject Watch(GameObject go) { Watched.Add(go); return go; }

    /// <summary>
    /// With translate false the object has only a UILabel. With true it also gets TranslationCCText
    /// and ResizeFontTranslation, with every font slot filled from a child object.
    /// </summary>
    static UILabel Label(string name, GameObject parent, string text, bool translate = true)
    {
        GameObject go = Obj(name, parent);
        UILabel label = Add<UILabel>(go);
        label.text = text;
        if (translate)
        {
            TranslationCCText t = Add<TranslationCCText>(go);
            // The chained assignment makes all seven font fields hold the same UIFont, on a child
            // named after the label plus "Font".
            t.DefaultFont = t.FontJap = t.FontChinese = t.FontKorean = t.Foo96px = t.FontEL = t.FontTH = Add<UIFont>(Obj(name + "Font", go));
            Add<ResizeFontTranslation>(go);
        }
        return label;
    }

    /// <summary>
    /// objName lets the object be named apart from its key; for example the key "aotd" makes an
    /// object named "AppOfDay". Each pressable object gets a UIButton.
    /// </summary>
    static GameObject Press(string name, GameObject parent, Action call, string objName = null)
    {
        GameObject go = Obj(objName ?? name, parent);
        Add<UIButton>(go);
        // For a repeated name the first call is kept, so calls passed by later Presses under that
        // name are not used.
        if (!Buttons.ContainsKey(name)) Buttons[name] = new Button { call = call };
        Buttons[name].objects.Add(go);
        return go;
    }

    static void Begin()
    {
        Buttons.Clear();
        Watched.Clear();
    }

    /// <summary>
    /// Tagged "MainCamera"; the culling mask ~(1 &lt;&lt; 8) has every bit set but 256, so this
    /// camera does not draw the UI layer.
    /// </summary>
    static Camera MainCamera(string name)
    {
        GameObject go = Obj(name);
        go.tag = "MainCamera";
        Camera cam = Add<Camera>(go);
        cam.cullingMask = ~(1 << 8);
        return cam;
    }

    /// <summary>
    /// On layer 8 with a culling mask of exactly 1 &lt;&lt; 8. Among the cameras built here, it is
    /// then the one NGUITools.FindCameraForLayer(8) returns, since the main camera's mask lacks
    /// that bit.
    /// </summary>
    static Camera UICamera(GameObject root)
    {
        GameObject go = Obj("UICamera", root);
        go.layer = 8;
        Camera cam = Add<Camera>(go);
        cam.orthographic = true;
        // A half-height of 1 world unit makes the view 2 units tall, which is the height the
        // root's scale of 2 / Screen.height gives the screen's pixels. For example, a height of
        // 600 gives a scale of 1/300, and 300 local units reach the top edge.
        cam.orthographicSize = 1;
        cam.cullingMask = 1 << 8;
        // Under the root's scale this local z comes to -10 world units. For example, with a height
        // of 600, -3000 × 2/600 = -10, putting the camera at z 990, ten units in front of the root
        // at 1000.
        go.transform.localPosition = new Vector3(0, 0, -10 * Screen.height / 2f);
        Add<NGUICameraEx>(go);
        return cam;
    }

    /// <summary>NGUI's root: one local unit is one pixel of the screen's height.</summary>
    static GameObject UIRootObj()
    {
        GameObject root = Obj("UI Root");
        root.transform.localPosition = new Vector3(0, 0, 1000);
        root.transform.localScale = Vector3.one * (2f / Screen.height);
        Add<UIRoot>(root);
        return root;
    }

    /// <summary>
    /// The loading scene has only its camera script and the notification object.
    /// </summary>
    static void Loading()
    {
        Begin();
        Add<CameraLoadingScene>(MainCamera("Camera").gameObject);
        Add<IOSLocalNotif>(Obj("IOSLocalNotif"));
    }

    static void Home()
    {
        Begin();
        Camera cam = MainCamera("HomeCamera");
        GameObject root = UIRootObj();
        UICamera(root);
        // Every panel and dialog starts inactive and is watched, so the menu script's own choice
        // of what to show is what the host reports.
        GameObject home = Watch(Obj("PanelHome", root, false));
        GameObject difficulty = Watch(Obj("PanelDifficulty", root, false));
        GameObject tables = Watch(Obj("PanelTableSelection", root, false));
        GameObject quit = Watch(Obj("PanelQuit", root, false));
        GameObject back = Watch(Obj("PanelBackButton", root, false));
        GameObject achiev = Watch(Obj("PanelAchievOrLeaderboard", root, false));
        GameObject restore = Watch(Obj("DialogRestorePurchases", root, false));

        GameObject clipped = Obj("ClippedPanel", tables);
        UIPanel clip = Add<UIPanel>(clipped);
        UIDraggablePanel drag = Add<UIDraggablePanel>(clipped);
        UIGrid grid = Add<UIGrid>(Obj("Grid", clipped));
        GameObject atlasObj = Obj("TablesAtlas");
        UIAtlas atlas = Add<UIAtlas>(atlasObj);
        // In name order, as NGUI's atlas keeps its sprites.
        foreach (string table in new[] { "all fours.mha", "fortress.mha", "testing.mhx" })
            atlas.spriteList.Add(new UIAtlas.Sprite { name = table });

        // The table item template. Its labels skip translation; LabelUnder starts as the format
        // string "{0}".
        GameObject item = Engine.Prefab(Obj("ItemTableSelection"));
        item.tag = "ItemTableSelectionViewGrid";
        ItemGrid itemGrid = Add<ItemGrid>(item);
        Add<UIDragPanelContents>(item);
        Add<UIPanel>(item);
        itemGrid.UILabelTableName = Label("LabelName", item, "", false).gameObject;
        itemGrid.UILabelNew = Label("LabelNew", item, "", false).gameObject;
        itemGrid.UILabelUnder = Label("LabelUnder", item, "{0}", false).gameObject;
        itemGrid.UISlicedSprite = Obj("Sprite", item);
        Add<UISlicedSprite>(itemGrid.UISlicedSprite);

        // The menu script sits on the home camera and gets a reference to every panel, the grid,
        // the item template and the atlas built above.
        MainHomeCamera menu = Add<MainHomeCamera>(cam.gameObject);
        menu.PanelHome = home; menu.PanelDifficulty = difficulty; menu.PanelTableSelection = tables;
        menu.PanelQuit = quit; menu.PanelBackButton = back; menu.PanelAchievOrLeaderboard = achiev;
        menu.DialogRestorePurchases = restore;
        menu.TableSelectionGrid = grid; menu.prefabItemTableSelection = item; menu.atlasTables = atlas;
        menu.DraggablePanel = drag;
        menu.DraggableCameraForLevelSelection = Add<UIDraggableCamera>(Obj("DraggableCamera", tables));

        // Sits on the same camera. It is given the clipped panel, grid, root and the table
        // window's pieces.
        ResizeGridSelection resize = Add<ResizeGridSelection>(cam.gameObject);
        resize.UIPanelClipped = clip; resize.grid = grid;
        resize.UISlicedSprite = Obj("SelectionBackground", tables);
        resize.UITiledSprite = Obj("SelectionTiles", tables);
        resize.UISelectTableUIV2 = root.GetComponent<UIRoot>();
        resize.windowRoot = tables;
        resize.scrollBar = Obj("ScrollBar", tables);
        resize.BackgroundScrollbar = Obj("BackgroundScrollbar", resize.scrollBar);
        ResizeSelector selector = Add<ResizeSelector>(Obj("ResizeSelector", tables));
        selector.Selector = Add<UIPanel>(Obj("Selector", tables));
        selector.GridSelector = clip;
        selector.Grid = grid;

        Label("LabelPlay", home, "Play");
        // Each lambda reads menu when pressed, and picks a panel or difficulty on the same
        // MainHomeCamera.
        Press("play", home, () => menu.showPanel(MainHomeCamera.enumPanelToDisplay.Difficulty));
        Press("easy", difficulty, () => menu.selectDifficulty(GlobalVariables.enumDifficulty.Easy));
        Press("medium", difficulty, () => menu.selectDifficulty(GlobalVariables.enumDifficulty.Medium));
        Press("hard", difficulty, () => menu.selectDifficulty(GlobalVariables.enumDifficulty.Hard));
        Label("LabelEasy", difficulty, "Easy");
        Label("LabelMedium", difficulty, "Medium");
        Label("LabelHard", difficulty, "Hard");
        Label("LabelQuit", quit, "Quit?");
        // Quitting needs no menu state, so the method itself is the call.
        Press("quit-yes", quit, Application.Quit);
        Press("quit-no", quit, () => menu.showPanel(MainHomeCamera.enumPanelToDisplay.Home));

        // Of the row's seven buttons, only aotd, achievements and restore are made with Press.
        // Share, Facebook, NoAds and Promo are plain objects with no UIButton and no entry in
        // Buttons.
        MagmaButtonPositionner row = Add<MagmaButtonPositionner>(Obj("MenuButtons", home));
        // The lambda reads row.appOfDay when pressed, after the assignment and ClickAOTD are in
        // place, and sends OnClick to the object's own scripts.
        menu.AppOfDayIOSButton = row.appOfDay = Press("aotd", row.gameObject, () => row.appOfDay.SendMessage("OnClick"), "AppOfDay");
        Add<ClickAOTD>(row.appOfDay);
        menu.NewsButton = row.share = Obj("Share", row.gameObject);
        menu.FacebookButton = row.facebook = Obj("Facebook", row.gameObject);
        menu.GameCenterButton = row.gameCenter = Press("achievements", row.gameObject, () => menu.showPanel(MainHomeCamera.enumPanelToDisplay.popupAchiev), "GameCenter");
        menu.RemoveAdsButton = row.noAds = Obj("NoAds", row.gameObject);
        Label("LabelRemoveAds", row.noAds, "Remove Ads").GetComponent<TranslationCCText>().removeAdsLabel = true;
        row.restorePurchase = Press("restore", row.gameObject, () => menu.showPanel(MainHomeCamera.enumPanelToDisplay.dialogRestorePurchases), "RestorePurchase");
        menu.promoButton = row.promo = Obj("Promo", row.gameObject);
        Add<AppOfTheDayU5>(Obj("AppOfTheDay"));

        // Two obretix objects with opposite kill conditions. Whatever obretix decides, at most one
        // of them is meant to stay.
        Add<obretix>(Obj("OnlyOBRETIX", home)).killCondition = obretix.enumkillCondition.killMeIfNotOBRETIX;
        Add<obretix>(Obj("NotOBRETIX", home)).killCondition = obretix.enumkillCondition.killMeIfOBRETIX;
        Add<KilleMeIfNotIOS>(Obj("IOSOnly", home));
        Add<KilleMeIfNotAndroid>(Obj("AndroidOnly", home));
    }

    static void Game()
    {
        Begin();
        Camera cam = MainCamera("MainCamera");
        // The camera starts high and behind at 45 degrees. StartCameraAnim moves it from here to
        // PositionCamera, which looks straight down from a height of 40.
        cam.transform.position = new Vector3(0, 45, -45);
        cam.transform.rotation = Quaternion.Euler(45, 0, 0);
        GameObject target = Obj("Target");
        // No reference is kept; the object exists only under its name.
        Obj("tileContainer");
        GameObject place = Obj("PositionCamera");
        place.transform.position = new Vector3(0, 40, 0);
        place.transform.rotation = Quaternion.Euler(90, 0, 0);

        GameObject border = Obj("Border");
        border.transform.position = new Vector3(-1.35f, 0, 23);
        Add<BoxCollider>(border).size = new Vector3(30, 0.2f, 1);

        // The tile template's collider is 2.1 × 1.1 × 3.1. The plane sits 0.56 above the centre,
        // just over the half-height of 0.55, so the face lies on top of the cube.
        GameObject tile = Engine.Prefab(Obj("TilePrefab"));
        BoxCollider box = Add<BoxCollider>(tile);
        box.size = new Vector3(2.1f, 1.1f, 3.1f);
        TileScript tileScript = Add<TileScript>(tile);
        tileScript.CubeObj = Obj("Cube", tile);
        Add<Renderer>(tileScript.CubeObj);
        tileScript.PlaneObj = Obj("Plane", tile);
        tileScript.PlaneObj.transform.localPosition = new Vector3(0, 0.56f, 0);
        Add<Renderer>(tileScript.PlaneObj);
        // TileScript.showFace writes the tile's face into this MeshFilter's mesh UVs, so the plane
        // needs one.
        Add<MeshFilter>(tileScript.PlaneObj);

        GameObject root = UIRootObj();
        UICamera(root);
        GameObject hud = Obj("HUD", root);
        GameObject landscape = Obj("GUIBaseLandscape", root);
        GameObject portrait = Obj("GUIBasePortrait", root);
        GameOrientationManager orientation = Add<GameOrientationManager>(Obj("GameOrientationManager"));
        orientation.GUIBaseLandscape = landscape;
        orientation.GUIBasePortrait = portrait;

        // MainScript shares the camera object with TBDragOrbitNix and StartCameraAnim, and
        // StartCameraAnim reaches it through GetComponent. Cube materials are single, while plane
        // materials are three-element sets from Sets.
        MainScript main = Add<MainScript>(cam.gameObject);
        main.tile = tile;
        main.CubeBaseMat = new Material("cube");
        main.CubeRedMat = new Material("cube-red");
        main.CubeGrayMat = new Material("cube-gray");
        main.CubeHintMat = new Material("cube-hint");
        main.PlaneBaseMat = Sets("plane");
        main.PlaneRedMat = Sets("plane-red");
        main.PlaneGrayMat = Sets("plane-gray");
        main.PlaneHintMat = Sets("plane-hint");
        main.particlesContainer = Obj("particlesContainer");
        main.removedContainer = Obj("removedContainer");
        main.HintParticles = Engine.Prefab(Obj("HintParticles"));
        main.SoundSelectTile = new AudioClip("select");
        main.SoundUnSelectTile = new AudioClip("unselect");
        main.SoundMatchTile = new AudioClip("match");
        main.SoundLockedTile = new AudioClip("locked");
        main.SoundWrongTile = new AudioClip("wrong");

        main.LabelTime = Label("LabelTime", hud, "00:00", false).gameObject;
        // Root units are pixels of the screen's height, so y = Screen.height / 2 - 30 puts the
        // label 30 pixels under the top edge; a height of 800 gives 370.
        main.LabelTime.transform.localPosition = new Vector3(-200, Screen.height / 2f - 30, 0);
        main.LabelMatches = Label("LabelMatches", hud, "0", false).gameObject;
        main.LabelMatches.transform.localPosition = new Vector3(200, Screen.height / 2f - 30, 0);
        main.LabelMatchesImg = Obj("LabelMatchesImg", hud);
        main.buttonPromo = Obj("Promo", hud);
        Press("pause", hud, main.Pausing);
        Press("restart", hud, main.RestartGame);
        Press("tiles", hud, () => main.switchTilesMaterial(true, true));
        // TBDragOrbitNix is added further down, so these lambdas look it up when pressed rather
        // than while building.
        Press("zoom", hud, () => main.GetComponent<TBDragOrbitNix>().Zoom(10));
        Press("unzoom", hud, () => main.GetComponent<TBDragOrbitNix>().UnZoom(10));

        // Index 0 of each list is the landscape side and index 1 the portrait side, following the
        // foreach order.
        List<GameObject> hints = new List<GameObject>(), shuffles = new List<GameObject>(), backs = new List<GameObject>();
        List<GameObject> hintLabels = new List<GameObject>(), shuffleLabels = new List<GameObject>(), backLabels = new List<GameObject>();
        foreach (GameObject side in new[] { landscape, portrait })
        {
            // Both sides use the same press names, so each name holds two objects, one per
            // orientation.
            hints.Add(Press("hint", side, main.askHint));
            hintLabels.Add(Label("LabelHints", side, "3", false).gameObject);
            shuffles.Add(Press("shuffle", side, main.askReShuffle));
            shuffleLabels.Add(Label("LabelShuffles", side, "3", false).gameObject);
            backs.Add(Press("undo", side, main.BackTiles));
            backLabels.Add(Label("LabelBacks", side, "3", false).gameObject);
            GameObject sound = Press("sound", side, () => GlobalVariables.Instance.changeSound(true));
            Add<UIImageButton>(sound);
            Add<UISprite>(Obj("Background", sound));
        }
        main.hintButton = hints.ToArray(); main.shuffleButton = shuffles.ToArray(); main.backButton = backs.ToArray();
        main.LabelHints = hintLabels.ToArray(); main.LabelShuffles = shuffleLabels.ToArray(); main.LabelBacks = backLabels.ToArray();
        // The parent of hintButton[0] is the landscape base and that of hintButton[1] the portrait
        // base. Each sound button is found there by the name Press gave it.
        main.buttonSoundLandscape = main.hintButton[0].transform.parent.FindChild("sound").gameObject;
        main.buttonSoundPortrait = main.hintButton[1].transform.parent.FindChild("sound").gameObject;

        main.NGUIAskNoMoreMatches = Watch(Obj("NGUIAskNoMoreMatches", root, false));
        Label("LabelNoMore", main.NGUIAskNoMoreMatches, "No more matches");
        // This label becomes LabelShuffleLeft[0] below, next to the shuffle dialog's own label at
        // index 1.
        UILabel noMoreLeft = Label("LabelShuffleLeft", main.NGUIAskNoMoreMatches, "", false);
        // "shuffle-yes" is registered again under NGUIAskShuffle; both objects share this
        // validReShuffle call.
        Press("shuffle-yes", main.NGUIAskNoMoreMatches, main.validReShuffle);
        main.NGUIAskHint = Watch(Obj("NGUIAskHint", root, false));
        main.LabelHintLeft = Label("LabelHintLeft", main.NGUIAskHint, "", false);
        Press("hint-yes", main.NGUIAskHint, main.validAskHint);
        Press("hint-no", main.NGUIAskHint, main.cancelAskHint);
        main.NGUIAskShuffle = Watch(Obj("NGUIAskShuffle", root, false));
        main.LabelShuffleLeft = new[] { noMoreLeft, Label("LabelShuffleLeft", main.NGUIAskShuffle, "", false) };
        Press("shuffle-yes", main.NGUIAskShuffle, main.validReShuffle);
        Press("shuffle-no", main.NGUIAskShuffle, main.cancelReShuffle);
        main.NGUIPause = Watch(Obj("NGUIPause", root, false));
        Label("LabelPause", main.NGUIPause, "Pause");
        Press("resume", main.NGUIPause, main.unPause);
        main.NGUIGameWin = Watch(Obj("NGUIGameWin", root, false));
        Label("LabelWin", main.NGUIGameWin, "You win!");
        main.LabelTxtWinTime = Label("LabelTxtWinTime", main.NGUIGameWin, "", false);
        main.LabelTxtNewBestTime = Label("LabelTxtNewBestTime", main.NGUIGameWin, "New best time!");
        // A second object for "restart", after the HUD's; it runs the same RestartGame.
        Press("restart", main.NGUIGameWin, main.RestartGame);
        main.NGUIGameLost = Watch(Obj("NGUIGameLost", root, false));
        Label("LabelLost", main.NGUIGameLost, "Game over");
        Press("restart", main.NGUIGameLost, main.RestartGame);
        main.NGUIRemoveAds = Watch(Obj("NGUIRemoveAds", root, false));
        Label("LabelRemoveAds", main.NGUIRemoveAds, "Remove Ads").GetComponent<TranslationCCText>().removeAdsLabel = true;
        Press("removeads-close", main.NGUIRemoveAds, main.showGoodJobAfterRemoveAds);
        main.NGUITuto = Watch(Obj("NGUITuto", root, false));
        // TutoManager.initTuto shows only the first of these two pages.
        TutoManager tuto = Add<TutoManager>(main.NGUITuto);
        tuto.pages = new[] { Obj("TutoPage1", main.NGUITuto), Obj("TutoPage2", main.NGUITuto) };
        Press("tuto-close", main.NGUITuto, main.hideTuto);

        TBDragOrbitNix orbit = Add<TBDragOrbitNix>(cam.gameObject);
        orbit.target = target.transform;
        orbit.allowPanning = true;
        orbit.maxPitch = 90;
        // The orbit's distance is kept between 15 and 80, and its pitch may reach 90 degrees,
        // straight down.
        orbit.minDistance = 15;
        orbit.maxDistance = 80;
        Add<StartCameraAnim>(cam.gameObject);

        Add<FingerGestures>(Obj("FingerGestures"));
        Add<RatioFix>(Obj("RatioFix"));
        Add<PluginScript>(Obj("PluginScript"));
        Add<MyEventHandler>(Obj("MyEventHandler"));
        Add<AppOfTheDayU5>(Obj("AppOfTheDay"));
    }

    static Material[] Sets(string name)
    {
        // Three materials per set, named with the suffixes "-classic", "-alphabet" and "-image",
        // in that order.
        return new[] { new Material(name + "-classic"), new Material(name + "-alphabet"), new Material(name + "-image") };
    }
}
