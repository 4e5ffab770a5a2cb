/*
 * Drives the app's screen scripts through PlayerHost, which builds a scene from a callback,
 * advances frames or simulated seconds, and feeds keys, taps, clicks and touches. PlayerHost also
 * records requested scenes, opened URLs, quit requests and logged errors. Each test calls
 * Host.Fresh first, builds objects with Host.Obj or Host.Add, and wires the scripts' public fields
 * inside the build callback before stepping. Assertions read the recorded host state and the
 * objects' components. Most tests end by asserting that no errors were logged, so a script that
 * throws during a frame fails them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static AndroidPermission;

public class ScreensTests
{
    /// <summary>
    /// Builds a 1x1 sprite whose texture carries the given name, so assertions can tell which of
    /// several sprites a script assigned.
    /// </summary>
    static Sprite Art(string name) { return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero); }
    /// <summary>
    /// Named clip, so a test can see which clip an AudioSource holds.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1f }; }
    static AudioSource Sound(Transform t) { return t.GetComponent<AudioSource>(); }
    /// <summary>
    /// Presses a key and advances one frame, so Update sees the key in that frame.
    /// </summary>
    static void Press(KeyCode key) { PlayerHost.PressKey(key); PlayerHost.Step(); }

    /// <summary>
    /// Each row pairs a permission script with the three permissions it must request, in that
    /// order. Because the user allows up front, a single frame is enough for the asks and the load
    /// of scene "1".
    /// </summary>
    [Theory]
    [InlineData(typeof(permission), new[] { RECORD_AUDIO, CAMERA, WRITE_EXTERNAL_STORAGE })]
    [InlineData(typeof(SampleScript), new[] { WRITE_EXTERNAL_STORAGE, CAMERA, READ_PHONE_STATE })]
    public void PermissionScriptsAskAndOpenScene1OnceAllowed(System.Type script, AndroidPermission[] asked)
    {
        Host.Fresh();
        // Reset clears asks recorded by earlier tests. Allowing before the scene exists means the
        // first check already finds the permissions granted.
        UniAndroidPermission.Reset(); UniAndroidPermission.UserAllows = true;
        PlayerHost.BuildScene(() => Host.Obj("Permission", null, script));
        PlayerHost.Step();
        Assert.Equal(asked, UniAndroidPermission.Asked);
        // Comparing the whole list also proves scene "1" is requested just once.
        Assert.Equal(new[] { "1" }, PlayerHost.ScenesAsked);
    }

    [Fact]
    public void NoPermissionGrantedKeepsAskingAndStaysUntilTheUserAllows()
    {
        Host.Fresh();
        UniAndroidPermission.Reset();
        PlayerHost.BuildScene(() => Host.Obj("Permission", null, typeof(permission)));
        // A simulated second without permission must not request any scene.
        PlayerHost.Run(1f);
        Assert.Null(PlayerHost.SceneAsked);
        UniAndroidPermission.UserAllows = true;
        // The first frame after allowing still requests nothing; the load only appears on the
        // frame after it.
        PlayerHost.Step();
        Assert.Empty(PlayerHost.ScenesAsked);
        PlayerHost.Step();
        Assert.Equal("1", PlayerHost.SceneAsked);
        foreach (var script in new[] { typeof(permission), typeof(SampleScript) })
        {
            // UserAllows null models a prompt left unanswered. For both scripts, the asks recorded
            // after one second must total exactly three.
            Host.Fresh(); UniAndroidPermission.Reset(); UniAndroidPermission.UserAllows = null;
            PlayerHost.BuildScene(() => Host.Obj("Unanswered", null, script));
            PlayerHost.Run(1f);
            Assert.Equal(3, UniAndroidPermission.Asked.Count);
        }
    }

    /// <summary>
    /// Four marker files the splash copies out of StreamingAssets/Vuforia. Tests write only the
    /// first few, to cover markers that are missing.
    /// </summary>
    static readonly string[] Markers = { "marker_educard181214.dat", "marker_educard181214.xml", "Animal4D.dat", "Animal4D.xml" };
    /// <summary>
    /// Reads a copied marker from the persistent Vuforia folder. This throws if the file was never
    /// written, so every marker must exist afterwards.
    /// </summary>
    static string Copied(string marker) { return File.ReadAllText(Path.Combine(PlayerHost.PersistentDataPath, "Vuforia", marker)); }

    [Theory]
    [InlineData(4)]
    [InlineData(1)] // a missing marker is written empty and the splash goes on
    public void SplashCopiesMarkerFilesThenOpensTheARScene(int present)
    {
        Host.Fresh();
        var from = Directory.CreateDirectory(Path.Combine(PlayerHost.DataPath, "StreamingAssets", "Vuforia")).FullName;
        // Writes markers 0 to present-1 with the content "data i"; for example, present 1 writes
        // only the first .dat file.
        for (int i = 0; i < present; i++) File.WriteAllText(Path.Combine(from, Markers[i]), "data " + i);
        PlayerHost.BuildScene(() => Host.Add<splash>("Splash"));
        // RunUntil gives up after its limit of 100 and returns false, which would mean the copy
        // never finished.
        Assert.True(PlayerHost.RunUntil(() => PlayerHost.SceneAsked != null, 100));
        Assert.Equal("CardBoardPlusNewAnimal", PlayerHost.SceneAsked);
        // Markers that were present must match their source text, and the rest must exist as empty
        // files.
        for (int i = 0; i < 4; i++) Assert.Equal(i < present ? "data " + i : "", Copied(Markers[i]));
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void SplashLoadShowsVersionCautionAndSplashSceneAndLoadingHidesAfter3s()
    {
        Host.Fresh();
        // These locals are filled inside the build callback so the assertions after it can reach
        // them.
        SplashLoad load = null; GameObject caution = null, loading = null; Text text = null;
        PlayerHost.BuildScene(() =>
        {
            caution = Host.Obj("Caution"); caution.SetActive(false); text = Host.Add<Text>("Version");
            // Set assigns the named field and returns the component, so the calls chain.
            load = Host.Add<SplashLoad>("SplashLoad").Set("_NotifCautionObj", caution).Set("_TextUi", text).Set("_strText", new[] { "v2.3", "other" });
            loading = Host.Obj("Loading"); Host.Add<SceneController>("Scene").loadObj = loading;
        });
        PlayerHost.Step();
        // After the first frame, the first string of _strText is both shown and saved under the
        // "version" pref; "other" is never used.
        Assert.Equal(new[] { "v2.3", "v2.3" }, new[] { text.text, PlayerPrefs.GetString("version") });
        load.NotifCaution();
        Assert.True(caution.activeSelf);
        load.GoSplash();
        Assert.Equal("SplashScreen", PlayerHost.SceneAsked);
        // The loading object is still visible at 2.9 s and hidden by 3.1 s, which pins its hide
        // delay near three seconds.
        PlayerHost.Run(2.9f);
        Assert.True(loading.activeSelf);
        PlayerHost.Run(0.2f);
        Assert.False(loading.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void EscapeOpensExitATapClosesItAndOnlyASecondEscapeAfterOneSecondQuits()
    {
        Host.Fresh();
        backExit exit = null;
        PlayerHost.BuildScene(() =>
        {
            exit = Host.Add<backExit>("Back");
            // The overlay starts inactive, so the first Escape visibly opens it.
            exit.textureExit = Host.Obj("ExitOverlay"); exit.textureExit.SetActive(false);
            exit.googleAnalytics = Host.Add<GoogleAnalyticsV3>("Analytics");
        });
        // Opens an analytics session so the quit path can be seen closing it.
        exit.googleAnalytics.StartSession(); PlayerHost.Step();
        Press(KeyCode.Escape);
        Assert.True(exit.textureExit.activeSelf);
        PlayerHost.Run(1.5f);
        // A tap in the top-right corner closes the overlay after it has been open 1.5 s.
        PlayerHost.Tap(new Vector2(Screen.width - 1, Screen.height - 1)); PlayerHost.Step();
        Assert.False(exit.textureExit.activeSelf);
        Press(KeyCode.Escape);
        Assert.True(exit.textureExit.activeSelf);
        // An Escape 0.5 s after reopening does not quit. Another one 0.6 s later, 1.1 s after the
        // reopen, does.
        PlayerHost.Run(0.5f);
        Press(KeyCode.Escape);
        Assert.False(PlayerHost.QuitAsked);
        PlayerHost.Run(0.6f);
        Press(KeyCode.Escape);
        Assert.True(PlayerHost.QuitAsked);
        // Quitting must also close the analytics session.
        Assert.False(exit.googleAnalytics.sessionOpen);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void BackCardboardEscapeOpensScene1()
    {
        Host.Fresh();
        PlayerHost.BuildScene(() => Host.Add<backCardboard>("Back"));
        // For half a second the script requests no scene on its own.
        PlayerHost.Run(0.5f);
        Assert.Empty(PlayerHost.ScenesAsked);
        Press(KeyCode.Escape);
        Assert.Equal("1", PlayerHost.SceneAsked);
    }

    /// <summary>
    /// Asserts that exactly one child sits under ParentObject, meaning the viewer keeps only the
    /// current product instantiated, and returns that child.
    /// </summary>
    static Transform Shown(pinchzoomrotate v) { Assert.Equal(1, v.ParentObject.transform.childCount); return v.ParentObject.transform.GetChild(0); }
    /// <summary>
    /// Sets the touch list and steps one frame; Fingers() with no touches lifts every finger.
    /// </summary>
    static void Fingers(params Touch[] touches) { PlayerHost.SetTouches(touches); PlayerHost.Step(); }
    /// <summary>
    /// One finger at height 500 with only a horizontal delta, so swipes and pinches depend on x
    /// alone.
    /// </summary>
    static Touch Finger(float x, float dx, TouchPhase phase = TouchPhase.Moved) { return new Touch { position = new Vector2(x, 500), deltaPosition = new Vector2(dx, 0), phase = phase }; }

    [Fact]
    public void ViewerShowsWrapsTurnsScalesOpensLinkAndATapStepsTheAnimation()
    {
        Host.Fresh(); PlayerHost.SetScreen(1000, 1000);
        pinchzoomrotate v = null;
        PlayerHost.BuildScene(() =>
        {
            // The prefabs sit under an inactive holder, so only the viewer's clones are live.
            var prefabs = Host.Obj("Prefabs"); prefabs.SetActive(false);
            var products = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                products[i] = Host.Obj("Product" + i, prefabs.transform, typeof(Animator));
                var action = products[i].AddComponent<ActionAnim>();
                // AnimationLength 3 makes the tap counter wrap after three values.
                action.anim = products[i].GetComponent<Animator>(); action.AnimationLength = 3;
            }
            v = Host.Add<pinchzoomrotate>("Viewer");
            // Only products 0 and 2 accept taps, and the tap hint should follow this per product.
            v.ObjectCreate = products; v.istapavailables = new[] { true, false, true };
            v.ParentObject = Host.Obj("Parent"); v.objEdit = v.ParentObject.transform; v.UITap = Host.Obj("TapHint");
            v.axis = pinchzoomrotate.Axis.y; v.minsize = 0.5f; v.maxsize = 2f;
            v.buttonImage = new[] { Art("b0"), Art("b1"), Art("b2") };
            v.titleImage = new[] { Art("t0"), Art("t1"), Art("t2") };
            v.btnLink = Host.Add<Image>("Link"); v.titleHeader = Host.Add<Image>("Title");
        });
        PlayerHost.Step();
        // The first frame shows product 0, turned 180 degrees about y, with the tap hint on.
        Assert.Equal("Product0(Clone)", Shown(v).name);
        Assert.True(Shown(v).localRotation == Quaternion.Euler(0, 180, 0));
        Assert.True(v.UITap.activeSelf);

        // Previous from index 0 wraps to the last product, 2, along with its title sprite.
        v.PrevObject(); PlayerHost.Step();
        Assert.Equal("Product2(Clone)", Shown(v).name);
        Assert.Equal("t2", v.titleHeader.sprite.name);
        // Next from 2 wraps back to 0, then goes on to 1, whose button art is b1 and whose taps
        // are off, which hides the hint.
        v.NextObject(); PlayerHost.Step();
        Assert.Equal("Product0(Clone)", Shown(v).name);
        v.NextObject(); PlayerHost.Step();
        Assert.Equal("Product1(Clone)", Shown(v).name);
        Assert.Equal("b1", v.btnLink.sprite.name);
        Assert.False(v.UITap.activeSelf);
        // Off Android the link is an https URL; with the platform set to Android it uses the
        // market scheme. Both carry the same app id.
        v.OpenLink();
        Assert.Equal("https://play.google.com/store/apps/details?id=com.RalveZa.Cars4D", PlayerHost.OpenedUrls[0]);
        PlayerHost.Platform = RuntimePlatform.Android;
        v.OpenLink();
        Assert.Equal("market://details?id=com.RalveZa.Cars4D", PlayerHost.OpenedUrls[1]);
        PlayerHost.Platform = RuntimePlatform.LinuxPlayer;

        var parent = v.ParentObject.transform;
        // A 60 px drag to the right (began, moved, ended) turns the parent to -30 degrees about y,
        // which is half a degree per pixel with the sign flipped.
        Fingers(Finger(100, 0, TouchPhase.Began)); Fingers(Finger(160, 60)); Fingers(Finger(160, 0, TouchPhase.Ended)); Fingers();
        Assert.True(parent.localRotation == Quaternion.Euler(0, -30, 0));
        // R tilts the parent by -5 degrees about z on top of the current turn, and T brings it
        // back.
        Press(KeyCode.R);
        Assert.True(parent.localRotation == Quaternion.Euler(0, -30, 0) * Quaternion.Euler(0, 0, -5));
        Press(KeyCode.T);
        Assert.True(parent.localRotation == Quaternion.Euler(0, -30, 0));

        // Two fingers 100 px apart each move 50 px outwards, ending 200 px apart; one frame brings
        // the scale to 1.5.
        Fingers(Finger(400, -50), Finger(600, 50));
        Assert.Equal(1.5f, parent.localScale.x, 4);
        // The touches stay set, so three more frames keep growing the scale until it clamps at
        // maxsize 2.
        PlayerHost.Run(3 / 60f);
        Assert.Equal(Vector3.one * 2f, parent.localScale);
        // Fingers moving inwards for five frames shrink the scale to the minsize clamp of 0.5;
        // Fingers() then lifts them.
        PlayerHost.SetTouches(Finger(450, 50), Finger(550, -50));
        PlayerHost.Run(5 / 60f); Fingers();
        Assert.Equal(Vector3.one * 0.5f, parent.localScale);

        // Next from 1 shows product 2, which accepts taps, so the hint is back.
        v.NextObject(); PlayerHost.Step();
        var product = Shown(v).gameObject;
        Assert.True(v.UITap.activeSelf);
        var animator = product.GetComponent<Animator>(); var seen = new int[4];
        // Each click advances the "anim" integer: 1, 2, then a wrap to 0 at AnimationLength 3.
        // After the clicks "action" is set and the hint is hidden.
        for (int i = 0; i < 4; i++) { PlayerHost.Click(product); seen[i] = animator.GetInteger("anim"); }
        Assert.Equal(new[] { 1, 2, 0, 1 }, seen);
        Assert.True(animator.GetBool("action"));
        Assert.False(v.UITap.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void Slider3DTogglesViewsAndPlaysShownItemsSoundsPlaySoundAndDependency()
    {
        Host.Fresh();
        Slider3D slider = null; GameObject view2D = null, view3D = null, a = null, b = null, panel = null; playSound sound = null;
        // 26 items sit under the 3D view, each with its own clip and a "Name" child clip; only the
        // even-numbered items are active.
        var items = new Transform[26];
        PlayerHost.BuildScene(() =>
        {
            // The handle is the slider's first child, and its x position shows which side the
            // toggle is on.
            slider = Host.Add<Slider3D>("Slider"); Host.Obj("Handle", slider.transform);
            view2D = Host.Obj("View2D"); view3D = Host.Obj("View3D"); view3D.SetActive(false);
            var list = Host.Obj("Items", view3D.transform);
            for (int i = 0; i < 26; i++)
            {
                items[i] = Host.Add<AudioSource>("Item" + i, list.transform).transform;
                Sound(items[i]).clip = Clip("own" + i);
                Host.Add<AudioSource>("Name", items[i]).clip = Clip("name" + i);
                items[i].gameObject.SetActive(i % 2 == 0);
            }
            // The null third entry must not cause errors, which the final assertion checks.
            slider.obj3D = new GameObject[] { view2D, view3D, null };
            sound = Host.Add<playSound>("Sound");
            // playaudio picks its clip from AC by index.
            sound.AS = sound.gameObject.AddComponent<AudioSource>(); sound.AC = new[] { Clip("zero"), Clip("one") };
            a = Host.Obj("A"); b = Host.Obj("B");
            panel = Host.Obj("Panel", null, typeof(onenabledependency));
            // The panel's dependency list has a null gap, and enabling the panel must turn the
            // other entries off.
            panel.GetComponent<onenabledependency>().obj = new[] { a, null, b };
            panel.SetActive(false);
        });
        PlayerHost.Step();
        // One click hides the 2D view, shows the 3D one and moves the handle left of -0.22.
        PlayerHost.Click(slider.gameObject);
        Assert.True(!view2D.activeSelf && view3D.activeSelf && slider.transform.GetChild(0).localPosition.x < -0.22f);
        // By 0.55 s the first active item's name clip plays instead of its own clip, and an
        // inactive item's name stays silent.
        PlayerHost.Run(0.55f);
        Assert.Equal(new[] { true, false, false }, new[] { Sound(items[0].GetChild(0)).isPlaying, Sound(items[0]).isPlaying, Sound(items[1].GetChild(0)).isPlaying });
        // A second later the last active item, 24, plays its own clip on loop, while inactive item
        // 25 stays silent.
        PlayerHost.Run(1f);
        Assert.Equal(new[] { true, true, false }, new[] { Sound(items[24]).isPlaying, Sound(items[24]).loop, Sound(items[25]).isPlaying });

        // A second click reverses the toggle and moves the handle right of 0.24.
        PlayerHost.Click(slider.gameObject);
        Assert.True(view2D.activeSelf && !view3D.activeSelf && slider.transform.GetChild(0).localPosition.x > 0.24f);

        // Plays clip 1 on AS and turns on A.
        sound.playaudio(1);
        Assert.True(sound.AS.isPlaying && sound.AS.clip.name == "one" && a.activeSelf);
        panel.SetActive(true);
        Assert.False(a.activeSelf || b.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    /// <summary>
    /// Makes a UI object of the given size with a GridLayoutGroup and any extra components, and
    /// returns the grid.
    /// </summary>
    static GridLayoutGroup Grid(string name, float w, float h, Transform parent, params System.Type[] types)
    {
        var g = Host.Obj(name, parent, types);
        g.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return g.AddComponent<GridLayoutGroup>();
    }

    [Fact]
    public void LayoutHelpersSizeAndPlaceOnStart()
    {
        Host.Fresh();
        GridLayoutGroup square = null, fractions = null, byWidth = null, byHeight = null, fit = null;
        Transform placed = null, locked = null, top = null;
        PlayerHost.BuildScene(() =>
        {
            // The 800x120 container expects 120x120 cells, using the height for both sides.
            square = Grid("Square", 800, 120, null, typeof(cellsizesetup));
            // sizex 0.5 and sizey 0.25 of the 400 width give cells of 200x100.
            fractions = Grid("Fractions", 400, 50, null, typeof(cellsizetools));
            fractions.GetComponent<cellsizetools>().sizex = 0.5f; fractions.GetComponent<cellsizetools>().sizey = 0.25f;
            // The panel, 455.7 wide and 300 high, is the reference size for both layoutGroupSize
            // children.
            var panel = Grid("Panel", 455.7f, 300, null).transform;
            byWidth = Grid("ByWidth", 0, 0, panel, typeof(layoutGroupSize));
            var w = byWidth.GetComponent<layoutGroupSize>(); w.width = true;
            // width = true ties byWidth to the panel width, and its fields are fractions of that
            // width.
            w.cellsizeX = 0.2f; w.cellsizeY = 0.4f; w.spasingX = 0.1f; w.spasingY = 0.02f; w.paddingbottom = 2; w.paddingtop = 1; w.paddingleft = 3;
            byHeight = Grid("ByHeight", 0, 0, panel, typeof(layoutGroupSize));
            // Without width set, byHeight measures against the panel height of 300.
            var h = byHeight.GetComponent<layoutGroupSize>(); h.cellsizeX = 0.5f; h.cellsizeY = 0.25f; h.spasingX = 0.1f; h.paddingleft = 1;
            // The sizefit child should become 90x90, the grid's height, while the grid's cells
            // become 1920*0.08.
            fit = Grid("FitGrid", 500, 90, null);
            Grid("Fit", 0, 0, fit.transform, typeof(sizefit));

            var cam = Host.Add<Camera>("Camera"); cam.transform.position = new Vector3(0, 1, -10);
            // With the camera raised one unit, the Position script should place "Placed" at local
            // (0,1,0) and then remove itself.
            var pos = Host.Add<Position>("Placed"); pos.mycam = cam; pos.margin = new Vector3(0.4f, 0.5f, 10); pos.marginHeight = new Vector3(0.05625f, 0, 0);
            placed = pos.transform;
            // Top is turned 45 degrees about y and Mid 10 degrees about x; the rotationLock
            // grandchild must end with Top's world rotation, so Mid's tilt is cancelled.
            top = Host.Obj("Top").transform; top.rotation = Quaternion.Euler(0, 45, 0);
            var mid = Host.Obj("Mid", top).transform; mid.localRotation = Quaternion.Euler(10, 0, 0);
            locked = Host.Obj("Locked", Host.Obj("Holder", mid).transform, typeof(rotationLock)).transform;
        });
        PlayerHost.Step();
        // These are first-frame results; byWidth is checked later because its sizing is applied
        // with a delay.
        Assert.Equal(new[] { new Vector2(120, 120), new Vector2(200, 100), Vector2.one * (1920 * 0.08f) }, new[] { square.cellSize, fractions.cellSize, fit.cellSize });
        Assert.Equal(new Vector2(90, 90), ((RectTransform)fit.transform.GetChild(0)).sizeDelta);
        Assert.True(new Vector3(0, 1, 0) == placed.localPosition);
        Assert.Null(placed.GetComponent<Position>());
        Assert.True(locked.rotation == top.rotation);

        // At 0.4 s byWidth still has the grid's default 100x100 cells; by 0.55 s its values are
        // applied.
        PlayerHost.Run(0.4f);
        Assert.Equal(new Vector2(100, 100), byWidth.cellSize);
        PlayerHost.Run(0.15f);
        // Cells and spacing scale with the panel width: 0.2 by 0.4 of 455.7 for cells, and 0.1 and
        // 0.02 of it for spacing.
        Assert.Equal(new[] { new Vector2(0.2f * 455.7f, 0.4f * 455.7f), new Vector2(0.1f * 455.7f, 0.02f * 455.7f) }, new[] { byWidth.cellSize, byWidth.spacing });
        // The padding fields count tenths of the width, truncated: top 1 gives 45.57, kept as 45;
        // left 3 gives 136.71, kept as 136; bottom 2 gives 91. Right was never set and stays 0.
        Assert.Equal(new[] { 91, 45, 136, 0 }, new[] { byWidth.padding.bottom, byWidth.padding.top, byWidth.padding.left, byWidth.padding.right });
        // Against height 300, byHeight gets 150x75 cells, an x spacing of 30, and left padding of
        // one tenth, which is 30.
        Assert.Equal(new object[] { new Vector2(150, 75), new Vector2(0.1f * 300, 0), 30 }, new object[] { byHeight.cellSize, byHeight.spacing, byHeight.padding.left });
        Assert.Empty(PlayerHost.Errors);
    }
}
