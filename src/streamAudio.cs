/*
 * Offers a read-out clip. On enable it resets the animal sounds to full volume and requests JSON
 * from url naming a WAV link. If the reply lacks "File not exist", it downloads the clip into this
 * object's AudioSource and sets soundexist. OnGUI then draws a speaker icon and a Read Out button
 * that plays or stops the clip. While the clip plays every animal's sound is at 0.1, and it
 * returns to 1 afterwards.
 */
using System.Collections;
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Linq;
 
 

public class streamAudio : MonoBehaviour
{  
    /// <summary>
    /// The status flags below are static, so all instances share them.
    /// </summary>
    [SerializeField] public string url;

    AudioSource source;


    UnityWebRequest www;

    public static bool soundexist;
    /// <summary>
    /// Marks a check in progress; checkaudiofcn and OnDisable stop this object's coroutines only
    /// when it is set.
    /// </summary>
    public static bool checkrunning;



    public Texture2D[] soundTex;

    public GUIStyle GS;


    void OnEnable()
    {
        changeVolume(1f);
        checkaudiofcn();
    }

    void OnDisable()
    {
        if (checkrunning)
        {
        StopAllCoroutines();
            changeVolume(1f);
            checkrunning = false;
        }

    }

    public void checkaudiofcn(){
        // A running check is stopped before a new one starts, so the newest request sets the clip.
        if (checkrunning)
        {
            StopAllCoroutines();
            checkrunning = false;
        }
        StartCoroutine(checkaudio());
    }

   /// <summary>
   /// Reply shape: a JSON object whose link field holds the clip URL.
   /// </summary>
   public class audiolink {

        public string link;

    }
    
  IEnumerator checkaudio(){
        checkrunning = true ; 

    // Cleared first, so the button is hidden while a check runs.
    soundexist = false;
    UnityWebRequest checkRequest = UnityWebRequest.Get(url);
    yield return checkRequest.SendWebRequest();

    if (checkRequest.error == null) {  
        
      if ( checkRequest.downloadHandler.text.Contains("File not exist")==false ) {

           streamAudio.audiolink dataaudio = JsonUtility.FromJson<audiolink>(checkRequest.downloadHandler.text);
           www = UnityWebRequestMultimedia.GetAudioClip(dataaudio.link, AudioType.WAV);
                yield return www.SendWebRequest();
                if (www.error == null) {
                source = GetComponent<AudioSource>();
                source.clip = DownloadHandlerAudioClip.GetContent(www);
                soundexist = true;
                }
            }
    }
       else {
            soundexist = false;

        }

        checkrunning = false ;

    }

    void OnGUI()
    {
        if (soundexist && source != null)
        {
            GUI.depth = -2;
            // Laid out by screen height: on a 1920x1080 screen the icon is 97.2 pixels square at x
            // 1682.4, y 734.4. soundTex[0] is drawn while playing, soundTex[1] otherwise.
            GUI.DrawTexture(new Rect(Screen.width - (Screen.height * 0.22f), (Screen.height * 0.68f), Screen.height * 0.09f, Screen.height * 0.09f), source.isPlaying ? soundTex[0] : soundTex[1]);

            // Font size is 1.3% of the screen width, set through rich text.
            GUI.Label(new Rect(Screen.width - (Screen.height * 0.32f), (Screen.height * 0.72f), Screen.height * 0.3f, Screen.height * 0.09f), "<size=" + (Screen.width * 0.013f) + ">Read Out</size>", GS);

            // An invisible button over the icon and label catches the click.
            if (GUI.Button(new Rect(Screen.width - (Screen.height * 0.32f), (Screen.height * 0.68f), Screen.height * 0.3f, Screen.height * 0.13f), "", GUIStyle.none))
            {
                // Plays only once the clip data is loaded; any other click stops playback and
                // restores volume.
                if (source.isPlaying == false && source.clip.loadState == AudioDataLoadState.Loaded)
                {
                    source.Play();
                    source.loop = false;
                    changeVolume(0.1f);
                }
                else
                {
                    source.Stop();
                    changeVolume(1f);
                }
            }
          

            GUI.depth = 0;
            // When the clip ends by itself, volume is restored; only the first animal's
            // AudioSource is tested before all are set back to 1.
            if (source.isPlaying == false && MainDataAnimal.current.Animals3D[0].GetComponent<AudioSource>().volume != 1f)
            {
                changeVolume(1f);
            }
        }
    }
    /// <summary>
    /// Only animals with an AudioSource on the root are changed, and each such animal's first child
    /// must carry one as well.
    /// </summary>
    void changeVolume(float vol)
    {
        for (int i = 0; i < MainDataAnimal.current.Animals3D.Length; i++)
        {
            if (MainDataAnimal.current.Animals3D[i].GetComponent<AudioSource>() != null)
            {
                MainDataAnimal.current.Animals3D[i].GetComponent<AudioSource>().volume = vol;
                MainDataAnimal.current.Animals3D[i].transform.GetChild(0).GetComponent<AudioSource>().volume = vol;
            }
        }
    }

}
