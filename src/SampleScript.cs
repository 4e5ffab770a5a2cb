/*
 * Checks storage, camera and phone-state permissions in that order and loads the scene at build
 * index 1 as soon as any one is granted. Start runs one pass, and Update repeats the checks every
 * frame. The shared asking flag decides whether Update sends new requests: each pass sets it, and
 * only a deny callback clears it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
// Call the console and see the log
public class SampleScript : MonoBehaviour
{
    // Set while prompts are open; cleared when the user denies one, so Update asks again only
    // after an answer.
    bool asking;
    private void Start()
    {
        RequestPermissionCam();
    }
    void Update()
    {
        // Snapshot of the flag before it is set again. After Start, asking is true, so ask is
        // false and Update only checks. A denial clears asking, so the next frame's ask is true
        // and the requests are sent once more.
        bool ask = !asking;
        asking = true;
        // This check runs every frame even when ask is false, so a grant given in a dialog is
        // caught here on a later frame.
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            print("WRITE_EXTERNAL_STORAGE is already permitted!!");
            SceneManager.LoadScene(1);
            // Returning skips the camera and phone-state checks, so granting any one permission is
            // enough to move on.
            return;
        }

        // The grant callback only logs. Loading the scene waits for a later IsPermitted check
        // that returns true.
        if (ask) UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE is permitted NOW!!");
          },
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
          });



        // Reached only if storage is not granted, so one pass can send requests for all three
        // permissions.
        if (UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA))
        {
            print("CAMERA is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }

        if (ask) UniAndroidPermission.RequestPremission(AndroidPermission.CAMERA,
          () =>
          {
              print("CAMERA is permitted NOW!!");
          },
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
          });

        if (UniAndroidPermission.IsPermitted(AndroidPermission.READ_PHONE_STATE))
        {
            print("READ_PHONE_STATE is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }

        if (ask) UniAndroidPermission.RequestPremission(AndroidPermission.READ_PHONE_STATE,
          () =>
          {
              print("READ_PHONE_STATE is permitted NOW!!");
          },
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
          });
    }
    public void RequestPermissionCam()
    {
        // Set before the requests so the first Update sees ask as false and does not send
        // duplicates while these prompts are open.
        asking = true;
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            print("WRITE_EXTERNAL_STORAGE is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }

        // Unlike in Update, this request is sent without checking ask.
        UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE is permitted NOW!!");
          },
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
          });



        if (UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA))
        {
            print("WRITE_EXTERNAL_STORAGE is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }

        UniAndroidPermission.RequestPremission(AndroidPermission.CAMERA,
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE is permitted NOW!!");
          },
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
          });
        if (UniAndroidPermission.IsPermitted(AndroidPermission.READ_PHONE_STATE))
        {
            print("READ_PHONE_STATE is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }

        UniAndroidPermission.RequestPremission(AndroidPermission.READ_PHONE_STATE,
          () =>
          {
              print("READ_PHONE_STATE is permitted NOW!!");
          },
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE id NOT permitted..."); asking = false;
          });
    }
}
