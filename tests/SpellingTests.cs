/*
 * Exercises the checkSpelling word game. Build assembles a canvas with tile and slot panels,
 * notification panels, prefabs and language data, runs one simulated second, and returns a Scene
 * holding the references. Scene reads the current word and its animal index from checkSpelling's
 * fields through Get, lists the letter tiles still sitting in tile cells, and triggers the check
 * button in the last slot. Drag calls the drag and drop handlers directly in the event system's
 * order, and Spell uses it to place a word letter by letter. Tests then assert on the slots,
 * inventory text, notification panels, score and stage counter.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SpellingTests
{
    class Scene
    {
        public checkSpelling cs;
        public Transform tiles, slots, animals;
        public Text inventory, label;
        public Image pic, flag;
        public GameObject cams;
        /// <summary>
        /// Panels 0 to 2 react to a check, panel 3 is shown during rounds, and panel 4 shows the
        /// final score in its Text child.
        /// </summary>
        public GameObject[] notif = new GameObject[5];
        /// <summary>
        /// The current word is listAnimal at posStage.
        /// </summary>
        public string Name { get { return ((string[])cs.Get("listAnimal"))[(int)cs.Get("posStage")]; } }
        /// <summary>
        /// The current animal's index among the 26, taken from posAnimalList at posStage.
        /// </summary>
        public int Index { get { return ((int[])cs.Get("posAnimalList"))[(int)cs.Get("posStage")]; } }
        /// <summary>
        /// Only cells that still have a child count, so letters moved into slots drop out; each
        /// entry is the letter object, not its cell.
        /// </summary>
        public Transform[] Tiles { get { return tiles.Cast<Transform>().Where(c => c.childCount > 0).Select(c => c.GetChild(0)).ToArray(); } }
        public GameObject Slot(int i) { return slots.GetChild(i).gameObject; }
        /// <summary>
        /// The check prefab is the last child of the slots panel, after one slot per character.
        /// </summary>
        public void Check() { slots.GetChild(slots.childCount - 1).GetComponent<checkAnswer>().checkAnswerQuiz(); }
    }

    // The "Canvas" object with checkSpelling, its panels and texts, and the prefabs (kept under an inactive holder).
    static Scene Build()
    {
        var s = new Scene();
        PlayerHost.BuildScene(() =>
        {
            var canvas = Host.Obj("Canvas", null, typeof(RectTransform)).transform;
            s.cs = canvas.gameObject.AddComponent<checkSpelling>();
            s.tiles = Host.Obj("Tiles", canvas, typeof(RectTransform)).transform;
            s.slots = Host.Obj("Slots", canvas, typeof(RectTransform), typeof(AudioSource)).transform;
            s.inventory = Host.Add<Text>("Inventory", canvas);
            s.label = Host.Add<Text>("Label", canvas);
            for (int i = 0; i < 5; i++) s.notif[i] = Host.Obj("Notif" + i, canvas);
            Host.Add<Text>("Score", s.notif[4].transform);
            s.pic = Host.Add<Image>("Picture", canvas);
            // A 1x1 picture; after Start the bahasa test expects a texture 4 px wide instead.
            s.pic.sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            s.animals = Host.Obj("Animals").transform;
            // There are 26 animal models, and a round activates only the current one.
            for (int i = 0; i < 26; i++) Host.Obj("Animal" + i, s.animals);
            var flag = Host.Obj("Flag", canvas).transform;
            s.flag = Host.Add<Image>("FlagImage", flag);
            s.cams = Host.Obj("Cams");
            s.cams.SetActive(false);
            var prefabs = Host.Obj("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            // Each prefab is a RectTransform object under the inactive holder, carrying the listed
            // components.
            Func<string, Type[], Transform> prefab = (n, t) => Host.Obj(n, prefabs, new[] { typeof(RectTransform) }.Concat(t).ToArray()).transform;
            var empty = prefab("EmptySlot", new[] { typeof(Image), typeof(slot) });
            empty.GetComponent<slot>().emptySlot = true;
            // The order of slotObj matters: a regular slot, then the empty slot used for spaces,
            // then the check button.
            s.cs.slotObj = new[] { prefab("Slot", new[] { typeof(Image), typeof(slot) }), empty, prefab("Check", new[] { typeof(Button), typeof(slot), typeof(checkAnswer) }) };
            // Seven tile cells, each holding a draggable Letter object whose Text child shows the
            // character.
            s.cs.puzzleObj = Enumerable.Range(0, 7).Select(c =>
            {
                var cell = prefab("Tile" + c, new[] { typeof(slot) });
                var letter = Host.Obj("Letter", cell, typeof(RectTransform), typeof(Image), typeof(CanvasGroup), typeof(dragHendeler));
                Host.Obj("Text", letter.transform, typeof(RectTransform), typeof(Text));
                return cell;
            }).ToArray();
            s.cs.Set("slots", s.slots).Set("inventoryText", s.inventory);
            s.cs.infoStage = Host.Add<Text>("Stage", canvas);
            s.cs.NotifPanel = s.notif;
            s.cs.animalPic = s.pic;
            s.cs.PanelGame = new[] { s.tiles, s.slots };
            s.cs.animal3d = s.animals;
            s.cs.flag = flag;
            s.cs.Cams = s.cams;
            s.cs.textEditObj = new[] { s.label };
            // Start replaces these preset values with names from the language file, as the bahasa
            // test shows.
            s.cs.Set("listAnimal", Enumerable.Repeat("Cat", 26).ToArray()).Set("posAnimalList", new int[26]);
        });
        // One simulated second lets Start and the first round's setup finish.
        PlayerHost.Run(1);
        return s;
    }

    static string Letter(Transform tile) { return tile.GetChild(0).GetComponent<Text>().text; }

    // As the event system does: begin drag, drag, drop on what lies under the pointer, end drag.
    static void Drag(Transform tile, GameObject target)
    {
        // pointerDrag names the dragged tile so drop handlers can find it.
        var e = new PointerEventData(null) { pointerDrag = tile.gameObject };
        ExecuteEvents.Execute<IBeginDragHandler>(tile.gameObject, e, (h, d) => h.OnBeginDrag((PointerEventData)d));
        PlayerHost.SetMousePosition(new Vector2(321, 654));
        ExecuteEvents.Execute<IDragHandler>(tile.gameObject, e, (h, d) => h.OnDrag((PointerEventData)d));
        // ExecuteHierarchy walks up from the target to the first drop handler; a null target
        // models releasing over nothing.
        if (target != null) ExecuteEvents.ExecuteHierarchy<IDropHandler>(target, e, (h, d) => h.OnDrop((PointerEventData)d));
        ExecuteEvents.Execute<IEndDragHandler>(tile.gameObject, e, (h, d) => h.OnEndDrag((PointerEventData)d));
    }

    static void Spell(Scene s, string word)
    {
        // The slot index follows the character index, so a space leaves its empty slot alone. Each
        // letter uses the first still-unplaced tile with that character, which handles repeated
        // letters.
        for (int i = 0; i < word.Length; i++) if (word[i] != ' ') Drag(s.Tiles.First(t => Letter(t) == word[i].ToString()), s.Slot(i));
    }

    [Fact]
    public void StartLoadsSavedLanguageAndBuildsTheFirstRound()
    {
        Host.Fresh();
        // The saved language the game should load on Start.
        PlayerPrefs.SetString("Language", "bahasa");
        var s = Build();
        var data = JsonUtility.FromJson<textData>(File.ReadAllText(Host.Info("LanguageDatabahasa.txt")));
        // The label shows ui[28] from the loaded language.
        Assert.Equal(data.ui[28], s.label.text);
        Assert.Equal(16, s.flag.sprite.texture.width);
        var names = (string[])s.cs.Get("listAnimal");
        var index = (int[])s.cs.Get("posAnimalList");
        // posAnimalList must be a permutation of 0 to 25, and listAnimal must hold the names in
        // that order.
        Assert.Equal(Enumerable.Range(0, 26), index.OrderBy(i => i));
        for (int i = 0; i < 26; i++) Assert.Equal(data.ANIMAL_NAME[index[i]], names[i]);
        var name = s.Name.ToUpper();
        // The tiles hold exactly the letters of the upper-cased name.
        Assert.Equal(name.OrderBy(c => c), s.Tiles.Select(t => Letter(t)[0]).OrderBy(c => c));
        foreach (var t in s.Tiles)
        {
            char c = Letter(t)[0];
            // A letter from A to Z uses tile prefab (c-'A')%7, so 'H', which is 7, maps to Tile0.
            // Other characters never use Tile6.
            if (c >= 'A' && c <= 'Z') Assert.Equal("Tile" + (c - 'A') % 7 + "(Clone)", t.parent.name);
            else Assert.NotEqual("Tile6(Clone)", t.parent.name);
        }
        // One slot per character, plus the check button.
        Assert.Equal(name.Length + 1, s.slots.childCount);
        Assert.Equal("Check(Clone)", s.slots.GetChild(name.Length).name);
        Assert.Equal("1 / 10", s.cs.infoStage.text);
        // Only the current animal's model is active, under a holder that stays hidden until the
        // word is solved.
        Assert.Equal(new[] { s.Index }, Enumerable.Range(0, 26).Where(i => s.animals.GetChild(i).gameObject.activeSelf));
        Assert.False(s.animals.gameObject.activeSelf);
        Assert.Equal(4, s.pic.sprite.texture.width);
        Assert.True(s.cams.activeSelf);
        Assert.True(s.notif[3].activeSelf);
        Assert.False(s.notif[4].activeSelf);
        Assert.Empty(PlayerHost.Errors);
        Host.Fresh();
        PlayerPrefs.SetString("Language", "french");
        // The French file yields a first round with three tiles.
        Assert.Equal(3, Build().Tiles.Length);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void DroppingATileOnAnEmptySlotFillsItAndRebuildsTheWord()
    {
        Host.Fresh();
        var s = Build();
        // Turns the check panels on so the drop can be seen clearing them.
        foreach (var n in s.notif.Take(3)) n.SetActive(true);
        var tile = s.Tiles[0];
        // The drop parents the tile to the slot, centres it, restores raycast blocking and
        // rebuilds the inventory text from the slots.
        Drag(tile, s.Slot(0));
        Assert.Same(tile.gameObject, s.Slot(0).GetComponent<slot>().item);
        Assert.Equal(Vector3.zero, tile.localPosition);
        Assert.True(tile.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal(Letter(tile), s.inventory.text);
        Assert.All(s.notif.Take(3), n => Assert.False(n.activeSelf));
    }

    [Fact]
    public void DropOnAFullSlotSwapsAndDropElsewhereSnapsBack()
    {
        Host.Fresh();
        var s = Build();
        var t = s.Tiles;
        Drag(t[0], s.Slot(0));
        Drag(t[1], s.Slot(1));
        // With t0 in slot 0 and t1 in slot 1, dropping t0 on slot 1 sends t1 to slot 0.
        Drag(t[0], s.Slot(1));
        Assert.Same(t[1], s.Slot(0).transform.GetChild(0));
        Assert.Same(t[0], s.Slot(1).transform.GetChild(0));
        Assert.Equal(Letter(t[1]) + Letter(t[0]), s.inventory.text);
        var cell = t[2].parent;
        // Dropping t2 on slot 0, which holds t1, sends t1 back to t2's old cell, and the inventory
        // then reads t2 followed by t0.
        Drag(t[2], s.Slot(0));
        Assert.Same(t[1], cell.GetChild(0));
        Assert.Equal(Letter(t[2]) + Letter(t[0]), s.inventory.text);
        var at = t[0].position;
        // A drop on the tile panel, which is not a slot, or on nothing returns t0 to slot 1 at its
        // old position.
        Drag(t[0], s.tiles.gameObject);
        Drag(t[0], null);
        Assert.Same(s.Slot(1).transform, t[0].parent);
        Assert.Equal(at, t[0].position);
    }

    [Fact]
    public void CheckJudgesTheWordRightThenWrong()
    {
        Host.Fresh();
        var s = Build();
        var name = s.Name.ToUpper();
        // A correct spelling scores one, shows panels 0 and 1, shows the 3D animals and hides the
        // picture.
        Spell(s, name);
        s.Check();
        Assert.Equal(1, s.cs.score);
        Assert.True(s.notif[0].activeSelf && s.notif[1].activeSelf);
        Assert.False(s.notif[2].activeSelf);
        Assert.True(s.animals.gameObject.activeSelf);
        Assert.False(s.pic.gameObject.activeSelf);
        // j is the first position whose letter differs from the first letter (CAT gives 1).
        // Swapping the first letter there misspells the word, and that drop hides panel 0.
        int j = name.IndexOf(name.First(c => c != name[0]));
        Drag(s.Slot(0).transform.GetChild(0), s.Slot(j));
        Assert.False(s.notif[0].activeSelf);
        // A wrong answer shows panels 0 and 2, keeps the score and does not end the game.
        s.Check();
        Assert.True(s.notif[0].activeSelf && s.notif[2].activeSelf);
        Assert.False(s.notif[1].activeSelf);
        Assert.Equal(1, s.cs.score);
        Assert.False(s.notif[4].activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void AShortWordFlagsTheEmptySlotsRedForThreeSeconds()
    {
        Host.Fresh();
        var s = Build();
        int n = s.Name.Length;
        // Only the first letter is placed, so the check shows no result panel.
        Spell(s, s.Name.ToUpper().Substring(0, 1));
        s.Check();
        Assert.False(s.notif[0].activeSelf);
        // After 0.5 s the unfilled slots are red and the filled one is white; three seconds later
        // all are white again.
        PlayerHost.Run(0.5f);
        Color red = new Color32(231, 119, 123, 255);
        Assert.Equal(Color.white, s.Slot(0).GetComponent<Image>().color);
        for (int i = 1; i < n; i++) Assert.Equal(red, s.Slot(i).GetComponent<Image>().color);
        PlayerHost.Run(3);
        for (int i = 0; i < n; i++) Assert.Equal(Color.white, s.Slot(i).GetComponent<Image>().color);
    }

    [Fact]
    public void NextRestartKeysAndBackToArMode()
    {
        Host.Fresh();
        var s = Build();
        // nextStage advances the counter and builds tiles and slots for the new word.
        s.cs.nextStage();
        PlayerHost.Run(0.5f);
        Assert.Equal("2 / 10", s.cs.infoStage.text);
        Assert.Equal(1, s.cs.Get("posStage"));
        Assert.Equal(s.Name.Length, s.Tiles.Length);
        Assert.Equal(s.Name.Length + 1, s.slots.childCount);
        // H moves posStage forward without updating the stage text.
        PlayerHost.PressKey(KeyCode.H);
        PlayerHost.Run(0.5f);
        Assert.Equal(2, s.cs.Get("posStage"));
        Assert.Equal("2 / 10", s.cs.infoStage.text);
        // restartStage returns to the first word and "1 / 10".
        s.cs.restartStage();
        PlayerHost.Run(0.5f);
        Assert.Equal("1 / 10", s.cs.infoStage.text);
        Assert.Equal(0, s.cs.Get("posStage"));
        s.cs.nextStage();
        // After a nextStage, G steps back so the counter reads "1 / 10" again.
        PlayerHost.PressKey(KeyCode.G);
        PlayerHost.Run(0.5f);
        Assert.Equal("1 / 10", s.cs.infoStage.text);
        s.cs.backtoArMode();
        Assert.Equal("CardBoardPlusNewAnimalFeeding", PlayerHost.SceneAsked);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void TheTenthRoundShowsTheFinalScoreAndIsTheLast()
    {
        Host.Fresh();
        var s = Build();
        // Nine nextStage calls reach the tenth word.
        for (int i = 0; i < 9; i++) { s.cs.nextStage(); PlayerHost.Step(); }
        PlayerHost.Run(0.5f);
        Assert.Equal("10 / 10", s.cs.infoStage.text);
        Spell(s, s.Name.ToUpper());
        // Solving the last word shows final panel 4 with score "1" and hides round panel 3.
        s.Check();
        Assert.True(s.notif[4].activeSelf);
        Assert.False(s.notif[3].activeSelf);
        Assert.Equal("1", s.notif[4].transform.GetChild(0).GetComponent<Text>().text);
        // A nextStage on the last word keeps posStage at 9.
        s.cs.nextStage();
        PlayerHost.Run(0.5f);
        Assert.Equal("10 / 10", s.cs.infoStage.text);
        Assert.Equal(9, s.cs.Get("posStage"));
    }

    [Fact]
    public void RtlFileLongNamesAreSkippedAndASpaceGetsAnEmptySlot()
    {
        Host.Fresh();
        // Every name except index 7 is long; the round skips long names, so "Sea lion" comes
        // first.
        var names = Enumerable.Range(0, 26).Select(i => i == 7 ? "Sea lion" : "Longanimalname" + (char)('a' + i));
        // ui[28] carries a >br< marker that must not reach the label when rtl is set.
        var ui = Enumerable.Range(0, 29).Select(i => i == 28 ? "Spell>br<it" : "x");
        // Overwrites the English language file, which is read here because no language is saved.
        File.WriteAllText(Host.Info("LanguageDataenglish.txt"), "{\"rtl\":true,\"ui\":[\"" + string.Join("\",\"", ui) + "\"],\"ANIMAL_NAME\":[\"" + string.Join("\",\"", names) + "\"]}");
        var s = Build();
        Assert.DoesNotContain(">br<", s.label.text);
        Assert.Equal("Sea lion", s.Name);
        Assert.Equal(7, s.Index);
        Assert.True(s.animals.GetChild(7).gameObject.activeSelf);
        // SEALION needs seven tiles. There are slots for eight characters plus the check, and the
        // space at index 3 gets the empty slot.
        Assert.Equal(7, s.Tiles.Length);
        Assert.Equal(9, s.slots.childCount);
        Assert.Equal("EmptySlot(Clone)", s.slots.GetChild(3).name);
        var tile = s.Tiles[0];
        var cell = tile.parent;
        // A tile dropped on the empty slot stays in its own cell.
        Drag(tile, s.Slot(3));
        Assert.Same(cell, tile.parent);
        // Spell skips the space, so the word is judged right and scores one.
        Spell(s, "SEA LION");
        s.Check();
        Assert.Equal(1, s.cs.score);
        Assert.Empty(PlayerHost.Errors);
    }
}
