/*
 * On start, copies two pairs of Vuforia dataset files from StreamingAssets into
 * persistentDataPath/Vuforia, one file per frame, and then loads the CardBoardPlusNewAnimal scene.
 * Each file is fetched with UnityWebRequest, since on Android StreamingAssets lives inside the
 * compressed package and cannot be read with File APIs, and written out with File.WriteAllBytes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class splash : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        StartCoroutine(ExtractObbDatasets());
                
    }

    IEnumerator waiit()
    {
        yield return new WaitForSeconds(1f);
    }

    IEnumerator ExtractObbDatasets()
    {
        string[] filenames = new string[]
        {
            "marker_educard181214.dat",
            "marker_educard181214.xml"
        };

        foreach (string filename in filenames)
        {
            string inputFilePath = Application.streamingAssetsPath+"/Vuforia/" + filename;
            string outputFilePath = Application.persistentDataPath + "/Vuforia/" + filename;
            // The folder is created before the first write, because File.WriteAllBytes does not
            // create missing directories.
            if (!Directory.Exists(Path.GetDirectoryName(outputFilePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
            }

            UnityWebRequest webRequest = UnityWebRequest.Get(inputFilePath);
            // The handler is kept so its bytes can be read after the request completes and before
            // Dispose releases it.
            DownloadHandler handle = webRequest.downloadHandler;

            yield return webRequest.SendWebRequest();
            Save(handle.data, outputFilePath);
            webRequest.Dispose();
            // Yielding to the end of the frame puts each copy in its own frame.
            yield return new WaitForEndOfFrame();
        }

        string[] filenames2 = new string[]
        {
            "Animal4D.dat",
            "Animal4D.xml"
        };

        foreach (string filename in filenames2)
        {
            string inputFilePath = Application.streamingAssetsPath + "/Vuforia/" + filename;
            string outputFilePath = Application.persistentDataPath + "/Vuforia/" + filename;
            if (!Directory.Exists(Path.GetDirectoryName(outputFilePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
            }

            UnityWebRequest webRequest = UnityWebRequest.Get(inputFilePath);
            DownloadHandler handle = webRequest.downloadHandler;

            yield return webRequest.SendWebRequest();
            Save(handle.data, outputFilePath);
            webRequest.Dispose();
            yield return new WaitForEndOfFrame();
        }

        // The scene loads only after all four files have been written.
        SceneManager.LoadScene("CardBoardPlusNewAnimal");
    }

    /// <summary>
    /// Writes the bytes, replacing any existing file, then logs whether the file now exists.
    /// </summary>
    void Save(byte[] data, string outputPath)
    {
        File.WriteAllBytes(outputPath, data);
        if (File.Exists(outputPath))
            Debug.Log("File successfully saved at: " + outputPath);
        else Debug.Log("Failure!! - File does not exist at: " + outputPath);
    }

}
