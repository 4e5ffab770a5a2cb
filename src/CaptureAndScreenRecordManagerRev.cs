/*
 * Handles the capture button in two modes chosen by SliderHandlerCapture.valueScroll. At 0, the
 * press handlers only log; otherwise each press toggles a NatCorder MP4 recording of Camera.main
 * plus the AudioListener. Stopping disposes the recorders and ends the session. A coroutine then
 * waits for NatCorder's callback to deliver the file path before passing it to NativeGallery.
 * TakeShoot reads the screen at end of frame and saves a PNG. Both saves show a notification that
 * hides after one second. Start must run before any recording because it builds the video format.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System;
using NatCorderU.Core;
using NatCorderU.Core.Recorders;
using NatCorderU.Core.Clocks;



public class CaptureAndScreenRecordManagerRev : MonoBehaviour,IPointerDownHandler
{


    public bool isRecord;

    [SerializeField]
    private SliderHandlerCapture _sliderHandlerCapture;

    [SerializeField]
    private AudioListener _AudioListener;

    [SerializeField]
    private AudioSource _AudioSourceMic;

    [SerializeField]
    private GameObject m_notif;
    [SerializeField]
    private Text m_notifText;

    private string videoFilePath = "";
    

    private const float recordCueTime = 0.2f;
    private const float recordTimeLimit = 20f; // seconds

    private VideoFormat videoFormat;
    private CameraRecorder cameraRecorder;
    private AudioRecorder audioRecorder;
    private IClock recordingClock;

    /// <summary>
    /// Set in Start to this component.
    /// </summary>
    public static CaptureAndScreenRecordManagerRev curr;

    public void StartRecord()
    {
        // Resets the TimeCounter under stopRecord so the shown elapsed time starts again at 0:00.
        _sliderHandlerCapture.stopRecord.transform.GetChild(0).GetChild(1).GetComponent<TimeCounter>().timer = 0;
        StartRecording();
        _sliderHandlerCapture.startRecord.SetActive(false);
        _sliderHandlerCapture.stopRecord.SetActive(true);
        _sliderHandlerCapture.prevButton.SetActive(false);
        // Hiding the slider object during recording keeps the mode from being switched
        // mid-recording.
        _sliderHandlerCapture.gameObject.SetActive(false);
        isRecord = true;
    }

    private void Start()
    {
        curr = GetComponent<CaptureAndScreenRecordManagerRev>();
        int recordingWidth = Screen.width;
        int recordingHeight = Screen.height;
        int recordingFramerate = 30;
        int recordingBitrate = 5909760;
        // Records at half the screen size, 30 fps; for example, a 1080×1920 screen gives 540×960
        // video.
        videoFormat = new VideoFormat(recordingWidth/2, recordingHeight/2, recordingFramerate, recordingBitrate, 3);
    }

    public void StopRecord()
    {
        _sliderHandlerCapture.gameObject.SetActive(true);
        _sliderHandlerCapture.prevButton.SetActive(true);
        _sliderHandlerCapture.startRecord.SetActive(true);
        _sliderHandlerCapture.stopRecord.SetActive(false);
        
        isRecord = false;

        StopRecording();
    }

    public void Klik()
    {
        if (_sliderHandlerCapture.valueScroll == 0)
        {
            Debug.LogWarning("capture");
            return;
        }

        if (isRecord)
        {
            Debug.LogWarning("stop record");
            StopRecord();
        }
        else
        {
            
            Debug.LogWarning("start record");
            StartRecord();
        }
    }

    /// <summary>
    /// Same toggle as Klik, driven by a pointer press on this object instead of a button event.
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (_sliderHandlerCapture.valueScroll == 0)
        {
            Debug.LogWarning("capture");
            return;
        }

        Debug.LogWarning("record");
        if (isRecord)
        {
            StopRecord();
        }
        else
        {
            StartRecord();
        }
    }

    private void StartRecording()
    {
        // Clearing the path makes SaveVideoPrompt wait for this session's callback rather than
        // reuse the previous file.
        videoFilePath = "";
        recordingClock = new RealtimeClock();
        // The session starts first; the recorders created afterward feed it, and the audio
        // recorder is stamped by recordingClock.
        NatCorder.StartRecording(Container.MP4, videoFormat,AudioFormat.Unity, OnRecording);
        cameraRecorder = CameraRecorder.Create(Camera.main);
        audioRecorder = AudioRecorder.Create(_AudioListener, recordingClock); 
        
    }

    private void StopRecording()
    { 
        // Recorders are disposed before the session stops, the reverse of StartRecording's order.
        audioRecorder.Dispose();
        cameraRecorder.Dispose();
        NatCorder.StopRecording();
        StartCoroutine(SaveVideoPrompt());
    }

    private void OnRecording(string path)
    {
        videoFilePath = path;
    }

    private IEnumerator SaveVideoPrompt()
    {
        // Polls once per frame until OnRecording sets the path; if the callback never fires, the
        // coroutine keeps waiting.
        while (videoFilePath.Equals(""))
        {
            yield return null;
        }

        SaveVideo();
    }


    private void SaveVideo()
    {
        // The name uses local time to the second, so two saves within one second share a name.
        var filename = "REC_" + DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".mp4";
        var destination = Application.persistentDataPath + "/Animal4D/";

        if (!Directory.Exists(destination))
        {
            Directory.CreateDirectory(destination);
        }

        videoFilePath = videoFilePath.Replace("file://", "");
        var permission = NativeGallery.SaveVideoToGallery(videoFilePath, "Animal4D", filename);
        m_notif.SetActive(true);
        if (permission == NativeGallery.Permission.Granted)
        {
            m_notifText.text = "Video has been saved";
        }
        else
        {
            m_notifText.text = "Video has fail to saved";
        }
        StartCoroutine(NotifOff());

    }

    private void StartMicrophone()
    {
        _AudioSourceMic.clip = Microphone.Start(null, true, 60, 48000);

        while (!(Microphone.GetPosition(null) > 0))
        {
        }

        _AudioSourceMic.timeSamples = Microphone.GetPosition(null);
        _AudioSourceMic.loop = true;
        _AudioSourceMic.Play();
    }


    public void TakeShoot()
    {
        StartCoroutine(TakePicture());
    }

    IEnumerator TakePicture()
    {
        // Waiting for end of frame lets ReadPixels copy the finished frame, UI included.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        // RGB24 keeps no alpha, and false disables mipmaps.
        Texture2D screenTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenTexture.Apply();
        SavePicture(screenTexture);
    }

    private void SavePicture(Texture2D screenTexture)
    {
        var filename = "_ScreenShoot_" + DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png";
        var destination = Application.persistentDataPath + "/Animal4D/";

        if (!Directory.Exists(destination))
        {
            Directory.CreateDirectory(destination);
        }

        var permission = NativeGallery.SaveImageToGallery(screenTexture, "Animal4D", filename);
        // The texture is destroyed only after SaveImageToGallery has used it.
        Destroy(screenTexture);
        m_notif.SetActive(true);
        if (permission == NativeGallery.Permission.Granted)
        {
            m_notifText.text = "image has been saved";
        }
        else
        {
            m_notifText.text = "image has fail to saved";
        }
        StartCoroutine(NotifOff());
    }

    IEnumerator NotifOff()
    {
        yield return new WaitForSeconds(1);
        m_notif.SetActive(false);
    }
}
