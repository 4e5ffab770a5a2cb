/*
 * Holds an Inspector-assigned array of UI Text components.
 */
using UnityEngine;
using UnityEngine.UI;

public class textEditObject : MonoBehaviour
{
    public Text[] textObject;

}
