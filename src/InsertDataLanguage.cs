/*
 * Each time it is enabled, sets this Text to the TitleName of the animal entry whose Name equals
 * the parent's name, with underscores shown as spaces.
 */
using UnityEngine;
using UnityEngine.UI;

public class InsertDataLanguage : MonoBehaviour
{
    private void OnEnable()
    {
        InsertData();
    }

    public void InsertData()
    {
        for (int j = 0; j < MainDataAnimal.current.animData.Length; j++)
        { 
            if (this.transform.parent.name == MainDataAnimal.current.animData[j].Name)
            {
                this.transform.GetComponent<Text>().text = MainDataAnimal.current.animData[j].TitleName.Replace("_", " ");
            }
        }
    }
}
