/*
 * Steps through the children of objEdit3, showing one animal at a time. changeAnimal hides the
 * current child and moves posAnimal forward (type 0) or back (type 1), wrapping at either end. It
 * then shows the new child and resets the scale of the second child of its first four parts.
 * nextGenerator does each step and skips fixed indices that depend on typeLib. onCamera reads
 * typeLib from PlayerPrefs a quarter second after start, using 1 when the key is missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class hollowMode : MonoBehaviour
{
    public Transform objEdit3;


    /// <summary>
    /// The initial 2 is used only if changeAnimal runs before onCamera.
    /// </summary>
    int typeLib=2;
    public int posAnimal;

    public void changeAnimal(int type)
    {
        objEdit3.GetChild(posAnimal).gameObject.SetActive(false);

        if (type == 0)
        {
            // Wrap example: with 33 children, a forward step from index 32 gives 0, and a back
            // step from 0 gives 32.
            if (posAnimal < objEdit3.childCount-1)
            {
                nextGenerator(type);

            }
            else
            {
                posAnimal = 0;
            }
        }
        else if (type == 1)
        {
            if (posAnimal > 0)
            {
                nextGenerator(type);

            }
            else
            {
                posAnimal = objEdit3.childCount-1;
            }
        }

        objEdit3.GetChild(posAnimal).gameObject.SetActive(true);

        // Each animal must have at least four children, each with at least two children, or
        // GetChild throws.
        for (int i = 0; i < 4; i++) { 
            objEdit3.GetChild(posAnimal).GetChild(i).GetChild(1).transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    void Start()
    {
        StartCoroutine(onCamera());

    }

     System.Collections.IEnumerator onCamera()
    {
        // Until this delay ends, objEdit3 keeps its scene state and typeLib keeps 2.
        yield return new WaitForSeconds(0.25f);

        objEdit3.gameObject.SetActive(true);
        posAnimal = 0;
        if (PlayerPrefs.HasKey("typeLib"))
        {
            typeLib = PlayerPrefs.GetInt("typeLib");
        }
        else
        {
            typeLib = 1;
        }
    }

    public void nextGenerator(int type)
    {
        // Each backward table mirrors its forward one, so a step forward then back returns to the
        // start, e.g. typeLib 1: 2 to 5, then 5 to 2. A typeLib other than 0, 1 or 2 leaves
        // posAnimal unchanged.
        if (type == 0) // kanan
        {
            Debug.LogWarning("TYPE: " + typeLib);
            Debug.LogWarning("posanimal: " + posAnimal);

            if (typeLib == 0)
            {
                if (posAnimal == 3) { posAnimal = posAnimal + 3; }
                else if (posAnimal == 11 || posAnimal == 17 || posAnimal == 19 || posAnimal == 22 || posAnimal == 24 || posAnimal == 29) { posAnimal = posAnimal + 2; }
                else { posAnimal = posAnimal + 1; }
            }
            else if (typeLib == 1)
            {
                if (posAnimal == 2) { posAnimal = posAnimal + 3; }
                else if (posAnimal == 10 || posAnimal == 16 || posAnimal == 18 || posAnimal == 21 || posAnimal == 23 || posAnimal == 28) { posAnimal = posAnimal + 2; }
                else { posAnimal = posAnimal + 1; }
            }
            else if (typeLib == 2)
            {
                // Skips 3 and 5 singly, so forward from 2 goes 2, 4, 6.
                if (posAnimal == 2 || posAnimal == 4 || posAnimal == 10 || posAnimal == 16 || posAnimal == 18 || posAnimal == 21 || posAnimal == 23 || posAnimal == 28) { posAnimal = posAnimal + 2; }
                else { posAnimal = posAnimal + 1; }
            }
           
        }
        else if (type == 1) // kiri
        {

            Debug.LogWarning("TYPE: " + typeLib);
            Debug.LogWarning("posanimal: " + posAnimal);
            if (typeLib == 0)
            {
                if (posAnimal == 6) { posAnimal = posAnimal - 3; }
                else if (posAnimal == 13 || posAnimal == 19 || posAnimal == 21 || posAnimal == 24 || posAnimal == 26 || posAnimal == 31) { posAnimal = posAnimal - 2; }
                else { posAnimal = posAnimal - 1; }
            }
            else if (typeLib == 1)
            {
                if (posAnimal == 5) { posAnimal = posAnimal - 3; }
                else if (posAnimal == 12 || posAnimal == 18 || posAnimal == 20 || posAnimal == 23 || posAnimal == 25 || posAnimal == 30) { posAnimal = posAnimal - 2; }
                else { posAnimal = posAnimal - 1; }
            }
            else if (typeLib == 2)
            {
                if (posAnimal == 4 || posAnimal == 6 || posAnimal == 12 || posAnimal == 18 || posAnimal == 20 || posAnimal == 23 || posAnimal == 25 || posAnimal == 30) { posAnimal = posAnimal - 2; }
                else { posAnimal = posAnimal - 1; }
            }

        }
    }
    
    public void backScene()
    {
        // The named scene must be in the build's scene list for LoadScene to find it.
        SceneManager.LoadScene("CardBoardPlusNewAnimal");

    }

}
