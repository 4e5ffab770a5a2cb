/*
 * Groups BasicUIObjects under a UIType name so they can be shown or hidden together; Activate and
 * Deactivate forward to each element in array order.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BasicUIObjectData
{
    public UIType Name;

    [SerializeField] private BasicUIObject[] _BasicUIObjects;

    #region unity monobehaviour

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    #endregion

    public void Activate()
    {
        for(int i = 0; i < _BasicUIObjects.Length; i++)
        {
            _BasicUIObjects[i].Activate();
        }
    }

    public void Deactivate()
    {
        for (int i = 0; i < _BasicUIObjects.Length; i++)
        {
            _BasicUIObjects[i].Deactivate();
        }
    }
}
