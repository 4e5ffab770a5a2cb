using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests
{
    static Sprite Art(string name) { var t = new Texture2D(1, 1) { name = name }; return Sprite.Create(t, new Rect(0, 0, 1, 1), Vector2.zero); }
    static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1f }; }

    // ---- permissions ----

    [Theory]
    [InlineData(typeof(permission), new[] { AndroidPermission.RECORD_AUDIO, AndroidPermission.CAMERA, AndroidPermission.WRITE_EXTERNAL_STORAGE })]
    [InlineData(typeof(SampleScript), new[] { AndroidPermission.WRITE_EXTERNAL_STORAGE, AndroidPermission.CAMERA, AndroidPermission.READ_PHONE_STATE })]
    public void PermissionScriptsAskAndOpenScene1OnceAllowed(System.Type script, AndroidPermission[] asked)
    {
        Host.Fresh();
        UniAndroidPermission.Reset();
        UniAndroidPermission.UserAllows = true;
        PlayerHost.BuildScene(() => Host.Obj("Permission", null, script));
        PlayerHost.Step();
        Assert.Equal(asked, UniAndroidPermission.Asked);
        Assert.Equal(new[] { "1" }, PlayerHost.ScenesAsked);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void NoPermissionGrantedKeepsAskingAndStaysUntilTheUserAllows()
    {
        Host.Fresh();
        UniAndroidPermission.Reset();
        PlayerHost.BuildScene(() => Host.Obj("Permission", null, typeof(permission)));
        PlayerHost.Run(1f);
        Assert.Null(PlayerHost.SceneAsked);
        Assert.True(UniAndroidPermission.Asked.Count > 60 * 3);
        UniAndroidPermission.UserAllows = true;
        PlayerHost.Step();
        Assert.Empty(PlayerHost.ScenesAsked);
        PlayerHost.Step();
        Assert.Equal("1", PlayerHost.SceneAsked);
    }

    // ---- splash screens ----

    static readonly string[] Markers = { "marker_educard181214.dat", "marker_educard181214.xml", "Animal4D.dat", "Animal4D.xml" };

    [Fact]
    public void SplashCopiesMarkerFilesThenOpensTheARScene()
    {
        Host.Fresh();
        var from = Path.Combine(PlayerHost.DataPath, "StreamingAssets", "Vuforia");
        Directory.CreateDirectory(from);
        foreach (var m in Markers) File.WriteAllText(Path.Combine(from, m), "data of " + m);
        PlayerHost.BuildScene(() => Host.Add<splash>("Splash"));
        Assert.True(PlayerHost.RunUntil(() => PlayerHost.SceneAsked != null, 100));
        Assert.Equal("CardBoardPlusNewAnimal", PlayerHost.SceneAsked);
        foreach (var m in Markers) Assert.Equal("data of " + m, File.ReadAllText(Path.Combine(PlayerHost.PersistentDataPath, "Vuforia", m)));
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void SplashWritesAMissingMarkerEmptyAndGoesOn()
    {
        Host.Fresh();
        var from = Path.Combine(PlayerHost.DataPath, "StreamingAssets", "Vuforia");
        Directory.CreateDirectory(from);
        File.WriteAllText(Path.Combine(from, Markers[0]), "dat");
        PlayerHost.BuildScene(() => Host.Add<splash>("Splash"));
        Assert.True(PlayerHost.RunUntil(() => PlayerHost.SceneAsked != null, 100));
        Assert.Equal("dat", File.ReadAllText(Path.Combine(PlayerHost.PersistentDataPath, "Vuforia", Markers[0])));
        Assert.Equal(0, new FileInfo(Path.Combine(PlayerHost.PersistentDataPath, "Vuforia", Markers[3])).Length);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void SplashLoadShowsVersionCautionAndSplashSceneAndLoadingHidesAfter3s()
    {
        Host.Fresh();
        SplashLoad load = null; GameObject caution = null, loading = null;
        PlayerHost.BuildScene(() =>
        {
            caution = Host.Obj("Caution"); caution.SetActive(false);
            load = Host.Add<SplashLoad>("SplashLoad").Set("_NotifCautionObj", caution).Set("_TextUi", Host.Add<Text>("Version")).Set("_strText", new[] { "v2.3", "other" });
            loading = Host.Obj("Loading");
            Host.Add<SceneController>("Scene").loadObj = loading;
        });
        PlayerHost.Step();
        Assert.Equal("v2.3", ((Text)load.Get("_TextUi")).text);
        Assert.Equal("v2.3", PlayerPrefs.GetString("version"));
        load.NotifCaution();
        Assert.True(caution.activeSelf);
        load.GoSplash();
        Assert.Equal("SplashScreen", PlayerHost.SceneAsked);
        PlayerHost.Run(2.9f);
        Assert.True(loading.activeSelf);
        PlayerHost.Run(0.2f);
        Assert.False(loading.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    // ---- back and exit ----

    static backExit Exit()
    {
        backExit exit = null;
        PlayerHost.BuildScene(() =>
        {
            exit = Host.Add<backExit>("Back");
            exit.textureExit = Host.Obj("ExitOverlay"); exit.textureExit.SetActive(false);
            exit.googleAnalytics = Host.Add<GoogleAnalyticsV3>("Analytics");
        });
        exit.googleAnalytics.StartSession();
        PlayerHost.Step();
        return exit;
    }

    [Fact]
    public void EscapeOpensExitAndASecondEscapeAfterOneSecondQuits()
    {
        Host.Fresh();
        var exit = Exit();
        PlayerHost.PressKey(KeyCode.Escape);
        PlayerHost.Step();
        Assert.True(exit.textureExit.activeSelf);
        PlayerHost.Run(0.5f);
        PlayerHost.PressKey(KeyCode.Escape);
        PlayerHost.Step();
        Assert.False(PlayerHost.QuitAsked);
        Assert.True(exit.textureExit.activeSelf);
        PlayerHost.Run(0.6f);
        PlayerHost.PressKey(KeyCode.Escape);
        PlayerHost.Step();
        Assert.True(PlayerHost.QuitAsked);
        Assert.False(exit.googleAnalytics.sessionOpen);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void ATapAnywhereClosesTheExitOverlayAndEscapeThenOpensItAnew()
    {
        Host.Fresh();
        var exit = Exit();
        PlayerHost.PressKey(KeyCode.Escape);
        PlayerHost.Step();
        Assert.True(exit.textureExit.activeSelf);
        PlayerHost.Tap(new Vector2(Screen.width - 1, Screen.height - 1));
        PlayerHost.Step();
        Assert.False(exit.textureExit.activeSelf);
        PlayerHost.Run(1.5f);
        PlayerHost.PressKey(KeyCode.Escape);
        PlayerHost.Step();
        Assert.True(exit.textureExit.activeSelf);
        Assert.False(PlayerHost.QuitAsked);
    }

    [Fact]
    public void BackCardboardEscapeOpensScene1()
    {
        Host.Fresh();
        PlayerHost.BuildScene(() => Host.Add<backCardboard>("Back"));
        PlayerHost.Step();
        Assert.Empty(PlayerHost.ScenesAsked);
        PlayerHost.PressKey(KeyCode.Escape);
        PlayerHost.Step();
        Assert.Equal("1", PlayerHost.SceneAsked);
    }

    // ---- product viewer ----

    static pinchzoomrotate Viewer()
    {
        pinchzoomrotate v = null;
        PlayerHost.BuildScene(() =>
        {
            var prefabs = Host.Obj("Prefabs"); prefabs.SetActive(false);
            var products = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                products[i] = Host.Obj("Product" + i, prefabs.transform, typeof(Animator));
                var action = products[i].AddComponent<ActionAnim>();
                action.anim = products[i].GetComponent<Animator>();
                action.AnimationLength = 3;
            }
            v = Host.Add<pinchzoomrotate>("Viewer");
            v.ObjectCreate = products;
            v.istapavailables = new[] { true, false, true };
            v.ParentObject = Host.Obj("Parent");
            v.objEdit = v.ParentObject.transform;
            v.UITap = Host.Obj("TapHint");
            v.axis = pinchzoomrotate.Axis.y;
            v.minsize = 0.5f; v.maxsize = 2f;
            v.buttonImage = new[] { Art("b0"), Art("b1"), Art("b2") };
            v.titleImage = new[] { Art("t0"), Art("t1"), Art("t2") };
            v.btnLink = Host.Add<Image>("Link");
            v.titleHeader = Host.Add<Image>("Title");
        });
        PlayerHost.Step();
        return v;
    }
    static Transform Shown(pinchzoomrotate v) { Assert.Equal(1, v.ParentObject.transform.childCount); return v.ParentObject.transform.GetChild(0); }

    [Fact]
    public void ViewerShowsProductsTurnsScalesOpensLinkAndATapStepsTheAnimation()
    {
        Host.Fresh();
        PlayerHost.SetScreen(1000, 1000);
        var v = Viewer();
        var shown = Shown(v);
        Assert.Equal("Product0(Clone)", shown.name);
        Assert.True(shown.localRotation == Quaternion.Euler(0, 180, 0));
        Assert.True(v.UITap.activeSelf);
        Assert.Equal("t0", v.titleHeader.sprite.name);

        v.NextObject();
        PlayerHost.Step();
        Assert.Equal("Product1(Clone)", Shown(v).name);
        Assert.False(v.UITap.activeSelf);
        Assert.Equal("b1", v.btnLink.sprite.name);
        v.OpenLink();
        Assert.Equal("https://play.google.com/store/apps/details?id=com.RalveZa.Cars4D", PlayerHost.OpenedUrls[0]);

        var parent = v.ParentObject.transform;
        PlayerHost.SetTouches(new Touch { position = new Vector2(100, 500), phase = TouchPhase.Began });
        PlayerHost.Step();
        PlayerHost.SetTouches(new Touch { position = new Vector2(160, 500), phase = TouchPhase.Moved });
        PlayerHost.Step();
        PlayerHost.SetTouches(new Touch { position = new Vector2(160, 500), phase = TouchPhase.Ended });
        PlayerHost.Step();
        PlayerHost.SetTouches();
        Assert.True(parent.localRotation == Quaternion.Euler(0, -30, 0));
        PlayerHost.PressKey(KeyCode.R);
        PlayerHost.Step();
        Assert.True(parent.localRotation == Quaternion.Euler(0, -30, 0) * Quaternion.Euler(0, 0, -5));
        PlayerHost.PressKey(KeyCode.T);
        PlayerHost.Step();
        Assert.True(parent.localRotation == Quaternion.Euler(0, -30, 0));

        // fingers 100 px apart moving to 200 px apart: +0.5 a frame, up to maxsize
        PlayerHost.SetTouches(new Touch { position = new Vector2(400, 500), deltaPosition = new Vector2(-50, 0) },
                              new Touch { position = new Vector2(600, 500), deltaPosition = new Vector2(50, 0) });
        PlayerHost.Step();
        Assert.Equal(1.5f, parent.localScale.x, 4);
        PlayerHost.Run(3 / 60f);
        Assert.Equal(Vector3.one * 2f, parent.localScale);
        PlayerHost.SetTouches(new Touch { position = new Vector2(450, 500), deltaPosition = new Vector2(50, 0) },
                              new Touch { position = new Vector2(550, 500), deltaPosition = new Vector2(-50, 0) });
        PlayerHost.Run(5 / 60f);
        PlayerHost.SetTouches();
        Assert.Equal(Vector3.one * 0.5f, parent.localScale);

        v.NextObject();
        PlayerHost.Step();
        var product = Shown(v).gameObject;
        Assert.True(v.UITap.activeSelf);
        var animator = product.GetComponent<Animator>();
        var seen = new int[4];
        for (int i = 0; i < 4; i++) { PlayerHost.Click(product); seen[i] = animator.GetInteger("anim"); }
        Assert.Equal(new[] { 1, 2, 0, 1 }, seen);
        Assert.True(animator.GetBool("action"));
        Assert.False(v.UITap.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void ViewerWrapsAtBothEnds()
    {
        Host.Fresh();
        var v = Viewer();
        v.PrevObject();
        PlayerHost.Step();
        Assert.Equal("Product2(Clone)", Shown(v).name);
        Assert.Equal("t2", v.titleHeader.sprite.name);
        v.NextObject();
        PlayerHost.Step();
        Assert.Equal("Product0(Clone)", Shown(v).name);
        Assert.Equal("b0", v.btnLink.sprite.name);
    }

    // ---- 3D slider, sounds ----

    [Fact]
    public void Slider3DTogglesViewsAndPlaysTheShownItemsSounds()
    {
        Host.Fresh();
        Slider3D slider = null; GameObject view2D = null, view3D = null;
        var items = new Transform[26];
        PlayerHost.BuildScene(() =>
        {
            slider = Host.Add<Slider3D>("Slider");
            Host.Obj("Handle", slider.transform);
            view2D = Host.Obj("View2D");
            view3D = Host.Obj("View3D"); view3D.SetActive(false);
            var list = Host.Obj("Items", view3D.transform);
            for (int i = 0; i < 26; i++)
            {
                items[i] = Host.Add<AudioSource>("Item" + i, list.transform).transform;
                items[i].GetComponent<AudioSource>().clip = Clip("own" + i);
                Host.Add<AudioSource>("Name", items[i]).clip = Clip("name" + i);
                items[i].gameObject.SetActive(i % 2 == 0);
            }
            slider.obj3D = new GameObject[] { view2D, view3D, null };
        });
        PlayerHost.Step();
        PlayerHost.Click(slider.gameObject);
        Assert.Equal(new Vector3(-0.230f, 0.188f, 3.466855f), slider.transform.GetChild(0).localPosition);
        Assert.False(view2D.activeSelf);
        Assert.True(view3D.activeSelf);
        PlayerHost.Run(0.55f);
        Assert.True(items[0].GetChild(0).GetComponent<AudioSource>().isPlaying);
        Assert.False(items[0].GetComponent<AudioSource>().isPlaying);
        Assert.False(items[1].GetChild(0).GetComponent<AudioSource>().isPlaying);
        PlayerHost.Run(1f);
        var own = items[24].GetComponent<AudioSource>();
        Assert.True(own.isPlaying && own.loop);
        Assert.False(items[25].GetComponent<AudioSource>().isPlaying);

        PlayerHost.Click(slider.gameObject);
        Assert.Equal(new Vector3(0.2456869f, 0.1883923f, 3.466855f), slider.transform.GetChild(0).localPosition);
        Assert.True(view2D.activeSelf);
        Assert.False(view3D.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void PlaySoundPlaysClipIAndDependencyHidesItsObjectsOnEnable()
    {
        Host.Fresh();
        playSound sound = null; onenabledependency dep = null; GameObject a = null, b = null;
        PlayerHost.BuildScene(() =>
        {
            sound = Host.Add<playSound>("Sound");
            sound.AS = sound.gameObject.AddComponent<AudioSource>();
            sound.AC = new[] { Clip("zero"), Clip("one") };
            a = Host.Obj("A"); b = Host.Obj("B");
            dep = Host.Add<onenabledependency>("Panel");
            dep.obj = new[] { a, null, b };
            dep.gameObject.SetActive(false);
        });
        sound.playaudio(1);
        Assert.Equal("one", sound.AS.clip.name);
        Assert.True(sound.AS.isPlaying);
        Assert.True(a.activeSelf);
        dep.gameObject.SetActive(true);
        Assert.False(a.activeSelf);
        Assert.False(b.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    // ---- layout helpers ----

    [Fact]
    public void LayoutHelpersSizeAndPlaceOnStart()
    {
        Host.Fresh();
        GameObject square = null, fractions = null, byWidth = null, byHeight = null, fitParent = null, fit = null, placed = null, locked = null;
        Transform top = null;
        PlayerHost.BuildScene(() =>
        {
            square = Host.Obj("Square", null, typeof(RectTransform), typeof(GridLayoutGroup), typeof(cellsizesetup));
            ((RectTransform)square.transform).sizeDelta = new Vector2(800, 120);
            fractions = Host.Obj("Fractions", null, typeof(RectTransform), typeof(GridLayoutGroup));
            ((RectTransform)fractions.transform).sizeDelta = new Vector2(400, 50);
            var tools = fractions.AddComponent<cellsizetools>(); tools.sizex = 0.5f; tools.sizey = 0.25f;

            var panel = Host.Obj("Panel", null, typeof(RectTransform));
            ((RectTransform)panel.transform).sizeDelta = new Vector2(455.7f, 300);
            byWidth = Host.Obj("ByWidth", panel.transform, typeof(RectTransform), typeof(GridLayoutGroup));
            var w = byWidth.AddComponent<layoutGroupSize>();
            w.width = true; w.cellsizeX = 0.2f; w.cellsizeY = 0.4f; w.spasingX = 0.1f; w.spasingY = 0.02f;
            w.paddingbottom = 2; w.paddingtop = 1; w.paddingleft = 3; w.paddingright = 0;
            byHeight = Host.Obj("ByHeight", panel.transform, typeof(RectTransform), typeof(GridLayoutGroup));
            var h = byHeight.AddComponent<layoutGroupSize>();
            h.cellsizeX = 0.5f; h.cellsizeY = 0.25f; h.spasingX = 0.1f; h.paddingleft = 1;

            fitParent = Host.Obj("FitGrid", null, typeof(RectTransform), typeof(GridLayoutGroup));
            ((RectTransform)fitParent.transform).sizeDelta = new Vector2(500, 90);
            fit = Host.Obj("Fit", fitParent.transform, typeof(RectTransform), typeof(sizefit));

            var cam = Host.Add<Camera>("Camera");
            cam.transform.position = new Vector3(0, 1, -10);
            var pos = Host.Add<Position>("Placed");
            pos.mycam = cam; pos.margin = new Vector3(0.4f, 0.5f, 10); pos.marginHeight = new Vector3(0.05625f, 0, 0);
            placed = pos.gameObject;

            top = Host.Obj("Top").transform;
            top.rotation = Quaternion.Euler(0, 45, 0);
            var mid = Host.Obj("Mid", top); mid.transform.localRotation = Quaternion.Euler(10, 0, 0);
            locked = Host.Obj("Locked", Host.Obj("Holder", mid.transform).transform, typeof(rotationLock));
        });
        PlayerHost.Step();
        Assert.Equal(new Vector2(120, 120), square.GetComponent<GridLayoutGroup>().cellSize);
        Assert.Equal(new Vector2(200, 100), fractions.GetComponent<GridLayoutGroup>().cellSize);
        Assert.Equal(new Vector2(1920 * 0.08f, 1920 * 0.08f), fitParent.GetComponent<GridLayoutGroup>().cellSize);
        Assert.Equal(new Vector2(90, 90), ((RectTransform)fit.transform).sizeDelta);
        Assert.True(new Vector3(0, 1, 0) == placed.transform.localPosition);
        Assert.Null(placed.GetComponent<Position>());
        Assert.True(locked.transform.rotation == top.rotation);

        var gw = byWidth.GetComponent<GridLayoutGroup>();
        PlayerHost.Run(0.4f);
        Assert.Equal(new Vector2(100, 100), gw.cellSize);
        PlayerHost.Run(0.15f);
        Assert.Equal(new Vector2(455.7f * 0.2f, 455.7f * 0.4f), gw.cellSize);
        Assert.Equal(new Vector2(0.1f * 455.7f, 0.02f * 455.7f), gw.spacing);
        Assert.Equal(new[] { 91, 45, 136, 0 }, new[] { gw.padding.bottom, gw.padding.top, gw.padding.left, gw.padding.right });
        var gh = byHeight.GetComponent<GridLayoutGroup>();
        Assert.Equal(new Vector2(150, 75), gh.cellSize);
        Assert.Equal(new Vector2(0.1f * 300, 0), gh.spacing);
        Assert.Equal(30, gh.padding.left);
        Assert.Empty(PlayerHost.Errors);
    }
}
