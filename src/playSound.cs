/*
 * Plays clip i from AC on the assigned AudioSource, replacing its current clip.
 */
using UnityEngine;

public class playSound : MonoBehaviour {
    public AudioClip[] AC;
    public AudioSource AS;
    public void playaudio(int i)
    {
        AS.clip = AC[i];
        AS.Play();
    }
}
