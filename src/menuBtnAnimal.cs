/*
 * Sets up the feeding menu in a coroutine Start. It shows or hides unlock objects from PlayerPrefs
 * flags and logs a screen view when a GoogleAnalytic object exists. It then picks intro clips per
 * language and loads a JSON language file from a platform-specific path into textEditObj,
 * converting right-to-left text when the file says so. The other public methods are UI handlers
 * that open, close or destroy panels, return to the cardboard scene, and toggle the tools and help
 * panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using RTLService;
using System;
using UnityEngine.EventSystems;

public class menuBtnAnimal : MonoBehaviour {

    public Texture2D[] textBtn;

    public Camera[] myCam;
    public bool ARVRmode;

    public GameObject panelInteraction;
    public GameObject panelChain;

    //Audio Intro animal
    public AudioClip[] ACEnglish;
    public AudioClip[] ACSpanish;
    public AudioClip[] ACFrench;
    public AudioClip[] ACTurkish;
    public AudioClip[] ACGerman;
    public AudioClip[] ACChinese;
    public AudioClip[] ACBahasa;
    public AudioClip[] ACJapanese;
    public AudioClip[] ACKorean;
    public AudioClip[] ACArabic;
    public AudioClip[] ACHebrew;
    public AudioClip[] ACThai;
    public AudioClip[] ACPersian;
    public AudioClip[] ACItalian;
    public AudioSource[] ASAnimal;

    public string language;

    public Text[] textEditObj;//0 "Tap on Animal",1 "Tap on Food", 2 "tap on 4D Tracker", 12 Sound Info

    public GameObject canvass;
    private GoogleAnalyticsV3 GA;
    public GameObject vrbtn;
    public RectMask2D rectTools;
    public Canvas cnvs;
    public GUIStyle arabicStyle;
    private float sizebtntools;

    public int authorized;
    public int unlockiap;
    public GameObject objUnlock;
    public GameObject[] objectlockbycountry;

    public bool rtllanguage;//rtl or not

    public GameObject[] panelAR;//0 left,1 tools,2 help
   
    IEnumerator Start () {

        rtllanguage = false;

        // GetInt returns 0 for missing keys, so without stored flags objUnlock stays hidden.
        authorized = PlayerPrefs.GetInt("Authorized");
        unlockiap = PlayerPrefs.GetInt("unlockiap");

        if (authorized == 1 || unlockiap == 1)
        {
            objUnlock.SetActive(true);
            // With country_lock at 1, the country objects follow the unlock state; otherwise they
            // are left untouched.
            if (PlayerPrefs.GetInt("country_lock") == 1)
            {

                for (var i = 0; i < objectlockbycountry.Length; i++)
                {
                    objectlockbycountry[i].SetActive(true);
                }

            }
            
        }else
        {
            objUnlock.SetActive(false);

            if (PlayerPrefs.GetInt("country_lock") == 1)
            {

                for (var i = 0; i < objectlockbycountry.Length; i++)
                {
                    objectlockbycountry[i].SetActive(false);
                }

            }
        }


        // Base label height, stored before any resizing; left-to-right text later sets labels 0
        // and 1 to either this or 0.4 of it.
        sizebtntools = textEditObj[0].GetComponent<RectTransform>().sizeDelta.y;

        // On iPad the VR button is hidden and the tools RectMask2D is enabled.
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            vrbtn.SetActive(false);
            rectTools.enabled = true;
        }

        if (GameObject.Find("GoogleAnalytic") != null)
        {
            GA = GameObject.Find("GoogleAnalytic").GetComponent<GoogleAnalyticsV3>();

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GA.LogScreen("Feeding Interaction Mode");
            }

        }

        language = PlayerPrefs.GetString("Language");

        // A missing key yields "", which falls back to English.
        if (language == "" || language == null)
        {
            language = "english";
        }

        //CARD INTRO

        for (var i = 0; i < ASAnimal.Length; i++)
        {   

            // Every clip array must be at least as long as ASAnimal, since index i is read
            // directly; an unknown language uses English.
            if (language == "spanish")
            {
                ASAnimal[i].clip = ACSpanish[i];
            }
            else if (language == "french")
            {
                ASAnimal[i].clip = ACFrench[i];
            }
            else if (language == "german")
            {
                ASAnimal[i].clip = ACGerman[i];
            }
            else if (language == "turkish")
            {
                ASAnimal[i].clip = ACTurkish[i];
            }
            else if (language == "chinese")
            {
                ASAnimal[i].clip = ACChinese[i];
            }
            else if (language == "bahasa")
            {
                ASAnimal[i].clip = ACBahasa[i];
            }
            else if (language == "korean")
            {
                ASAnimal[i].clip = ACKorean[i];
            }
            else if (language == "japanese")
            {
                ASAnimal[i].clip = ACJapanese[i];
            }
			else if (language == "arabic")
            {
                ASAnimal[i].clip = ACArabic[i];
            }
			else if (language == "hebrew")
            {
                ASAnimal[i].clip = ACHebrew[i];
            }
			else if (language == "thai")
            {
                ASAnimal[i].clip = ACThai[i];
            }
			else if (language == "persian")
            {
                ASAnimal[i].clip = ACPersian[i];
            }
			else if (language == "italian")
            {
                ASAnimal[i].clip = ACItalian[i];
            }
            else
            {
                ASAnimal[i].clip = ACEnglish[i];
            }
        }

        string path = "";
        string pathdata = "";
   
        // Android and iOS read from persistentDataPath; other platforms read from the application
        // data folder with their own URL prefix.
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/Resources/info/";
            pathdata = "file:///" + path;

        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.persistentDataPath + "/Resources/info/";
            pathdata = "file:" + path;
        }
		else if(Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/info/";

            pathdata = "file:" + path;
        }
        else
        {
            path = Application.dataPath + "/StreamingAssets/Resources/info/";
            pathdata = "file://" + path;
        }

        // Builds the file name from the language, e.g. "LanguageDataenglish.txt".
        UnityWebRequest wwwData = UnityWebRequest.Get(pathdata + "LanguageData" + language + ".txt");
        yield return wwwData.SendWebRequest();

        // On failure the texts stay as they are and rtllanguage stays false.
        if (!wwwData.isNetworkError && !wwwData.isHttpError)
        {
            // The ui array is read with an offset of 34, so textEditObj[2] takes ui[36].
            textData dataText = JsonUtility.FromJson<textData>(wwwData.downloadHandler.text);
            rtllanguage = dataText.rtl;
            
            for (var i = 0; i < textEditObj.Length; i++)
            {
                if (textEditObj[i] != null)
                {
                    if (rtllanguage)
                    {
                        float maxLineWidth=0;
                        
                        // Label 2 gets word-wrapped conversion. It flips to right alignment if
                        // upper-left and wraps at 85% of its scaled width, with a font size of
                        // 2.5% of screen height (1920 → 48).
                        if(i==2)
                        {
                            if(textEditObj[i].GetComponent<Text>().alignment==TextAnchor.UpperLeft)
                                textEditObj[i].GetComponent<Text>().alignment = TextAnchor.UpperRight;

                            maxLineWidth=(textEditObj[i].GetComponent<Text>().rectTransform.rect.width * cnvs.scaleFactor)* 0.85f;

                            var newFontSize = Screen.height*0.025f;

                            arabicStyle.fontSize = Mathf.FloorToInt(newFontSize);
                            // Both "<br>" and ">br<" become line breaks before conversion.
                            textEditObj[i].text = RTL.ConvertWordWrap(dataText.ui[i + 34].Replace("<br>","\n").Replace(">br<","\n"), maxLineWidth, arabicStyle,RTL.NumberFormat.VisualFarsi,false);
                            
                        }
                        else
                        {
							// Other right-to-left labels are converted without wrapping.
							textEditObj[i].text = RTL.Convert(dataText.ui[i + 34].Replace("<br>","\n").Replace(">br<","\n"), RTL.NumberFormat.VisualFarsi,false);
                        }
                    }
                    else
                    {	
                        if(i==0 || i==1)
                        {
                            // Texts longer than 20 characters shrink the label height to 0.4 of
                            // base, e.g. 100 → 40.
                            if(dataText.ui[i + 34].Length > 20)
                            {
                                textEditObj[i].GetComponent<RectTransform>().sizeDelta = new Vector2(textEditObj[i].GetComponent<RectTransform>().sizeDelta.x,0.4f*sizebtntools);
                            }else
                            {
                                 textEditObj[i].GetComponent<RectTransform>().sizeDelta = new Vector2(textEditObj[i].GetComponent<RectTransform>().sizeDelta.x,sizebtntools);
                            }
                        }

                        textEditObj[i].text = dataText.ui[i + 34].Replace("<br>","\n");
						
						// Label 12 is forced to upper-left, but only for left-to-right languages.
						if(i==12)
						{
							textEditObj[i].GetComponent<Text>().alignment=TextAnchor.UpperLeft;
						}
                    }
                }
            }

        }
        // The request is disposed whether or not it succeeded.
        wwwData.Dispose();

    }
    
    public void closePanel(GameObject pnlObj)
    {
        // Destroys the panel rather than hiding it, so it cannot be reopened with openMenu.
        Destroy(pnlObj);
    }

    public void openMenu(GameObject gm)
    {
        gm.SetActive(true);
    }

    public void closeMenu(GameObject gm)
    {
        gm.SetActive(false);
    }

    /// <summary>
    /// Destroys the chain panel if present, reactivates the interaction panel, then loads the named
    /// scene.
    /// </summary>
    public void backToMain()
    {
        if (panelChain != null)
        {
            Destroy(panelChain);
        }

        panelInteraction.SetActive(true);
        SceneManager.LoadScene("CardBoardPlusNewAnimal");
    }

    /// <summary>
    /// Type 0 toggles the tools panel, panelAR[1]; any other value toggles the help panel,
    /// panelAR[2]. Open state is read from indicator child 1 or 2 of panelAR[0], and opening one
    /// panel closes the other, so at most one is shown.
    /// </summary>
    public void toolsbtnfcn(int type)
    {
        if(type==0)//left btn
        {
            if(panelAR[0].transform.GetChild(1).gameObject.activeInHierarchy==true)
            {
                panelAR[1].SetActive(false);
                panelAR[2].SetActive(false);
                panelAR[0].transform.GetChild(2).gameObject.SetActive(false);
                panelAR[0].transform.GetChild(1).gameObject.SetActive(false);
            }else
            {
                panelAR[1].SetActive(true);
                panelAR[2].SetActive(false);
                panelAR[0].transform.GetChild(2).gameObject.SetActive(false);
                panelAR[0].transform.GetChild(1).gameObject.SetActive(true);
            }
        }else//right btn
        {
            if (panelAR[0].transform.GetChild(2).gameObject.activeInHierarchy == true)
            {
                panelAR[2].SetActive(false);
                panelAR[1].SetActive(false);
                panelAR[0].transform.GetChild(1).gameObject.SetActive(false);
                panelAR[0].transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                panelAR[2].SetActive(true);
                panelAR[1].SetActive(false);
                panelAR[0].transform.GetChild(1).gameObject.SetActive(false);
                panelAR[0].transform.GetChild(2).gameObject.SetActive(true);
            }
        }
    }
}
