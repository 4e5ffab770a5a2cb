using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class LibraryTests
{
    static readonly string[] Names = { "Ant", "Bear", "Cow", "Dog", "Elephant", "Frog", "Giraffe", "Horse", "Iguana", "Jellyfish", "Kangaroo", "Lion", "Monkey",
        "Narwhal", "Octopus", "Pig", "Queenbee", "Rabbit", "Snake", "Turtle", "Urial", "Vulture", "Whale", "Xrayfish", "Yak", "Zebra" };

    class Scene
    {
        public MainDataAnimal md;
        public voiceover_Module_Script vo;
        public ARMenu arm;
        public CaptureAndScreenRecordManagerRev cap;
        public OpenARMenu back;
        public GameObject[] cards;
        public AudioSource Model(string name) { return md.Animals3D[Array.IndexOf(Names, name)].GetComponent<AudioSource>(); }
        public GameObject Art(GameObject button, int i) { return button.transform.GetChild(i).gameObject; }
        public GameObject Active(int level, int i) { return vo.BtnActive.transform.GetChild(level).GetChild(i).gameObject; }
        public GameObject Off(int i) { return vo.BtnOf.transform.GetChild(i).gameObject; }
    }

    static GameObject[] Objs(string name, int n, Transform parent = null) { return Enumerable.Range(0, n).Select(i => Host.Obj(name + i, parent)).ToArray(); }
    static GameObject Tree(string name, int children, int grandchildren = 0)
    {
        var g = Host.Obj(name);
        foreach (var c in Objs(name + "-", children, g.transform)) Objs("", grandchildren, c.transform);
        return g;
    }
    static Sprite Icon() { return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero); }

    /// <summary>The AR library scene's objects, started in the stored language, run until its narration is loaded.</summary>
    static Scene Library(string language, Action extra = null)
    {
        PlayerPrefs.SetString("Language", language);
        var s = new Scene();
        PlayerHost.BuildScene(() =>
        {
            Host.Add<GoogleAnalyticsV3>("GoogleAnalytic");
            s.arm = Host.Add<ARMenu>("ARMenu");
            s.arm.panelNotif = Objs("Notif", 9);
            s.arm.panelAR = Objs("PanelAR", 4);

            s.cap = Host.Add<CaptureAndScreenRecordManagerRev>("Capture");
            var slider = Host.Add<SliderHandlerCapture>("Slider");
            Host.Obj("Modes", slider.transform);
            Host.Add<Scrollbar>("Bar", slider.transform);
            slider.startRecord = Host.Obj("StartRec");
            slider.prevButton = Host.Obj("Prev");
            slider.stopRecord = Host.Obj("StopRec");
            var row = Host.Obj("Row", slider.stopRecord.transform);
            Host.Obj("Dot", row.transform);
            Host.Obj("Time", row.transform, typeof(Text), typeof(TimeCounter));
            s.cap.Set("_sliderHandlerCapture", slider).Set("m_notif", Host.Obj("Notice")).Set("m_notifText", Host.Add<Text>("NoticeText"));

            var voObj = Host.Obj("Voiceover", null, typeof(AudioSource), typeof(DataVo), typeof(voiceover_Module_Script));
            s.vo = voObj.GetComponent<voiceover_Module_Script>();
            s.vo.AS = voObj.GetComponent<AudioSource>();
            s.vo.Set("_DataVo", voObj.GetComponent<DataVo>());
            s.vo.BtnActive = Tree("BtnActive", 2, 3);
            s.vo.BtnOf = Tree("BtnOf", 3);
            s.vo.loader = Host.Obj("Loader");
            s.vo.BtnboardStory = new[] { Tree("PRE-SCHOOL", 3).AddComponent<Button>(), Tree("3rdGrade", 3).AddComponent<Button>() };
            s.vo.NameGradeContain = new[] { "3rdGrade", "PRE-SCHOOL" };

            var main = Host.Obj("MainData", null, typeof(MainDataAnimal), typeof(changelanguagebtn));
            s.md = main.GetComponent<MainDataAnimal>();
            main.GetComponent<changelanguagebtn>().parLangbtn = Host.Obj("LangButtons").transform;
            s.vo.MD = s.md;
            s.md._vMc = s.vo;
            s.md.arm = s.arm;
            s.md.animalname = Names;
            s.md.animData = Names.Select(n => new AnimData { Name = n }).ToArray();
            var models = Host.Obj("Models");
            s.md.Animals3D = Names.Select(n =>
            {
                var m = Host.Obj(n + "3D", models.transform, typeof(AudioSource));
                m.GetComponent<AudioSource>().clip = new AudioClip { name = "ambient", length = 2 };
                m.GetComponent<AudioSource>().loop = true;
                Host.Obj("Voice", m.transform, typeof(AudioSource));
                return m;
            }).ToArray();
            s.cards = Names.Select(n => Host.Obj(n, Host.Obj("Card" + n).transform, typeof(AudioSource))).ToArray();
            s.md.ASAnimal = s.cards.Select(c => c.GetComponent<AudioSource>()).ToArray();
            s.md.menu = Objs("Menu", 7).Concat(new[] { Host.Obj("Sidebar", null, typeof(Animator), typeof(openSidebar)) }).ToArray();
            s.md.menu[1].SetActive(false);
            s.md.menu[6].SetActive(false);
            Host.Obj("SidebarIcon", s.md.menu[7].transform, typeof(Image));
            s.md.flag = Host.Obj("Flag").transform;
            Host.Obj("FlagImage", s.md.flag, typeof(Image));
            s.md.flagbtn = Host.Obj("FlagBtn", null, typeof(Image)).transform;
            s.md.posLanguage = Host.Obj("PosLanguage", null, typeof(RectTransform)).transform;
            s.md.PosObj = Host.Obj("Marker").transform;
            Host.Obj("Title", Host.Obj("Label", s.md.PosObj).transform, typeof(Text));
            s.md.RectObj = Host.Obj("Grid").transform;
            Objs("Cell", 26, s.md.RectObj);
            s.md.textEditObj = Enumerable.Range(0, 42).Select(i => Host.Add<Text>("Text" + i)).ToArray();
            s.md._Scrollbar = Host.Add<Scrollbar>("Scroll");
            s.md.deskripsiStyle = new GUIStyle();
            s.md.sideBarTexture = new[] { Icon(), Icon(), Icon() };
            s.md.SidebarBtn = Objs("Side", 15);
            s.md.BottomBarBtn = Objs("Bottom", 15);

            s.back = Host.Add<OpenARMenu>("BackToLibrary");
            s.back.menu = s.md.menu;
            s.back.Scrollval = Host.Add<Scrollbar>("BackScroll");
            if (extra != null) extra();
        });
        Assert.True(PlayerHost.RunUntil(() => !s.vo.loader.activeSelf, 300));
        return s;
    }

    static Scene Selected(string language, string animal, float seconds)
    {
        var s = Library(language);
        s.md.SelectItemObj(s.cards[Array.IndexOf(Names, animal)]);
        PlayerHost.Run(seconds);
        return s;
    }

    [Fact]
    public void ChoosingACardShowsTheAnimalSwitchesMenusAndNarrates()
    {
        Host.Fresh();
        var s = Library("english");
        foreach (var p in s.arm.panelNotif.Concat(s.arm.panelAR)) p.SetActive(true);
        s.cap.StartRecord();
        s.md.SelectItemObj(s.cards[13]);

        Assert.Equal(13, s.md.selection);
        Assert.Equal(new[] { 8 }, Enumerable.Range(0, 9).Where(i => s.arm.panelNotif[i].activeSelf));
        Assert.DoesNotContain(s.arm.panelAR, p => p.activeSelf);
        Assert.False(s.cap.isRecord);
        Assert.Same(s.cards[13].transform, s.md.PosObj.parent);
        Assert.Equal(new[] { 13 }, Enumerable.Range(0, 26).Where(i => s.md.Animals3D[i].activeSelf));
        Assert.Equal(345f, s.md.Animals3D[0].transform.parent.localEulerAngles.y, 3);
        Assert.Equal("Narwhal", s.md.textEditObj[40].text);
        Assert.Equal("Narwhals are whales with a long tusk.\nThey live in the cold Arctic sea.", s.md.textEditObj[41].text);
        Assert.False(s.md.menu[7].GetComponent<openSidebar>().openBar);
        Assert.False(s.md.menu[7].GetComponent<Animator>().GetBool("openBar"));
        PlayerHost.Run(0.9f);
        Assert.False(s.md.menu[1].activeSelf);
        PlayerHost.Run(0.7f);
        Assert.Equal(new[] { false, true, false, true, false, false, true }, s.md.menu.Take(7).Select(m => m.activeSelf));
        Assert.Equal("eng_narwhal_title", s.vo.AS.clip.name);
        Assert.True(s.vo.AS.isPlaying);
        PlayerHost.Run(1.5f);
        Assert.Equal("eng_narwhal_desc", s.vo.AS.clip.name);
        Assert.True(s.Model("Narwhal").mute);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void ArabicDescriptionIsWrappedWholeToTheScreen()
    {
        Host.Fresh();
        var s = Library("english");
        PlayerHost.SetScreen(1920, 1080);
        s.md.language = "arabic";
        s.md.SelectItemObj(s.cards[13]);
        Assert.Equal(32, s.md.deskripsiStyle.fontSize);
        var whole = s.md.animData[13].Desc.Replace("<br>", "\n");
        Assert.Equal(RTLService.RTL.ConvertWordWrap(whole, 1080 * 0.26f, s.md.deskripsiStyle, RTLService.RTL.NumberFormat.Solar, false), s.md.textEditObj[41].text);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void EnglishNarrationComesFromResourcesWithThirdGradeOnly()
    {
        Host.Fresh();
        var s = Library("english");
        Assert.Equal(Names, s.vo.dataVo.thrdGrade.Select(t => t.Name));
        Assert.Equal("eng_lion_desc", s.vo.dataVo.thrdGrade[11].Desc_ThrdGrade.name);
        Assert.Null(s.vo.dataVo.preeSchl);
        Assert.Equal("eng_zebra_title", s.md.ASAnimal[25].clip.name);
        Assert.Equal(1, PlayerPrefs.GetInt("labeled"));
        Assert.Equal(1, s.vo._Variation);
        Assert.True(s.Off(0).activeSelf);
        Assert.False(s.Off(1).activeSelf);
        Assert.False(s.md.menu[4].activeSelf);
        Assert.False(Directory.Exists(Path.Combine(s.vo.absolutePath, "sound")));
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void OtherLanguagesDownloadBothPacksThenLoadThemAsBundles()
    {
        Host.Fresh();
        var s = Library("bahasa");
        foreach (var f in new[] { "vo_bahasa_3rdgrade", "vo_bahasa_pre-school" })
            Assert.Equal(File.ReadAllBytes(Path.Combine(Host.Root, "stubs/web/cdn.example/apps/Animal/android/vo", f)), File.ReadAllBytes(s.vo.absolutePath + "sound/" + f));
        Assert.Equal("bahasa_3rdgrade_ant_desc", s.vo.dataVo.thrdGrade[0].Desc_ThrdGrade.name);
        Assert.Equal("bahasa_preschool_zebra_title", s.vo.dataVo.preeSchl[25].TitleName_PreeSchl.name);
        Assert.Equal("bahasa_3rdgrade_ant_title", s.md.ASAnimal[0].clip.name);
        Assert.Equal(2, s.vo.hitungdata);
        Assert.Equal(-1, PlayerPrefs.GetInt("labeled"));
        Assert.False(s.vo.downloading);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void APackOnDiskIsNotFetchedAgainAndAPackStillMissingClearsTheNarration()
    {
        Host.Fresh();
        PlayerHost.WebRoot = null;
        var sound = Path.Combine(PlayerHost.DataPath, "StreamingAssets/Resources/sound");
        Directory.CreateDirectory(sound);
        File.Copy(Path.Combine(Host.Root, "stubs/web/cdn.example/apps/Animal/android/vo/vo_bahasa_3rdgrade"), Path.Combine(sound, "vo_bahasa_3rdgrade"));
        var s = Library("bahasa");
        Assert.Equal(1, s.vo.hitungdata);
        Assert.False(File.Exists(Path.Combine(sound, "vo_bahasa_pre-school")));
        Assert.Null(s.vo.dataVo.thrdGrade);
        Assert.Null(s.vo.dataVo.preeSchl);
        Assert.DoesNotContain(s.md.ASAnimal, a => a.clip != null);
        Assert.Equal(1, PlayerPrefs.GetInt("labeled"));
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void TheLevelButtonsPlayTheirDescriptionAndMarkMissingClips()
    {
        Host.Fresh();
        var s = Selected("bahasa", "Urial", 3.2f);
        Assert.Equal("bahasa_3rdgrade_urial_title", s.vo.AS.clip.name);
        Assert.True(s.Off(0).activeSelf);
        Assert.False(s.Off(1).activeSelf);

        s.vo.btnActif(s.vo.BtnboardStory[1].gameObject);
        Assert.Equal("bahasa_3rdgrade_urial_desc", s.vo.AS.clip.name);
        Assert.Equal(1, PlayerPrefs.GetInt("labeled"));
        Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, 3).Select(i => s.Art(s.vo.BtnboardStory[1].gameObject, i).activeSelf));
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => s.Active(0, i).activeSelf));

        s.vo.btnActif(s.vo.BtnboardStory[0].gameObject);
        Assert.Equal(0, s.vo._Variation);
        Assert.Null(s.vo.AS.clip);
        s.md.SelectItemObj(s.cards[0]);
        PlayerHost.Run(1.6f);
        Assert.Equal("bahasa_preschool_ant_title", s.vo.AS.clip.name);
        s.vo.btnActif(s.vo.BtnboardStory[0].gameObject);
        Assert.Equal("bahasa_preschool_ant_desc", s.vo.AS.clip.name);
        Assert.Equal(2.5f, voiceover_Module_Script.timeleft);
        Assert.False(s.Off(0).activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void AClipThatEndsOrIsStoppedResetsTheButtonsAndResumesTheModel()
    {
        Host.Fresh();
        var s = Selected("english", "Lion", 3.1f);
        Assert.Equal("eng_lion_desc", s.vo.AS.clip.name);
        Assert.True(s.vo.AS.isPlaying);
        Assert.False(s.Model("Lion").isPlaying);
        Playing(s);
        PlayerHost.Run(2.1f);
        Assert.False(s.vo.AS.isPlaying);
        Assert.Equal(0f, voiceover_Module_Script.timeleft);
        Assert.True(s.Model("Lion").isPlaying);
        Assert.False(s.Model("Lion").mute);
        Assert.Equal(new[] { false, true, false, true }, new[] { s.Active(0, 0), s.Active(0, 1), s.Active(1, 0), s.Active(1, 1) }.Select(g => g.activeSelf));

        s.vo.btnActif(s.vo.BtnboardStory[1].gameObject);
        Assert.True(s.vo.AS.isPlaying);
        Playing(s);
        s.vo.StopVoiceOver();
        Assert.False(s.vo.AS.isPlaying);
        Assert.True(s.Model("Lion").isPlaying);
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => s.Active(0, i).activeSelf));
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => s.Active(1, i).activeSelf));
        Assert.Empty(PlayerHost.Errors);
    }

    /// <summary>The level buttons as they show while a level plays.</summary>
    static void Playing(Scene s)
    {
        for (int level = 0; level < 2; level++) for (int i = 0; i < 3; i++) s.Active(level, i).SetActive(i != 1);
    }

    [Fact]
    public void BackToLibraryStopsAndMutesTheNarration()
    {
        Host.Fresh();
        var s = Selected("english", "Lion", 3.1f);
        s.back.Scrollval.value = 0.6f;
        Playing(s);
        s.back.Clickue();
        Assert.Equal(new[] { true, false, true, true, true, false, false }, s.md.menu.Take(7).Select(m => m.activeSelf));
        Assert.False(s.md.viewData);
        Assert.False(s.vo.AS.isPlaying);
        Assert.True(s.vo.AS.mute);
        Assert.Equal(0f, s.back.Scrollval.value);
        Assert.Equal(new[] { false, true, false, true }, new[] { s.Active(0, 0), s.Active(0, 1), s.Active(1, 0), s.Active(1, 1) }.Select(g => g.activeSelf));
        PlayerHost.Run(2.5f);
        Assert.False(s.Model("Lion").isPlaying);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void TheSidebarTogglesWithViewData()
    {
        Host.Fresh();
        var s = Library("english");
        var bar = s.md.menu[7].GetComponent<openSidebar>();
        bar.OpenSideBar();
        Assert.True(bar.openBar && s.md.viewData && bar.anims.GetBool("openBar"));
        bar.OpenSideBar();
        Assert.False(bar.openBar || s.md.viewData || bar.anims.GetBool("openBar"));
    }

    [Fact]
    public void CardLibrariesProductLinksMarkerAndDestroy()
    {
        Host.Fresh();
        var s = Library("english");
        var icon = s.md.menu[7].transform.GetChild(0).GetComponent<Image>();
        foreach (var lib in new[] { new[] { 0, 1, 4, 6, 8, 10, 12, 13, 1 }, new[] { 1, 0, 3, 5, 7, 9, 11, 13, 0 }, new[] { 2, 2, 3, 5, 7, 9, 11, 14, 2 } })
        {
            s.md.typeLib = lib[0];
            s.md.changeCardLib();
            Assert.Equal(lib[0], PlayerPrefs.GetInt("typeLib"));
            Assert.Equal(lib.Skip(1).Take(7), Enumerable.Range(0, 15).Where(i => s.md.SidebarBtn[i].activeSelf));
            Assert.Equal(lib.Skip(1).Take(7), Enumerable.Range(0, 15).Where(i => s.md.BottomBarBtn[i].activeSelf));
            Assert.Same(s.md.sideBarTexture[lib[8]], icon.sprite);
        }

        s.md.GetPostSelect(25);
        Assert.Same(s.md.RectObj.GetChild(25), s.md.PosObj.parent);
        s.md.GetPostSelect(26);
        Assert.False(s.md.PosObj.gameObject.activeSelf);
        Assert.Same(s.md.RectObj.GetChild(25), s.md.PosObj.parent);

        s.md.openUrlProduct(2);
        s.md.openUrlProduct(5);
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.RalveZa.SolarSys" }, PlayerHost.OpenedUrls);

        s.md.destroyGameObject(s.cards[0]);
        PlayerHost.Step();
        Assert.True(s.cards[0] == null);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void ReadOutFetchesItsClipAndLowersTheAnimalsWhilePlaying()
    {
        Host.Fresh();
        streamAudio lion = null;
        var s = Library("english", () =>
        {
            lion = Host.Obj("ReadOutLion", null, typeof(AudioSource), typeof(streamAudio)).GetComponent<streamAudio>();
            lion.url = "https://readout.studio.example/readout/Lion";
            lion.soundTex = new[] { new Texture2D(2, 2), new Texture2D(2, 2) };
        });
        PlayerHost.Step();
        Assert.True(streamAudio.soundexist);
        var source = lion.GetComponent<AudioSource>();
        Assert.Equal(0.25f, source.clip.length, 3);
        var button = new Vector2(Screen.width - Screen.height * 0.2f, Screen.height * 0.7f);
        PlayerHost.Tap(button);
        PlayerHost.Step();
        Assert.True(source.isPlaying);
        Assert.Equal(0.1f, s.Model("Zebra").volume);
        Assert.Equal(0.1f, s.md.Animals3D[25].transform.GetChild(0).GetComponent<AudioSource>().volume);
        PlayerHost.Run(0.3f);
        Assert.False(source.isPlaying);
        Assert.Equal(1f, s.Model("Zebra").volume);
        PlayerHost.Tap(button);
        PlayerHost.Step();
        PlayerHost.Tap(button);
        PlayerHost.Step();
        Assert.False(source.isPlaying);
        Assert.Equal(1f, s.Model("Ant").volume);

        foreach (var name in new[] { "Ant", "Dodo" })
        {
            streamAudio other = null;
            PlayerHost.BuildScene(() =>
            {
                other = Host.Obj("ReadOut" + name, null, typeof(AudioSource), typeof(streamAudio)).GetComponent<streamAudio>();
                other.url = "https://readout.studio.example/readout/" + name;
            });
            PlayerHost.Run(0.1f);
            Assert.False(streamAudio.soundexist);
            Assert.Null(other.GetComponent<AudioSource>().clip);
            other.gameObject.SetActive(false);
        }
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void CameraFocusIsContinuousOnStartAndOnEachResume()
    {
        Host.Fresh();
        PlayerHost.BuildScene(() => Host.Add<CameraFocusController>("ARCamera"));
        PlayerHost.Step();
        var camera = CameraDevice.Instance;
        camera.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        VuforiaARController.Instance.Start();
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, camera.CurrentFocusMode);
        camera.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        VuforiaARController.Instance.Pause(true);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_NORMAL, camera.CurrentFocusMode);
        VuforiaARController.Instance.Pause(false);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, camera.CurrentFocusMode);
    }
}
