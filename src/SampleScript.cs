using UnityEngine;
using UnityEngine.SceneManagement;
// Call the console and see the log
public class SampleScript : MonoBehaviour
{
    /// <summary>
    /// Start checks once at startup; Update repeats the same checks every frame until a scene
    /// loads.
    /// </summary>
    private void Start()
    {
        RequestPermissionCam();
    }
    void Update()
    {
        // The order is storage, then camera, then phone state. Any one granted is enough to load
        // scene 1, and the checks after it are skipped.
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            print("WRITE_EXTERNAL_STORAGE is already permitted!!");
            // Build index 1 must exist in the build settings.
            SceneManager.LoadScene(1);
            return;
        }

        // The callbacks only log. Loading the scene waits for a later IsPermitted check that
        // returns true.
        UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE is permitted NOW!!");
          },
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE id NOT permitted...");
          });



        if (UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA))
        {
            print("CAMERA is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }

        UniAndroidPermission.RequestPremission(AndroidPermission.CAMERA,
          () =>
          {
              print("CAMERA is permitted NOW!!");
          },
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE id NOT permitted...");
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
              print("WRITE_EXTERNAL_STORAGE id NOT permitted...");
          });
    }
    /// <summary>
    /// These are the same checks in the same order as Update. Any permission already granted
    /// triggers the load from Start.
    /// </summary>
    public void RequestPermissionCam()
    {
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            print("WRITE_EXTERNAL_STORAGE is already permitted!!");
            SceneManager.LoadScene(1);
            return;
        }

        UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE is permitted NOW!!");
          },
          () =>
          {
              print("WRITE_EXTERNAL_STORAGE id NOT permitted...");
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
              print("WRITE_EXTERNAL_STORAGE id NOT permitted...");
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
              print("WRITE_EXTERNAL_STORAGE id NOT permitted...");
          });
    }
}
