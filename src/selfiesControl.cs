/*
 * Lets the user browse and pose one model at a time from the children of objEdit3. nextAnimal
 * hides the current child, steps posAnimal through nextGenerator's per-typeLib skip rules with
 * wrap-around, shows the new child and resets the three nested transforms. Update maps two fingers
 * to scaling objEdit and panning objEdit2, one finger to turning objEdit3 and tilting objEdit, and
 * R or T to rolling objEdit. Start also starts ChangeLanguage, which fills textEditObj from the
 * saved language's file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using RTLService;
using UnityEngine.Networking;
using UnityEngine.UI;

public class selfiesControl : MonoBehaviour {
    public int posAnimal;
    /// <summary>
    /// typeLib selects one of three skip tables in nextGenerator; Start reads it from PlayerPrefs
    /// and falls back to 1.
    /// </summary>
    int typeLib;
    Vector2 jarakMove;
    Vector2 TouchBegin;
    Vector2 TouchMove;
    Vector2 doubleTouchBegin;
    Vector2 doubleTouchMove;
    Vector2 jarakPan;
    /// <summary>
    /// These bound the uniform scale of objEdit, which nextAnimal resets to 100.
    /// </summary>
    public float maxsize;
    public float minsize;
    public Transform objEdit;
    public Transform objEdit2;
    public Transform objEdit3;
    public Camera cam;
    public static Transform postemp;
    bool doubleTouch;
    bool singleTouch;
    /// <summary>
    /// Static and shared; this class only ever sets it to false, on any pinch, drag or key roll.
    /// </summary>
    public static bool positioning = false;

    public static float focusFOV = 50.5f;
    public Text[] textEditObj;
    public GUIStyle arabicStyle;

    void Start()
    {
        posAnimal = 0;

        StartCoroutine(ChangeLanguage());

        if (PlayerPrefs.HasKey("typeLib"))
        {
            typeLib = PlayerPrefs.GetInt("typeLib");
        }
        else
        {
            typeLib = 1;
        }
    }

    /// <summary>
    /// Moves posAnimal one step, jumping over fixed indices for the current typeLib; type 0 steps
    /// forward and 1 steps back. Any other typeLib or type leaves posAnimal unchanged.
    /// </summary>
    public void nextGenerator(int type)
    {
        if (type == 0)
        {
            if (typeLib == 0)
            {
                // typeLib 0 skips 4 and 5 after 3, and one index after each of 11, 17, 19, 22, 24
                // and 29; for example 3 goes to 6 and 11 goes to 13.
                if (posAnimal == 3)
                {
                    posAnimal += 3;
                }
                else if (posAnimal == 11 || posAnimal == 17 || posAnimal == 19 || posAnimal == 22 || posAnimal == 24 || posAnimal == 29)
                {
                    posAnimal += 2;
                }
                else
                {
                    posAnimal++;
                }
            }
            else if (typeLib == 2)
            {
                // typeLib 2 follows the same pattern one lower: 2 goes to 5, and there is a single
                // skip after each of 10, 16, 18, 21, 23 and 28.
                if (posAnimal == 2)
                {
                    posAnimal += 3;
                }
                else if (posAnimal == 10 || posAnimal == 16 || posAnimal == 18 || posAnimal == 21 || posAnimal == 23 || posAnimal == 28)
                {
                    posAnimal += 2;
                }
                else
                {
                    posAnimal++;
                }
            }
            else if (typeLib == 1)
            {
                // typeLib 1 skips single indices only, namely 3, 5, 11, 17, 19, 22, 24 and 29; for
                // example 2 goes to 4, then 6.
                if (posAnimal == 2 || posAnimal == 4 || posAnimal == 10 || posAnimal == 16 || posAnimal == 18 || posAnimal == 21 || posAnimal == 23 || posAnimal == 28)
                {
                    posAnimal += 2;
                }
                else
                {
                    posAnimal++;
                }
            }
        }
        else if (type == 1)
        {
            if (typeLib == 0)
            {
                // Backward jumps mirror the forward ones (typeLib 0 takes 6 back to 3 and 13 back
                // to 11), so the same indices stay skipped in both directions.
                if (posAnimal == 6)
                {
                    posAnimal -= 3;
                }
                else if (posAnimal == 13 || posAnimal == 19 || posAnimal == 21 || posAnimal == 24 || posAnimal == 26 || posAnimal == 31)
                {
                    posAnimal -= 2;
                }
                else
                {
                    posAnimal--;
                }
            }
            else if (typeLib == 2)
            {
                if (posAnimal == 5)
                {
                    posAnimal -= 3;
                }
                else if (posAnimal == 12 || posAnimal == 18 || posAnimal == 20 || posAnimal == 23 || posAnimal == 25 || posAnimal == 30)
                {
                    posAnimal -= 2;
                }
                else
                {
                    posAnimal--;
                }
            }
            else if (typeLib == 1)
            {
                if (posAnimal == 4 || posAnimal == 6 || posAnimal == 12 || posAnimal == 18 || posAnimal == 20 || posAnimal == 23 || posAnimal == 25 || posAnimal == 30)
                {
                    posAnimal -= 2;
                }
                else
                {
                    posAnimal--;
                }
            }
        }
    }

    /// <summary>
    /// Type 0 moves forward and any other value moves back; forward from the last child wraps to 0,
    /// back from 0 wraps to the last child, and otherwise nextGenerator picks the step.
    /// </summary>
    public void nextAnimal(int type)
    {
        // The current child is hidden before posAnimal changes, since the index is the only way to
        // find it.
        objEdit3.GetChild(posAnimal).gameObject.SetActive(false);
        if (type == 0)
        {
            //next

            if (posAnimal < objEdit3.childCount - 1)
            {
                nextGenerator(type);
            }
            else
            {
                posAnimal = 0;
            }
        }
        else
        {
            //back
            if (posAnimal > 0)
            {
                nextGenerator(type);
            }
            else
            {
                posAnimal = objEdit3.childCount - 1;
            }
        }

        objEdit3.GetChild(posAnimal).gameObject.SetActive(true);

        // Every switch restores the default pose, undoing any pinch, pan or turn: objEdit sits 50
        // units forward at scale 100 with no rotation, and objEdit2 and objEdit3 return to
        // identity.
        objEdit.localPosition = new Vector3(0, 0, 50);
        objEdit.localScale = new Vector3(100, 100, 100);
        objEdit.localEulerAngles = Vector3.zero;

        objEdit2.localPosition = new Vector3(0, 0, 0);
        objEdit2.localScale = new Vector3(1, 1, 1);
        objEdit2.localEulerAngles = Vector3.zero;

        objEdit3.localPosition = new Vector3(0, 0, 0);
        objEdit3.localScale = new Vector3(1, 1, 1);
        objEdit3.localEulerAngles = Vector3.zero;

    }

    // Update is called once per frame
    void Update() {
        if (Input.touchCount == 2)// proses double tap manipulasi size object terdapat di dalam blok ini
        {
            positioning = false;
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
            Vector2 touchZeroLastFramePos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOneLastFramePos = touchOne.position - touchOne.deltaPosition;

            float prevMagnitude = (touchZeroLastFramePos - touchOneLastFramePos).magnitude;
            float currentMagnitude = (touchZero.position - touchOne.position).magnitude;
            float difference = prevMagnitude - currentMagnitude;

            // Screen.width / 200 is integer division: on a 1080 px screen it is 5, so fingers
            // closing by 10 px shrink each axis by 2, and spreading them grows it.
            objEdit.transform.localScale += new Vector3(-difference / (Screen.width / 200), -difference / (Screen.width / 200), -difference / (Screen.width / 200));
            // The upper bound reads x and the lower bound reads z; with a uniform scale they
            // agree.
            if (objEdit.transform.localScale.x > maxsize)
            {
                objEdit.transform.localScale = new Vector3(maxsize, maxsize, maxsize);
            }
            else if (objEdit.transform.localScale.z < minsize)
            {
                objEdit.transform.localScale = new Vector3(minsize, minsize, minsize);
            }

            // On the first two-finger frame, both midpoints start at the current finger midpoint,
            // so panning begins at zero; clearing singleTouch makes a later one-finger drag take a
            // fresh start point.
            if (!doubleTouch)
            {
                doubleTouchBegin = (touchZero.position + touchOne.position) / 2;
                doubleTouchMove = (touchZero.position + touchOne.position) / 2;
                doubleTouch = true;
                singleTouch = false;
            }
            if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved)
            {
                doubleTouchMove = (touchZero.position + touchOne.position) / 2;
                jarakPan = doubleTouchMove - doubleTouchBegin;
                // The pan speed uses the midpoint shift since last frame, divided by Screen.width
                // / 100 with integer division and multiplied by deltaTime. The result is then
                // clamped to x within ±9 and y within ±5; z is kept.
                objEdit2.transform.Translate((jarakPan.x / (Screen.width / 100)) * Time.deltaTime, (jarakPan.y / (Screen.width / 100)) * Time.deltaTime, 0);
                if (objEdit2.transform.localPosition.x > 9)
                {
                    objEdit2.transform.localPosition = new Vector3(9, objEdit2.transform.localPosition.y, objEdit2.transform.localPosition.z);
                }
                else if (objEdit2.transform.localPosition.x < -9)
                {
                    objEdit2.transform.localPosition = new Vector3(-9, objEdit2.transform.localPosition.y, objEdit2.transform.localPosition.z);
                }
                if (objEdit2.transform.localPosition.y > 5)
                {
                    objEdit2.transform.localPosition = new Vector3(objEdit2.transform.localPosition.x, 5, objEdit2.transform.localPosition.z);
                }
                else if (objEdit2.transform.localPosition.y < -5)
                {
                    objEdit2.transform.localPosition = new Vector3(objEdit2.transform.localPosition.x, -5, objEdit2.transform.localPosition.z);
                }
                // Moving the start midpoint makes each frame pan by its own shift, not by the
                // running total.
                doubleTouchBegin = (touchZero.position + touchOne.position) / 2;
            }

            // Lifting or cancelling either finger ends the gesture, so the next two-finger frame
            // re-seeds the midpoints; until then doubleTouch also blocks one-finger rotation.
            if (touchZero.phase == TouchPhase.Ended || touchOne.phase == TouchPhase.Ended || touchZero.phase == TouchPhase.Canceled || touchOne.phase == TouchPhase.Canceled)
            {
                doubleTouch = false;
            }
        }

        if (Input.touchCount == 1 && !doubleTouch) // proses manipulasi rotasi object terdapat di dalam blok ini
        {
            Touch touch = Input.GetTouch(0);
            jarakMove = Vector2.zero;
            if (!singleTouch)
            {
                singleTouch = true;
                TouchBegin = Input.GetTouch(0).position;
                doubleTouch = false;
            }
            // A drag of (30, -10) px since the last frame turns objEdit3 by -30 degrees about its
            // own y and tilts objEdit by -10 degrees about world x; moving TouchBegin makes each
            // frame apply only its own shift.
            if (touch.phase == TouchPhase.Moved)
            {
                TouchMove = Input.GetTouch(0).position;
                jarakMove = -(TouchBegin - TouchMove);
                TouchBegin = Input.GetTouch(0).position;
                objEdit3.Rotate(0, -jarakMove.x, 0);
                objEdit.Rotate(jarakMove.y, 0, 0, Space.World);
                positioning = false;
            }
            if (touch.phase == TouchPhase.Ended)
            {
                singleTouch = false;
            }
        }

        // Held R or T rolls objEdit about its own z by 5 degrees per frame.
        if (Input.GetKey(KeyCode.R))
        {
            positioning = false;
            objEdit.Rotate(0, 0, -5);
        }
        if (Input.GetKey(KeyCode.T))
        {
            positioning = false;
            objEdit.Rotate(0, 0, 5);
        }
    }

    /// <summary>
    /// This is the same scene that splash opens after copying its data files.
    /// </summary>
    public void backToMainScene()
    {
        SceneManager.LoadScene("CardBoardPlusNewAnimal");
    }

    /// <summary>
    /// Works like changeLanguage.Start, with the saved language, english by default and the file
    /// read from a platform folder, but it keeps the rtl flag local and disposes the request
    /// afterwards.
    /// </summary>
    IEnumerator ChangeLanguage()
    {

        string language = PlayerPrefs.GetString("Language");

        if (language == "" || language == null)
        {
            language = "english";
        }

        string path, pathUrl;


        // Android and iOS read from persistentDataPath; macOS and other players read from
        // StreamingAssets under dataPath, each with its own file URL prefix.
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/Resources/info/";
            pathUrl = "file:///" + path;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.persistentDataPath + "/Resources/info/";
            pathUrl = "file:" + path;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.dataPath + "/Resources/Data/StreamingAssets/Resources/info/";
            pathUrl = "file:" + path;
        }
        else
        {
            path = Application.dataPath + "/StreamingAssets/Resources/info/";

            pathUrl = "file://" + path;
        }

        UnityWebRequest wwwData = UnityWebRequest.Get(pathUrl + "LanguageData" + language + ".txt");
        yield return wwwData.SendWebRequest();


        if (!wwwData.isNetworkError && !wwwData.isHttpError)
        {
            textData td = JsonUtility.FromJson<textData>(wwwData.downloadHandler.text);

            bool rtllanguage = td.rtl;
            // Slot i reads td.ui[i + 38], so textEditObj[2] shows ui[40]; null slots keep their
            // text.
            for (int i = 0; i < textEditObj.Length; i++)
            {
                if (textEditObj[i] != null)
                {
                    if (rtllanguage)
                    {
                        // RTL text also treats the reversed ">br<" form as a line break.
                        textEditObj[i].text = RTL.Convert(td.ui[i + 38].Replace("<br>", "\n").Replace(">br<", "\n"), RTL.NumberFormat.ForceEnglish, false);
                    }
                    else
                    {
                        textEditObj[i].text = td.ui[i + 38].Replace("<br>", "\n");
                    }
                }
            }

        }
        // Runs whether or not the request succeeded, releasing its native resources.
        wwwData.Dispose();

    }
}
