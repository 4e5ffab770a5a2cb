/*
 * Browses a list of prefabs one at a time. Start, NextObject and PrevObject move a wrapping index
 * and toggle the tap hint from istapavailables, and CreateObject replaces the child of
 * ParentObject with a fresh instance and matching button and title sprites. Update lets the user
 * pinch to scale objEdit between minsize and maxsize, drag one finger sideways to spin it about
 * the chosen axis, or hold R or T to roll it. OpenLink opens a platform-specific store page for
 * the current index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class pinchzoomrotate : MonoBehaviour {
    float jarakMove;
    float TouchBegin;
    float TouchMove;
    Vector2 doubleTouchBegin;
    Vector2 doubleTouchMove;
    Vector2 jarakPan;
    public float maxsize;
    public float minsize;
    public Transform objEdit;
    EventSystem _eventSystem;
    bool doubleTouch;
    bool singleTouch;
    public Axis axis;
    /// <summary>
    /// ObjectCreate, istapavailables, buttonImage and titleImage are all indexed by posObject, so
    /// each needs at least ObjectCreate.Length entries.
    /// </summary>
    public GameObject[] ObjectCreate;
    public bool[] istapavailables;
    int posObject;
    public GameObject ParentObject, UITap;
    public enum Axis { x, y, z };

    public Sprite[] buttonImage;
    public Sprite[] titleImage;
    public Image btnLink;
    public Image titleHeader;

    // Use this for initialization
    void Start () {
        // Start expects at least one entry in each array and shows index 0 first.
        titleHeader.sprite = titleImage[0];
        btnLink.sprite = buttonImage[0];
        posObject = 0;

        CheckAvailableTap(posObject);
        CreateObject();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount == 2) // proses double tap manipulasi size object terdapat di dalam blok ini
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
            Vector2 touchZeroLastFramePos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOneLastFramePos = touchOne.position - touchOne.deltaPosition;

            float prevMagnitude = (touchZeroLastFramePos - touchOneLastFramePos).magnitude;
            float currentMagnitude = (touchZero.position - touchOne.position).magnitude;
            float difference = prevMagnitude - currentMagnitude;
            // Clearing singleTouch makes a later one-finger drag take a fresh start point instead
            // of jumping from an old one.
            singleTouch = false;

            // difference is positive when the fingers close: at 300 px apart last frame and 280
            // now it is 20, and on a 1000 px wide screen each axis shrinks by 20 / 1000 * 5 = 0.1.
            objEdit.localScale -= new Vector3(difference / Screen.width * 5, difference / Screen.width * 5, difference / Screen.width * 5);
            // The clamp reads x only and writes a uniform scale at the bound.
            if (objEdit.localScale.x < minsize)
            {
                objEdit.localScale = new Vector3(minsize, minsize, minsize);
            }
            else if (objEdit.localScale.x > maxsize)
            {
                objEdit.localScale = new Vector3(maxsize, maxsize, maxsize);
            }
        }

        if (Input.touchCount == 1 && !doubleTouch) // proses manipulasi rotasi object terdapat di dalam blok ini
        {
            Touch touch = Input.GetTouch(0);
            jarakMove = 0;
            if (!singleTouch)
            {
                singleTouch = true;
                TouchBegin = Input.GetTouch(0).position.x;
                doubleTouch = false;
            }
            if (touch.phase == TouchPhase.Moved)
            {
                TouchMove = Input.GetTouch(0).position.x;
                // Only horizontal movement counts: jarakMove is half the x shift since the last
                // Moved frame, so a 40 px drag right gives 20 and turns the object by -20 degrees
                // about the chosen axis.
                jarakMove = -(TouchBegin - TouchMove);
                jarakMove *= 0.5f;
                // Moving the start point each frame makes every frame rotate by its own shift, not
                // by the total since the touch began.
                TouchBegin = Input.GetTouch(0).position.x;
                switch (axis)
                {
                    case Axis.x:
                        {
                            objEdit.Rotate(-jarakMove, 0, 0);
                            break;
                        }
                    case Axis.y:
                        {
                            objEdit.Rotate(0, -jarakMove, 0);
                            break;
                        }
                    default:
                        {
                            objEdit.Rotate(0, 0, -jarakMove);
                            break;
                        }
                }
            }
            // Ending the touch lets the next touch record its own start point.
            if (touch.phase == TouchPhase.Ended)
            {
                singleTouch = false;
            }
        }

        // R and T roll by 5 degrees on every frame they are held, so the speed follows the frame
        // rate.
        if (Input.GetKey(KeyCode.R))
        {
            objEdit.Rotate(0, 0, -5);
        }
        if (Input.GetKey(KeyCode.T))
        {
            objEdit.Rotate(0, 0, 5);
        }
    }

    public void NextObject()
    {
        // With 5 objects, Next from index 4 wraps to 0, and Prev from 0 wraps to 4.
        if (posObject < ObjectCreate.Length - 1)
        {
            posObject += 1;
        }
        else
        {
            posObject = 0;
        }
        CheckAvailableTap(posObject);
        CreateObject();
    }

    public void PrevObject()
    {
        if (posObject > 0)
        {
            posObject -= 1;
        }
        else
        {
            posObject = ObjectCreate.Length-1;
        }
        CheckAvailableTap(posObject);
        CreateObject();
    }

    /// <summary>
    /// Shows the tap hint exactly when istapavailables[id] is true; an id past that array's end
    /// throws.
    /// </summary>
    private void CheckAvailableTap(int id)
    {
        if (istapavailables[id])
        {
            UITap.SetActive(true);
        }
        else
        {
            UITap.SetActive(false);
        }
    }

    public void CreateObject()
    {
        if(ParentObject.transform.childCount > 0)
        {
            // Only child 0 is removed, and Destroy takes effect at the end of the frame, so the
            // old and new instances share the parent until then; any further children would stay.
            Destroy(ParentObject.transform.GetChild(0).gameObject);
        }
        GameObject go = Instantiate(ObjectCreate[posObject]);
        go.transform.SetParent(ParentObject.transform);
        // The instance sits at the parent's origin with unit scale and ends up turned 180 degrees
        // about y.
        go.transform.localScale = Vector3.one;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = new Vector3(0,180,0);
        // The sprites follow the same index, so the header and link button match the object just
        // created.
        btnLink.sprite = buttonImage[posObject];
        titleHeader.sprite = titleImage[posObject];
    }

    /// <summary>
    /// Indices above 4 open nothing.
    /// </summary>
    public void OpenLink()
    {
        openUrlProduct(posObject);
    }

    /// <summary>
    /// type is the posObject index, and only values 0 to 4 have a link.
    /// </summary>
    public void openUrlProduct(int type)
    {
        // Android uses market: URIs, iOS uses itms-apps: URIs, and every other platform, the
        // editor included, opens https web pages.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (type == 0)
            {
                Application.OpenURL("market://details?id=com.RalveZa.Animal4DPlus");
            }
            else if (type == 2)
            {
                Application.OpenURL("market://details?id=com.RalveZa.ARDinoVR");
            }
            else if (type == 4)
            {
                Application.OpenURL("market://details?id=com.RalveZa.SolarSys");
            }
            else if (type == 1)
            {
                Application.OpenURL("market://details?id=com.RalveZa.Cars4D");
            }
            else if (type == 3)
            {
                Application.OpenURL("market://details?id=com.RalveZa.Octaland");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (type == 0)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id962983832");
            }
            else if (type == 2)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id1073564667");
            }
            else if (type == 4)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id1018109847");
            }
            else if (type == 1)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id1189511298");
            }
            else if (type == 3)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id1000598340");
            }
        }
        else
        {
            if (type == 0)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.Animal4DPlus");
            }
            else if (type == 2)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.ARDinoVR");
            }
            else if (type == 4)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.SolarSys");
            }
            else if (type == 1)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.Cars4D");
            }
            else if (type == 3)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalveZa.Octaland");
            }
        }

    }
}
