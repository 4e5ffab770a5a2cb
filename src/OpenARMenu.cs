/*
 * Returns from the library view to the AR menu. It swaps the menu panels, clears viewData,
 * silences and stops the voice-over through its singleton, resets the button icons and timer, and
 * scrolls the list back to its start.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class OpenARMenu : MonoBehaviour {

	public GameObject[] menu;
	public Scrollbar Scrollval;
    public void Clickue()
    {
        menu[0].SetActive(true);
        menu[2].SetActive(true);
        menu[3].SetActive(true);
        menu[1].SetActive(false);
        menu[4].SetActive(true);
        menu[6].SetActive(false);
        MainDataAnimal.current.viewData = false; //set mode library
        voiceover_Module_Script.Instance.AS.Stop();
        voiceover_Module_Script.Instance.AS.mute = true;
        voiceover_Module_Script.Instance.StopVoiceTimer();
        // Under both children of the active button, the first sub-child is hidden and the second
        // shown.
        voiceover_Module_Script.Instance.BtnActive.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        voiceover_Module_Script.Instance.BtnActive.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
        voiceover_Module_Script.Instance.BtnActive.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        voiceover_Module_Script.Instance.BtnActive.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        // timeleft is static, so this resets it for every user of the module.
        voiceover_Module_Script.timeleft = 0.0f;
        Scrollval.value = 0.0f;
    }
}
