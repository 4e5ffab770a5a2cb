using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuizTests
{
    class Quiz
    {
        public GameController Game; public QuestionController Questions; public GameTimer Timer;
        public Image Picture; public Text Clue, Description, ScoreEnd, Score, Time, Debug;
        public BasicUIObject Right, Wrong, Clean, Start, End, Skip; public BasicUIObject[] Stars;
        public AudioSource SoundTrue, SoundFalse;
        public ObjectItem Ant1, Bear1, Cow1, Ant2;
        public QuestionData Current { get { return (QuestionData)Game.Get("_CurrentQuestion"); } }
        public bool Waiting { get { return (bool)Game.Get("_IsWaitingAnswerQuestion"); } }
    }

    static TweenTransitionData Tw(TweenTransitionType type, Vector3 from, Vector3 to, float time = 0.25f, bool hide = true)
    {
        return new TweenTransitionData { TransitionType = type, TransitionTime = time, StartPosition = from, TargetPosition = to, StartScale = from, TargetScale = to, IsHideOnEnd = hide };
    }

    /// <summary>A panel that scales in and out and hides at the end, inactive in the scene.</summary>
    static BasicUIObject Ui(string name)
    {
        var g = Host.Obj(name, null, typeof(RectTransform));
        var ui = g.AddComponent<BasicUIObject>()
            .Set("_TransitionDataActive", Tw(TweenTransitionType.SCALING, Vector3.zero, Vector3.one))
            .Set("_TransitionDataDeactive", Tw(TweenTransitionType.SCALING, Vector3.one, Vector3.zero));
        g.SetActive(false);
        return ui;
    }

    static ObjectItem Card(string name, int player)
    {
        var card = Host.Add<ObjectItem>("Card " + name + " " + player);
        return card.Set("_Name", name).Set("_PlayerID", player).Set("_Object", Host.Add<Animator>(name + " model", card.transform));
    }
    static GameObject Model(ObjectItem card) { return ((Animator)card.Get("_Object")).gameObject; }

    static QuestionData Q(string answer, int id)
    {
        return new QuestionData { Answer = answer, IdContent = id, Image = Sprite.Create(new Texture2D(8, 8) { name = answer }, new Rect(0, 0, 8, 8), Vector2.zero) };
    }

    /// <summary>The quiz scene loaded in english, its questions read, the cards out of the camera's view.</summary>
    static Quiz Load(int numQuestion = 3, int gameTime = 60, int stars = 3)
    {
        Host.Fresh();
        PlayerPrefs.SetString("Language", "english");
        Random.InitState(5);
        var q = new Quiz();
        PlayerHost.BuildScene(() =>
        {
            q.Questions = Host.Add<QuestionController>("QuestionController").Set("_QuestionsDataGrade1_3", new[] { Q("Ant", 2), Q("Bear", 0), Q("Cow", 1) });
            q.Game = Host.Add<GameController>("GameController");
            q.Score = Host.Add<Text>("Score");
            Host.Add<GameScore>("GameScore").Set("_UITextScore", q.Score);
            q.Time = Host.Add<Text>("Time");
            q.Timer = Host.Add<GameTimer>("GameTimer").Set("_UITextTime", q.Time);
            q.Timer.GameTime = gameTime;
            q.Stars = new BasicUIObject[stars];
            for (int i = 0; i < stars; i++) q.Stars[i] = Ui("Star" + i);
            q.Game.Set("_NumQuestion", numQuestion).Set("_GradeData", new[] { new GradeData(), new GradeData() }).Set("_QuestionController", q.Questions)
                .Set("_UIQuestionImage", q.Picture = Host.Add<Image>("Picture")).Set("_UIQuestionClueText", q.Clue = Host.Add<Text>("Clue"))
                .Set("_UIQuestionDescriptionText", q.Description = Host.Add<Text>("Description")).Set("_UIScoreText", q.ScoreEnd = Host.Add<Text>("EndScore"))
                .Set("_UIAnswerTrue", q.Right = Ui("Right")).Set("_UIAnswerFalse", q.Wrong = Ui("Wrong")).Set("_UIPleaseCleanArea", q.Clean = Ui("Clean"))
                .Set("_UIStartGame", q.Start = Ui("Start")).Set("_UIEndGame", q.End = Ui("End")).Set("_UIButtonSkip", q.Skip = Ui("Skip"))
                .Set("_SoundTrue", q.SoundTrue = Host.Add<AudioSource>("SoundTrue")).Set("_SoundFalse", q.SoundFalse = Host.Add<AudioSource>("SoundFalse"))
                .Set("_UITextDebug", q.Debug = Host.Add<Text>("Debug")).Set("_UIImageDebug", Host.Add<Image>("ImageDebug")).Set("_Star", q.Stars);
            q.SoundTrue.clip = new AudioClip { length = 3 };
            q.SoundFalse.clip = new AudioClip { length = 3 };
            q.Ant1 = Card("Ant", 1); q.Bear1 = Card("Bear", 1); q.Cow1 = Card("Cow", 1); q.Ant2 = Card("Ant", 2);
        });
        PlayerHost.Step();
        foreach (var c in new[] { q.Ant1, q.Bear1, q.Cow1, q.Ant2 }) c.gameObject.SetActive(false);
        PlayerHost.Run(0.5f);
        return q;
    }

    static ObjectItem CardFor(Quiz q, QuestionData question) { return question.Answer == "Ant" ? q.Ant1 : question.Answer == "Bear" ? q.Bear1 : q.Cow1; }
    static ObjectItem WrongFor(Quiz q, QuestionData question) { return question.Answer == "Bear" ? q.Cow1 : q.Bear1; }
    static void Show(ObjectItem card, bool shown) { card.gameObject.SetActive(shown); }

    [Fact]
    public void QuestionControllerTakesClueAndQuestionOfTheChosenItemIntoTheSharedArray()
    {
        var q = Load();
        var data = q.Questions.QuestionsDataGrade1_3;
        Assert.Same(data, q.Game.Get("_QuestionsData"));
        Assert.Equal("I live in an anthill.", data[0].Name);
        Assert.Equal("Which insect with six legs builds nests underground?", data[0].Description);
        Assert.Equal(("Ant", 2, "Ant"), (data[0].Answer, data[0].IdContent, data[0].Image.name));
        Assert.Equal("I am big and furry.", data[1].Name);
        Assert.Equal("Which animal says moo?", data[2].Description);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void NamesMatchInAnyCaseUnmatchedEntriesStayAndALanguageWithoutFileLogsAndChangesNothing()
    {
        Host.Fresh();
        PlayerPrefs.SetString("Language", "english");
        var jelly = new QuestionData { Answer = "jellyfish", IdContent = 1, HasShown = true };
        var unicorn = new QuestionData { Answer = "Unicorn", Name = "horn", Description = "?" };
        var data = new[] { jelly, unicorn };
        PlayerHost.BuildScene(() => Host.Add<QuestionController>("QC").Set("_QuestionsDataGrade1_3", data));
        PlayerHost.Run(0.2f);
        Assert.NotSame(jelly, data[0]);
        Assert.Equal(("jellyfish", false), (data[0].Answer, data[0].HasShown));
        Assert.False(string.IsNullOrEmpty(data[0].Description));
        Assert.Same(unicorn, data[1]);

        Host.Fresh();
        PlayerPrefs.SetString("Language", "bahasa");
        data = new[] { jelly };
        PlayerHost.BuildScene(() => Host.Add<QuestionController>("QC").Set("_QuestionsDataGrade1_3", data));
        PlayerHost.Run(0.2f);
        Assert.Same(jelly, data[0]);
        Assert.Single(PlayerHost.Errors);
    }

    [Fact]
    public void StartGameAsksAQuestionAfterTheAreaIsClearedAndWaitsWithTheSkipButton()
    {
        var q = Load();
        Assert.True(q.Start.gameObject.activeSelf);
        Show(q.Cow1, true);
        q.Game.StartGame();
        PlayerHost.Run(0.5f);
        var asked = q.Current;
        Assert.Same(asked.Image, q.Picture.sprite);
        Assert.Equal((asked.Name, asked.Description, 14), (q.Clue.text, q.Description.text, q.Description.fontSize));
        Assert.Equal(("0/20", "00:59"), (q.Score.text, q.Time.text));
        Assert.False(q.Start.gameObject.activeSelf);
        Assert.All(q.Stars, s => Assert.False(s.gameObject.activeSelf));
        Assert.True(q.Clean.gameObject.activeSelf);
        Assert.False(q.Waiting || q.Skip.gameObject.activeSelf);

        Show(q.Cow1, false);
        PlayerHost.Run(0.5f);
        Assert.False(q.Clean.gameObject.activeSelf);
        Assert.True(q.Waiting && q.Skip.gameObject.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void RightCardsScoreShowTheirModelAndStarsUntilTheQuestionsRunOut()
    {
        var q = Load();
        q.Game.StartGame();
        PlayerHost.Step();
        var first = q.Current;
        var card = CardFor(q, first);
        Show(card, true);
        Assert.True(Model(card).activeSelf);
        Assert.Equal("10/20", q.Score.text);
        PlayerHost.Run(1f);
        Assert.True(q.Right.gameObject.activeSelf && q.SoundTrue.isPlaying);
        Assert.False(q.Stars[0].gameObject.activeSelf);
        PlayerHost.Run(1.5f);
        Assert.False(q.Right.gameObject.activeSelf);
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(q.Stars, s => s.gameObject.activeSelf));
        Assert.True(q.Clean.gameObject.activeSelf);

        Show(card, false);
        Assert.False(Model(card).activeSelf);
        PlayerHost.Step();
        Assert.NotSame(first, q.Current);
        Assert.True(q.Waiting);
        Show(CardFor(q, q.Current), true);
        PlayerHost.Run(2.5f);
        Assert.True(q.End.gameObject.activeSelf);
        Assert.Equal(("20", "20/20"), (q.ScoreEnd.text, q.Score.text));
        Assert.True(q.Stars[1].gameObject.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void AWrongCardShowsTheWrongIconAndKeepsWaitingAndARepeatedCardIsStoredOnce()
    {
        var q = Load();
        q.Game.StartGame();
        PlayerHost.Step();
        var wrong = WrongFor(q, q.Current);
        Show(wrong, true);
        PlayerHost.Run(0.5f);
        Assert.True(q.Wrong.gameObject.activeSelf && q.SoundFalse.isPlaying);
        Assert.False(Model(wrong).activeSelf);
        Assert.True(q.Waiting);
        Assert.Equal("0/20", q.Score.text);

        Assert.False(q.Game.AnswerQuestion(wrong.Get("_Name").ToString(), 1));
        Show(q.Ant2, true);
        Assert.Equal(wrong.Get("_Name") + " - 1\nAnt - 2\n", q.Debug.text);
        Show(q.Ant2, false);
        Show(wrong, false);
        Assert.Equal("", q.Debug.text);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void SkipGivesNoPointsNorStarAndAnswerTrueScoresLikeARightCard()
    {
        var q = Load(numQuestion: 4);
        q.Game.StartGame();
        PlayerHost.Step();
        var skipped = q.Current;
        q.Game.SkipQuestion();
        PlayerHost.Run(0.5f);
        Assert.NotSame(skipped, q.Current);
        Assert.True(q.Waiting);
        Assert.Equal("0/30", q.Score.text);
        Assert.False(q.Right.gameObject.activeSelf || q.Stars[0].gameObject.activeSelf);

        q.Game.AnswerTrue();
        PlayerHost.Run(2.5f);
        Assert.Equal("10/30", q.Score.text);
        Assert.True(q.Stars[0].gameObject.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void StarsCountWholeShareOfTheQuestionsAndThePromptedCountIsOneLess()
    {
        var q = Load(numQuestion: 15);
        q.Game.StartGame();
        Assert.Equal("0/140", q.Score.text);
        for (int i = 1; i <= 14; i++)
        {
            PlayerHost.Step();
            q.Game.AnswerTrue();
            PlayerHost.Run(2.5f);
            if (i == 4) Assert.False(q.Stars[0].gameObject.activeSelf);
            if (i == 5) Assert.True(q.Stars[0].gameObject.activeSelf);
            if (i == 9) Assert.False(q.Stars[1].gameObject.activeSelf);
            Assert.Equal(i == 14, q.End.gameObject.activeSelf);
        }
        Assert.Equal("140", q.ScoreEnd.text);
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(q.Stars, s => s.gameObject.activeSelf));
    }

    [Fact]
    public void TimeRunningOutEndsTheGameWithTheScoreSoFar()
    {
        var q = Load(gameTime: 3);
        q.Game.StartGame();
        PlayerHost.Step();
        q.Game.AnswerTrue();
        PlayerHost.Run(2.5f);
        Assert.False(q.End.gameObject.activeSelf);
        PlayerHost.Run(1f);
        Assert.Equal("00:00", q.Time.text);
        Assert.True(q.End.gameObject.activeSelf);
        Assert.Equal("10", q.ScoreEnd.text);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void KoreanAsksWithASmallerDescriptionFont()
    {
        var q = Load();
        PlayerPrefs.SetString("Language", "korean");
        q.Game.StartGame();
        Assert.Equal(25, q.Description.fontSize);
    }

    [Fact]
    public void ScoreShowsScoreOfTotalAndTimerCountsDownRestartsAndStops()
    {
        Host.Fresh();
        GameScore score = null; GameTimer timer = null; int ended = 0;
        PlayerHost.BuildScene(() =>
        {
            score = Host.Add<GameScore>("Score").Set("_UITextScore", Host.Add<Text>("ScoreText"));
            timer = Host.Add<GameTimer>("Timer").Set("_UITextTime", Host.Add<Text>("TimeText"));
            timer.GameTime = 601;
        });
        var text = (Text)timer.Get("_UITextTime");
        timer.OnTimerEnd += () => ended++;
        score.InitScore(140);
        score.UpdateScore(10);
        Assert.Equal("10/140", ((Text)score.Get("_UITextScore")).text);
        timer.StartTime();
        Assert.Equal("10:00", text.text);
        PlayerHost.Run(1.5f);
        Assert.Equal("09:59", text.text);
        timer.StartTime();
        PlayerHost.Run(1.5f);
        Assert.Equal("09:59", text.text);
        timer.StopTime();
        PlayerHost.Run(3f);
        Assert.Equal("09:59", text.text);
        timer.GameTime = 0;
        timer.StartTime();
        Assert.Equal(("00:00", 1), (text.text, ended));
    }

    [Fact]
    public void ActivateAndDeactivateMoveTheAnchoredPositionWithTheEaseAndRaiseTheEvents()
    {
        Host.Fresh();
        BasicUIObject ui = null;
        PlayerHost.BuildScene(() => ui = Host.Obj("Panel", null, typeof(RectTransform)).AddComponent<BasicUIObject>()
            .Set("_TransitionDataActive", Tw(TweenTransitionType.MOVING, new Vector3(0, -100, 0), Vector3.zero, 1f))
            .Set("_TransitionDataDeactive", Tw(TweenTransitionType.MOVING, Vector3.zero, new Vector3(200, 0, 0), 1f)));
        ui.TransitionDataActive.EaseType = Ease.InQuad;
        ui.TransitionDataDeactive.EaseType = Ease.Linear;
        string events = "";
        ui.OnActivated += () => events += "A";
        ui.OnDeactivated += () => events += "D";
        ui.OnTweenEnd += () => events += "E";
        var rect = (RectTransform)ui.transform;
        ui.Activate();
        Assert.Equal(("A", -100f, true), (events, rect.anchoredPosition.y, ui.IsShowing));
        PlayerHost.Run(0.5f);
        Assert.Equal(-75f, rect.anchoredPosition.y, 1);
        PlayerHost.Run(0.6f);
        Assert.Equal(("AE", 0f), (events, rect.anchoredPosition.y));
        ui.Deactivate();
        PlayerHost.Run(0.5f);
        Assert.Equal(100f, rect.anchoredPosition.x, 1);
        Assert.True(ui.gameObject.activeSelf);
        PlayerHost.Run(0.6f);
        Assert.Equal(("AEDE", 200f, false, false), (events, rect.anchoredPosition.x, ui.IsShowing, ui.gameObject.activeSelf));
    }

    [Fact]
    public void LocalMoveScaleInstantAndNonePathsAndHideSetsTheImageAlpha()
    {
        Host.Fresh();
        BasicUIObject moved = null, scaled = null, instant = null, none = null;
        PlayerHost.BuildScene(() =>
        {
            moved = Host.Add<BasicUIObject>("Moved").Set("_TransitionDataActive", Tw(TweenTransitionType.MOVING, Vector3.zero, new Vector3(0, 0, 4), 0.5f));
            scaled = Host.Add<BasicUIObject>("Scaled").Set("_TransitionDataDeactive", Tw(TweenTransitionType.SCALING, Vector3.one, Vector3.zero, 0.5f, hide: false));
            instant = Host.Add<BasicUIObject>("Instant").Set("_IsInstanTransitionActive", true).Set("_IsInstanTransitionDeactive", true);
            none = Host.Add<BasicUIObject>("None");
            none.gameObject.AddComponent<Image>();
        });
        var group = new BasicUIObjectData().Set("_BasicUIObjects", new[] { moved, scaled });
        group.Activate();
        group.Deactivate();
        PlayerHost.Run(0.6f);
        Assert.Equal(new Vector3(0, 0, 4), moved.transform.localPosition);
        Assert.Equal((Vector3.zero, true, false), (scaled.transform.localScale, scaled.gameObject.activeSelf, scaled.IsShowing));

        string events = "";
        instant.OnActivated += () => events += "A";
        instant.OnDeactivated += () => events += "D";
        instant.gameObject.SetActive(false);
        instant.Activate();
        Assert.Equal(("", true, false), (events, instant.gameObject.activeSelf, instant.IsShowing));
        instant.Deactivate();
        Assert.Equal(("D", false), (events, instant.gameObject.activeSelf));

        none.Activate();
        none.Deactivate();
        PlayerHost.Run(0.5f);
        Assert.True(none.IsShowing && none.gameObject.activeSelf);
        none.Hide();
        Assert.Equal(0f, none.GetComponent<Image>().color.a);
        none.Unhide();
        Assert.Equal(1f, none.GetComponent<Image>().color.a);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void OneFingerTurnsTwoPinchBetweenLimitsAndRTurnsOnlyInTheTouchArea()
    {
        Host.Fresh();
        rotateQuiz model = null;
        PlayerHost.BuildScene(() => model = Host.Add<rotateQuiz>("Model"));
        PlayerHost.Step();
        var t = model.transform;
        PlayerHost.SetTouches(new Touch { position = new Vector2(500, 500), phase = TouchPhase.Began });
        PlayerHost.Step();
        PlayerHost.SetTouches(new Touch { position = new Vector2(512, 500), phase = TouchPhase.Moved });
        PlayerHost.Step();
        Assert.Equal(348f, t.eulerAngles.y, 2);
        PlayerHost.SetTouches(new Touch { position = new Vector2(100, 500), phase = TouchPhase.Moved });
        PlayerHost.Step();
        Assert.Equal(348f, t.eulerAngles.y, 2);

        PlayerHost.SetTouches(new Touch { position = new Vector2(400, 800), deltaPosition = new Vector2(-48, 0) }, new Touch { position = new Vector2(600, 800), deltaPosition = new Vector2(48, 0) });
        PlayerHost.Step();
        Assert.Equal(1.05f, t.localScale.x, 3);
        for (int i = 0; i < 30; i++) PlayerHost.Step();
        Assert.Equal(2f, t.localScale.x);
        PlayerHost.SetTouches(new Touch { position = new Vector2(400, 800), deltaPosition = new Vector2(96, 0) }, new Touch { position = new Vector2(600, 800), deltaPosition = new Vector2(-96, 0) });
        for (int i = 0; i < 30; i++) PlayerHost.Step();
        Assert.Equal(0.3f, t.localScale.x);

        PlayerHost.SetTouches();
        PlayerHost.PressKey(KeyCode.R);
        PlayerHost.Step();
        Assert.Equal(338f, t.eulerAngles.y, 2);
    }
}
