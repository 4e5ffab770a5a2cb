/*
 * Holds an Inspector-editable array of voData entries, exposed through the read-write VoData
 * property.
 */
using UnityEngine;

public class languageData : MonoBehaviour
{
    [SerializeField]
    private voData[] _voData;

    public voData[] VoData
    {
        get
        {
            return _voData;
        }
        set
        {
            _voData = value;
        }
    }
}
