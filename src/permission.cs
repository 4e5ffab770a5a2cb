/*
 * Gates entry to build scene 1 on Android runtime permissions through the UniAndroidPermission
 * plugin. Start runs RequestPermissionCam, which checks audio, camera and storage in turn, loads
 * scene 1 as soon as one is granted, and otherwise issues a request for each one it checks. Update
 * then polls the same three every frame in a different order and issues new requests only after a
 * denial has cleared the asking flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class permission : MonoBehaviour {

    // Set while prompts are open; cleared when the user denies one, so Update asks again only
    // after an answer.
    bool asking;

    // Use this for initialization
    void Start()
    {
        RequestPermissionCam();
    }
	
	// Update is called once per frame
	void Update () {
        // ask records whether a denial arrived since the last frame; asking is set again at once,
        // so each denial allows exactly one new round of requests.
        bool ask = !asking;
        asking = true;
        // Storage is checked first here; when ask is false these blocks only poll and request
        // nothing.
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            print("WRITE_EXTERNAL_STORAGE is already permitted!!");
            // One granted permission is enough to leave; returning skips the remaining checks and
            // requests.
            SceneManager.LoadScene(1);
            return;
        }
        else if (ask)
        {
            // The grant callback only logs; the next Update check is what moves on to scene 1.
            UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
                () =>
                {
                    print("WRITE_EXTERNAL_STORAGE is permitted NOW!!");
                },
                () =>
                {
                    print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
                }
            );
        }

        // Reached only when storage is not granted; camera gets the same check-or-request step.
        if (UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA))
        {
            print("CAMERA is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }
        else if (ask)
        {
            UniAndroidPermission.RequestPremission(AndroidPermission.CAMERA,
                () =>
                {
                    print("CAMERA is permitted NOW!!");
                },
                () =>
                {
                    print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
                }
            );
        }

        // Audio comes last here, the reverse of RequestPermissionCam's order.
        if (UniAndroidPermission.IsPermitted(AndroidPermission.RECORD_AUDIO))
        {
            print("READ_PHONE_STATE is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }
        else if (ask)
        {
            UniAndroidPermission.RequestPremission(AndroidPermission.RECORD_AUDIO,
                () =>
                {
                    print("READ_PHONE_STATE is permitted NOW!!");
                },
                () =>
                {
                    print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
                }
            );
        }      
    }

    /// <summary>
    /// Sets asking first, so Update's ask stays false and it issues no second round of prompts
    /// until one of these is denied.
    /// </summary>
    public void RequestPermissionCam()
    {
        asking = true;
        if (UniAndroidPermission.IsPermitted(AndroidPermission.RECORD_AUDIO))
        {
            print("WRITE_EXTERNAL_STORAGE is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }
        else
        {
            UniAndroidPermission.RequestPremission(AndroidPermission.RECORD_AUDIO,
               () =>
               {
                   print("WRITE_EXTERNAL_STORAGE is permitted NOW!!");
                },
               () =>
               {
                   print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
               }
           );
        }

        // Reached only when audio was not granted at check time.
        if (UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA))
        {
            print("WRITE_EXTERNAL_STORAGE is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }
        else
        {
            UniAndroidPermission.RequestPremission(AndroidPermission.CAMERA,
               () =>
               {
                   print("WRITE_EXTERNAL_STORAGE is permitted NOW!!");
                },
               () =>
               {
                   print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
               }
           );
        }

        // Storage comes last; reaching it means neither audio nor camera was granted when checked.
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            print("READ_PHONE_STATE is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }
        else
        {
            UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
                () =>
                {
                    print("READ_PHONE_STATE is permitted NOW!!");
                },
                () =>
                {
                    print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
                }
            );
        }
    }
}
