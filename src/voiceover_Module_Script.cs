/*
 * Loads per-language voice-over clips for two levels, third grade and pre-school, into DataVo, and
 * plays them for the selected animal. For English, _LoadDataFile copies the clips from a bundled
 * prefab. For any other language, GetFileServer downloads each missing asset bundle into a local
 * sound folder, and LoadDataFile then opens each cached bundle and copies its clips. playTitle and
 * soundActive look up an entry by name and choose the level from _Variation. pilihan mutes the
 * animal's own audio before speaking, and TimerRoutine or StopVoiceOver restores that audio
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class voiceover_Module_Script : MonoBehaviour {
	/// <summary>
	/// A value of 1 plays third-grade clips; any other value, such as 0 or -1, falls through to the
	/// pre-school lookups.
	/// </summary>
	[SerializeField] public int _Variation = -1;
	[SerializeField] private DataVo _DataVo;
	public AudioSource AS;
	public GameObject labeled;
	public GameObject BtnActive;
	public GameObject BtnOf;
	public GameObject loader;
	public Button[] BtnboardStory;

	public static voiceover_Module_Script Instance;
	public DataVo dataVo{
		get{return _DataVo;}
		set{_DataVo = value;}
	}
	public MainDataAnimal MD;
	/// <summary>
	/// Each entry is the suffix of a bundle name of the form VO_&lt;language&gt;_&lt;entry&gt;.
	/// Whether an entry contains 3rdGrade or PRE-SCHOOL decides which DataVo array it fills.
	/// </summary>
	public string[] NameGradeContain;
	/// <summary>
	/// pathThumb is the file-URL form of absolutePath and is used to open cached bundles through
	/// UnityWebRequest. absolutePath is the plain path used for existence checks and writes.
	/// </summary>
	public static string pathThumb = "";
	public string absolutePath = "";
	private string pathstring;
	public bool downloading;
	private System.TimeSpan datee;
	private int pilihLagu;
	/// <summary>
	/// Set to the length of the clip now speaking, and reset to 0 whenever voice-over stops or
	/// restarts.
	/// </summary>
	public static float timeleft = 0f;
	/// <summary>
	/// LoadDataFile counts the bundles it loads here. A final value of exactly 1 sets labeled to 1;
	/// any other value sets it to -1.
	/// </summary>
	public int hitungdata;

	/// <summary>
	/// Kept so StartVoiceTimer can stop the previous countdown before starting a new one.
	/// </summary>
	private IEnumerator _TimerRoutine;

	/// <summary>
	/// Sets the singleton and picks a root folder per platform: persistent data on mobile,
	/// StreamingAssets elsewhere. It creates that folder if it is absent and deletes a vo folder
	/// under it if one exists.
	/// </summary>
	void Start () {
		Instance = GetComponent<voiceover_Module_Script>();
		if(Application.platform == RuntimePlatform.Android){
			absolutePath = System.Uri.EscapeUriString(Application.persistentDataPath+ "/Resources/");
			pathThumb = System.Uri.EscapeUriString("file://" + absolutePath);
		} else if(Application.platform == RuntimePlatform.IPhonePlayer){
			absolutePath = System.Uri.EscapeUriString(Application.persistentDataPath+ "/Resources/");
			pathThumb = System.Uri.EscapeUriString("file://" + absolutePath);
		} else if(Application.platform == RuntimePlatform.OSXPlayer){
			absolutePath = Application.dataPath + "/Data/StreamingAssets/Resources/";
			pathThumb = "file://" + absolutePath;
		} else{
			absolutePath = Application.dataPath + "/StreamingAssets/Resources/";
			pathThumb = "file://" + absolutePath;
		}

		if (!Directory.Exists(absolutePath)) {
			Directory.CreateDirectory (absolutePath);
		}

		if (System.IO.Directory.Exists (absolutePath + "/vo")) {
			System.IO.Directory.Delete (absolutePath + "/vo");
		}
	}

	/// <summary>
	/// Deletes a tree depth-first. It resets each file's attributes to Normal before deleting it,
	/// recurses into each subdirectory, and only then removes the directory itself non-recursively.
	/// </summary>
	public static void DeleteDirectory(string target_dir){
		string[] files = Directory.GetFiles (target_dir);
		string[] dirs = Directory.GetDirectories (target_dir);
		foreach (string file in files) {
			File.SetAttributes (file, FileAttributes.Normal);
			File.Delete (file);
		}
		foreach (string dir in dirs) {
			DeleteDirectory (dir);
		}
		Directory.Delete (target_dir, false);
	}

	/// <summary>
	/// Handles a level-button press and stops any current speech first. The press is ignored while
	/// a download runs or while the data panel is closed. The button's name picks the level, which
	/// is stored in labeled and copied to _Variation, and then pilihan replays with that level.
	/// </summary>
	public void btnActif(GameObject bObj){
		AS.Stop();
		if(!downloading && MainDataAnimal.current.viewData){
			if(bObj.name == "3rdGrade"){
				PlayerPrefs.SetInt("labeled",1);
				// && binds tighter than ||, so only Korean with Whale or Turkish with Orca takes
				// this branch. It only logs, and labeled has already been set to 1.
				if(MainDataAnimal.current.language == "korean" && MD.animalSelected == "Whale" || MainDataAnimal.current.language == "turkish" && MD.animalSelected == "Orca"){
				    Debug.Log(MD.animalSelected);
				} else{
					bObj.transform.GetChild(0).gameObject.SetActive(true);
					bObj.transform.GetChild(1).gameObject.SetActive(false);
					bObj.transform.GetChild(2).gameObject.SetActive(true);

					BtnActive.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
					BtnActive.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
					BtnActive.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
				}
			} else{
				PlayerPrefs.SetInt("labeled",0);
				bObj.transform.GetChild(0).gameObject.SetActive(true);
				bObj.transform.GetChild(1).gameObject.SetActive(false);
				bObj.transform.GetChild(2).gameObject.SetActive(true);

				BtnActive.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
				BtnActive.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
				BtnActive.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
			}
			// Reading the pref back keeps _Variation equal to the stored value: 1 for third grade,
			// 0 for pre-school.
			_Variation = PlayerPrefs.GetInt("labeled");
			hitungdata = 1;
			pilihan();
		}
	}

	/// <summary>
	/// Ends voice-over at once. It clears timeleft, sets both BtnActive groups to show only child
	/// 1, and restarts and unmutes every AudioSource on the selected animal.
	/// </summary>
	public void StopVoiceOver(){
		timeleft = 0f;
		AS.Stop();
		BtnActive.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
		BtnActive.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
		BtnActive.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);

		BtnActive.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
		BtnActive.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
		BtnActive.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
		foreach(AudioSource playanims in MD.Animals3D[MD.selection].GetComponents<AudioSource>()){
        	playanims.Play();
            playanims.mute = false;
        }
	}

	/// <summary>
	/// English needs no download and is filled straight from the bundled pack.
	/// </summary>
	public void _LoadDataFile(){
		if(MD.language != "english"){
			StartCoroutine(GetFileServer());
		} else{
			GetFromSource();
		}
	}

	/// <summary>
	/// Fills only the third-grade array from the default_vo_eng prefab and leaves pre-school null.
	/// Each title clip is also copied into the MD.ASAnimal slot with the same index, so ASAnimal
	/// needs at least as many entries as VoData.
	/// </summary>
	private void GetFromSource(){
		GameObject packObject = Resources.Load("default_vo_eng") as GameObject;
		languageData pack = packObject.GetComponent<languageData>();
		_DataVo.thrdGrade = null;
		_DataVo.InsertData_ThrdGrade(pack.VoData.Length);
		// With pre-school left null, AudioCheck and the button markers below show that level as
		// unavailable.
		_DataVo.preeSchl = null;

		for (int j = 0; j < pack.VoData.Length; j++) {
			_DataVo.thrdGrade[j] = new ThrdGrade();
			_DataVo.thrdGrade[j].Name = pack.VoData[j].Name;
			if(pack.VoData[j] != null){
				if(pack.VoData[j].TitleName_AC != null){
					_DataVo.thrdGrade[j].TitleName_ThrdGrade = pack.VoData[j].TitleName_AC;
				}
				if(pack.VoData[j].Desc_AC != null){
					_DataVo.thrdGrade[j].Desc_ThrdGrade = pack.VoData[j].Desc_AC;
				}
				MD.ASAnimal[j].clip = null;
				MD.ASAnimal[j].clip = pack.VoData[j].TitleName_AC;
			}
		}
		// Child 1 is the third-grade unavailable marker and child 0 the pre-school one, the same
		// layout AudioCheck uses.
		BtnOf.transform.GetChild(1).gameObject.SetActive(false);
		BtnOf.transform.GetChild(0).gameObject.SetActive(true);

		hitungdata = 1;
		PlayerPrefs.SetInt("labeled",1);
		// English always ends with third grade as the active level.
		_Variation = PlayerPrefs.GetInt("labeled");

		pack = null;
		downloading = false;
		Resources.UnloadUnusedAssets ();
		MD.menu[4].SetActive(false);
		loader.SetActive(false);
	}

	/// <summary>
	/// For each entry, downloads the bundle only when no cached copy exists under sound/, choosing
	/// the iOS or Android folder by platform. A failed or near-empty reply restores the button icon
	/// and saves nothing. LoadDataFile starts after the loop whatever the outcome.
	/// </summary>
	private IEnumerator GetFileServer() {
		string nameTmp = MD.language;
		loader.SetActive(true);
		for(int i = 0; i < NameGradeContain.Length; i++){
			// Example: language french and entry 3rdGrade give VO_french_3rdGrade, which is
			// requested and stored as vo_french_3rdgrade.
			string nameFile = "VO_" + nameTmp + "_" + NameGradeContain[i];
			Debug.Log("vo loader > " + nameFile.ToLower() + "= " + File.Exists(absolutePath + "sound/" + nameFile.ToLower()));

			if(!File.Exists(absolutePath + "sound/" + nameFile.ToLower())){
				if(Application.platform == RuntimePlatform.IPhonePlayer){
					pathstring = "https://cdn.example/apps/Animal/ios/vo/";
				} else{
					pathstring = "https://cdn.example/apps/Animal/android/vo/";
				}
				UnityWebRequest checkwww = UnityWebRequest.Get(pathstring + nameFile.ToLower());
				DownloadHandler handle = checkwww.downloadHandler;
				downloading = true;

				// While a download runs, the selected button's icon image is hidden and its first
				// child is shown; the failure branch below reverses this.
				if(MD.tempButton != null){	
					MD.tempButton.transform.GetChild(2).GetChild(0).GetComponent<Image>().enabled = false;
					MD.tempButton.transform.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);
				}
				yield return checkwww.SendWebRequest();	

                // Replies of 10 bytes or fewer are not cached, because a cached file would make
                // every later run skip the download for that entry.
                if (!checkwww.isNetworkError && !checkwww.isHttpError && checkwww.downloadedBytes > 10)
                {
					save(handle.data, absolutePath + "sound/" + nameFile.ToLower());
				} else {
					downloading = false;
					if(MD.tempButton != null){	
						MD.tempButton.transform.GetChild(2).GetChild(0).GetComponent<Image>().enabled = true;
						MD.tempButton.transform.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(false);
					}
				}
				checkwww.Dispose();
				handle.Dispose();
			}
		}
		StartCoroutine(LoadDataFile());
	}

	/// <summary>
	/// Opens each cached bundle, instantiates its prefab and copies the VoData entries into the
	/// DataVo array for that level. Third-grade titles also go to MD.ASAnimal by index. When a
	/// cached file is missing, both arrays and every ASAnimal clip are cleared, including a level
	/// loaded earlier in the loop.
	/// </summary>
	private IEnumerator LoadDataFile() {
		string nameTmp = MD.language;
		hitungdata = 0;

		for(int i = 0; i < NameGradeContain.Length; i++){
			string nameFile = "VO_" + nameTmp + "_" + NameGradeContain[i];
			Debug.Log("vo local > " + nameFile.ToLower() + "= " + File.Exists(absolutePath + "sound/" + nameFile.ToLower()));

			if(File.Exists(absolutePath + "sound/" + nameFile.ToLower())){
				if(MD.tempButton != null){	
					MD.tempButton.transform.GetChild(2).gameObject.SetActive(false);
				}
				UnityWebRequest uwr = UnityWebRequestAssetBundle.GetAssetBundle(pathThumb + "sound/" + nameFile.ToLower());
		        yield return uwr.SendWebRequest();
				Debug.Log("load ok");
		        AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(uwr);
				uwr.Dispose();
				// An unreadable cached file gives no bundle; that level is cleared and skipped.
				if(bundle == null){
					if(NameGradeContain[i].Contains("3rdGrade")) _DataVo.thrdGrade = null; else _DataVo.preeSchl = null;
					continue;
				}
				yield return new WaitForEndOfFrame();
				// The asset is looked up by nameFile in its original case, while the cached file
				// name is lowercased.
				GameObject packObject = Instantiate(bundle.LoadAsset<GameObject>(nameFile));
				languageData pack = packObject.GetComponent<languageData>();
				// An entry that contains neither 3rdGrade nor PRE-SCHOOL allocates nothing, and
				// the loop below copies nothing for it.
				if(NameGradeContain[i].Contains("3rdGrade")){
					_DataVo.thrdGrade = null;
					_DataVo.InsertData_ThrdGrade(pack.VoData.Length);
				} else if(NameGradeContain[i].Contains("PRE-SCHOOL")){
					_DataVo.preeSchl = null;
					_DataVo.InsertData_PreeSchl(pack.VoData.Length);
				}
				yield return null;
				for (int j = 0; j < pack.VoData.Length; j++) {
					if(NameGradeContain[i].Contains("3rdGrade")){
						_DataVo.thrdGrade[j] = new ThrdGrade();
						_DataVo.thrdGrade[j].Name = pack.VoData[j].Name;
						if(pack.VoData[j] != null){
							if(pack.VoData[j].TitleName_AC != null){
								_DataVo.thrdGrade[j].TitleName_ThrdGrade = pack.VoData[j].TitleName_AC;
							} else{
								_DataVo.thrdGrade[j].TitleName_ThrdGrade = null;
							}

							if(pack.VoData[j].Desc_AC != null){
								_DataVo.thrdGrade[j].Desc_ThrdGrade = pack.VoData[j].Desc_AC;
							} else{
								_DataVo.thrdGrade[j].Desc_ThrdGrade = null;
							}
							// Only third-grade titles are pushed to the animal's audio sources;
							// pre-school clips stay in DataVo.
							MD.ASAnimal[j].clip = null;
							MD.ASAnimal[j].clip = pack.VoData[j].TitleName_AC;
						}
					} else if(NameGradeContain[i].Contains("PRE-SCHOOL")){
						_DataVo.preeSchl[j] = new PreeSchl();
						_DataVo.preeSchl[j].Name = pack.VoData[j].Name;
						if(pack.VoData[j] != null){
							if(pack.VoData[j].TitleName_AC != null){
								_DataVo.preeSchl[j].TitleName_PreeSchl = pack.VoData[j].TitleName_AC;
							} else{
								_DataVo.preeSchl[j].TitleName_PreeSchl = null;
							}

							if(pack.VoData[j].Desc_AC != null){
								_DataVo.preeSchl[j].Desc_PreeSchl = pack.VoData[j].Desc_AC;
							} else{
								_DataVo.preeSchl[j].Desc_PreeSchl = null;
							}
						}
					}
					// These run inside the loop, so the instance is destroyed after the first
					// entry; later entries read pack after destruction.
					Destroy(packObject);
					Destroy(pack);
				}
		        yield return null;
				// Unload(false) frees the bundle's file data but keeps alive the clips already
				// referenced from DataVo.
				bundle.Unload(false);
				downloading = false;
		        hitungdata ++;
				Resources.UnloadUnusedAssets ();
			} else{
				_DataVo.thrdGrade = null;
				_DataVo.preeSchl = null;
				for(int j = 0; j < MD.ASAnimal.Length; j++){
					MD.ASAnimal[j].clip = null;
				}
			}
		}
		yield return null;
		// Example: if both entries load, hitungdata is 2 and labeled becomes -1; if exactly one
		// loads, labeled becomes 1.
		if(hitungdata == 1){
			PlayerPrefs.SetInt("labeled",1);
		} else{
			PlayerPrefs.SetInt("labeled",-1);
		}
		_Variation = PlayerPrefs.GetInt("labeled");

		Resources.UnloadUnusedAssets ();
		MD.menu[4].SetActive(false);
		loader.SetActive(false);
	}

	/// <summary>
	/// Plays the title clip for the entry named nameClip, picking the level by _Variation. The
	/// pre-school clip is read at the third-grade match's index, so both arrays must list entries
	/// in the same order. With no third-grade data, it only restarts the animal's own audio.
	/// </summary>
	public void playTitle(string nameClip){
		if(dataVo.thrdGrade != null){
			AS.clip = null;
			for (int i = 0; i < _DataVo.thrdGrade.Length; i++) {
				if(nameClip == _DataVo.thrdGrade[i].Name){
					if(_Variation == 1){
						if(_DataVo.thrdGrade[i].TitleName_ThrdGrade != null){
							AS.clip = _DataVo.thrdGrade[i].TitleName_ThrdGrade;
						}
					} else{
						if(_DataVo.preeSchl != null && _DataVo.preeSchl[i].TitleName_PreeSchl != null){
							AS.clip = _DataVo.preeSchl[i].TitleName_PreeSchl;
						}
					}
				}
			}
			// A clip plays only while the data panel is open. The Korean Whale and Turkish Orca
			// cases stop playback instead and start no timer.
			if(AS.clip != null && MainDataAnimal.current.viewData){
				timeleft = AS.clip.length;
				if(MainDataAnimal.current.language == "korean" && nameClip == "Whale" || MainDataAnimal.current.language == "turkish" && MD.animalSelected == "Orca"){
					AS.Stop();
				} else{
					if(MainDataAnimal.current.viewData){
						AS.Play();
					}
					StartVoiceTimer(timeleft);
				}
				
			}
		} else{
			foreach(AudioSource playanims in MD.Animals3D[MD.selection].GetComponents<AudioSource>()){
                playanims.Play();
                playanims.mute = false;
            }
		}
	}

	/// <summary>
	/// Sets BtnOf's markers for nameClip. Child 1 shows when third grade lacks a description clip
	/// or any data, child 0 does the same for pre-school, and child 2 shows only for Korean.
	/// </summary>
	public void AudioCheck(string nameClip){
		// With the null check in the loop condition, a null array just skips the loop.
		for (int i = 0; _DataVo.thrdGrade != null && i < _DataVo.thrdGrade.Length; i++) {
			if(_DataVo.thrdGrade[i].Name == nameClip){
				if(_DataVo.thrdGrade[i].Desc_ThrdGrade == null){
					BtnOf.transform.GetChild(1).gameObject.SetActive(true);
				} else {
					BtnOf.transform.GetChild(1).gameObject.SetActive(false);
				}
			}
		}
		// No third-grade data means that level is shown as unavailable.
		if(_DataVo.thrdGrade == null){
			BtnOf.transform.GetChild(1).gameObject.SetActive(true);
		}

		if(_DataVo.preeSchl != null){
			for (int i = 0; i < _DataVo.preeSchl.Length; i++) {
				if(_DataVo.preeSchl[i].Name == nameClip){
					if(_DataVo.preeSchl[i].Desc_PreeSchl == null){
						BtnOf.transform.GetChild(0).gameObject.SetActive(true);
					} else {
						BtnOf.transform.GetChild(0).gameObject.SetActive(false);
					}
				}
			}
		} else{
			BtnOf.transform.GetChild(0).gameObject.SetActive(true);
		}
		if(_DataVo != null){
			if(MainDataAnimal.current.language == "korean"){
				BtnOf.SetActive(true);
				if(MainDataAnimal.current.language == "korean"){
					BtnOf.transform.GetChild(2).gameObject.SetActive(true);
				} else{
					BtnOf.transform.GetChild(2).gameObject.SetActive(false);
				}
			} else{
				BtnOf.transform.GetChild(2).gameObject.SetActive(false);
			}
		} else{
			BtnOf.transform.GetChild(2).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the description clip for nameClip and starts the timer with its length. timeleft and
	/// the clip are cleared first, so a failed lookup leaves nothing set.
	/// </summary>
	public void soundActive(string nameClip){
		timeleft = 0f;
		AS.clip = null;
		// Same lookup as playTitle but for description clips; with no third-grade data nothing plays.
		for (int i = 0; _DataVo.thrdGrade != null && i < _DataVo.thrdGrade.Length; i++) {
			if(nameClip == _DataVo.thrdGrade[i].Name){
				if(_Variation == 1){
					if(_DataVo.thrdGrade[i].Desc_ThrdGrade != null){
						AS.clip = _DataVo.thrdGrade[i].Desc_ThrdGrade;
					}
				} else{
					if(_DataVo.preeSchl != null && _DataVo.preeSchl[i].Desc_PreeSchl != null){
						AS.clip = _DataVo.preeSchl[i].Desc_PreeSchl;
					}
				}
			}
		}
		
		// If a clip is found but viewData is false, timeleft stays 0 and no timer starts.
		if(AS.clip != null && MainDataAnimal.current.viewData){
			timeleft = AS.clip.length;
			if(MainDataAnimal.current.language == "korean" && nameClip == "Whale" || MainDataAnimal.current.language == "turkish" && MD.animalSelected == "Orca"){
					AS.Stop();
			} else{
				if(MainDataAnimal.current.viewData){
					AS.Play();
				}
				StartVoiceTimer(timeleft);
			}
		}
	}

	/// <summary>
	/// Only one countdown runs at a time, because each call stops the previous routine first.
	/// </summary>
	public void StartVoiceTimer(float timeleft){
		if(null != _TimerRoutine){
			StopCoroutine(_TimerRoutine);

		}
		_TimerRoutine = TimerRoutine(timeleft);
		StartCoroutine(_TimerRoutine);
	}

	public void StopVoiceTimer(){
		if(null != _TimerRoutine){
			StopCoroutine(_TimerRoutine);
		}
	}

	/// <summary>
	/// Counts down by frame time until the value drops below zero, so a 3.2 s clip ends about one
	/// frame after 3.2 s. It then stops the voice and hands audio back to the animal, without
	/// touching child 2 of the BtnActive groups.
	/// </summary>
	IEnumerator TimerRoutine(float time){
		float timeRunning = time;
		while(timeRunning >= 0f){				
			timeRunning -= Time.deltaTime;
			yield return null;
		}
		Debug.Log("Finish Timer");
		timeleft = 0f;
		AS.Stop();
		BtnActive.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
		BtnActive.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);

		BtnActive.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
		BtnActive.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);

		foreach(AudioSource playanims in MD.Animals3D[MD.selection].GetComponents<AudioSource>()){
			playanims.mute = false;
        	playanims.Play();
        }
	}
	/// <summary>
	/// Restarts voice-over for the selected animal. It stops the current speech, stops and mutes
	/// every AudioSource on the animal so the voice is heard alone, then plays the description
	/// through soundActive if the panel is open.
	/// </summary>
	public void pilihan(){
		timeleft = 0f;
		AS.Stop();
		AS.mute = false;

		foreach(AudioSource isanimals in MD.Animals3D[MD.selection].GetComponents<AudioSource>()){
            isanimals.Stop();
            isanimals.mute = true;
        }
		if(MainDataAnimal.current.viewData){
			soundActive(MD.animalSelected);
		}
	}

	/// <summary>
	/// Creates the parent folder if needed, then writes the bytes. A failed write is only logged,
	/// and GetFileServer carries on as if the file had been saved.
	/// </summary>
	void save(byte[] data, string paths){
		if(!Directory.Exists(Path.GetDirectoryName(paths))){
			Directory.CreateDirectory(Path.GetDirectoryName(paths));
		}
		try{
			File.WriteAllBytes(paths, data);
			return;
		} catch(System.Exception exp){
			// Slashes become backslashes only in the logged text; the path used for writing is
			// unchanged.
			Debug.LogWarning("Failed To Save Data to: " + paths.Replace("/", "\\"));
			Debug.LogWarning("Error: " + exp.Message);
		}
	}
}
