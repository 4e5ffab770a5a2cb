using UnityEngine;

/// <summary>
/// Menu of the AR library scene: its notices and its panels, with the two tool buttons that toggle
/// panel 1 and panel 3.
/// </summary>
public class ARMenu : MonoBehaviour
{
    public static ARMenu curr;

    public GameObject[] panelNotif;
    public GameObject[] panelAR;

    void Awake()
    {
        curr = this;
    }

    public void toolsbtnfcn(int type)
    {
        if (type == 0)//left btn
        {
            panelAR[1].SetActive(!panelAR[1].activeSelf);
        }
        else//right btn
        {
            panelAR[3].SetActive(!panelAR[3].activeSelf);
        }
    }
}
