/*
 * Builds the quiz scene from GameController, QuestionController, GameScore, GameTimer,
 * BasicUIObject panels and ObjectItem cards, then checks questions, answers, skips, score, stars
 * and the end of the game. Further tests exercise GameTimer, BasicUIObject tweens and rotateQuiz
 * touch input on their own. Switching a card's GameObject on or off drives the answer checks, and
 * Quiz reads GameController's private state through Get. Load seeds Random with 5 so each run asks
 * questions in the same order.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.PlayerHost;

public class QuizTests
{
    class Quiz
    {
        public GameController Game; public QuestionController Questions;
        public Image Picture; public Text Clue, Description, ScoreEnd, Score, Time, Debug;
        public BasicUIObject Right, Wrong, Clean, Start, End, Skip; public BasicUIObject[] Stars;
        public ObjectItem Ant1, Bear1, Cow1;
        /// <summary>
        /// Current question and waiting flag are private fields of GameController, read by name.
        /// </summary>
        public QuestionData Current { get { return (QuestionData)Game.Get("_CurrentQuestion"); } }
        public bool Waiting { get { return (bool)Game.Get("_IsWaitingAnswerQuestion"); } }
        /// <summary>
        /// Card whose name equals the answer; any answer other than Ant or Bear maps to the cow
        /// card.
        /// </summary>
        public ObjectItem CardFor(QuestionData d) { return d.Answer == "Ant" ? Ant1 : d.Answer == "Bear" ? Bear1 : Cow1; }
        public bool[] StarsOn { get { return Array.ConvertAll(Stars, On); } }
    }

    static bool On(Component c) { return c.gameObject.activeSelf; }
    static void Show(ObjectItem card, bool shown) { card.gameObject.SetActive(shown); }
    static Animator Model(ObjectItem card) { return (Animator)card.Get("_Object"); }

    /// <summary>
    /// The same two vectors fill both position and scale, so one helper serves MOVING and SCALING
    /// transitions; by default 0.25 s and hidden when done.
    /// </summary>
    static TweenTransitionData Tw(TweenTransitionType type, Vector3 from, Vector3 to, float time = 0.25f, bool hide = true)
    {
        return new TweenTransitionData { TransitionType = type, TransitionTime = time, StartPosition = from, TargetPosition = to, StartScale = from, TargetScale = to, IsHideOnEnd = hide };
    }

    /// <summary>
    /// Panels scale from 0 to 1 when shown and back to 0 when hidden, and start inactive.
    /// </summary>
    static BasicUIObject Ui(string name)
    {
        var ui = Host.Obj(name, null, typeof(RectTransform)).AddComponent<BasicUIObject>().Set("_TransitionDataActive", Tw(TweenTransitionType.SCALING, Vector3.zero, Vector3.one));
        ui.Set("_TransitionDataDeactive", Tw(TweenTransitionType.SCALING, Vector3.one, Vector3.zero)).gameObject.SetActive(false);
        return ui;
    }

    /// <summary>
    /// Each card has a named private Animator child that the game shows for a right answer.
    /// </summary>
    static ObjectItem Card(string name)
    {
        var card = Host.Add<ObjectItem>(name);
        return card.Set("_Name", name).Set("_Object", Host.Add<Animator>("Model", card.transform));
    }

    /// <summary>
    /// IdContent selects which text entry fills Name and Description; here Ant uses 2, Bear 0 and
    /// Cow 1.
    /// </summary>
    static QuestionData Q(string answer, int id)
    {
        return new QuestionData { Answer = answer, IdContent = id, Image = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero) };
    }

    // The quiz scene in english, its questions read, the cards out of the camera's view.
    static Quiz Load(int numQuestion = 3, int gameTime = 60, int grade = 1)
    {
        Host.Fresh();
        PlayerPrefs.SetString("Language", "english");
        // "labeled" picks the question set: 1 the grade 1–3 array, 0 the pre-school array.
        PlayerPrefs.SetInt("labeled", grade);
        UnityEngine.Random.InitState(5);
        var q = new Quiz();
        BuildScene(() =>
        {
            q.Questions = Host.Add<QuestionController>("QuestionController").Set("_QuestionsDataGrade1_3", new[] { Q("Ant", 2), Q("Bear", 0), Q("Cow", 1) });
            q.Game = Host.Add<GameController>("GameController");
            Host.Add<GameScore>("GameScore").Set("_UITextScore", q.Score = Host.Add<Text>("Score"));
            Host.Add<GameTimer>("GameTimer").Set("_UITextTime", q.Time = Host.Add<Text>("Time")).GameTime = gameTime;
            q.Stars = new[] { Ui("Star0"), Ui("Star1"), Ui("Star2") };
            q.Game.Set("_NumQuestion", numQuestion).Set("_GradeData", new[] { new GradeData(), new GradeData() }).Set("_QuestionController", q.Questions)
                .Set("_UIQuestionImage", q.Picture = Host.Add<Image>("Picture")).Set("_UIQuestionClueText", q.Clue = Host.Add<Text>("Clue"))
                .Set("_UIQuestionDescriptionText", q.Description = Host.Add<Text>("Description")).Set("_UIScoreText", q.ScoreEnd = Host.Add<Text>("EndScore"))
                .Set("_UIAnswerTrue", q.Right = Ui("Right")).Set("_UIAnswerFalse", q.Wrong = Ui("Wrong")).Set("_UIPleaseCleanArea", q.Clean = Ui("Clean"))
                .Set("_UIStartGame", q.Start = Ui("Start")).Set("_UIEndGame", q.End = Ui("End")).Set("_UIButtonSkip", q.Skip = Ui("Skip"))
                .Set("_SoundTrue", Host.Add<AudioSource>("SoundTrue")).Set("_SoundFalse", Host.Add<AudioSource>("SoundFalse"))
                .Set("_UITextDebug", q.Debug = Host.Add<Text>("Debug")).Set("_UIImageDebug", Host.Add<Image>("ImageDebug")).Set("_Star", q.Stars);
            q.Ant1 = Card("Ant"); q.Bear1 = Card("Bear"); q.Cow1 = Card("Cow");
        });
        // One step lets the components start, then all cards are switched off so the play area
        // counts as clear.
        Step();
        foreach (var c in new[] { q.Ant1, q.Bear1, q.Cow1 }) Show(c, false);
        Run(0.5f);
        return q;
    }

    [Fact]
    public void QuestionsTakeTheChosenItemsTextInTheSharedArray()
    {
        var q = Load();
        var data = q.Questions.QuestionsDataGrade1_3;
        Assert.Same(data, q.Game.Get("_QuestionsData"));
        Assert.Equal(("I live in an anthill.", "Which insect with six legs builds nests underground?"), (data[0].Name, data[0].Description));
        Assert.Equal(("I am big and furry.", "Which animal says moo?"), (data[1].Name, data[2].Description));
        Assert.Empty(Errors);
        q = Load(grade: 0);
        Assert.Same(q.Questions.QuestionsDataGradePreSchool, q.Game.Get("_QuestionsData"));
    }

    [Fact]
    public void NamesMatchInAnyCaseAndAMissingLanguageFileChangesNothing()
    {
        var jelly = new QuestionData { Answer = "jellyfish", IdContent = 1, HasShown = true };
        var unicorn = new QuestionData { Answer = "Unicorn" };
        QuestionData[] data = null;
        foreach (var language in new[] { "english", "bahasa" })
        {
            Host.Fresh();
            PlayerPrefs.SetString("Language", language);
            data = new[] { jelly, unicorn };
            BuildScene(() => Host.Add<QuestionController>("QC").Set("_QuestionsDataGrade1_3", data));
            Run(0.2f);
            // English text matches "jellyfish" whatever the entry's case and resets HasShown; the
            // unlisted unicorn entry is left as the same object.
            if (language == "english") Assert.Equal(("jellyfish", false, "My body is soft like jelly."), (data[0].Answer, data[0].HasShown, data[0].Name));
            Assert.Same(unicorn, data[1]);
        }
        Assert.Same(jelly, data[0]);
        Assert.Empty(Errors);
    }

    [Fact]
    public void StartGameAsksAQuestionOnceTheAreaIsClear()
    {
        var q = Load();
        Assert.True(On(q.Start));
        Show(q.Cow1, true);
        // Starting with the cow card visible shows the question but holds it behind the Clean
        // panel until that card is gone.
        q.Game.StartGame();
        Run(0.5f);
        var asked = q.Current;
        Assert.Same(asked.Image, q.Picture.sprite);
        Assert.Equal((asked.Name, asked.Description, 14), (q.Clue.text, q.Description.text, q.Description.fontSize));
        // The score maximum is (numQuestion − 1) × 10, so 3 questions give "0/20"; a 60 s timer
        // shows "00:59".
        Assert.Equal(("0/20", "00:59"), (q.Score.text, q.Time.text));
        Assert.Equal(new[] { false, false, false, false }, new[] { On(q.Start), q.StarsOn[0], q.Waiting, On(q.Skip) });
        Assert.True(On(q.Clean));

        Show(q.Cow1, false);
        Run(0.5f);
        Assert.Equal((false, true, true), (On(q.Clean), q.Waiting, On(q.Skip)));
        Assert.Empty(Errors);
    }

    [Fact]
    public void RightCardsScoreAndShowModelAndStarsUntilTheEnd()
    {
        var q = Load();
        q.Game.StartGame();
        var first = q.Current;
        ObjectItem card = null;
        // A card with the right name appearing scores at once: the model shows and the score
        // becomes 10/20.
        BuildScene(() => card = Card(first.Answer));
        Assert.Equal((true, "10/20"), (On(Model(card)), q.Score.text));
        Run(1f);
        Assert.Equal((true, false, true), (On(q.Right), q.StarsOn[0], On(Model(card))));
        // After 2.5 s the Right panel is gone, Clean shows until the card leaves, and the first
        // star is on.
        Run(1.5f);
        Assert.Equal((false, true), (On(q.Right), On(q.Clean)));
        Assert.Equal(new[] { true, false, false }, q.StarsOn);

        Show(card, false);
        Assert.False(On(Model(card)));
        // Once the card is hidden, the next step asks a new question.
        Step();
        Assert.True(q.Waiting && q.Current != first);
        Show(q.CardFor(q.Current), true);
        Run(2.5f);
        // The second right answer reaches 20/20 and ends the game with two stars lit.
        Assert.Equal((true, "20", "20/20"), (On(q.End), q.ScoreEnd.text, q.Score.text));
        Assert.Equal(new[] { true, true, false }, q.StarsOn);
        Assert.Empty(Errors);
    }

    [Fact]
    public void WrongCardKeepsWaitingAndARepeatedCardIsStoredOnce()
    {
        var q = Load();
        q.Game.StartGame();
        var wrong = q.Current.Answer == "Bear" ? q.Cow1 : q.Bear1;
        Show(wrong, true);
        Run(0.5f);
        // A wrong card shows the Wrong panel, keeps waiting, keeps its model hidden and scores
        // nothing.
        Assert.Equal((true, true, false, "0/20"), (On(q.Wrong), q.Waiting, On(Model(wrong)), q.Score.text));

        wrong.AnswerQuestion();
        // A second answer from the same card is listed once in the debug text, and hiding the card
        // clears it.
        Assert.Equal(wrong.Get("_Name") + " - 1\n", q.Debug.text);
        Show(wrong, false);
        Assert.Equal("", q.Debug.text);
    }

    [Fact]
    public void SkipScoresNothingAnswerTrueScoresAndKoreanShrinksText()
    {
        var q = Load(numQuestion: 4);
        q.Game.StartGame();
        var skipped = q.Current;
        // Korean is set before the skip so the next question's description uses font size 25
        // instead of 14.
        PlayerPrefs.SetString("Language", "korean");
        q.Game.SkipQuestion();
        Run(0.5f);
        Assert.True(q.Waiting && q.Current != skipped);
        Assert.Equal(("0/30", 25, false, false), (q.Score.text, q.Description.fontSize, On(q.Right), q.StarsOn[0]));

        // AnswerTrue scores 10 like a right card: "10/30" and the first star.
        q.Game.AnswerTrue();
        Run(2.5f);
        Assert.Equal(("10/30", true), (q.Score.text, q.StarsOn[0]));
    }

    [Fact]
    public void StarsCountWholeSharesAndFifteenAsksFourteen()
    {
        var q = Load(numQuestion: 15);
        q.Game.StartGame();
        Assert.Equal("0/140", q.Score.text);
        // With a maximum of 140, 40 points show no star and 50 show the first; 90 still shows no
        // second; the 14th answer ends the game with the first two stars lit.
        for (int i = 1; i <= 14; i++)
        {
            q.Game.AnswerTrue();
            Run(2.5f);
            if (i == 4 || i == 5) Assert.Equal(i == 5, q.StarsOn[0]);
            if (i == 9) Assert.False(q.StarsOn[1]);
            Assert.Equal(i == 14, On(q.End));
        }
        Assert.Equal("140", q.ScoreEnd.text);
        Assert.Equal(new[] { true, true, false }, q.StarsOn);
    }

    [Fact]
    public void TimeRunningOutEndsTheGameWithTheScoreSoFar()
    {
        var q = Load(gameTime: 3);
        q.Game.StartGame();
        q.Game.AnswerTrue();
        Run(2.5f);
        Assert.False(On(q.End));
        // A 3 s game ends on the timer with "00:00" and the 10 points already scored.
        Run(1f);
        Assert.Equal(("00:00", true, "10"), (q.Time.text, On(q.End), q.ScoreEnd.text));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TimerCountsDownAsMinutesAndSecondsRestartsAndStops()
    {
        Host.Fresh();
        GameTimer timer = null; Text text = null; int ended = 0;
        BuildScene(() => (timer = Host.Add<GameTimer>("Timer").Set("_UITextTime", text = Host.Add<Text>("Time"))).GameTime = 601);
        timer.OnTimerEnd += () => ended++;
        // With GameTime 601, StartTime shows 10:00 and 1.5 s later 09:59; calling it again
        // restarts the count, StopTime freezes it, and GameTime 0 ends at once, raising OnTimerEnd
        // once.
        timer.StartTime();
        Assert.Equal("10:00", text.text);
        Run(1.5f);
        Assert.Equal("09:59", text.text);
        timer.StartTime();
        Run(1.5f);
        Assert.Equal("09:59", text.text);
        timer.StopTime();
        Run(3f);
        Assert.Equal(("09:59", 0), (text.text, ended));
        timer.GameTime = 0;
        timer.StartTime();
        Assert.Equal(("00:00", 1), (text.text, ended));
    }

    [Fact]
    public void ActivateAndDeactivateTweenTheAnchoredPositionAndRaiseEvents()
    {
        Host.Fresh();
        BasicUIObject ui = null;
        BuildScene(() => ui = Host.Obj("Panel", null, typeof(RectTransform)).AddComponent<BasicUIObject>()
            .Set("_TransitionDataActive", Tw(TweenTransitionType.MOVING, new Vector3(0, -100, 0), Vector3.zero, 1f))
            .Set("_TransitionDataDeactive", Tw(TweenTransitionType.MOVING, Vector3.zero, new Vector3(200, 0, 0), 1f)));
        ui.TransitionDataActive.EaseType = Ease.InQuad;
        ui.TransitionDataDeactive.EaseType = Ease.Linear;
        string events = "";
        ui.OnActivated += () => events += "A";
        ui.OnDeactivated += () => events += "D";
        ui.OnTweenEnd += () => events += "E";
        var rect = (RectTransform)ui.transform;
        // Activate raises A and jumps to the start position; the InQuad move from -100 to 0 over 1
        // s is at -100 + 100 × 0.5² = -75 at 0.5 s, and E fires when it ends.
        ui.Activate();
        Assert.Equal(("A", -100f, true), (events, rect.anchoredPosition.y, ui.IsShowing));
        Run(0.5f);
        Assert.Equal(-75f, rect.anchoredPosition.y, 1);
        Run(0.6f);
        Assert.Equal(("AE", 0f), (events, rect.anchoredPosition.y));
        // The linear move to x = 200 is at 100 after 0.5 s; at the end D and E have fired, and the
        // object is hidden.
        ui.Deactivate();
        Run(0.5f);
        Assert.Equal((100f, true), ((float)Math.Round(rect.anchoredPosition.x), On(ui)));
        Run(0.6f);
        Assert.Equal(("AEDE", 200f, false, false), (events, rect.anchoredPosition.x, ui.IsShowing, On(ui)));
    }

    [Fact]
    public void GroupLocalMoveScaleInstantPathsAndImageAlpha()
    {
        Host.Fresh();
        BasicUIObject moved = null, scaled = null, instant = null;
        BuildScene(() =>
        {
            moved = Host.Add<BasicUIObject>("Moved").Set("_TransitionDataActive", Tw(TweenTransitionType.MOVING, Vector3.zero, new Vector3(0, 0, 4), 0.5f));
            scaled = Host.Add<BasicUIObject>("Scaled").Set("_TransitionDataDeactive", Tw(TweenTransitionType.SCALING, Vector3.one, Vector3.zero, 0.5f, hide: false));
            instant = Host.Obj("Instant", null, typeof(Image)).AddComponent<BasicUIObject>().Set("_IsInstanTransitionActive", true).Set("_IsInstanTransitionDeactive", true);
        });
        var group = new BasicUIObjectData().Set("_BasicUIObjects", new[] { moved, scaled });
        // The group calls every listed object; moved has only an activate tween and ends at local
        // position (0, 0, 4), while scaled shrinks to zero but stays active because hiding at the
        // end is off.
        group.Activate();
        group.Deactivate();
        Run(0.6f);
        Assert.Equal(new Vector3(0, 0, 4), moved.transform.localPosition);
        Assert.Equal((Vector3.zero, true, false), (scaled.transform.localScale, On(scaled), scaled.IsShowing));

        string events = "";
        instant.OnActivated += () => events += "A";
        instant.OnDeactivated += () => events += "D";
        instant.gameObject.SetActive(false);
        // With instant transitions, Activate raises no event and leaves IsShowing false, while
        // Deactivate raises D and switches the object off.
        instant.Activate();
        Assert.Equal(("", true, false), (events, On(instant), instant.IsShowing));
        instant.Deactivate();
        Assert.Equal(("D", false), (events, On(instant)));

        // Hide and Unhide set the Image alpha to 0 and 1.
        instant.Hide();
        float hidden = instant.GetComponent<Image>().color.a;
        instant.Unhide();
        Assert.Equal((0f, 1f), (hidden, instant.GetComponent<Image>().color.a));
    }

    /// <summary>
    /// Takes pairs of (x, horizontal delta), builds moving touches at y = 800 and advances one
    /// frame.
    /// </summary>
    static void Fingers(params float[] xDx)
    {
        var t = new Touch[xDx.Length / 2];
        for (int i = 0; i < t.Length; i++) t[i] = new Touch { position = new Vector2(xDx[2 * i], 800), deltaPosition = new Vector2(xDx[2 * i + 1], 0), phase = TouchPhase.Moved };
        SetTouches(t);
        Step();
    }

    [Fact]
    public void OneFingerTurnsTwoPinchWithinLimitsAndRTurns()
    {
        Host.Fresh();
        rotateQuiz model = null;
        BuildScene(() => model = Host.Add<rotateQuiz>("Model"));
        Step();
        var t = model.transform;
        SetTouches(new Touch { position = new Vector2(500, 800), phase = TouchPhase.Began });
        Step();
        // A one-finger drag of +12 px turns the yaw by −12 degrees, to 348; a touch at x = 100
        // with no delta leaves it there.
        Fingers(512, 12);
        Assert.Equal(348f, t.eulerAngles.y, 2);
        Fingers(100, 0);
        Assert.Equal(348f, t.eulerAngles.y, 2);

        // Two fingers moving 96 px further apart scale the model to 1.05; repeats stop at 2 and
        // pinching in stops at 0.3.
        Fingers(400, -48, 600, 48);
        Assert.Equal(1.05f, t.localScale.x, 3);
        for (int i = 0; i < 30; i++) Fingers(400, -48, 600, 48);
        Assert.Equal(2f, t.localScale.x);
        for (int i = 0; i < 30; i++) Fingers(400, 96, 600, -96);
        Assert.Equal(0.3f, t.localScale.x);

        SetTouches();
        // The R key turns the yaw by another −10 degrees, to 338.
        PressKey(KeyCode.R);
        Step();
        Assert.Equal(338f, t.eulerAngles.y, 2);
    }
}
