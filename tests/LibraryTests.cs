/*
 * Builds the AR animal library scene from plain GameObjects wired into MainDataAnimal,
 * voiceover_Module_Script, the capture slider and the back button, then drives it through card
 * selection, level buttons, sidebar, back button, read-out audio and camera focus. Library stores
 * the language in PlayerPrefs, builds the scene and runs it until the narration loader hides. The
 * static fields Md, Vo, cards and back are reassigned by each Build, so the helpers always read
 * the scene built last. The tests check active flags, clip names, PlayerPrefs keys and files
 * written under the player's data path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using Focus = Vuforia.CameraDevice.FocusMode;

public class LibraryTests
{
    /// <summary>
    /// Indexes into the animal name list that Build reads, so one constant selects the same animal
    /// in cards, Animals3D, ASAnimal, animData and the narration lists.
    /// </summary>
    const int Ant = 0, Lion = 11, Narwhal = 13, Urial = 20, Zebra = 25;
    /// <summary>
    /// Directory under Host.Root that holds the narration packs; tests compare the app's downloaded
    /// copies byte for byte against the files here.
    /// </summary>
    const string Cdn = "/stubs/web/cdn.example/apps/Animal/android/vo/";

    static MainDataAnimal Md;
    static voiceover_Module_Script Vo;
    static GameObject[] cards;
    static OpenARMenu back;

    /// <summary>
    /// Name of the clip loaded on the narration AudioSource, or null when none is set, so asserts
    /// can express "no narration" as null.
    /// </summary>
    static string Clip { get { return Vo.AS.clip == null ? null : Vo.AS.clip.name; } }
    /// <summary>
    /// The looping ambient source on the model root, not its "Voice" child, whose sources make up
    /// ASAnimal.
    /// </summary>
    static AudioSource Model(int i) { return Md.Animals3D[i].GetComponent<AudioSource>(); }
    /// <summary>The art of the level buttons: third grade's three children, then pre-school's.</summary>
    static bool[] Levels { get { return On(Kids(Vo.BtnActive).SelectMany(Kids)); } }
    /// <summary>
    /// Active flags of BtnOf's three children; after an English load they read {true, false, true}.
    /// </summary>
    static bool[] Off { get { return On(Kids(Vo.BtnOf)); } }
    /// <summary>
    /// Activates every level-button grandchild except sibling index 1, the reverse of what the
    /// reset pattern {false, true, true} gives the first two, so later asserts show the script
    /// rewrote the flags itself.
    /// </summary>
    static void Playing() { foreach (var g in Kids(Vo.BtnActive).SelectMany(Kids)) g.SetActive(g.transform.GetSiblingIndex() != 1); }

    static IEnumerable<GameObject> Kids(GameObject g) { return Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject); }
    static bool[] On(IEnumerable<GameObject> g) { return g.Select(x => x.activeSelf).ToArray(); }
    /// <summary>
    /// Indexes of the active entries in array order, for example {8} when only panelNotif[8] is on.
    /// </summary>
    static int[] Shown(GameObject[] g) { return Enumerable.Range(0, g.Length).Where(i => g[i].activeSelf).ToArray(); }
    /// <summary>
    /// Creates n objects named name0 to name(n-1), under parent when one is given.
    /// </summary>
    static GameObject[] Objs(string name, int n, Transform parent = null) { return Enumerable.Range(0, n).Select(i => Host.Obj(name + i, parent)).ToArray(); }
    /// <summary>
    /// Root with `children` children, each with `grandchildren` children; Tree("BtnActive", 2, 3)
    /// gives the two groups of three that Levels reads.
    /// </summary>
    static GameObject Tree(string name, int children, int grandchildren = 0)
    {
        var g = Host.Obj(name);
        foreach (var c in Objs(name, children, g.transform)) Objs(name, grandchildren, c.transform);
        return g;
    }

    /// <summary>The AR library scene's objects, started in the stored language, run until its narration is loaded.</summary>
    static void Library(string language, Action extra = null)
    {
        // The scene reads "Language" while it starts, so it must be stored before BuildScene.
        PlayerPrefs.SetString("Language", language);
        // extra runs in the same build callback, so its objects exist alongside the library
        // objects from the first frame.
        PlayerHost.BuildScene(() => { Build(); if (extra != null) extra(); });
        // The loader object turns off once narration loading finishes; the test fails if that has
        // not happened within the bound of 300.
        Assert.True(PlayerHost.RunUntil(() => !Vo.loader.activeSelf, 300));
    }

    static void Build()
    {
        // Card names come from the English language file; every per-animal array below is
        // projected from this list in the same order, which keeps the index constants aligned.
        var names = JsonUtility.FromJson<textData>(File.ReadAllText(Host.Info("LanguageDataenglish.txt"))).ANIMAL_NAME;
        Host.Add<GoogleAnalyticsV3>("GoogleAnalytic");
        var arm = Host.Add<ARMenu>("ARMenu");
        // Nine notification panels and four AR panels; selecting a card is expected to leave only
        // panelNotif[8] on.
        arm.panelNotif = Objs("Notif", 9);
        arm.panelAR = Objs("PanelAR", 4);

        var slider = Tree("Slider", 2).AddComponent<SliderHandlerCapture>();
        // The slider's second child carries the Scrollbar the capture code reaches by child index.
        slider.transform.GetChild(1).gameObject.AddComponent<Scrollbar>();
        slider.startRecord = Host.Obj("StartRec");
        slider.prevButton = Host.Obj("Prev");
        // StopRec gets one child with one grandchild, and a Time object with Text and TimeCounter
        // is placed under that child.
        slider.stopRecord = Tree("StopRec", 1, 1);
        Host.Obj("Time", slider.stopRecord.transform.GetChild(0), typeof(Text), typeof(TimeCounter));
        Host.Add<CaptureAndScreenRecordManagerRev>("Capture").Set("_sliderHandlerCapture", slider).Set("m_notif", Host.Obj("Notice")).Set("m_notifText", Host.Add<Text>("NoticeText"));

        // One object carries AudioSource, DataVo and the voiceover script; AS and _DataVo are then
        // linked by hand.
        var vo = Vo = Host.Obj("Voiceover", null, typeof(AudioSource), typeof(DataVo), typeof(voiceover_Module_Script)).GetComponent<voiceover_Module_Script>();
        vo.AS = vo.GetComponent<AudioSource>();
        vo.Set("_DataVo", vo.GetComponent<DataVo>());
        vo.BtnActive = Tree("BtnActive", 2, 3);
        vo.BtnOf = Tree("BtnOf", 3);
        vo.loader = Host.Obj("Loader");
        // BtnboardStory[0] is pre-school and [1] third grade: the tests press [1] for the
        // third-grade description and [0] for pre-school.
        vo.BtnboardStory = new[] { Tree("PRE-SCHOOL", 3).AddComponent<Button>(), Tree("3rdGrade", 3).AddComponent<Button>() };
        vo.NameGradeContain = new[] { "3rdGrade", "PRE-SCHOOL" };

        // changelanguagebtn sits on the same object and needs a parent transform for its language
        // buttons.
        var md = Md = Host.Obj("MainData", null, typeof(MainDataAnimal), typeof(changelanguagebtn)).GetComponent<MainDataAnimal>();
        md.GetComponent<changelanguagebtn>().parLangbtn = Host.Obj("LangButtons").transform;
        vo.MD = md;
        // MainDataAnimal and the voiceover script each hold a reference to the other.
        md._vMc = vo;
        md.animalname = names;
        md.animData = names.Select(n => new AnimData { Name = n }).ToArray();
        var models = Host.Obj("Models").transform;
        // One model per name under "Models", each with an AudioSource on its root.
        md.Animals3D = names.Select(n => Host.Obj(n + "3D", models, typeof(AudioSource))).ToArray();
        foreach (var m in md.Animals3D)
        {
            Host.Obj("Voice", m.transform, typeof(AudioSource));
            // A looping two-second ambient clip on each root lets tests see whether the model
            // sound pauses during narration and resumes after it.
            m.GetComponent<AudioSource>().clip = new AudioClip { name = "ambient", length = 2 };
            m.GetComponent<AudioSource>().loop = true;
        }
        // ASAnimal takes each model's first child, the "Voice" source, which receives the title
        // clips once narration loads.
        md.ASAnimal = md.Animals3D.Select(m => m.transform.GetChild(0).GetComponent<AudioSource>()).ToArray();
        // Each card is the child of a "Card<name>" parent; selecting it reparents the marker
        // PosObj under the card.
        cards = names.Select(n => Host.Obj(n, Host.Obj("Card" + n).transform)).ToArray();
        // Seven plain menu objects plus the sidebar at index 7, with Animator and openSidebar;
        // menus 1 and 6 start off.
        md.menu = Objs("Menu", 7).Concat(new[] { Host.Obj("Sidebar", null, typeof(Animator), typeof(openSidebar)) }).ToArray();
        md.menu[1].SetActive(false);
        md.menu[6].SetActive(false);
        Host.Obj("SidebarIcon", md.menu[7].transform, typeof(Image));
        md.flag = Tree("Flag", 1).transform;
        md.flag.GetChild(0).gameObject.AddComponent<Image>();
        // Marker, child and grandchild with a Text, matching the depth the code indexes into.
        md.PosObj = Tree("Marker", 1, 1).transform;
        md.PosObj.GetChild(0).GetChild(0).gameObject.AddComponent<Text>();
        // Twenty-six grid slots: GetPostSelect(25) moves the marker into the last slot and
        // GetPostSelect(26) hides it.
        md.RectObj = Tree("Grid", 26).transform;
        // Forty-two texts; the first test reads index 40 as the title and 41 as the description.
        md.textEditObj = Enumerable.Range(0, 42).Select(i => Host.Add<Text>("Text" + i)).ToArray();
        md._Scrollbar = Host.Add<Scrollbar>("Scroll");
        md.deskripsiStyle = new GUIStyle();
        // Three sidebar sprites, chosen by typeLib as the card-library test checks.
        md.sideBarTexture = Enumerable.Range(0, 3).Select(i => Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero)).ToArray();
        md.SidebarBtn = Objs("Side", 15);
        md.BottomBarBtn = Objs("Bottom", 15);

        // The back button shares the menu array so its menu changes are visible through Md.menu.
        back = Host.Add<OpenARMenu>("BackToLibrary");
        back.menu = md.menu;
        back.Scrollval = Host.Add<Scrollbar>("BackScroll");
    }

    /// <summary>
    /// Builds, selects one card and runs for the given seconds; in English the title plays by 1.6 s
    /// and the description by 3.1 s.
    /// </summary>
    static void Selected(string language, int animal, float seconds)
    {
        Library(language);
        Md.SelectItemObj(cards[animal]);
        PlayerHost.Run(seconds);
    }

    [Fact]
    public void ChoosingACardShowsTheAnimalSwitchesMenusAndNarrates()
    {
        Host.Fresh();
        Library("english");
        var arm = ARMenu.curr;
        // Every panel is switched on first so the asserts show that selection turns them off
        // except panelNotif[8].
        foreach (var p in arm.panelNotif.Concat(arm.panelAR)) p.SetActive(true);
        // Recording is started so the test can show that selecting a card stops it.
        CaptureAndScreenRecordManagerRev.curr.StartRecord();
        Md.SelectItemObj(cards[Narwhal]);

        Assert.Equal(new[] { 8 }, Shown(arm.panelNotif));
        Assert.Empty(Shown(arm.panelAR));
        Assert.False(CaptureAndScreenRecordManagerRev.curr.isRecord);
        Assert.Same(cards[Narwhal].transform, Md.PosObj.parent);
        Assert.Equal(new[] { Narwhal }, Shown(Md.Animals3D));
        Assert.Equal("Narwhal", Md.textEditObj[40].text);
        Assert.Equal("Narwhals are whales with a long tusk.\nThey live in the cold Arctic sea.", Md.textEditObj[41].text);
        Assert.False(Md.menu[7].GetComponent<openSidebar>().openBar || Md.menu[7].GetComponent<Animator>().GetBool("openBar"));
        // At 0.9 s menu 1 is still off; by 1.6 s menus 1, 3 and 6 are on and the title clip plays;
        // 1.5 s later the description follows.
        PlayerHost.Run(0.9f);
        Assert.False(Md.menu[1].activeSelf);
        PlayerHost.Run(0.7f);
        Assert.Equal(new[] { false, true, false, true, false, false, true }, On(Md.menu.Take(7)));
        Assert.Equal("eng_narwhal_title", Clip);
        PlayerHost.Run(1.5f);
        Assert.Equal("eng_narwhal_desc", Clip);

        // arabic and persian: the whole description, wrapped to the screen
        PlayerHost.SetScreen(1920, 1080);
        Md.language = "arabic";
        Md.SelectItemObj(cards[Narwhal]);
        Assert.Equal(32, Md.deskripsiStyle.fontSize);
        var whole = Md.animData[Narwhal].Desc.Replace("<br>", "\n");
        Assert.Equal(RTLService.RTL.ConvertWordWrap(whole, 1080 * 0.26f, Md.deskripsiStyle, RTLService.RTL.NumberFormat.Solar, false), Md.textEditObj[41].text);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void EnglishNarrationComesFromResourcesWithThirdGradeOnly()
    {
        Host.Fresh();
        Library("english");
        // English narration lists one third-grade entry per animal, in the same order as the
        // names, and no pre-school list.
        Assert.Equal(Md.animalname, Vo.dataVo.thrdGrade.Select(t => t.Name));
        Assert.Equal("eng_lion_desc", Vo.dataVo.thrdGrade[Lion].Desc_ThrdGrade.name);
        Assert.Null(Vo.dataVo.preeSchl);
        Assert.Equal("eng_zebra_title", Md.ASAnimal[Zebra].clip.name);
        Assert.Equal(1, PlayerPrefs.GetInt("labeled"));
        Assert.Equal(new[] { true, false, true }, Off);
        // No "sound" directory is created under absolutePath for English.
        Assert.False(Directory.Exists(Vo.absolutePath + "sound"));

        // a missing language file keeps the titles and still loads the narration
        File.Delete(Host.Info("LanguageDatabahasa.txt"));
        Md.language = "bahasa";
        Md.updatelanguageapp();
        Assert.True(PlayerHost.RunUntil(() => !Vo.loader.activeSelf, 300));
        Assert.Equal("Lion", Md.animData[Lion].TitleName);
        Assert.Equal("bahasa_3rdgrade_ant_desc", Vo.dataVo.thrdGrade[Ant].Desc_ThrdGrade.name);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void OtherLanguagesDownloadMissingPacksLoadThemAsBundlesAndAnAbsentPackClearsAll()
    {
        Host.Fresh();
        Library("bahasa");
        // Both bahasa packs are downloaded from the pack directory into absolutePath + "sound/".
        foreach (var f in new[] { "vo_bahasa_3rdgrade", "vo_bahasa_pre-school" })
            Assert.Equal(File.ReadAllText(Host.Root + Cdn + f), File.ReadAllText(Vo.absolutePath + "sound/" + f));
        Assert.Equal("bahasa_3rdgrade_ant_desc", Vo.dataVo.thrdGrade[Ant].Desc_ThrdGrade.name);
        Assert.Equal("bahasa_preschool_zebra_title", Vo.dataVo.preeSchl[Zebra].TitleName_PreeSchl.name);
        Assert.Equal("bahasa_3rdgrade_ant_title", Md.ASAnimal[Ant].clip.name);
        // A successful bahasa load with both levels leaves "labeled" at -1.
        Assert.Equal(-1, PlayerPrefs.GetInt("labeled"));

        // offline, with the third-grade pack already on disk: it loads, then the absent one clears all
        Host.Fresh();
        PlayerHost.WebRoot = null;
        var sound = Path.Combine(PlayerHost.DataPath, "StreamingAssets/Resources/sound/");
        Directory.CreateDirectory(sound);
        File.Copy(Host.Root + Cdn + "vo_bahasa_3rdgrade", sound + "vo_bahasa_3rdgrade");
        Library("bahasa");
        Assert.Equal(1, Vo.hitungdata);
        Assert.Null(Vo.dataVo.thrdGrade);
        Assert.Null(Vo.dataVo.preeSchl);
        Assert.DoesNotContain(Md.ASAnimal, a => a.clip != null);
        Assert.Equal(1, PlayerPrefs.GetInt("labeled"));
        Assert.Empty(PlayerHost.Errors);

        // offline, pre-school on disk and third grade absent, then unreadable pre-school and third grade
        foreach (var broken in new[] { false, true })
        {
            Host.Fresh();
            PlayerHost.WebRoot = null;
            sound = Path.Combine(PlayerHost.DataPath, "StreamingAssets/Resources/sound/");
            Directory.CreateDirectory(sound);
            File.Copy(Host.Root + Cdn + "vo_bahasa_pre-school", sound + "vo_bahasa_pre-school");
            if (broken) File.Copy(Host.Root + Cdn + "vo_bahasa_3rdgrade", sound + "vo_bahasa_3rdgrade");
            if (broken) File.WriteAllText(sound + "vo_bahasa_pre-school", "broken");
            Selected("bahasa", Ant, 3.2f);
            Assert.Equal(1, Vo.hitungdata);
            Assert.Equal(broken ? "bahasa_3rdgrade_ant_desc" : null, Clip);
            Assert.Empty(PlayerHost.Errors);
        }
    }

    [Fact]
    public void TheLevelButtonsPlayTheirDescriptionAndMarkMissingClips()
    {
        Host.Fresh();
        // In bahasa the title is still playing at 3.2 s, and Off reads {true, false, false}.
        Selected("bahasa", Urial, 3.2f);
        Assert.Equal("bahasa_3rdgrade_urial_title", Clip);
        Assert.Equal(new[] { true, false, false }, Off);

        // Pressing the third-grade button plays its description, stores "labeled" 1 and shows
        // {false, true, false} in the first button group.
        Vo.btnActif(Vo.BtnboardStory[1].gameObject);
        Assert.Equal("bahasa_3rdgrade_urial_desc", Clip);
        Assert.Equal(1, PlayerPrefs.GetInt("labeled"));
        Assert.Equal(new[] { false, true, false }, Levels.Take(3));

        // The pre-school button clears the clip; after the next card it plays the pre-school
        // title, and a second press plays the pre-school description with "labeled" 0.
        Vo.btnActif(Vo.BtnboardStory[0].gameObject);
        Assert.Null(Clip);
        Md.SelectItemObj(cards[Ant]);
        PlayerHost.Run(1.6f);
        Assert.Equal("bahasa_preschool_ant_title", Clip);
        Vo.btnActif(Vo.BtnboardStory[0].gameObject);
        Assert.Equal("bahasa_preschool_ant_desc", Clip);
        Assert.Equal(0, PlayerPrefs.GetInt("labeled"));
        Assert.False(Off[0]);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void AClipThatEndsOrIsStoppedResetsTheButtonsAndResumesTheModel()
    {
        Host.Fresh();
        // At 3.1 s the description plays while the lion model's ambient sound is paused.
        Selected("english", Lion, 3.1f);
        Assert.Equal("eng_lion_desc", Clip);
        Assert.True(Vo.AS.isPlaying);
        Assert.False(Model(Lion).isPlaying);
        Playing();
        // When the two-second clip ends, timeleft becomes 0, the model resumes unmuted and both
        // button groups return to {false, true, true}.
        PlayerHost.Run(2.1f);
        Assert.False(Vo.AS.isPlaying);
        Assert.Equal(0f, voiceover_Module_Script.timeleft);
        Assert.True(Model(Lion).isPlaying && !Model(Lion).mute);
        Assert.Equal(new[] { false, true, true, false, true, true }, Levels);

        Vo.btnActif(Vo.BtnboardStory[1].gameObject);
        Assert.True(Vo.AS.isPlaying);
        Playing();
        // Stopping by hand resumes the model too, but sets each group to {false, true, false},
        // unlike a natural end.
        Vo.StopVoiceOver();
        Assert.False(Vo.AS.isPlaying);
        Assert.True(Model(Lion).isPlaying);
        Assert.Equal(new[] { false, true, false, false, true, false }, Levels);

        // english has no pre-school level: choosing it, then the next card, plays no narration
        Vo.btnActif(Vo.BtnboardStory[0].gameObject);
        Md.SelectItemObj(cards[Ant]);
        PlayerHost.Run(3.2f);
        Assert.Null(Clip);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void BackToLibraryStopsAndMutesTheNarration()
    {
        Host.Fresh();
        Selected("english", Lion, 3.1f);
        // A non-zero scroll value shows that Clickue resets it to 0.
        back.Scrollval.value = 0.6f;
        Playing();
        back.Clickue();
        // Going back restores the library menu pattern, clears viewData, stops and mutes the
        // narration and resets the level buttons; 2.5 s later the lion model is still silent.
        Assert.Equal(new[] { true, false, true, true, true, false, false }, On(Md.menu.Take(7)));
        Assert.False(Md.viewData);
        Assert.True(!Vo.AS.isPlaying && Vo.AS.mute);
        Assert.Equal(0f, back.Scrollval.value);
        Assert.Equal(new[] { false, true, true, false, true, true }, Levels);
        PlayerHost.Run(2.5f);
        Assert.False(Model(Lion).isPlaying);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void TheSidebarTogglesWithViewData()
    {
        Host.Fresh();
        Library("english");
        var bar = Md.menu[7].GetComponent<openSidebar>();
        // Each call flips openBar, Md.viewData and the Animator's "openBar" flag together.
        bar.OpenSideBar();
        Assert.True(bar.openBar && Md.viewData && bar.anims.GetBool("openBar"));
        bar.OpenSideBar();
        Assert.False(bar.openBar || Md.viewData || bar.anims.GetBool("openBar"));
    }

    [Fact]
    public void CardLibrariesProductLinksMarkerAndDestroy()
    {
        Host.Fresh();
        Library("english");
        var icon = Md.menu[7].transform.GetChild(0).GetComponent<Image>();
        // typeLib, its seven buttons, its sidebar icon
        foreach (var lib in new[] { new[] { 0, 1, 4, 6, 8, 10, 12, 13, 1 }, new[] { 1, 0, 3, 5, 7, 9, 11, 13, 0 }, new[] { 2, 2, 3, 5, 7, 9, 11, 14, 2 } })
        {
            Md.typeLib = lib[0];
            Md.changeCardLib();
            // The chosen library is also stored in PlayerPrefs under "typeLib".
            Assert.Equal(lib[0], PlayerPrefs.GetInt("typeLib"));
            Assert.Equal(lib.Skip(1).Take(7), Shown(Md.SidebarBtn));
            // The bottom bar mirrors the sidebar's active flags.
            Assert.Equal(On(Md.SidebarBtn), On(Md.BottomBarBtn));
            Assert.Same(Md.sideBarTexture[lib[8]], icon.sprite);
        }

        Md.GetPostSelect(25);
        Assert.Same(Md.RectObj.GetChild(25), Md.PosObj.parent);
        Md.GetPostSelect(26);
        Assert.False(Md.PosObj.gameObject.activeSelf);

        Md.openUrlProduct(2);
        Md.openUrlProduct(5);
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.RalveZa.SolarSys" }, PlayerHost.OpenedUrls);
        PlayerHost.Platform = RuntimePlatform.Android;
        Md.openUrlProduct(2);
        Assert.Equal("market://details?id=com.RalveZa.SolarSys", PlayerHost.OpenedUrls[1]);
        // The platform is restored so later steps run as a desktop player again.
        PlayerHost.Platform = RuntimePlatform.LinuxPlayer;

        Md.destroyGameObject(cards[Ant]);
        // The destroy only takes effect after a frame, hence the step before the null check.
        PlayerHost.Step();
        Assert.True(cards[Ant] == null);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void ReadOutFetchesItsClipAndLowersTheAnimalsWhilePlaying()
    {
        Host.Fresh();
        streamAudio lion = null, ant = null;
        // The read-out component, its URL and two button textures are added inside the library
        // build.
        Library("english", () =>
        {
            lion = Host.Obj("ReadOut", null, typeof(AudioSource), typeof(streamAudio)).GetComponent<streamAudio>();
            lion.url = "https://readout.studio.example/readout/Lion";
            lion.soundTex = new[] { new Texture2D(2, 2), new Texture2D(2, 2) };
        });
        // One step fetches the clip: soundexist becomes true and the clip is 0.25 s long.
        PlayerHost.Step();
        var source = lion.GetComponent<AudioSource>();
        Assert.True(streamAudio.soundexist);
        Assert.Equal(0.25f, source.clip.length, 3);
        // The tap point is x = width − 0.2 × height, y = 0.7 × height; on 1920 by 1080 that is
        // (1704, 756).
        var button = new Vector2(Screen.width - Screen.height * 0.2f, Screen.height * 0.7f);
        // Three taps play, stop and play again; while the read-out plays, the zebra's ambient
        // volume drops to 0.1, otherwise it is 1.
        foreach (var playing in new[] { true, false, true })
        {
            PlayerHost.Tap(button);
            PlayerHost.Step();
            Assert.Equal(playing, source.isPlaying);
            Assert.Equal(playing ? 0.1f : 1f, Model(Zebra).volume);
        }
        PlayerHost.Run(0.3f);
        // After 0.3 s more the zebra's Voice source is at volume 1.
        Assert.Equal(1f, Md.Animals3D[Zebra].transform.GetChild(0).GetComponent<AudioSource>().volume);

        // A second scene with the Ant URL gets no clip, and soundexist turns false.
        PlayerHost.BuildScene(() =>
        {
            ant = Host.Obj("ReadOutAnt", null, typeof(AudioSource), typeof(streamAudio)).GetComponent<streamAudio>();
            ant.url = "https://readout.studio.example/readout/Ant";
        });
        PlayerHost.Run(0.1f);
        Assert.False(streamAudio.soundexist);
        Assert.Null(ant.GetComponent<AudioSource>().clip);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void CameraFocusIsContinuousOnStartAndOnEachResume()
    {
        Host.Fresh();
        PlayerHost.BuildScene(() => Host.Add<CameraFocusController>("ARCamera"));
        PlayerHost.Step();
        var camera = CameraDevice.Instance;
        camera.SetFocusMode(Focus.FOCUS_MODE_NORMAL);
        // Starting the AR controller switches focus to continuous auto; pausing leaves it as set,
        // and resuming sets it back to continuous auto.
        VuforiaARController.Instance.Start();
        Assert.Equal(Focus.FOCUS_MODE_CONTINUOUSAUTO, camera.CurrentFocusMode);
        camera.SetFocusMode(Focus.FOCUS_MODE_NORMAL);
        VuforiaARController.Instance.Pause(true);
        Assert.Equal(Focus.FOCUS_MODE_NORMAL, camera.CurrentFocusMode);
        VuforiaARController.Instance.Pause(false);
        Assert.Equal(Focus.FOCUS_MODE_CONTINUOUSAUTO, camera.CurrentFocusMode);
    }
}
