/*
 * Drives the photo and video capture manager, its mode slider and timer, and the selfie and hollow
 * viewers with their animal stepping, all through a scripted player loop. Each test starts with
 * Host.Fresh, builds objects inside PlayerHost.BuildScene, then advances frames with
 * PlayerHost.Step, Run or RunUntil. It then checks the objects, the files in the gallery folder,
 * and PlayerHost.Log and Errors. Scene, Selfie and Hollow build the three setups, and Finger,
 * Touch and Lift script the touches. Walk and the skip tables check the order in which animals are
 * shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NatCorderU.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CaptureTests
{
    /// <summary>
    /// Holds the pieces that Scene wires together, so the tests can press, read and check them
    /// after the build.
    /// </summary>
    class Capture
    {
        public CaptureAndScreenRecordManagerRev rec; public SliderHandlerCapture slider; public TimeCounter timer; public Scrollbar bar;
        public GameObject notif, startRecord, stopRecord, next, prev;
        public Text notifText, photoLabel, videoLabel;
    }
    /// <summary>
    /// Lists the gallery files that match a pattern. A missing folder gives an empty array, so
    /// Assert.Empty and Assert.Single still work before anything is saved.
    /// </summary>
    static string[] Files(string pattern)
    {
        var gallery = Path.Combine(Application.persistentDataPath, "Animal4D");
        return Directory.Exists(gallery) ? Directory.GetFiles(gallery, pattern) : new string[0];
    }

    /// <summary>
    /// Builds the manager with its slider, the timer panel under StopRecord, the mode labels, the
    /// scrollbar and a hidden notice. It runs one frame, then calls ChangeCaptureMode(0), the mode
    /// these tests treat as photo.
    /// </summary>
    static Capture Scene()
    {
        Host.Fresh();
        var s = new Capture();
        PlayerHost.BuildScene(() =>
        {
            s.startRecord = Host.Obj("StartRecord"); s.stopRecord = Host.Obj("StopRecord");
            var panel = Host.Obj("Panel", s.stopRecord.transform);
            Host.Obj("Dot", panel.transform); s.timer = Host.Obj("Timer", panel.transform, typeof(Text), typeof(TimeCounter)).GetComponent<TimeCounter>();
            s.next = Host.Obj("Next"); s.prev = Host.Obj("Prev");
            s.slider = Host.Add<SliderHandlerCapture>("Slider");
            var labels = Host.Obj("Labels", s.slider.transform);
            s.photoLabel = Host.Add<Text>("Photo", labels.transform); s.videoLabel = Host.Add<Text>("Video", labels.transform);
            s.bar = Host.Add<Scrollbar>("Scrollbar", s.slider.transform);
            s.slider.startRecord = s.startRecord; s.slider.stopRecord = s.stopRecord;
            s.slider.nextButton = s.next; s.slider.prevButton = s.prev;
            s.notif = Host.Obj("Notif"); s.notifText = Host.Add<Text>("NotifText", s.notif.transform); s.notif.SetActive(false);
            s.rec = Host.Add<CaptureAndScreenRecordManagerRev>("Shoot")
                .Set("_sliderHandlerCapture", s.slider).Set("_AudioListener", Host.Add<AudioListener>("Listener"))
                .Set("m_notif", s.notif).Set("m_notifText", s.notifText);
        });
        PlayerHost.Step();
        s.slider.ChangeCaptureMode(0);
        return s;
    }

    /// <summary>
    /// Sends a pointer-down to the object's IPointerDownHandler components, as a finger going down
    /// on it would.
    /// </summary>
    static void Press(GameObject g) { ExecuteEvents.Execute<IPointerDownHandler>(g, new PointerEventData(null), (h, d) => h.OnPointerDown((PointerEventData)d)); }

    [Fact]
    public void TakeShootSavesTheScreenAndTheNoticeHidesAfterASecond()
    {
        var s = Scene();
        s.rec.TakeShoot();
        PlayerHost.Step();
        var png = File.ReadAllBytes(Assert.Single(Files("_ScreenShoot_*.png")));
        // A PNG's IHDR chunk keeps the width at bytes 16 to 19 and the height at 20 to 23,
        // big-endian. The low two bytes of each are enough to hold 1080 and 1920.
        Assert.Equal((1080, 1920), (png[18] << 8 | png[19], png[22] << 8 | png[23]));
        Assert.True(s.notif.activeSelf && s.notifText.text == "image has been saved");
        // The notice is still up at 0.9 s and gone by 1.1 s, so it hides about a second after the
        // save.
        PlayerHost.Run(0.9f);
        Assert.True(s.notif.activeSelf);
        PlayerHost.Run(0.2f);
        Assert.False(s.notif.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void KlikInVideoModeRecordsAndSavesTheVideo()
    {
        var s = Scene();
        s.slider.ChangeScrollValue(1);
        // A nonzero start makes the reset to 0 on Klik visible.
        s.timer.timer = 42;
        s.rec.Klik();
        Assert.True(s.rec.isRecord && NatCorder.IsRecording && s.timer.timer == 0 && s.stopRecord.activeSelf);
        Assert.False(s.startRecord.activeSelf || s.prev.activeSelf || s.slider.gameObject.activeSelf);
        // One more second makes 125.5 s, which reads 2:05: two whole minutes, then the remaining
        // 5.5 s cut to 5 and padded to two digits.
        s.timer.timer = 124.5f;
        PlayerHost.Run(1);
        Assert.Equal("2:05", s.timer.GetComponent<Text>().text);
        s.rec.Klik();
        // A stopped timer must not move, so its value is taken just after the second Klik and
        // compared a second later.
        float t = s.timer.timer;
        PlayerHost.Run(1);
        Assert.Equal(t, s.timer.timer);
        Assert.False(s.rec.isRecord || NatCorder.IsRecording);
        Assert.True(s.startRecord.activeSelf && s.prev.activeSelf && s.slider.gameObject.activeSelf && !s.stopRecord.activeSelf);
        Assert.Single(Files("REC_*.mp4"));
        Assert.True(s.notif.activeSelf && s.notifText.text == "Video has been saved");
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void PhotoModeIgnoresTheButtonAndThePress()
    {
        var s = Scene();
        s.rec.Klik();
        Press(s.rec.gameObject);
        PlayerHost.Step();
        Assert.False(s.rec.isRecord || NatCorder.IsRecording || s.stopRecord.activeSelf);
        // In photo mode Klik and the press each log one capture warning, so two are expected.
        Assert.Equal(2, PlayerHost.Log.Count(l => l == "warning: capture"));
    }

    [Fact]
    public void APressStartsAndStopsRecordingAsTheButtonDoes()
    {
        var s = Scene();
        s.slider.ChangeScrollValue(1);
        Press(s.rec.gameObject);
        Assert.True(s.rec.isRecord && s.stopRecord.activeSelf);
        PlayerHost.Run(0.5f);
        Press(s.rec.gameObject);
        Assert.False(s.rec.isRecord || NatCorder.IsRecording);
        Assert.Single(Files("REC_*.mp4"));
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void ADeniedGallerySavesNothingAndSaysSo()
    {
        var s = Scene();
        // The denial outlives the test, so finally turns it off even when an assertion fails.
        NativeGallery.Deny(true);
        try
        {
            s.rec.TakeShoot();
            PlayerHost.Step();
            Assert.Equal("image has fail to saved", s.notifText.text);
            s.slider.ChangeScrollValue(1);
            // Starts and stops a recording with one frame between them; the video must then fail
            // just as the photo did.
            s.rec.Klik(); PlayerHost.Step(); s.rec.Klik();
            Assert.Equal("Video has fail to saved", s.notifText.text);
            Assert.Empty(Files("*"));
        }
        finally { NativeGallery.Deny(false); }
    }

    [Fact]
    public void TheSliderPicksPhotoOrVideoAndDriftsOnlyWithNoFingerDown()
    {
        var s = Scene();
        Assert.True(s.next.activeSelf && !s.startRecord.activeSelf && !s.stopRecord.activeSelf && !s.prev.activeSelf);
        // The picked mode's label is drawn at full alpha and the other at half.
        Assert.Equal((1f, 0.5f), (s.photoLabel.color.a, s.videoLabel.color.a));
        s.bar.value = 0.7f;
        // Ending a drag with the bar at 0.7 settles the slider on 1, video mode. That shows
        // StartRecord and Prev and hides Next.
        ExecuteEvents.Execute<IEndDragHandler>(s.slider.gameObject, new PointerEventData(null), (h, d) => h.OnEndDrag((PointerEventData)d));
        Assert.Equal(1, s.slider.valueScroll);
        Assert.True(s.startRecord.activeSelf && s.prev.activeSelf && !s.next.activeSelf);
        Assert.Equal((0.5f, 1f), (s.photoLabel.color.a, s.videoLabel.color.a));
        // While a finger is down the bar holds 0.7. Once no finger is down it drifts over about
        // three seconds to the picked value: toward 1 here, and toward 0 after
        // ChangeScrollValue(0).
        PlayerHost.SetTouches(Finger(500, 100));
        PlayerHost.Run(0.5f);
        Assert.Equal(0.7f, s.bar.value);
        PlayerHost.SetTouches();
        PlayerHost.Run(3);
        Assert.True(s.bar.value > 0.99f);
        s.slider.ChangeScrollValue(0);
        Assert.Equal((1f, 0.5f), (s.photoLabel.color.a, s.videoLabel.color.a));
        PlayerHost.Run(3);
        Assert.True(s.bar.value < 0.01f);
    }

    [Fact]
    public void SelfieScreenshotSavesTheScreenAndShowsTheCameraAgain()
    {
        // The selfie shot hides ShootCam while the screen is taken. One frame later the camera is
        // shown again and a file named with four, two, two and six digits is saved.
        Host.Fresh();
        selfieScreenshot shot = null;
        GameObject cam = null;
        PlayerHost.BuildScene(() => { shot = Host.Add<selfieScreenshot>("Selfie"); shot.shootCam = cam = Host.Obj("ShootCam"); });
        PlayerHost.Step();
        shot.screenshootfcn();
        Assert.False(cam.activeSelf);
        PlayerHost.Step();
        Assert.Matches(@"^\d{4}-\d\d-\d\d-\d{6}\.png$", Path.GetFileName(Assert.Single(Files("*"))));
        Assert.True(cam.activeSelf);
        Assert.Contains("image has been saved", PlayerHost.Log);
        Assert.Empty(PlayerHost.Errors);
    }

    /// <summary>
    /// The phase defaults to Moved, so a series of calls reads as a finger in motion; dx and dy are
    /// the move since the last frame.
    /// </summary>
    static Touch Finger(float x, float y, float dx = 0, float dy = 0, TouchPhase phase = TouchPhase.Moved)
    {
        return new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = phase };
    }
    static void Touch(params Touch[] fingers) { PlayerHost.SetTouches(fingers); PlayerHost.Step(); }
    /// <summary>
    /// Two ended fingers close a two-finger gesture before a one-finger one starts.
    /// </summary>
    static void Lift() { Touch(Finger(0, 0, 0, 0, TouchPhase.Ended), Finger(0, 0, 0, 0, TouchPhase.Ended)); }
    /// <summary>
    /// Maps an angle of 0 to 360 into the range -180 to 180. For example, 355 gives (355 + 540) %
    /// 360 - 180 = -5, and 0 gives 0.
    /// </summary>
    static float Signed(float angle) { return (angle + 540) % 360 - 180; }
    /// <summary>
    /// Makes a root with 32 animals, each with the given number of parts holding a Skin and a Bone.
    /// Only Animal0 is shown at first.
    /// </summary>
    static Transform Animals(string name, Transform parent, int parts)
    {
        var root = Host.Obj(name, parent).transform;
        for (int i = 0; i < 32; i++)
        {
            var a = Host.Obj("Animal" + i, root);
            for (int p = 0; p < parts; p++) { var part = Host.Obj("Part" + p, a.transform); Host.Obj("Skin", part.transform); Host.Obj("Bone", part.transform); }
            a.SetActive(i == 0);
        }
        return root;
    }
    /// <summary>
    /// Single throws unless exactly one animal is active, so the call also checks that only one is
    /// shown.
    /// </summary>
    static int Shown(Transform root) { return Enumerable.Range(0, root.childCount).Single(i => root.GetChild(i).gameObject.activeSelf); }

    /// <summary>
    /// A typeLib of 0 or more goes into PlayerPrefs, and data runs before the build, so both are in
    /// place when the component starts. The method then waits until label 0 has text.
    /// </summary>
    static selfiesControl Selfie(int typeLib = -1, Action data = null)
    {
        Host.Fresh();
        if (typeLib >= 0) PlayerPrefs.SetInt("typeLib", typeLib);
        data?.Invoke();
        selfiesControl c = null;
        PlayerHost.BuildScene(() =>
        {
            c = Host.Add<selfiesControl>("SelfieControl");
            c.objEdit2 = Host.Obj("Edit2").transform;
            c.objEdit = Host.Obj("Edit", c.objEdit2).transform;
            c.objEdit3 = Animals("Edit3", c.objEdit, 0);
            // objEdit starts at scale 100, between the limits 50 and 150 that the pinch test runs
            // into.
            c.objEdit.localScale = new Vector3(100, 100, 100); c.maxsize = 150; c.minsize = 50;
            c.textEditObj = new[] { Host.Add<Text>("Label0"), Host.Add<Text>("Label1") };
        });
        Assert.True(PlayerHost.RunUntil(() => c.textEditObj[0].text != "", 10));
        return c;
    }

    [Fact]
    public void SelfieStepsThroughTheAnimalsResetsTheViewAndGoesBack()
    {
        var c = Selfie();
        Assert.Equal(new[] { "Take a photo", "Record video" }, c.textEditObj.Select(t => t.text));
        // The view is disturbed first so that each step must reset it; position 3 is passed over.
        c.objEdit.localPosition = new Vector3(3, 4, 5); c.objEdit2.localScale = new Vector3(2, 2, 2); c.objEdit3.Rotate(0, 40, 0);
        foreach (var expected in new[] { 1, 2, 4 }) { c.nextAnimal(0); Assert.Equal(expected, Shown(c.objEdit3)); }
        Assert.Equal((new Vector3(0, 0, 50), new Vector3(100, 100, 100), Vector3.one), (c.objEdit.localPosition, c.objEdit.localScale, c.objEdit2.localScale));
        // The angle to identity must be 0 to three decimals, so the 40-degree turn has been
        // undone.
        Assert.Equal(0, Quaternion.Angle(Quaternion.identity, c.objEdit3.localRotation), 3);
        c.backToMainScene();
        Assert.Equal("CardBoardPlusNewAnimal", PlayerHost.SceneAsked);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void SelfieGesturesPinchBetweenLimitsPanClampedTurnAndRoll()
    {
        var c = Selfie();
        // R rolls objEdit by -5 degrees about z, and T rolls it back.
        PlayerHost.PressKey(KeyCode.R); PlayerHost.Step();
        Assert.Equal(-5, Signed(c.objEdit.localEulerAngles.z), 2);
        PlayerHost.PressKey(KeyCode.T); PlayerHost.Step();
        Assert.Equal(0, Signed(c.objEdit.localEulerAngles.z), 2);
        // Fingers spreading from 100 to 300 apart grow the scale from 100 to 140 in one frame. A
        // second frame of the same move stops at maxsize 150.
        Touch(Finger(400, 1000, -100), Finger(700, 1000, 100));
        Assert.Equal(140, c.objEdit.localScale.x, 3);
        PlayerHost.Step();
        Assert.Equal(new Vector3(150, 150, 150), c.objEdit.localScale);
        // Closing the fingers for 0.1 s shrinks the scale to minsize 50.
        PlayerHost.SetTouches(Finger(500, 1000, 100), Finger(600, 1000, -100));
        PlayerHost.Run(0.1f);
        Assert.Equal(new Vector3(50, 50, 50), c.objEdit.localScale);
        // Fifteen frames of both fingers moving by (600, -300) pan objEdit2, which ends held at
        // (9, -5, 0).
        for (int i = 1; i <= 15; i++) Touch(Finger(500 + 600 * i, 1000 - 300 * i, 600, -300), Finger(600 + 600 * i, 1000 - 300 * i, 600, -300));
        Assert.Equal(new Vector3(9, -5, 0), c.objEdit2.localPosition);
        // After Lift, one finger moved by (30, 10) turns objEdit3 by -30 degrees about y and tilts
        // objEdit by 10 about x, one degree per pixel on each axis.
        Lift();
        Touch(Finger(100, 100));
        Touch(Finger(130, 110, 30, 10));
        Assert.Equal(-30, Signed(c.objEdit3.localEulerAngles.y), 2);
        Assert.Equal(10, Signed(c.objEdit.localEulerAngles.x), 2);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void SelfieLabelsOfAnRtlLanguageGoThroughRtlConvert()
    {
        // The ui list needs 38 entries before label 0's. That entry holds both >br< and <br>, and
        // each must become a line break before RTLService.RTL.Convert.
        var ui = Enumerable.Repeat("x", 38).Concat(new[] { "a>br<b<br>c", "d" });
        var c = Selfie(data: () =>
        {
            PlayerPrefs.SetString("Language", "arabic");
            File.WriteAllText(Host.Info("LanguageDataarabic.txt"), "{\"rtl\":true,\"ui\":[\"" + string.Join("\",\"", ui) + "\"]}");
        });
        Assert.Equal(RTLService.RTL.Convert("a\nb\nc", RTLService.RTL.NumberFormat.ForceEnglish, false), c.textEditObj[0].text);
        // With the file gone, the private Start is run again through reflection, and it must log
        // no errors when the language data is missing.
        File.Delete(Host.Info("LanguageDataarabic.txt"));
        c.GetType().GetMethod("Start", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, null);
        PlayerHost.Step();
        Assert.Empty(PlayerHost.Errors);
    }

    /// <summary>
    /// Builds hollowMode over 32 animals of four parts each, with the root hidden until the
    /// component shows it.
    /// </summary>
    static hollowMode Hollow(int typeLib = -1)
    {
        Host.Fresh();
        if (typeLib >= 0) PlayerPrefs.SetInt("typeLib", typeLib);
        hollowMode h = null;
        PlayerHost.BuildScene(() =>
        {
            h = Host.Add<hollowMode>("Hollow");
            h.objEdit3 = Animals("Animals", null, 4);
            h.objEdit3.gameObject.SetActive(false);
        });
        return h;
    }

    [Fact]
    public void HollowShowsTheAnimalsAfterAQuarterSecondAndStepsResettingParts()
    {
        var h = Hollow();
        // The root is still hidden at 0.2 s and shown by 0.3 s.
        PlayerHost.Run(0.2f);
        Assert.False(h.objEdit3.gameObject.activeSelf);
        PlayerHost.Run(0.1f);
        Assert.True(h.objEdit3.gameObject.activeSelf);
        // Each part's Bone in Animal5 is scaled to 3, and stepping onto animal 5 must set them
        // back to one; positions 3 and 4 are passed over here.
        foreach (Transform part in h.objEdit3.GetChild(5)) part.GetChild(1).localScale = new Vector3(3, 3, 3);
        foreach (var expected in new[] { 1, 2, 5 }) { h.changeAnimal(0); Assert.Equal(expected, Shown(h.objEdit3)); }
        foreach (Transform part in h.objEdit3.GetChild(5)) Assert.Equal(Vector3.one, part.GetChild(1).localScale);
        h.backScene();
        Assert.Equal("CardBoardPlusNewAnimal", PlayerHost.SceneAsked);
        Assert.Empty(PlayerHost.Errors);
    }

    /// <summary>
    /// Steps in one direction and records the position after each step until it is back at 0. The
    /// array therefore ends with 0, and a walk that never returns to 0 does not end.
    /// </summary>
    static int[] Walk(Func<int> pos, Action<int> step, int dir)
    {
        var seen = new List<int>();
        do { step(dir); seen.Add(pos()); } while (pos() != 0);
        return seen.ToArray();
    }

    [Fact]
    public void SkipTablesMirrorBothWaysAndWrapForEachLibrary()
    {
        // The positions skipped by each library's table, indexed by typeLib.
        var skips = new[] { new[] { 4, 5, 12, 18, 20, 23, 25, 30 }, new[] { 3, 5, 11, 17, 19, 22, 24, 29 }, new[] { 3, 4, 11, 17, 19, 22, 24, 29 } };
        void Check(int[] next, int[] back, int[] skipped)
        {
            // Going forward, every position from 1 to 31 except the skipped ones is visited in
            // order, then the walk wraps to 0. For library 0 that begins 1, 2, 3, 6.
            Assert.Equal(Enumerable.Range(1, 31).Except(skipped).Append(0), next);
            // Going backward visits the same positions in reverse and then 0. That is the forward
            // list reversed, without its leading 0, with a 0 added at the end.
            Assert.Equal(next.Reverse().Skip(1).Append(0), back);
        }
        foreach (var lib in new[] { 0, 1, 2 })
        {
            var c = Selfie(lib);
            Check(Walk(() => c.posAnimal, c.nextAnimal, 0), Walk(() => c.posAnimal, c.nextAnimal, 1), skips[lib]);
            var h = Hollow(lib);
            // Waits until the animals are shown, which the hollow test finds by 0.3 s.
            PlayerHost.Run(0.3f);
            // hollowMode uses library 2's table for typeLib 1 and library 1's for typeLib 2.
            Check(Walk(() => h.posAnimal, h.changeAnimal, 0), Walk(() => h.posAnimal, h.changeAnimal, 1), skips[lib == 0 ? 0 : 3 - lib]);
        }
    }

    [Fact]
    public void HollowControlPinchesParentWithinLimitsAndTurns()
    {
        Host.Fresh();
        HollowControl m = null;
        // HollowControl scales Pivot, its parent. Fingers parting by 27 each reach scale 2, and
        // the next frame with the same fingers leaves it at 2. Closing by 300 each brings the
        // scale down to 0.5.
        PlayerHost.BuildScene(() => m = Host.Add<HollowControl>("Model", Host.Obj("Pivot").transform));
        Touch(Finger(400, 1000, -27), Finger(700, 1000, 27));
        Assert.Equal(2, m.transform.parent.localScale.x, 3);
        PlayerHost.Step();
        Assert.Equal(2, m.transform.parent.localScale.x, 3);
        Touch(Finger(500, 1000, 300), Finger(600, 1000, -300));
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), m.transform.parent.localScale);
        // One finger ends while the other stays, taking the pinch down to one finger, before Lift
        // ends both. Only the later move is checked: 60 pixels turn the model -60 degrees about y.
        Touch(Finger(500, 1000, 0, 0, TouchPhase.Ended), Finger(600, 1000));
        Touch(Finger(600, 1000));
        Touch(Finger(660, 1000, 60));
        Lift();
        Touch(Finger(100, 100));
        Touch(Finger(160, 100, 60));
        Assert.Equal(-60, Signed(m.transform.localEulerAngles.y), 2);
        Assert.Empty(PlayerHost.Errors);
    }
}
