/*
 * Drives the animal viewer screen. Awake builds a per-platform file URL to a local info folder.
 * Start restores the saved language and launches getlistAnimal, which reads a per-language JSON
 * text file into the AnimData array and then reloads the voice-over data and the flag image.
 * Selecting an object (SelectItemObj) finds its index by name, closes open AR panels and any
 * recording, then SelectItem shows the matching 3D model and description and playAnimalSound
 * starts the title voice. The language lives both in the field and in the PlayerPrefs key
 * "Language", and the static current points at the last instance that ran Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using ArabicSupport;

public class MainDataAnimal : MonoBehaviour {

    public bool ARVRmode = true;

	public string language;
	public string classAnimal;
    /// <summary>
    /// Only its Length is used, as the search bound in SelectItemObj, so _animData needs at least
    /// that many entries.
    /// </summary>
    public string[] animalname;
    /// <summary>
    /// Name of the tapped GameObject, matched against AnimData.Name in SelectItemObj and
    /// SelectItem.
    /// </summary>
    public string animalSelected;
    public string imagepath;

    /// <summary>
    /// Folder path of the info files; getdefaultdata is the same folder as a URL prefix that file
    /// names are appended to.
    /// </summary>
    public string dafaultpathdata;
	public string getdefaultdata;

	public Text[] textEditObj;
    public Text[] textEditObj2;
    public Texture2D[]animalTexture;

    /// <summary>
    /// One entry per animal, in the same order as Animals3D, because selection indexes both arrays.
    /// getlistAnimal overwrites TitleName and Desc in place.
    /// </summary>
    [SerializeField] private AnimData[] _animData;
    public AnimData[] animData { get { return _animData; } set { _animData = value; } }

    /// <summary>
    /// Set in Awake so other scripts, such as OpenARMenu, can reach this instance.
    /// </summary>
    public static MainDataAnimal current;
    public ARMenu arm;
    public voiceover_Module_Script _vMc;

    private languageData languagedata;
    private GoogleAnalyticsV3 googleAnalytics;
    /// <summary>
    /// Index into _animData and Animals3D. It stays 0 until something is selected, so getlistAnimal
    /// labels the marker with entry 0 at first.
    /// </summary>
    public int selection;
    public GameObject[] Animals3D;
    public GameObject[] menu;
    public GameObject bigImage;
    public GameObject vrbtn;
    public Transform tempButton;
    public Transform flag;
    /// <summary>
    /// Marker placed under a language button. The name of its parent is the pending choice that
    /// confirmlanguageBtn applies.
    /// </summary>
    public Transform posLanguage;
    public Transform flagbtn;
    /// <summary>
    /// Label marker reparented under the selected object. Its first grandchild carries the Text
    /// that shows the title.
    /// </summary>
    public Transform PosObj;
    public Transform RectObj;
    public bool viewData;
    public bool loading;
    public GUIStyle arabicStyle;
    public GUIStyle deskripsiStyle;

    public Canvas cnvs;
    public AudioSource[] ASAnimal;
    public Scrollbar _Scrollbar;

    /// <summary>
    /// Taken from the rtl flag of the loaded language file; when true, names and descriptions are
    /// reshaped with ArabicFixer.
    /// </summary>
    public bool rtlLanguage;

    public Sprite[] sideBarTexture;
    public GameObject[] SidebarBtn;
    public GameObject[] BottomBarBtn;
    /// <summary>
    /// Card library type 0, 1 or 2, which picks the button set in changeCardLib and the sidebar
    /// sprite.
    /// </summary>
    public int typeLib;
    public GameObject audioStreamerObj;

	/// <summary>
	/// Runs before any Start, so the paths and current are ready before Start starts the first
	/// download.
	/// </summary>
	void Awake()
    {
        rtlLanguage = false;
        current = this;
        if (Application.platform == RuntimePlatform.Android)
        {
           dafaultpathdata = System.Uri.EscapeUriString(Application.persistentDataPath + "/Resources/info/");
            getdefaultdata = System.Uri.EscapeUriString("file://" + dafaultpathdata);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            dafaultpathdata = System.Uri.EscapeUriString(Application.persistentDataPath + "/Resources/info/");
            getdefaultdata = System.Uri.EscapeUriString("file://"+dafaultpathdata);
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            dafaultpathdata = Application.dataPath + "/Data/StreamingAssets/Resources/info/";
            getdefaultdata = "file:" + dafaultpathdata;
        }
        else
        {
            dafaultpathdata = Application.dataPath + "/StreamingAssets/Resources/info/";
            getdefaultdata = "file://" + dafaultpathdata;
        }
	}

	// Use this for initialization
	void Start () {

        // The VR button is hidden on any device whose model string contains "iPad".
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            vrbtn.SetActive(false);
        }

			// GetString returns "" for a missing key, so the first run falls to english and stores
			// it.
			if (PlayerPrefs.GetString ("Language") != "") //jika playerprefs mempunyai nilai maka kembalikan ke playerprefs
            {
				language = PlayerPrefs.GetString ("Language");
				PlayerPrefs.SetString ("Language", language);
			} else { //jika tidak maka set playerprefs otomatis dengan "bahasa inggris"
				language = "english";
				PlayerPrefs.SetString ("Language", language);
			}

		// getlistAnimal runs as a coroutine, so the analytics lines below run before the download
		// finishes.
		StartCoroutine (getlistAnimal ());
        
        // Requires an active object named GoogleAnalytic in the scene. A session is only started
        // on Android and iOS.
        googleAnalytics = GameObject.Find("GoogleAnalytic").GetComponent<GoogleAnalyticsV3>();
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            googleAnalytics.StartSession();
            googleAnalytics.LogScreen("AR Mode");
        }
	}

	//fungsi kembali ke menu
	IEnumerator backMenu()
    {
		// Holds loading true for half a second.
		loading = true;
		yield return new WaitForSeconds (0.5f);
		loading = false;
	}

    //fungsi kembali ke menu
    IEnumerator wait1()
    {
        // Loads build index 1 after one second; wait does the same with index 2.
        loading = true;
        yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene(1);
        loading = false;
    }

    //coroutine
    IEnumerator wait()
    {
		loading = true;
		yield return new WaitForSeconds (1.0f);
		SceneManager.LoadScene (2);
		loading = false;

	}


    //cek pilihan bahasa
	public void checkLanguage(){
		// Language buttons are found by a GameObject name equal to the language string. If none is
		// active, the marker stays where it is.
		if (GameObject.Find (language) != null) {
			posLanguage.SetParent (GameObject.Find (language).transform);
			posLanguage.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
		}
	}
    //pemilihan bahasa
    public void changelanguageBtn(Transform btn)
    {
        // Only moves the marker. Nothing is saved until confirmlanguageBtn runs.
        tempButton = btn;
        posLanguage.SetParent(btn);
        posLanguage.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}

    //buat menerapkan pilihan bahasa
	public void confirmlanguageBtn(){
        // A changed choice is saved, the current voice is stopped and the texts are reloaded.
        // Picking the same language just closes menu[4].
        if (language != posLanguage.parent.name)
        {
            language = posLanguage.parent.name;
            PlayerPrefs.SetString("Language", language);
            _vMc.AS.Stop();
            PlayerPrefs.SetInt("SetupLanguage", 1);
            StartCoroutine(getlistAnimal());
        }
        else
        {
            menu[4].SetActive(false);
        }
	}

	public void resetPosLanguage(GameObject closeObj){
		// Puts the marker back under the current language's button, which drops an unconfirmed
		// pick. This needs an active object named after language.
		posLanguage.parent = GameObject.Find (language).transform;
		posLanguage.localPosition = new Vector3 (0, 0, 0);
		PlayerPrefs.SetInt ("SetupLanguage", 1);
		closeObj.SetActive (false);
	}

	//method update bahasa
	public void resetLanguage(){
        // Forces english and reloads both the texts and the flag.
        language = "english";
		PlayerPrefs.SetString ("Language", "english");
			StartCoroutine (getlistAnimal ());
		PlayerPrefs.SetString("Language",language);
		StartCoroutine (GetResetFlag ());
	}

    //method update bahasa di aplikasi
	public void updatelanguageapp(){
		StartCoroutine (getlistAnimal ());
	}

    //method mengambil dari panel
	IEnumerator GetResetFlag(){
        // The flag file name is the language followed by "Flag.octa", for example
        // "englishFlag.octa" in the info folder.
        UnityWebRequest getflag = new UnityWebRequest(getdefaultdata + language + "Flag.octa");

        // The argument true keeps the texture readable from scripts.
        DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
        getflag.downloadHandler = texDl;

        yield return getflag.SendWebRequest();

        // A missing flag file is a network error, so both kinds leave the flag as it is.
        if (!getflag.isNetworkError && !getflag.isHttpError)
        {
            // The sprite covers the whole texture with its pivot at the bottom-left corner.
            flag.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(texDl.texture, new Rect(0, 0, texDl.texture.width, texDl.texture.height), Vector2.zero);
            
            // Needs a changelanguagebtn component on this object. Once its parLangbtn holds
            // buttons, flagbtn copies the sprite of the second child of the marker's current
            // parent.
            if (GetComponent<changelanguagebtn> ().parLangbtn.childCount > 0) {
                flagbtn.GetComponent<Image>().sprite = posLanguage.parent.GetChild(1).GetComponent<Image>().sprite;
                
            }
        }
        // Releases the request's native resources whether it succeeded or not.
        getflag.Dispose();
	}

    public void changeCardLib()
    {
        // Saves the type, hides every button and then shows seven per type. Index 13 is shared by
        // types 0 and 1, and 3, 5, 7, 9 and 11 are shared by types 1 and 2. Any other value leaves
        // all buttons hidden.
        PlayerPrefs.SetInt("typeLib", typeLib);
        for (int i = 0; i < SidebarBtn.Length; i++)
        {
            SidebarBtn[i].SetActive(false);
        }
        for (int i = 0; i < BottomBarBtn.Length; i++)
        {
            BottomBarBtn[i].SetActive(false);
        }

        if (typeLib == 0)
        {
            SidebarBtn[1].SetActive(true);
            SidebarBtn[4].SetActive(true);
            SidebarBtn[6].SetActive(true);
            SidebarBtn[8].SetActive(true);
            SidebarBtn[10].SetActive(true);
            SidebarBtn[12].SetActive(true);
            SidebarBtn[13].SetActive(true);

            BottomBarBtn[1].SetActive(true);
            BottomBarBtn[4].SetActive(true);
            BottomBarBtn[6].SetActive(true);
            BottomBarBtn[8].SetActive(true);
            BottomBarBtn[10].SetActive(true);
            BottomBarBtn[12].SetActive(true);
            BottomBarBtn[13].SetActive(true);
        }
        else if (typeLib == 1)
        {
            SidebarBtn[0].SetActive(true);
            SidebarBtn[3].SetActive(true);
            SidebarBtn[5].SetActive(true);
            SidebarBtn[7].SetActive(true);
            SidebarBtn[9].SetActive(true);
            SidebarBtn[11].SetActive(true);
            SidebarBtn[13].SetActive(true);

            BottomBarBtn[0].SetActive(true);
            BottomBarBtn[3].SetActive(true);
            BottomBarBtn[5].SetActive(true);
            BottomBarBtn[7].SetActive(true);
            BottomBarBtn[9].SetActive(true);
            BottomBarBtn[11].SetActive(true);
            BottomBarBtn[13].SetActive(true);
        }
        else if (typeLib == 2)
        {
            SidebarBtn[2].SetActive(true);
            SidebarBtn[3].SetActive(true);
            SidebarBtn[5].SetActive(true);
            SidebarBtn[7].SetActive(true);
            SidebarBtn[9].SetActive(true);
            SidebarBtn[11].SetActive(true);
            SidebarBtn[14].SetActive(true);

            BottomBarBtn[2].SetActive(true);
            BottomBarBtn[3].SetActive(true);
            BottomBarBtn[5].SetActive(true);
            BottomBarBtn[7].SetActive(true);
            BottomBarBtn[9].SetActive(true);
            BottomBarBtn[11].SetActive(true);
            BottomBarBtn[14].SetActive(true);
        }
        print(typeLib);
        GetTextureSidebar(typeLib);
        Resources.UnloadUnusedAssets();
    }

    public void GetTextureSidebar(int typeTexture)
    {
        // Swaps 0 and 1 and leaves other values alone, so typeLib 0 shows sideBarTexture[1], 1
        // shows [0] and 2 shows [2].
        if (typeTexture == 0)
        {
            typeTexture = 1;
        }
        else if (typeTexture == 1)
        {
            typeTexture = 0;
        }
        menu[7].transform.GetChild(0).GetComponent<Image>().sprite = sideBarTexture[typeTexture]; //buttonicon sidebar
    }

    //method download header data
    IEnumerator getlistAnimal()
    {
        // "turki" is normalized before it is saved and used in the file name.
        if (language == "turki") {
			language = "turkish";
		}

		PlayerPrefs.SetString ("Language", language);
        print(language);

        _vMc.loader.SetActive(true);

        // For example getdefaultdata + "LanguageDataenglish.txt".
        UnityWebRequest getlangdata = UnityWebRequest.Get(getdefaultdata+ "LanguageData" + language + ".txt");

        yield return getlangdata.SendWebRequest();

        if (!getlangdata.isNetworkError && !getlangdata.isHttpError)
        {
           // ANIMAL_DESC is read with the same index, so it and _animData must be at least as long
           // as ANIMAL_NAME.
           textData loadeddata = JsonUtility.FromJson<textData>(getlangdata.downloadHandler.text);

            for (int i = 0; i < loadeddata.ANIMAL_NAME.Length; i++)
            {
                _animData[i].TitleName = loadeddata.ANIMAL_NAME[i];
                _animData[i].Desc = loadeddata.ANIMAL_DESC[i];
            }

            rtlLanguage = loadeddata.rtl;

            // Turning each TextUI object off and on fires its OnDisable and OnEnable, so those
            // components run again once the new data is in.
            TextUI[] txts = FindObjectsOfType<TextUI>();
            foreach (TextUI t in txts)
            {
                t.gameObject.SetActive(false);
                t.gameObject.SetActive(true);
            }
            // This second pass replaces the plain strings with ArabicFixer output for
            // right-to-left display.
            if (rtlLanguage)
            {
                for (int i = 0; i < loadeddata.ANIMAL_NAME.Length; i++)
                {
                    _animData[i].TitleName = ArabicFixer.Fix(loadeddata.ANIMAL_NAME[i]);
                    _animData[i].Desc = ArabicFixer.Fix(loadeddata.ANIMAL_DESC[i]);
                }
            }
        }
        // If the request failed, the previous texts stay. The label, voice data and flag below are
        // still refreshed.
        getlangdata.Dispose();

        // Underscores become spaces, so "Polar_Bear" shows as "Polar Bear".
        PosObj.GetChild(0).GetChild(0).GetComponent<Text> ().text = _animData[selection].TitleName.Replace ("_", " ");

        Resources.UnloadUnusedAssets();

        // Runs after the new language has been stored in PlayerPrefs.
        _vMc._LoadDataFile ();

        StartCoroutine (GetResetFlag());
	}



    //method pilih animasi 3D                             
	public void SelectItemObj(GameObject obj){
        animalSelected = obj.name;
        viewData = true;

        // Linear search. With duplicate names the last match wins, and with no match selection
        // keeps its old value.
        for (int i = 0; i < animalname.Length; i++)
        {
            if (_animData[i].Name == animalSelected)
            {
                selection = i;
            }
        }

        //destroy notif
	    for (int i = 0; i < ARMenu.curr.panelNotif.Length; i++)
	    {
	        if (ARMenu.curr.panelNotif[i].activeSelf && i != 8)
	        {
	            ARMenu.curr.panelNotif[i].SetActive(false);
	        }
	    }

        //destroy panel ar
        for (int i = 0; i < ARMenu.curr.panelAR.Length; i++)
        {
            if (ARMenu.curr.panelAR[i].activeSelf)
            {
                if (i == 0 || i == 2)
                {
                    ARMenu.curr.panelAR[i].SetActive(false);
                }
            }
        }
        if (ARMenu.curr.panelAR[1].activeSelf)
        {
            ARMenu.curr.toolsbtnfcn(0);
        }
        if (ARMenu.curr.panelAR[3].activeSelf)
        {
            ARMenu.curr.toolsbtnfcn(1);
        }

        // Any screen recording in progress is stopped before the view changes.
        if (CaptureAndScreenRecordManagerRev.curr.isRecord)
        {
            CaptureAndScreenRecordManagerRev.curr.StopRecord();
        }

        PosObj.SetParent (obj.transform);
		PosObj.localPosition = Vector3.zero;



	    PosObj.GetChild (0).GetChild (0).GetComponent<Text> ().text = _animData[selection].TitleName.Replace("_", " ");
		_vMc.AS.Stop ();
		PosObj.gameObject.SetActive (true);
        // SelectItem does the display work; the label is set here so it shows at once.
        StartCoroutine (SelectItem());
	}

	public void GetPostSelect(int obj){
		// Values 0 to 25 show the marker and move it under that child of RectObj. For example, 30
		// hides it and leaves its parent unchanged.
		if (obj > 25) {
			PosObj.gameObject.SetActive (false);
		} else {
			PosObj.gameObject.SetActive (true);
		}
		if (obj < 26) {
			PosObj.SetParent (RectObj.GetChild (obj));
        	PosObj.localPosition = Vector3.zero;
		}
	}

	//method update animasi file 3d nya
   public IEnumerator SelectItem(){

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            googleAnalytics.LogScreen("Library Mode");
        }

        // A value of 1 scrolls the description to its start.
        _Scrollbar.value = 1;
		// Resets the parent of the first model to 345 degrees of yaw.
		Animals3D [0].transform.parent.localEulerAngles = new Vector3 (0, 345f, 0);

		// Hides every model and then shows only the selected one.
		foreach (GameObject Animal3D in Animals3D) {
			Animal3D.SetActive (false);
		}
        Animals3D[selection].SetActive(true);

        for (int i = 0; i < _animData.Length; i++)
        {
            if (_animData[i].Name == animalSelected)
            {
                // This check uses language names, not rtlLanguage. The font is 1.7% of screen
                // width, so 1920 px gives 32, and wrapping uses a width of 26% of screen height.
                if (language == "arabic" || language == "persian")
                {
                    deskripsiStyle.fontSize = Mathf.FloorToInt(Screen.width * 0.017f);
                    classAnimal = RTLService.RTL.ConvertWordWrap((_animData[i].Desc.Replace("<br>", "\n")), Screen.height * 0.26f, deskripsiStyle, RTLService.RTL.NumberFormat.Solar, false);
                }
                else
                {
                    // Other languages keep only the text before the first backtick and turn "<br>"
                    // into line breaks.
                    classAnimal = _animData[i].Desc.Split('`')[0].Replace("<br>", "\n");
                }

                PosObj.GetChild(0).GetChild(0).GetComponent<Text>().text = _animData[i].TitleName.Replace("_", " ");
                // Indexes 40 and 41 of textEditObj are the title and description fields.
                textEditObj[40].text = _animData[i].TitleName.Replace("_", " ");
                textEditObj[41].text = classAnimal;
            }
        }

        // Closes the sidebar both in its flag and in its animator.
        menu[7].GetComponent<openSidebar>().openBar = false;//set sidebar as close
        menu[7].GetComponent<openSidebar>().anims.SetBool("openBar", false);

        // After one second, menus 0, 2 and 5 are hidden and 1 and 6 are shown.
        yield return new WaitForSeconds(1.0f);
		menu [0].SetActive (false);
		menu [2].SetActive (false);
		menu [1].SetActive (true);
		menu [5].SetActive (false);
		menu [6].SetActive (true);
		_vMc.AudioCheck (animalSelected);
		Animals3D [selection].SetActive (true);
		StartCoroutine (playAnimalSound());
	}

	//method play sound and voice
	IEnumerator playAnimalSound(){
        // Does nothing if the model was deactivated in the meantime.
        if (Animals3D[selection].activeSelf)
        {
            if (!_vMc.AS.isPlaying || _vMc.AS.mute)
            {
                _vMc.AS.mute = false;
            }

            yield return new WaitForSeconds(0.5f);
            // -1 maps to variation 1. A missing key reads as 0 and is used as it is.
            if (PlayerPrefs.GetInt("labeled") == -1)
            {
                _vMc._Variation = 1;
            }
            else
            {
                _vMc._Variation = PlayerPrefs.GetInt("labeled");
            }
            _vMc.playTitle(animalSelected);

            // Together with the next wait, this gives the title voice 1.5 seconds.
            yield return new WaitForSeconds(1f);

            yield return new WaitForSeconds(0.5f);
            // When hitungdata is 1 and either child of BtnOf is inactive, the story button for the
            // stored variation is activated.
            if (_vMc.hitungdata == 1 && PlayerPrefs.GetInt("labeled") != -1)
            {
                if (!_vMc.BtnOf.transform.GetChild(1).gameObject.activeSelf || !_vMc.BtnOf.transform.GetChild(0).gameObject.activeSelf)
                {
                    _vMc.btnActif(_vMc.BtnboardStory[PlayerPrefs.GetInt("labeled")].gameObject);
                }
            }
        }
	}

    //mesin destroygameObject
    public void destroyGameObject(GameObject gm)
    {
        Destroy(gm);
    }

	//method Link keluar aplikasi
	public void openUrlProduct(int type){
		if (Application.platform == RuntimePlatform.Android) {
			if (type == 0) {
                Application.OpenURL("market://details?id=com.RalveZa.Animal4DPlus");
            } else if (type == 1) {
                Application.OpenURL("market://details?id=com.RalveZa.ARDinoVR");
            } else if (type == 2) {
                Application.OpenURL("market://details?id=com.RalveZa.SolarSys");
            } else if (type == 3) {
                Application.OpenURL("market://details?id=com.RalveZa.Cars4D");
            } else if (type == 4) {
                Application.OpenURL("market://details?id=com.RalveZa.Zennoza");
            }
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            if (type == 0)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id962983832");
            }
            else if (type == 1)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id1073564667");
            }
            else if (type == 2)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id1018109847");
            }
            else if (type == 3)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id1189511298");
            }
            else if (type == 4)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id1000598340");
            }
        } else {
            if (type == 0)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.Animal4DPlus");
            }
            else if (type == 1)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.ARDinoVR");
            }
            else if (type == 2)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.SolarSys");
            }
            else if (type == 3)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.Cars4D");
            }
            else if(type == 4)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.Zennoza");
            }
		}
	}
}
