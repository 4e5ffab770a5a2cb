using System.IO;
using System.Linq;
using NatCorderU.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CaptureTests
{
    class Capture
    {
        public CaptureAndScreenRecordManagerRev rec;
        public SliderHandlerCapture slider;
        public GameObject notif, startRecord, stopRecord, next, prev;
        public Text notifText, photoLabel, videoLabel;
        public TimeCounter timer;
        public Scrollbar bar;
        public string Gallery { get { return Path.Combine(Application.persistentDataPath, "Animal4D"); } }
        public string[] Files(string pattern) { return Directory.Exists(Gallery) ? Directory.GetFiles(Gallery, pattern) : new string[0]; }
    }

    static Capture Scene()
    {
        Host.Fresh();
        var s = new Capture();
        PlayerHost.BuildScene(() =>
        {
            s.startRecord = Host.Obj("StartRecord");
            s.stopRecord = Host.Obj("StopRecord");
            var panel = Host.Obj("Panel", s.stopRecord.transform);
            Host.Obj("Dot", panel.transform);
            s.timer = Host.Obj("Timer", panel.transform, typeof(Text), typeof(TimeCounter)).GetComponent<TimeCounter>();
            s.next = Host.Obj("Next"); s.prev = Host.Obj("Prev");
            s.slider = Host.Add<SliderHandlerCapture>("Slider");
            var labels = Host.Obj("Labels", s.slider.transform);
            s.photoLabel = Host.Add<Text>("Photo", labels.transform);
            s.videoLabel = Host.Add<Text>("Video", labels.transform);
            s.bar = Host.Add<Scrollbar>("Scrollbar", s.slider.transform);
            s.slider.startRecord = s.startRecord; s.slider.stopRecord = s.stopRecord;
            s.slider.nextButton = s.next; s.slider.prevButton = s.prev;
            s.notif = Host.Obj("Notif");
            s.notifText = Host.Add<Text>("NotifText", s.notif.transform);
            s.notif.SetActive(false);
            s.rec = Host.Add<CaptureAndScreenRecordManagerRev>("Shoot")
                .Set("_sliderHandlerCapture", s.slider).Set("_AudioListener", Host.Add<AudioListener>("Listener"))
                .Set("m_notif", s.notif).Set("m_notifText", s.notifText);
        });
        PlayerHost.Step();
        s.slider.ChangeCaptureMode(0);
        return s;
    }

    static void Press(GameObject g) { ExecuteEvents.Execute<IPointerDownHandler>(g, new PointerEventData(null), (h, d) => h.OnPointerDown((PointerEventData)d)); }

    [Fact]
    public void TakeShootSavesTheScreenAndTheNoticeHidesAfterASecond()
    {
        var s = Scene();
        s.rec.TakeShoot();
        Assert.Empty(s.Files("*"));
        PlayerHost.Step();
        var shot = Assert.Single(s.Files("_ScreenShoot_*.png"));
        var png = File.ReadAllBytes(shot);
        Assert.Equal((1080, 1920), (png[18] << 8 | png[19], png[22] << 8 | png[23]));
        Assert.True(s.notif.activeSelf);
        Assert.Equal("image has been saved", s.notifText.text);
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
        s.timer.timer = 42;
        s.rec.Klik();
        Assert.True(s.rec.isRecord && NatCorder.IsRecording);
        Assert.Equal(0, s.timer.timer);
        Assert.True(s.stopRecord.activeSelf);
        Assert.False(s.startRecord.activeSelf || s.prev.activeSelf || s.slider.gameObject.activeSelf);
        PlayerHost.Run(1.5f);
        Assert.Equal("0:01", s.timer.GetComponent<Text>().text);
        s.rec.Klik();
        Assert.False(s.rec.isRecord || NatCorder.IsRecording);
        Assert.True(s.startRecord.activeSelf && s.prev.activeSelf && s.slider.gameObject.activeSelf);
        Assert.False(s.stopRecord.activeSelf);
        Assert.Single(s.Files("REC_*.mp4"));
        Assert.Equal("Video has been saved", s.notifText.text);
        Assert.True(s.notif.activeSelf);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void PhotoModeIgnoresTheButtonAndThePress()
    {
        var s = Scene();
        s.rec.Klik();
        Press(s.rec.gameObject);
        PlayerHost.Step();
        Assert.False(s.rec.isRecord || NatCorder.IsRecording);
        Assert.False(s.stopRecord.activeSelf);
        Assert.Equal(2, PlayerHost.Log.Count(l => l == "warning: capture"));
    }

    [Fact]
    public void APressStartsRecordingLikeTheButtonAndASecondPressStopsAndSaves()
    {
        var s = Scene();
        s.slider.ChangeScrollValue(1);
        Press(s.rec.gameObject);
        Assert.True(s.rec.isRecord && s.stopRecord.activeSelf);
        PlayerHost.Run(0.5f);
        Press(s.rec.gameObject);
        Assert.False(s.rec.isRecord || NatCorder.IsRecording);
        Assert.Single(s.Files("REC_*.mp4"));
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void ADeniedGallerySavesNothingAndSaysSo()
    {
        var s = Scene();
        NativeGallery.Deny(true);
        try
        {
            s.rec.TakeShoot();
            PlayerHost.Step();
            Assert.Equal("image has fail to saved", s.notifText.text);
            s.slider.ChangeScrollValue(1);
            s.rec.Klik(); PlayerHost.Step(); s.rec.Klik();
            Assert.Equal("Video has fail to saved", s.notifText.text);
            Assert.Empty(s.Files("*"));
        }
        finally { NativeGallery.Deny(false); }
    }

    [Fact]
    public void TheSliderPicksPhotoOrVideoAndDriftsOnlyWithNoFingerDown()
    {
        var s = Scene();
        Assert.True(s.next.activeSelf);
        Assert.False(s.startRecord.activeSelf || s.stopRecord.activeSelf || s.prev.activeSelf);
        Assert.Equal((1f, 0.5f), (s.photoLabel.color.a, s.videoLabel.color.a));
        s.bar.value = 0.7f;
        ExecuteEvents.Execute<IEndDragHandler>(s.slider.gameObject, new PointerEventData(null), (h, d) => h.OnEndDrag((PointerEventData)d));
        Assert.Equal(1, s.slider.valueScroll);
        Assert.True(s.startRecord.activeSelf && s.prev.activeSelf);
        Assert.False(s.next.activeSelf);
        Assert.Equal((0.5f, 1f), (s.photoLabel.color.a, s.videoLabel.color.a));
        PlayerHost.SetTouches(new Touch { position = new Vector2(500, 100) });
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
    public void TimeCounterShowsMinutesAndSecondsOnlyWhileShown()
    {
        var s = Scene();
        s.stopRecord.SetActive(true);
        s.timer.timer = 125;
        PlayerHost.Run(0.75f);
        Assert.Equal("2:05", s.timer.GetComponent<Text>().text);
        s.stopRecord.SetActive(false);
        float t = s.timer.timer;
        PlayerHost.Run(1);
        Assert.Equal(t, s.timer.timer);
    }

    [Fact]
    public void SelfieScreenshotSavesTheScreenAndShowsTheCameraAgain()
    {
        Host.Fresh();
        selfieScreenshot shot = null;
        GameObject cam = null;
        PlayerHost.BuildScene(() => { shot = Host.Add<selfieScreenshot>("Selfie"); shot.shootCam = cam = Host.Obj("ShootCam"); });
        PlayerHost.Step();
        shot.screenshootfcn();
        PlayerHost.Step();
        var file = Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Animal4D")));
        Assert.Matches(@"^\d{4}-\d\d-\d\d-\d{6}\.png$", Path.GetFileName(file));
        Assert.True(cam.activeSelf);
        Assert.Contains("image has been saved", PlayerHost.Log);
        Assert.Empty(PlayerHost.Errors);
    }
}
