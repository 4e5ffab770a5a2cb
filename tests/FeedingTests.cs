/*
 * Checks the animal menu's language setup and buttons, the food slots, how animals walk to shown
 * food, eat and go home, the monkey's banana, the mosquitos, the anchor's turn and pinch, and the
 * enemy's obstacle avoidance. Scene starts a fresh host and puts a MainData with nine food slots
 * into the static data field. Only then does it run the caller's build, so Food, which writes into
 * data.foodObj, works only inside that build. Expected positions follow from a speed of 4 units
 * per second of Run.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.PlayerHost;

public class FeedingTests
{
    /// <summary>
    /// Set by every Scene build before the caller's build runs.
    /// </summary>
    static MainData data;

    static void Scene(Action build)
    {
        Host.Fresh();
        BuildScene(() => { data = Host.Add<MainData>("ARCamera"); data.foodObj = new GameObject[9]; build(); });
        Step();
    }

    // An animal card: the detector's trigger, the anchor with the animal (AI, control, collider),
    // its model (animator, ray, turned to face the way the AI looks) and the walk target.
    static AnimalsAI3 Animal(string name, Vector3 at, int type, Transform card = null)
    {
        // Without a card, this makes a trigger box of 30 by 10 by 30 at the given place, with a
        // detector for this animal type. Passing a card instead puts a second animal under that
        // same card.
        if (card == null)
        {
            var box = Host.Obj("Card" + name, null, typeof(targetDetector), typeof(BoxCollider)).GetComponent<BoxCollider>();
            box.GetComponent<targetDetector>().animalType = type;
            box.isTrigger = true; box.size = new Vector3(30, 10, 30);
            card = box.transform; card.position = at;
        }
        var anchor = Host.Obj("Anchor", card).transform;
        var g = Host.Obj(name, anchor, typeof(AnimalsAI3), typeof(AnimalControl), typeof(BoxCollider));
        g.tag = "animal";
        // The model is turned 180 degrees about y; Anim reads its Animator as child 0.
        Host.Obj("Model", g.transform, typeof(Animator), typeof(raycastObj)).transform.localEulerAngles = new Vector3(0, 180, 0);
        Host.Obj("Target", anchor);
        var ai = g.GetComponent<AnimalsAI3>();
        // Speed 4 sets the walking pace the expected positions are traced from: 2 units in 0.5 s.
        ai.animalType = type; ai.speed = 4; ai.rotationSpeed = 5;
        return ai;
    }

    // A food card, hidden until the camera sees it.
    static GameObject Food(MainData.Foods f, Vector3 at)
    {
        var g = Host.Obj("Food" + f, null, typeof(FoodItem), typeof(BoxCollider));
        g.tag = "food"; g.GetComponent<FoodItem>().food = f; g.transform.position = at;
        g.SetActive(false);
        return data.foodObj[(int)f] = g;
    }

    static Animator Anim(AnimalsAI3 ai) { return ai.transform.GetChild(0).GetComponent<Animator>(); }
    /// <summary>
    /// Gives the position, as in the expected strings, followed by whichever of walk, eat and idle
    /// are set, such as (2.00, 0.00, 0.00) walk.
    /// </summary>
    static string Flags(AnimalsAI3 ai) { var a = Anim(ai); return ai.transform.position + " " + string.Join(" ", Array.FindAll(new[] { "walk", "eat", "idle" }, a.GetBool)); }

    /// <summary>
    /// A one-clip array named after its language, so the clip that gets picked shows which audio
    /// set the menu chose.
    /// </summary>
    static AudioClip[] Clip(string name) { return new[] { new AudioClip { name = name } }; }

    /// <summary>
    /// Builds thirteen labels of 300 by 50 with label 12 centred, three marks under the Left panel
    /// with only Mark0 shown, and a hidden interaction panel, then runs one frame.
    /// </summary>
    static menuBtnAnimal Menu()
    {
        menuBtnAnimal m = null;
        BuildScene(() =>
        {
            m = Host.Add<menuBtnAnimal>("menuBtnAnimal");
            m.textEditObj = new Text[13];
            for (int i = 0; i < 13; i++) (m.textEditObj[i] = Host.Obj("Label" + i, null, typeof(RectTransform), typeof(Text)).GetComponent<Text>()).rectTransform.sizeDelta = new Vector2(300, 50);
            m.textEditObj[12].alignment = TextAnchor.MiddleCenter;
            m.objUnlock = Host.Obj("Unlock");
            m.objectlockbycountry = new[] { Host.Obj("CountryLocked") };
            m.ASAnimal = new[] { Host.Add<AudioSource>("Intro") };
            m.ACEnglish = Clip("en"); m.ACGerman = Clip("de"); m.ACArabic = Clip("ar");
            m.cnvs = Host.Add<Canvas>("Canvas");
            m.panelAR = new[] { Host.Obj("Left"), Host.Obj("Tools"), Host.Obj("Help") };
            for (int i = 0; i < 3; i++) Host.Obj("Mark" + i, m.panelAR[0].transform).SetActive(i == 0);
            m.panelInteraction = Host.Obj("Interaction"); m.panelInteraction.SetActive(false);
            m.panelChain = Host.Obj("Chain");
        });
        Step();
        return m;
    }

    // Another language's data: the English file with label 0 long, and rtl as given.
    static void Language(string name, bool rtl)
    {
        // Only a file that holds exactly "rtl": false gets rtl replaced. Label 0 is swapped for a
        // longer phrase, which the tests expect to shrink.
        var en = File.ReadAllText(Host.Info("LanguageDataenglish.txt")).Replace("\"rtl\": false", "\"rtl\": " + rtl.ToString().ToLower());
        File.WriteAllText(Host.Info("LanguageData" + name + ".txt"), en.Replace("\"Tap on Animal\"", "\"Tippe auf das Tier, das du fuettern willst\""));
        PlayerPrefs.SetString("Language", name);
    }

    [Fact]
    public void MenuStartsLockedInEnglishAndItsButtonsWork()
    {
        Host.Fresh();
        // country_lock is set before the menu starts, yet both lock objects must end hidden.
        PlayerPrefs.SetInt("country_lock", 1);
        var m = Menu();
        Assert.False(m.objUnlock.activeSelf || m.objectlockbycountry[0].activeSelf);
        Assert.Equal("en", m.ASAnimal[0].clip.name);
        Assert.Equal("Tap on Animal", m.textEditObj[0].text);
        Assert.Equal("Tap on the 4D tracker\nto feed the animal", m.textEditObj[2].text);
        // An English label 0 fits, so its height stays 50, and label 12 is moved from MiddleCenter
        // to UpperLeft.
        Assert.Equal(50, m.textEditObj[0].rectTransform.sizeDelta.y);
        Assert.Equal(TextAnchor.UpperLeft, m.textEditObj[12].alignment);
        var marks = m.panelAR[0].transform;
        // Tool button 0 opens Tools with Mark1. Button 1 switches to Help, and pressing it again
        // closes Help and its mark.
        m.toolsbtnfcn(0);
        Assert.True(m.panelAR[1].activeSelf && marks.GetChild(1).gameObject.activeSelf);
        m.toolsbtnfcn(1);
        Assert.True(m.panelAR[2].activeSelf && !m.panelAR[1].activeSelf && !marks.GetChild(1).gameObject.activeSelf);
        m.toolsbtnfcn(1);
        Assert.False(m.panelAR[2].activeSelf || marks.GetChild(2).gameObject.activeSelf);
        var g = Host.Obj("Popup"); var chain = m.panelChain;
        m.closeMenu(g); Assert.False(g.activeSelf);
        m.openMenu(g); Assert.True(g.activeSelf);
        // closePanel destroys the popup and backToMain destroys the chain panel. After a frame
        // both compare equal to null, the interaction panel is shown and the main scene is asked
        // for.
        m.closePanel(g); m.backToMain();
        Step();
        Assert.True(g == null && chain == null && m.panelInteraction.activeSelf);
        Assert.Equal("CardBoardPlusNewAnimal", SceneAsked);
        Assert.Empty(Errors);
    }

    [Fact]
    public void LongLeftToRightLabelsShrinkAndRtlLabelsGoThroughRtl()
    {
        Host.Fresh();
        // A long left-to-right label 0 has its height cut from 50 to 20, while label 1 keeps 50.
        Language("german", false);
        var m = Menu();
        Assert.Equal("de", m.ASAnimal[0].clip.name);
        Assert.Equal(20, m.textEditObj[0].rectTransform.sizeDelta.y, 3);
        Assert.Equal(50, m.textEditObj[1].rectTransform.sizeDelta.y);

        Host.Fresh();
        Language("arabic", true);
        m = Menu();
        Assert.Equal("ar", m.ASAnimal[0].clip.name);
        // Right-to-left labels are aligned to the right, use the 48-point arabicStyle and are not
        // shrunk.
        Assert.Equal(TextAnchor.UpperRight, m.textEditObj[2].alignment);
        Assert.Equal(48, m.arabicStyle.fontSize);
        Assert.NotEqual("", m.textEditObj[2].text);
        Assert.Equal(50, m.textEditObj[0].rectTransform.sizeDelta.y);
        Assert.Empty(Errors);

        Host.Fresh();
        // No data file is written for this language, and building the menu must still log no
        // errors.
        PlayerPrefs.SetString("Language", "dutch");
        Menu();
        Assert.Empty(Errors);
    }

    [Fact]
    public void FoodShownMarksItsSlotAndHiddenClearsIt()
    {
        GameObject grass = null;
        Scene(() => grass = Food(MainData.Foods.grass, Vector3.zero));
        grass.SetActive(true);
        // Grass is slot 7, so the flags read 000000010, and hiding it clears every slot.
        Assert.Equal("000000010", string.Concat(Array.ConvertAll(MainData.foodActive, b => b ? "1" : "0")));
        grass.SetActive(false);
        Assert.DoesNotContain(true, MainData.foodActive);
    }

    [Fact]
    public void LionWalksToMeatEatsAndGoesHomeWhenItIsHidden()
    {
        AnimalsAI3 lion = null; GameObject meat = null;
        Scene(() => { lion = Animal("Lion", Vector3.zero, 11); meat = Food(MainData.Foods.meat, new Vector3(10, 0, 0)); });
        meat.SetActive(true);
        Run(0.5f);
        // Detection turns AnimalControl off while the lion walks; after 0.5 s at speed 4 it is 2
        // units along.
        Assert.True(lion.detected && !lion.GetComponent<AnimalControl>().enabled);
        Assert.Equal("(2.00, 0.00, 0.00) walk", Flags(lion));
        Run(2);
        // By 2.5 s it could have covered 10 units, but it stops at 5.07, short of the meat at 10,
        // and eats.
        Assert.Equal("(5.07, 0.00, 0.00) eat", Flags(lion));
        meat.SetActive(false);
        Run(0.5f);
        Assert.True(!lion.detected && lion.GetComponent<AnimalControl>().enabled);
        // Hiding the meat sends the lion home: 5.07 - 4 × 0.5 = 3.07. It then stops at 0.93 and
        // idles.
        Assert.Equal("(3.07, 0.00, 0.00) walk", Flags(lion));
        Run(2);
        Assert.Equal("(0.93, 0.00, 0.00) idle", Flags(lion));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AnimalAheadMakesTheWalkerTurnAndStep()
    {
        AnimalsAI3 lion = null; GameObject meat = null;
        Scene(() =>
        {
            lion = Animal("Lion", Vector3.zero, 11);
            // The zebra shares the lion's card, with its anchor 3 units along x, in the lion's way
            // to the meat.
            Animal("Zebra", Vector3.zero, 25, lion.transform.parent.parent).transform.parent.localPosition = new Vector3(3, 0, 0);
            meat = Food(MainData.Foods.meat, new Vector3(10, 0, 0));
        });
        meat.SetActive(true);
        var ray = lion.transform.GetChild(0).GetComponent<raycastObj>();
        float yaw = 0; Vector3 pos = Vector3.zero;
        // Yaw and position are kept from each frame before the ray first sees an animal ahead. In
        // the frame where it does, the lion turns 2 degrees and steps only 0.1.
        Assert.True(RunUntil(() => { if (ray.frontEnemy) return true; yaw = lion.transform.eulerAngles.y; pos = lion.transform.position; return false; }, 120));
        Assert.Equal(yaw + 2, lion.transform.eulerAngles.y, 2);
        Assert.Equal(0.1f, Vector3.Distance(pos, lion.transform.position), 3);
    }

    [Fact]
    public void MonkeyTakesTheFirstBananaOverTheSecond()
    {
        AnimalsAI3 monkey = null; GameObject b1 = null, b2 = null;
        Scene(() => { monkey = Animal("Monkey", Vector3.zero, 12); b1 = Food(MainData.Foods.banana, new Vector3(10, 0, 0)); b2 = Food(MainData.Foods.banana2, new Vector3(-10, 0, 0)); });
        b1.SetActive(true); b2.SetActive(true);
        Run(0.5f);
        // The monkey first heads for the banana at +10 and covers 2 units in 0.5 s. With that one
        // hidden it turns back and covers 4 units to -2 in 1 s.
        Assert.Equal(2, monkey.transform.position.x, 3);
        b1.SetActive(false);
        Run(1);
        Assert.Equal(-2, monkey.transform.position.x, 3);
    }

    [Fact]
    public void EachKindGoesToItsOwnFoodTheBeeUndetected()
    {
        var ais = new AnimalsAI3[3]; AnimalsAI3 bee = null, lion = null; GameObject leaf = null;
        Scene(() =>
        {
            ais[0] = Animal("Ant", Vector3.zero, 0);
            // Types 6 and 10 share the ant's card, 4 and 8 units along z, and all three go for the
            // leaf.
            for (int i = 1; i < 3; i++) (ais[i] = Animal("A" + i, Vector3.zero, i == 1 ? 6 : 10, ais[0].transform.parent.parent)).transform.parent.localPosition = new Vector3(0, 0, 4 * i);
            leaf = Food(MainData.Foods.leaf, new Vector3(10, 0, 0));
            // The bee and the lion get their own cards, with their foods already shown: the bee
            // walks toward its flower, while the lion stays idle where it is.
            bee = Animal("Bee", new Vector3(0, 0, 100), 16); lion = Animal("Lion", new Vector3(0, 0, 200), 11);
            Food(MainData.Foods.flower, new Vector3(100, 0, 100)).SetActive(true); Food(MainData.Foods.meat, new Vector3(0, 0, -60)).SetActive(true);
        });
        leaf.SetActive(true);
        Run(0.5f);
        Assert.All(ais, a => Assert.True(a.detected && a.transform.localPosition.x > 0.3f));
        Assert.Equal("(2.07, 0.00, 100.00) walk", Flags(bee));
        Assert.Equal("(0.00, 0.00, 200.00) idle", Flags(lion));
        leaf.SetActive(false);
        Step();
        // One frame after the leaf is hidden, none of the three is detected.
        Assert.All(ais, a => Assert.False(a.detected));
    }

    [Fact]
    public void BananaFollowsTheMonkeysStatesAndHoldsItWhileEating()
    {
        AnimalsAI3 monkey = null; GameObject food = null, banana = null; BananaController bc = null;
        Scene(() =>
        {
            monkey = Animal("Monkey", Vector3.zero, 12); food = Food(MainData.Foods.banana, new Vector3(10, 0, 0));
            var model = Anim(monkey).gameObject;
            // The model gets a renderer for the body and a Banana child tagged banana, with a
            // renderer and an Animation.
            model.AddComponent<MeshRenderer>();
            (banana = Host.Obj("Banana", model.transform, typeof(MeshRenderer), typeof(Animation))).tag = "banana";
            (bc = model.AddComponent<BananaController>()).banana = banana;
        });
        var body = bc.GetComponent<Renderer>(); var peel = banana.GetComponent<Renderer>();
        // At first the body shows and the peel does not; activebanana switches the peel on and
        // disablebanana switches it back off.
        Assert.True(body.enabled && !peel.enabled);
        bc.activebanana(); Assert.True(peel.enabled);
        bc.disablebanana(); Assert.True(body.enabled && !peel.enabled);

        food.SetActive(true);
        Run(2);
        var anim = Anim(monkey);
        // Playing the state named makan_pisang, after two seconds of eating, must show the banana
        // and play its animation.
        anim.Play("makan_pisang");
        Step();
        Assert.True((bool)bc.Get("bananaActive") && banana.activeSelf && banana.GetComponent<Animation>().isPlaying);
        // With the food hidden, the monkey holds at 5.07 and keeps eating while that state runs.
        // Playing diam_ambil_pisang then hides the banana, and the monkey walks home.
        food.SetActive(false);
        Run(1);
        Assert.Equal("(5.07, 0.00, 0.00) eat", Flags(monkey));
        anim.Play("diam_ambil_pisang");
        Run(0.5f);
        Assert.False((bool)bc.Get("bananaActive") || banana.activeSelf);
        Assert.Equal("(3.07, 0.00, 0.00) walk", Flags(monkey));
    }

    /// <summary>
    /// A horizontal one-finger move at y 900, used for the anchor's turn and pinch.
    /// </summary>
    static Touch Finger(float x, float dx) { return new Touch { position = new Vector2(x, 900), deltaPosition = new Vector2(dx, 0), phase = TouchPhase.Moved }; }

    // A model's anchor (scaled and turned) with its AnimalControl, the UI's event system, and a
    // hidden swarm of hidden mosquitos.
    static Transform Controlled(GameObject[] mosquitos)
    {
        Transform anchor = null;
        Scene(() =>
        {
            anchor = Host.Obj("Anchor").transform;
            anchor.localScale = new Vector3(3, 3, 3); anchor.localEulerAngles = new Vector3(0, 40, 0);
            Host.Obj("Animal", anchor, typeof(AnimalControl));
            Host.Add<EventSystem>("EventSystem");
            // The swarm and both mosquitos start hidden, and the mosquitos are handed to
            // MosquitosControl by field name.
            var swarm = Host.Obj("Mosquitos", anchor, typeof(MosquitosControl)); swarm.SetActive(false);
            for (int i = 0; i < 2; i++) (mosquitos[i] = Host.Obj("Mosquito" + i)).SetActive(false);
            swarm.GetComponent<MosquitosControl>().Set("_MosquitosObj", mosquitos);
        });
        return anchor;
    }

    [Fact]
    public void MosquitosComeBackAndTheModelResetsTurnsAndPinches()
    {
        var mosquitos = new GameObject[2];
        var anchor = Controlled(mosquitos);
        // Showing the swarm resets frogAnimCount from 3 to 0 and shows both mosquitos.
        MainData.frogAnimCount = 3;
        anchor.Find("Mosquitos").gameObject.SetActive(true);
        Assert.True(MainData.frogAnimCount == 0 && mosquitos[0].activeSelf && mosquitos[1].activeSelf);
        // A 20-pixel drag turns the anchor from 40 to 350 degrees, that is, by -50.
        SetTouches(Finger(500, 20));
        Step();
        Assert.Equal(350, anchor.localEulerAngles.y, 2);
        // Fingers parting by 5.4 each leave the anchor, which was built at scale 3, at 1.2.
        SetTouches(Finger(400, -5.4f), Finger(600, 5.4f));
        Step();
        Assert.Equal(1.2f, anchor.localScale.x, 3);
    }

    [Fact]
    public void PinchIsClampedBetweenHalfAndTwoButNotOverUI()
    {
        var anchor = Controlled(new GameObject[2]);
        // Closing by 100 each holds the scale at 0.5, and parting by 100 each holds it at 2.
        SetTouches(Finger(400, 100), Finger(600, -100));
        Step();
        Assert.Equal(0.5f, anchor.localScale.x);
        SetTouches(Finger(400, -100), Finger(600, 100));
        Step();
        Assert.Equal(2f, anchor.localScale.x);
        // With the mouse over an Image at the touch point, the next frame must leave the scale at
        // 2.
        BuildScene(() => { Host.Obj("Button", null, typeof(RectTransform), typeof(Image)).transform.position = new Vector3(500, 900, 0); });
        SetMousePosition(new Vector2(500, 900));
        Step();
        Assert.Equal(2f, anchor.localScale.x);
    }

    [Fact]
    public void EnemyTurnsAwayFromAnObstacleAndHomesAgainPastIt()
    {
        EnemyAI enemy = null;
        Scene(() =>
        {
            enemy = Host.Add<EnemyAI>("Enemy");
            // The target lies 200 ahead on z. A wide rock tagged Obstacles sits at z 40, and an
            // untagged pole stands off to the side at x 7.
            enemy.target = Host.Obj("Target"); enemy.target.transform.position = new Vector3(0, 0, 200);
            var rock = Host.Obj("Rock", null, typeof(BoxCollider)); rock.tag = "Obstacles"; rock.transform.position = new Vector3(0, 0, 40);
            rock.GetComponent<BoxCollider>().size = new Vector3(30, 10, 4);
            Host.Obj("Pole", null, typeof(BoxCollider)).transform.position = new Vector3(7, 0, 10);
        });
        // Get reads the enemy's private field, which already reports something ahead right after
        // the build.
        Assert.True((bool)enemy.Get("isThereAnyThing"));
        Run(3);
        // After 3 s the enemy faces about 45 degrees, turned to the right, away from the rock.
        Assert.InRange(enemy.transform.eulerAngles.y, 44, 46);
        // Once nothing is ahead, 4 more seconds take it past the rock, to x over 15 and z over 60,
        // with a heading turned back left toward the target.
        Assert.True(RunUntil(() => !(bool)enemy.Get("isThereAnyThing"), 120));
        Run(4);
        var p = enemy.transform.position;
        Assert.True(p.x > 15 && p.z > 60 && enemy.transform.eulerAngles.y > 300);
    }
}
