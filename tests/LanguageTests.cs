/*
 * Tests the language layer of an AR animal library scene by building it through Host and
 * PlayerHost, then driving it with file edits, saved PlayerPrefs and button presses. Each test
 * starts with Host.Fresh, so files edited under Host.Info touch only that test's copy of Assets.
 * The nested Scene class wires MainDataAnimal, changelanguagebtn and the voiceover module, waits
 * for the first load, and offers helpers that rebuild flags or wait out a reload. Static helpers
 * add smaller scenes for changeLanguage, loadflag, InsertDataLanguage and createjason. Most tests
 * end by checking that PlayerHost logged no errors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests
{
    /// <summary>The AR library scene's language objects: MainDataAnimal with changelanguagebtn, narration, analytics, flags, a TextUI.</summary>
    class Scene
    {
        /// <summary>
        /// Handles the tests read back: the two components on MainData, the voiceover module, the
        /// title under PosObj and the Text driven by TextUI.
        /// </summary>
        public MainDataAnimal md; public changelanguagebtn clb; public voiceover_Module_Script vo; public Text title, uiText;

        /// <summary>
        /// uiIdx picks the ui entry the TextUI shows; 14 is the entry that reads "Choose your
        /// language" in English.
        /// </summary>
        public Scene(int uiIdx = 14)
        {
            // The English animal names size ASAnimal and animData, one entry per animal, and name
            // their objects, so index 1 is "Bear" and index 0 is "Ant" in later asserts.
            var names = JsonUtility.FromJson<textData>(File.ReadAllText(Host.Info("LanguageDataenglish.txt"))).ANIMAL_NAME;
            // Everything is set inside BuildScene so that serialized fields are filled before any
            // component wakes.
            PlayerHost.BuildScene(() =>
            {
                Host.Obj("GoogleAnalytic", null, typeof(GoogleAnalyticsV3));
                var main = Host.Obj("MainData", null, typeof(MainDataAnimal), typeof(changelanguagebtn));
                md = main.GetComponent<MainDataAnimal>(); clb = main.GetComponent<changelanguagebtn>();
                vo = Host.Add<voiceover_Module_Script>("Voiceover");
                vo.AS = vo.gameObject.AddComponent<AudioSource>();
                vo.dataVo = vo.gameObject.AddComponent<DataVo>();
                vo.loader = Host.Obj("Loader");
                vo.BtnOf = Host.Obj("BtnOf");
                // Three children under BtnOf give the voiceover module its option objects.
                for (int i = 0; i < 3; i++) Host.Obj("Of" + i, vo.BtnOf.transform);
                vo.MD = md; vo.NameGradeContain = new[] { "3rdGrade" };
                md._vMc = vo;
                // Eight menus; the tests treat menu[4] as the language menu and check that
                // confirming or resetting closes it.
                md.menu = Enumerable.Range(0, 8).Select(i => Host.Obj("Menu" + i)).ToArray();
                md.ASAnimal = names.Select(n => Host.Add<AudioSource>("Sound" + n)).ToArray();
                md.animData = names.Select(n => new AnimData { Name = n, TitleName = "", Desc = "" }).ToArray();
                md.PosObj = Host.Obj("PosObj").transform;
                title = Host.Add<Text>("Title", Host.Obj("Panel", md.PosObj).transform);
                md.flag = Host.Obj("Flag").transform;
                clb.flag = Host.Add<Image>("FlagImage", md.flag);
                clb.flagbtn = Host.Add<Image>("FlagBtn");
                md.flagbtn = clb.flagbtn.transform;
                // The marker needs a RectTransform; tests follow it by checking which language
                // button is its parent.
                md.posLanguage = Host.Obj("Marker", null, typeof(RectTransform)).transform;
                clb.parLangbtn = Host.Obj("Languages").transform;
                // Template for each language button. Child order matters, because tests read
                // GetChild(0) for the short code Text, GetChild(1) for the flag Image and
                // GetChild(2) for the download mark.
                clb.langBtn = Host.Add<Button>("LangButton");
                Host.Add<Text>("Short", clb.langBtn.transform);
                Host.Add<Image>("FlagSmall", clb.langBtn.transform);
                var download = Host.Obj("Download", clb.langBtn.transform);
                Host.Obj("Spinner", Host.Add<Image>("Icon", download.transform).transform);
                // The download mark starts hidden; tests expect it shown only for a language
                // without a voice pack on disk.
                download.SetActive(false);
                uiText = Host.Obj("UiText", null, typeof(Text), typeof(TextUI)).GetComponent<Text>();
                uiText.text = "before";
                // Writes TextUI's serialized idx as a scene file would.
                uiText.GetComponent<TextUI>().Set("idx", uiIdx);
            });
            // Waits until the first language load finishes, which hides the loader, and until time
            // has moved past zero, with a limit of 100. The extra 0.1 s lets pending updates
            // settle.
            PlayerHost.RunUntil(() => !vo.loader.activeSelf && Time.time > 0, 100);
            PlayerHost.Run(0.1f);
        }

        /// <summary>
        /// First throws when no button has that name, so a missing button fails the test here.
        /// </summary>
        public Transform Button(string lang) { return clb.parLangbtn.Cast<Transform>().First(t => t.name == lang); }
        public void Flags() { clb.LoadDataFlag(); PlayerHost.Run(0.2f); }
        /// <summary>
        /// One Step lets a started reload show the loader before the loop waits for it to hide
        /// again.
        /// </summary>
        public void Wait() { PlayerHost.Step(); PlayerHost.RunUntil(() => !vo.loader.activeSelf, 200); PlayerHost.Run(0.1f); }
    }

    /// <summary>Gives a language's flag file another width, to tell the flags apart.</summary>
    static void FlagWidth(string lang, byte width)
    {
        // The English flag is the template, so every flag written here differs from it only in the
        // byte the tests set.
        var png = File.ReadAllBytes(Host.Info("englishFlag.octa"));
        png[19] = width;
        // Tests later read this value back as texture.width, for example 20 for bahasa against 16
        // for English.
        File.WriteAllBytes(Host.Info(lang + "Flag.octa"), png);
    }

    /// <summary>An rtl language: LanguageDataarabic.txt with ui entry i "نص i", two animals.</summary>
    static void WriteArabic()
    {
        // Sixty ui entries in the form "نص i". Entry 14 gets an extra word in brackets, so the
        // TextUI default shows a mixed run, and entries 38 and 40 serve changeLanguage.
        var ui = string.Join(",", Enumerable.Range(0, 60).Select(i => "\"نص " + i + (i == 14 ? " (سطر)" : "") + "\""));
        // The second name has an underscore, and the first description mixes Latin letters and
        // digits; both let the asserts check how the rtl path treats them.
        File.WriteAllText(Host.Info("LanguageDataarabic.txt"), "{\"rtl\":true,\"ui\":[" + ui + "],\"ANIMAL_NAME\":[\"نملة 1\",\"دب_بني\"],\"ANIMAL_DESC\":[\"وصف abc 12\",\"دب\"]}");
        FlagWidth("arabic", 30);
    }

    [Fact]
    public void FlagButtonsAreBuiltOnceWithSavedLanguageMarked()
    {
        Host.Fresh();
        var s = new Scene();
        // Calling LoadDataFlag a second time right after the first must not add duplicate buttons.
        s.Flags();
        s.clb.LoadDataFlag();
        PlayerHost.Run(0.2f);
        Assert.Equal(new[] { "english", "bahasa" }, s.clb.parLangbtn.Cast<Transform>().Select(t => t.name));
        Transform en = s.Button("english"), id = s.Button("bahasa");
        // Short codes come from sk_country in upper case; "id" appears as "ID".
        Assert.Equal("ID", id.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(16, id.GetChild(1).GetComponent<Image>().sprite.texture.width);
        // English has its voice pack on disk, so its download mark is hidden, while bahasa's is
        // shown.
        Assert.False(en.GetChild(2).gameObject.activeSelf);
        Assert.True(id.GetChild(2).gameObject.activeSelf);
        // The saved language's flag sprite is shared as-is by both flag images, hence Assert.Same
        // rather than Equal.
        Assert.Same(en.GetChild(1).GetComponent<Image>().sprite, s.clb.flag.sprite);
        Assert.Same(en.GetChild(1).GetComponent<Image>().sprite, s.clb.flagbtn.sprite);
        Assert.Same(en, s.md.posLanguage.parent);
        // Clicking moves the marker under the clicked button and records it as tempButton, without
        // yet changing the saved language.
        id.GetComponent<Button>().onClick.Invoke();
        Assert.Same(id, s.md.posLanguage.parent);
        Assert.Same(id, s.md.tempButton);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void FlagButtonsSurviveAMissingListFlagOrVoiceover()
    {
        Host.Fresh();
        // Moving the list file away, rather than deleting it, lets the test restore it later.
        File.Move(Host.Info("listlanguage.txt"), Host.Info("list"));
        File.Delete(Host.Info("bahasaFlag.octa"));
        var s = new Scene();
        s.Flags();
        // Without a list no buttons are built and the loader must not stay shown.
        Assert.Equal(0, s.clb.parLangbtn.childCount);
        Assert.False(s.vo.loader.activeSelf);
        File.Move(Host.Info("list"), Host.Info("listlanguage.txt"));
        // Clearing the voiceover singleton checks that buttons are still built when it is null.
        voiceover_Module_Script.Instance = null;
        s.Flags();
        var id = s.Button("bahasa");
        // The deleted bahasa flag leaves a null sprite rather than an error, and with no voiceover
        // instance the download mark stays hidden.
        Assert.Null(id.GetChild(1).GetComponent<Image>().sprite);
        Assert.False(id.GetChild(2).gameObject.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void MacPlayerReadsTheStreamingAssetsInsideTheBundle()
    {
        Host.Fresh();
        // On the Mac player the data sits under Resources/Data inside the bundle, so the info
        // files are copied there as well.
        var mac = Path.Combine(PlayerHost.DataPath, "Resources/Data/StreamingAssets/Resources/info");
        Directory.CreateDirectory(mac);
        foreach (var f in Directory.GetFiles(Host.Info(""))) File.Copy(f, Path.Combine(mac, Path.GetFileName(f)));
        PlayerHost.Platform = RuntimePlatform.OSXPlayer;
        var s = new Scene();
        Assert.Equal("Choose your language", s.uiText.text);
        s.Flags();
        Assert.Equal(2, s.clb.parLangbtn.childCount);
        loadflag lf = null;
        // A second scene with loadflag and createjason checks that these also find the bundle
        // path; createjason's output is expected in the Mac folder.
        PlayerHost.BuildScene(() => { lf = Host.Add<loadflag>("LoadFlag"); lf.flag = Host.Add<Image>("Flag"); Host.Add<createjason>("Create").languagelist = new[] { "bahasa" }; });
        PlayerHost.Run(1f);
        Assert.NotNull(lf.flag.sprite);
        Assert.True(File.Exists(Path.Combine(mac, "jsondatabahasa.txt")));
        PlayerPrefs.SetString("Language", "bahasa");
        Assert.Equal("Ambil foto", ChangeLanguage()[0].text);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void TurkiIsNamedTurkishAndAVoicePackOnDiskHidesTheDownloadMark()
    {
        Host.Fresh();
        // The saved name is already "turkish", while the list calls the country "turkiye".
        PlayerPrefs.SetString("Language", "turkish");
        File.WriteAllText(Host.Info("listlanguage.txt"), "{\"country\":[\"english\",\"turkiye\"],\"sk_country\":[\"en\",\"tr\"]}");
        File.Copy(Host.Info("englishFlag.octa"), Host.Info("turkishFlag.octa"));
        Directory.CreateDirectory(Path.Combine(PlayerHost.DataPath, "StreamingAssets/Resources/sound"));
        // Any file with this name counts as the voice pack; the grade part matches
        // NameGradeContain in lower case.
        File.WriteAllText(Path.Combine(PlayerHost.DataPath, "StreamingAssets/Resources/sound/vo_turkish_3rdgrade"), "pack");
        var s = new Scene();
        s.Flags();
        // The button is named "turkish", not "turkiye", and still shows the code "TR".
        var tr = s.Button("turkish");
        Assert.Equal("TR", tr.GetChild(0).GetComponent<Text>().text);
        Assert.False(tr.GetChild(2).gameObject.activeSelf);
        Assert.Same(tr, s.md.posLanguage.parent);
        Assert.Same(tr.GetChild(1).GetComponent<Image>().sprite, s.clb.flag.sprite);
    }

    [Fact]
    public void StartLoadsEnglishAndConfirmingBahasaReloadsEverything()
    {
        Host.Fresh();
        FlagWidth("bahasa", 20);
        var s = new Scene();
        // With nothing saved, start-up stores "english" as the language.
        Assert.Equal("english", PlayerPrefs.GetString("Language"));
        Assert.Equal("Bear", s.md.animData[1].TitleName);
        Assert.StartsWith("Bears are big", s.md.animData[1].Desc);
        Assert.Equal("Ant", s.title.text);
        Assert.Equal("eng_ant_title", s.md.ASAnimal[0].clip.name);
        Assert.Equal(16, s.clb.flag.sprite.texture.width);
        s.Flags();
        s.Button("bahasa").GetComponent<Button>().onClick.Invoke();
        // A playing clip checks that confirming a new language stops narration.
        s.vo.AS.clip = s.md.ASAnimal[0].clip; s.vo.AS.Play();
        s.md.confirmlanguageBtn();
        s.Wait();
        Assert.Equal("bahasa", PlayerPrefs.GetString("Language"));
        Assert.Equal(1, PlayerPrefs.GetInt("SetupLanguage"));
        Assert.False(s.vo.AS.isPlaying);
        Assert.Equal("Beruang", s.md.animData[1].TitleName);
        Assert.Equal("Semut", s.title.text);
        Assert.Equal("Pilih bahasamu", s.uiText.text);
        // After the switch the clip name carries the language and grade prefix, as in
        // "bahasa_3rdgrade_ant_title", in place of "eng_ant_title".
        Assert.Equal("bahasa_3rdgrade_ant_title", s.md.ASAnimal[0].clip.name);
        Assert.Equal(20, s.clb.flag.sprite.texture.width);
        Assert.Same(s.Button("bahasa").GetChild(1).GetComponent<Image>().sprite, s.clb.flagbtn.sprite);
        Assert.False(s.md.menu[4].activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void ConfirmingTheSameLanguageOnlyClosesTheMenu()
    {
        Host.Fresh();
        var s = new Scene();
        s.Flags();
        // A changed title that survives shows that confirming the same language reloads nothing.
        s.md.animData[1].TitleName = "kept";
        s.md.menu[4].SetActive(true);
        s.md.confirmlanguageBtn();
        s.Wait();
        Assert.False(s.md.menu[4].activeSelf);
        Assert.Equal("kept", s.md.animData[1].TitleName);
        // SetupLanguage is written only when the language changes, or by resetPosLanguage.
        Assert.False(PlayerPrefs.HasKey("SetupLanguage"));
    }

    [Fact]
    public void ResetUpdateAndMarkerPlacement()
    {
        Host.Fresh();
        PlayerPrefs.SetString("Language", "bahasa");
        FlagWidth("bahasa", 20);
        var s = new Scene();
        Assert.Equal("Beruang", s.md.animData[1].TitleName);
        Assert.Equal(20, s.clb.flag.sprite.texture.width);
        s.Flags();
        // resetLanguage returns to English and reloads the texts and the flag, here width 16.
        s.md.resetLanguage();
        s.Wait();
        Assert.Equal("english", PlayerPrefs.GetString("Language"));
        Assert.Equal("Bear", s.md.animData[1].TitleName);
        Assert.Equal(16, s.clb.flag.sprite.texture.width);

        s.md.language = "bahasa";
        // updatelanguageapp reloads from md.language, not from PlayerPrefs.
        s.md.updatelanguageapp();
        s.Wait();
        Assert.Equal("Beruang", s.md.animData[1].TitleName);

        s.md.checkLanguage();
        Assert.Same(s.Button("bahasa"), s.md.posLanguage.parent);
        // An unknown language matches no button, so checkLanguage leaves the marker where it was.
        s.md.language = "klingon";
        s.md.checkLanguage();
        Assert.Same(s.Button("bahasa"), s.md.posLanguage.parent);

        s.md.language = "english";
        s.md.posLanguage.localPosition = new Vector3(5, 5, 0);
        // resetPosLanguage puts the marker under the English button at the zero position, hides
        // the given menu and sets SetupLanguage to 1.
        s.md.resetPosLanguage(s.md.menu[4]);
        Assert.Same(s.Button("english"), s.md.posLanguage.parent);
        Assert.Equal(Vector3.zero, s.md.posLanguage.localPosition);
        Assert.False(s.md.menu[4].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("SetupLanguage"));
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void RtlLanguageGoesThroughArabicFixerAndRtlConvert()
    {
        Host.Fresh();
        WriteArabic();
        PlayerPrefs.SetString("Language", "arabic");
        var s = new Scene();
        // Expected rtl forms reverse the letter order, so "نملة 1" becomes "1 ةلمن".
        Assert.Equal("1 ةلمن", s.md.animData[0].TitleName);
        Assert.Equal("ينب_بد", s.md.animData[1].TitleName);
        // The Latin-and-digit run "abc 12" keeps its own order while the Arabic word is reversed
        // and placed after it.
        Assert.Equal("abc 12 فصو", s.md.animData[0].Desc);
        // Name keeps its English value; only TitleName and Desc are localized.
        Assert.Equal("Bear", s.md.animData[1].Name);
        Assert.True(s.md.rtlLanguage);
        Assert.Equal("(رطس) 41 صن", s.uiText.text);
        // The label shows the title with the underscore turned into a space.
        Assert.Equal("ينب بد", Label("Bear").text);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void MissingLanguageFileKeepsTextsAndFailsTheLoad()
    {
        Host.Fresh();
        // "turki" is saved as "turkish", and no LanguageDataturkish.txt exists, so the load fails.
        PlayerPrefs.SetString("Language", "turki");
        var s = new Scene();
        Assert.Equal("turkish", PlayerPrefs.GetString("Language"));
        // Titles keep their empty start values, the TextUI keeps "before", and the loader is still
        // hidden.
        Assert.Equal("", s.md.animData[0].TitleName);
        Assert.Equal("before", s.uiText.text);
        Assert.False(s.vo.loader.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void TextUIShowsItsEntryWithLineBreaksAndAnEmptyEntryKeepsTheText()
    {
        Host.Fresh();
        var s = new Scene(36);
        // "<br>" in the entry becomes a newline.
        Assert.Equal("Tap on the 4D tracker\nto feed the animal", s.uiText.text);
        var path = Host.Info("LanguageDataenglish.txt");
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"Tap on the 4D tracker<br>to feed the animal\"", "\"\""));
        // Toggling the object makes TextUI run again after its entry has been blanked, and an
        // empty entry must leave the shown text alone.
        s.uiText.gameObject.SetActive(false); s.uiText.gameObject.SetActive(true);
        PlayerHost.Step();
        Assert.Equal("Tap on the 4D tracker\nto feed the animal", s.uiText.text);
        Assert.Empty(PlayerHost.Errors);
    }

    static Text[] ChangeLanguage()
    {
        Text[] texts = null;
        PlayerHost.BuildScene(() =>
        {
            var cl = Host.Add<changeLanguage>("ChangeLanguage");
            // A null slot checks that changeLanguage skips missing Text objects.
            texts = new[] { Host.Add<Text>("T0"), null, Host.Add<Text>("T2") };
            cl.textEditObj = texts;
        });
        PlayerHost.Run(0.1f);
        return texts;
    }

    [Fact]
    public void ChangeLanguageFillsTextsFromEntry38On()
    {
        Host.Fresh();
        PlayerPrefs.SetString("Language", "bahasa");
        var texts = ChangeLanguage();
        // Slot 0 takes entry 38 and slot 2 takes entry 40.
        Assert.Equal("Ambil foto", texts[0].text);
        Assert.Equal("Geser untuk memutar", texts[2].text);
        Assert.Empty(PlayerHost.Errors);

        Host.Fresh();
        WriteArabic();
        PlayerPrefs.SetString("Language", "arabic");
        // Arabic entry 40, "نص 40", comes back reversed as "40 صن".
        Assert.Equal("40 صن", ChangeLanguage()[2].text);
    }

    [Fact]
    public void LoadflagShowsTheSavedFlagAndGetSceneAsksForTheScene()
    {
        Host.Fresh();
        PlayerPrefs.SetString("Language", "bahasa");
        loadflag lf = null;
        PlayerHost.BuildScene(() => { lf = Host.Add<loadflag>("LoadFlag"); lf.flag = Host.Add<Image>("Flag"); });
        PlayerHost.Run(0.1f);
        // The bahasa flag gives a sprite 11 high with its pivot at (8, 5.5), the centre of a 16 by
        // 11 rect.
        Assert.Equal(11, lf.flag.sprite.rect.height);
        Assert.Equal(new Vector2(8, 5.5f), lf.flag.sprite.pivot);
        lf.GetScene("MainMenu");
        // GetScene is seen only through the scene name PlayerHost records.
        Assert.Equal("MainMenu", PlayerHost.SceneAsked);
        PlayerPrefs.SetString("Language", "klingon");
        PlayerHost.BuildScene(() => { lf = Host.Add<loadflag>("LoadFlag"); lf.flag = Host.Add<Image>("Flag"); });
        PlayerHost.Run(0.1f);
        // A language with no flag file leaves the sprite null.
        Assert.Null(lf.flag.sprite);
        Assert.Empty(PlayerHost.Errors);
    }

    static Text Label(string animal)
    {
        Text label = null;
        // The label's parent is named after the animal; InsertDataLanguage looks the animal up by
        // that name.
        PlayerHost.BuildScene(() => label = Host.Obj("Label", Host.Obj(animal).transform, typeof(Text), typeof(InsertDataLanguage)).GetComponent<Text>());
        return label;
    }

    [Fact]
    public void InsertDataLanguageShowsTheParentsAnimalTitle()
    {
        Host.Fresh();
        var s = new Scene();
        s.md.animData[1].TitleName = "Brown_Bear";
        Assert.Equal("Brown Bear", Label("Bear").text);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void CreatejasonWritesEachLanguageWithDescriptionsFromNumberedFiles()
    {
        Host.Fresh();
        // A numbered file containing "short" still leaves description 3 empty in the output.
        File.WriteAllText(Host.Info("english/3.txt"), "short");
        PlayerHost.BuildScene(() => Host.Add<createjason>("Create").languagelist = new[] { "english", "bahasa" });
        PlayerHost.Run(2f);
        var en = JsonUtility.FromJson<textData>(File.ReadAllText(Host.Info("jsondataenglish.txt")));
        // The output always holds 34 descriptions, filled only from the numbered files that
        // qualify; entries 3 and 26 stay empty.
        Assert.Equal(34, en.ANIMAL_DESC.Length);
        Assert.Equal(File.ReadAllText(Host.Info("english/1.txt")), en.ANIMAL_DESC[1]);
        Assert.True(string.IsNullOrEmpty(en.ANIMAL_DESC[3]));
        Assert.True(string.IsNullOrEmpty(en.ANIMAL_DESC[26]));
        Assert.Equal("Bear", en.ANIMAL_NAME[1]);
        var id = JsonUtility.FromJson<textData>(File.ReadAllText(Host.Info("jsondatabahasa.txt")));
        Assert.Equal("Beruang", id.ANIMAL_NAME[1]);
        // bahasa has no numbered description files, so all of its descriptions are empty, and a
        // bahasa folder is created.
        Assert.True(id.ANIMAL_DESC.All(string.IsNullOrEmpty));
        Assert.True(Directory.Exists(Host.Info("bahasa")));
        Assert.Empty(PlayerHost.Errors);
    }
}
