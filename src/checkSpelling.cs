/*
 * Runs a spelling quiz: the animal names are shuffled, and for each round one name's letters are
 * scrambled into draggable tiles while its picture loads, then the answer is graded against the
 * name. Start sets platform file paths, and generateLanguage loads the language data and shuffles
 * the animals before starting getAnimalImage, which builds one round. Slots report drops through
 * HasChanged, which rebuilds the answer text that checkAnswer compares. listAnimal, posAnimalList
 * and posStage are shared by every step, so the two arrays must stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class checkSpelling : MonoBehaviour, IHasChanged
{
    /// <summary>
    /// Parent of the answer slots; HasChanged reads them in child order, and checkSlot skips its
    /// last child.
    /// </summary>
    [SerializeField] private Transform slots;
    /// <summary>
    /// Holds the letters placed so far, joined in slot order with no spaces.
    /// </summary>
    [SerializeField] private Text inventoryText;
    [SerializeField] private Text languageInfo;
    public Text infoStage;
    /// <summary>
    /// Panel 0 holds the round result, 1 is shown on a right answer and 2 on a wrong one; 3 and 4
    /// are swapped after round 10, with 4 showing the score.
    /// </summary>
    public GameObject[] NotifPanel;
    public Image animalPic;
    private enum languageList
    {
        english,
        french,
        germany,
        spanish,
        chinese
    }
    string language;
    public int score;

    /// <summary>
    /// Animal names in play order after the shuffle; listAnimal[i] belongs to animal number
    /// posAnimalList[i].
    /// </summary>
    [SerializeField] private string[] listAnimal;
    /// <summary>
    /// Original index of each shuffled name, used to pick the 3D model child and the image file.
    /// </summary>
    [SerializeField] private int[] posAnimalList;
    /// <summary>
    /// Index into the shuffled lists for the current round; it can move past skipped names, so it
    /// is not the round number.
    /// </summary>
    [SerializeField] private int posStage;
    /// <summary>
    /// Round counter shown as "n / 10", from 1 to 10.
    /// </summary>
    [SerializeField] private int levelQuiz = 1;

    /// <summary>
    /// PanelGame[0] receives the letter tiles and PanelGame[1] the answer slots and the check
    /// button.
    /// </summary>
    public Transform[] PanelGame;
    /// <summary>
    /// Index 0 is a letter slot, 1 a spacer for a space in the name, 2 the button added last.
    /// </summary>
    public Transform[] slotObj;
    /// <summary>
    /// Tile prefabs by color; the letter mapping below can pick indices 0 to 6.
    /// </summary>
    public Transform[] puzzleObj;

    string imagepath;
    string offlinethumbTexPath;
    string offlinePath;
    public Transform animal3d;
    public Transform flag;
    public GameObject Cams;
    public bool rtllanguage = false;
    /// <summary>
    /// Element i is filled from ui entry i + 28 of the language file.
    /// </summary>
    public Text[] textEditObj;
    void Start()
    {
        rtllanguage = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            imagepath = Application.dataPath + "!/assets/Resources/BigAnimalImage/";
            offlinethumbTexPath = Application.persistentDataPath + "/Resources/info/";
            offlinePath = "file://" + offlinethumbTexPath;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

            imagepath = Application.dataPath + "/Raw/Resources/BigAnimalImage/";
            offlinethumbTexPath = Application.persistentDataPath + "/Resources/info/";
            offlinePath = "file://" + offlinethumbTexPath;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {

            imagepath = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/BigAnimalImage/";
            offlinethumbTexPath = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/info/";
            offlinePath = "file:" + offlinethumbTexPath;
        }
        else
        {
            imagepath = Application.dataPath + "/StreamingAssets/Resources/BigAnimalImage/";
            offlinethumbTexPath = Application.dataPath + "/StreamingAssets/Resources/info/";
            offlinePath = "file://" + offlinethumbTexPath;
        }
        // Builds the answer text from the slots as they stand before the first round is made.
        HasChanged();
        StartCoroutine(generateLanguage());
        // These run before generateLanguage resumes, as it yields on its first line and then
        // resets both values itself.
        posStage = 0;
        levelQuiz = 1;
    }

    IEnumerator generateLanguage()
    {
        yield return new WaitForSeconds(0.25f);
        Cams.SetActive(true);
        levelQuiz = 1;
        posStage = 0;
        score = 0;
        NotifPanel[4].SetActive(false);
        NotifPanel[3].SetActive(true);
        NotifPanel[4].transform.GetChild(0).GetComponent<Text>().text = ""+score;
        // With no saved choice, "english" is used, so the file read is "LanguageDataenglish.txt".
        language = PlayerPrefs.GetString("Language");
        if (language == "" || language == null)
        {
            language = languageList.english.ToString();
        }
        
        UnityWebRequest wwwData = new UnityWebRequest(offlinePath + "LanguageData" + language + ".txt");
        wwwData.downloadHandler = new DownloadHandlerBuffer();
        yield return wwwData.SendWebRequest();

        // If the file is missing or unreadable, listAnimal keeps its serialized contents, and the
        // shuffle below indexes 26 entries of it.
        if (wwwData.isNetworkError == false && wwwData.isHttpError == false)
        {

            textData jsondata = JsonUtility.FromJson<textData>(wwwData.downloadHandler.text);
            rtllanguage = jsondata.rtl;
            for (int _index = 0; _index < textEditObj.Length; _index++)
            {
                if (textEditObj[_index] != null)
                {
                    if (rtllanguage)
                    {
                        // Right-to-left text also has the reversed marker ">br<" turned into a
                        // newline, not only "<br>".
                        textEditObj[_index].text = RTLService.RTL.Convert(jsondata.ui[_index + 28].Replace("<br>", "\n").Replace(">br<", "\n"), RTLService.RTL.NumberFormat.Native);
                        // This refill runs again for every non-null text object; the copy below
                        // converts the names again.
                        listAnimal = new string[26];
                        posAnimalList = new int[26];
                        for (int _indexAnimal = 0; _indexAnimal < 26; _indexAnimal++)
                        {
                            listAnimal[_indexAnimal] = RTLService.RTL.Convert(jsondata.ANIMAL_NAME[_indexAnimal], RTLService.RTL.NumberFormat.Native);
                            posAnimalList[_indexAnimal] = _indexAnimal;
                        }
                    }
                    else
                    {

                        textEditObj[_index].text = jsondata.ui[_index + 28].Replace("<br>", "\n");
                    }
                }
            }

            // The flag image file is named after the language, for example "englishFlag.octa".
            UnityWebRequest flagdata = new UnityWebRequest(offlinePath + language + "Flag.octa");
            DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
            flagdata.downloadHandler = texDl;
            yield return flagdata.SendWebRequest();
            if (flagdata.error == null)
            {
                // A zero pivot puts the flag sprite's origin at its bottom-left corner.
                flag.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(texDl.texture, new Rect(0, 0, texDl.texture.width, texDl.texture.height), Vector2.zero);
            }
            // Names are taken from ANIMAL_NAME, converted for a right-to-left language; it must
            // hold at least 26 entries. Position i starts out pointing at animal i.
            listAnimal = new string[26];
            posAnimalList = new int[26];
            for (int _indexAnimal = 0; _indexAnimal < 26; _indexAnimal++)
            {
                listAnimal[_indexAnimal] = rtllanguage ? RTLService.RTL.Convert(jsondata.ANIMAL_NAME[_indexAnimal], RTLService.RTL.NumberFormat.Native) : jsondata.ANIMAL_NAME[_indexAnimal];
                posAnimalList[_indexAnimal] = _indexAnimal;
            }
        }
        // Fisher–Yates shuffle: each position swaps with a random one from i to the end;
        // posAnimalList gets the same swap so each name keeps its animal index.
        for (int i = 0; i < 26; i++)
        {
            string temp = listAnimal[i];
            int randomIndex = UnityEngine.Random.Range(i, listAnimal.Length);
            listAnimal[i] = listAnimal[randomIndex];
            listAnimal[randomIndex] = temp;

            int temp2 = posAnimalList[i];
            posAnimalList[i] = posAnimalList[randomIndex];
            posAnimalList[randomIndex] = temp2;
        }
        StartCoroutine(getAnimalImage());
    }

    IEnumerator getAnimalImage()
    {
        // Only the first round resets the score, so restartStage and key G start it again from
        // zero.
        if(posStage == 0)
        {
            score = 0;
        }
        infoStage.text = levelQuiz + " / 10";
        NotifPanel[0].SetActive(false);
        animalPic.gameObject.SetActive(true);
        animal3d.gameObject.SetActive(false);

        for (int i = 0; i < PanelGame[0].childCount; i++)
        {
            Destroy(PanelGame[0].GetChild(i).gameObject);
        }
        for (int i = 0; i < PanelGame[1].childCount; i++)
        {
            Destroy(PanelGame[1].GetChild(i).gameObject);
        }
        
        // Moves posStage to the first name from here that is shorter than 12 characters; if none
        // is found, it stays where it is.
        for (int i=posStage; i < posAnimalList.Length; i++)
        {
            if(listAnimal[i].Length < 12)
            {
                posStage = i;
                break;
            }
        }
        
        char[] charList = listAnimal[posStage].ToUpper().ToCharArray();
        char[] charAnswer = listAnimal[posStage].ToUpper().ToCharArray();
        // Two letters swap only when neither is a space, so spaces stay where they are and spacer
        // slots line up with the real word.
        for (int i= 0; i<charAnswer.Length; i++) 
        {
            int randomIndex = UnityEngine.Random.Range(i, charList.Length);
            if(charList[i] != ' ' && charList[randomIndex] != ' ')
            {
                char temp = charList[i];
                if (charList[randomIndex] != ' ')
                {
                    charList[i] = charList[randomIndex];
                    charList[randomIndex] = temp;
                }
            }
        }

        // Each letter gets one slot and one tile, and each space gets a spacer only, so the tile
        // count equals the letter count without spaces.
        for (int i = 0; i < listAnimal[posStage].Length; i++)
        {
            if(charAnswer[i] != ' ')
            {
                Transform item = Instantiate(slotObj[0]);
                item.SetParent(PanelGame[1]);
                item.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                char letter = charList[i];
                // Range(0, 6) yields 0 to 5 and is kept only for letters outside A–Z.
                int puzzleColor = UnityEngine.Random.Range(0, 6);
                // Latin letters get color (alphabet position mod 7): 'K' is the 11th letter, index
                // 10, and 10 mod 7 gives color 3.
                if (letter == 'A' || letter == 'H' || letter == 'O' || letter == 'V')
                {
                    puzzleColor = 0;
                }
                if (letter == 'B' || letter == 'I' || letter == 'P' || letter == 'W')
                {
                    puzzleColor = 1;
                }
                if (letter == 'C' || letter == 'J' || letter == 'Q' || letter == 'X')
                {
                    puzzleColor = 2;
                }
                if (letter == 'D' || letter == 'K' || letter == 'R' || letter == 'Y')
                {
                    puzzleColor = 3;
                }
                if (letter == 'E' || letter == 'L' || letter == 'S' || letter == 'Z')
                {
                    puzzleColor = 4;
                }
                if (letter == 'F' || letter == 'M' || letter == 'T')
                {
                    puzzleColor = 5;
                }
                if (letter == 'G' || letter == 'N' || letter == 'U')
                {
                    puzzleColor = 6;
                }
                Transform tile = Instantiate(puzzleObj[puzzleColor]);
                tile.SetParent(PanelGame[0]);
                tile.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                tile.GetChild(0).GetChild(0).GetComponent<Text>().text = "" + charList[i];
            }
            else
            {
                Transform emptySlot = Instantiate(slotObj[1]);
                emptySlot.SetParent(PanelGame[1]);
            }
        }
        Transform btn = Instantiate(slotObj[2]);
        btn.SetParent(PanelGame[1]);
        btn.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // animal3d must have 26 children in original animal order; only the current animal's model
        // is left on.
        for(int i=0; i < 26; i++)
        {
            animal3d.GetChild(i).gameObject.SetActive(false);
        }
        animal3d.GetChild(posAnimalList[posStage]).gameObject.SetActive(true);
        UnityWebRequest wwwTexture;
        if (Application.platform == RuntimePlatform.Android)
        {
            wwwTexture = new UnityWebRequest("jar:file://" + imagepath + posAnimalList[posStage] + ".octa");
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            wwwTexture = new UnityWebRequest("file:" + imagepath + posAnimalList[posStage] + ".octa");
        }
        else
        {
            wwwTexture = new UnityWebRequest("file://" + imagepath + posAnimalList[posStage] + ".octa");
        }
        DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
        wwwTexture.downloadHandler = texDl;
        yield return wwwTexture.SendWebRequest();
        if (wwwTexture.error == null)
        {
            Image imganimalPic = animalPic.GetComponent<Image>();
            // The new sprite reuses the pivot of the sprite already on the image, so one must be
            // set beforehand.
            imganimalPic.sprite = Sprite.Create(texDl.texture, new Rect(0, 0, texDl.texture.width, texDl.texture.height), imganimalPic.sprite.pivot);
        }
        wwwTexture.Dispose();
    }

    IEnumerator checkSlot()
    {
        // Plays a sound, tints each empty slot red one after another 0.02 s apart, then turns
        // every slot white again 3 s later.
        slots.GetComponent<AudioSource>().Play();
        // The last child is the check button, so it is left out.
        for (int i = 0; i < slots.childCount - 1; i++)
        {
            if(slots.GetChild(i).childCount == 0)
            {
                slots.GetChild(i).GetComponent<Image>().color = new Color32(231, 119, 123, 255);
                yield return new WaitForSeconds(0.02f);
            }
        }
        yield return new WaitForSeconds(3);
        for (int i = 0; i < slots.childCount - 1; i++)
        {
            slots.GetChild(i).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
    }


    public void restartStage()
    {
        StartCoroutine(generateLanguage());
    }
    /// <summary>
    /// Advances only up to round 10; getAnimalImage then moves posStage past any names that are too
    /// long.
    /// </summary>
    public void nextStage()
    {
        // levelQuiz stops at 10, the last round.
        if (levelQuiz < 10)
        {
            posStage++;
            levelQuiz++;
            StartCoroutine(getAnimalImage());
        }
    }
    public void backtoArMode()
    {
        SceneManager.LoadScene("CardBoardPlusNewAnimalFeeding");
    }


    public void checkAnswer()
    {
        
        // A length check runs first; if the lengths differ, empty slots are highlighted instead of
        // grading. Spaces are left out of the answer, as HasChanged never adds them.
        if (inventoryText.text.Length == listAnimal[posStage].Replace(" ", "").Length)
        {
            NotifPanel[0].SetActive(true);
            if (inventoryText.text == listAnimal[posStage].Replace(" ", "").ToUpper())
            {
                score++;
                NotifPanel[2].SetActive(false);
                NotifPanel[1].SetActive(true);
                animalPic.gameObject.SetActive(false);
                animal3d.gameObject.SetActive(true);
            }
            else
            {
                NotifPanel[1].SetActive(false);
                NotifPanel[2].SetActive(true);
            }

            if(levelQuiz == 10)
            {
                NotifPanel[4].SetActive(true);
                NotifPanel[3].SetActive(false);
                NotifPanel[4].transform.GetChild(0).GetComponent<Text>().text = "" + score;
            }
        }
        else
        {
            StartCoroutine(checkSlot());
        }    
    }

    private void Update()
    {
        // Key G restarts the quiz from the language file; key H skips to the next name without
        // counting a round.
        if (Input.GetKeyDown(KeyCode.G))
        {
            StartCoroutine(generateLanguage());
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            posStage++;
            StartCoroutine(getAnimalImage());
        }
    }
    /// <summary>
    /// Called through IHasChanged by a slot after each drop; it joins the tile text of every filled
    /// slot in order and hides the result panels so an old verdict is not shown for a changed
    /// answer.
    /// </summary>
    public void HasChanged()
    {
        var sBuilder = new StringBuilder();
        foreach (Transform slotTransform in slots)
        {
            GameObject item = slotTransform.GetComponent<slot>().item;
            if (item)
            {
                sBuilder.Append(item.transform.GetChild(0).GetComponent<Text>().text);
            }
        }
        inventoryText.text = sBuilder.ToString();
        NotifPanel[0].SetActive(false);
        NotifPanel[1].SetActive(false);
        NotifPanel[2].SetActive(false);
    }
}
