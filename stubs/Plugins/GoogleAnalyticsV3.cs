// Stand-in for the Google Analytics V3 plug-in: an analytics service, plain. It keeps the
// screens logged and whether a session is open; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public readonly List<string> screensLogged = new List<string>();
    public bool sessionOpen;
    public void StartSession() { sessionOpen = true; }
    public void StopSession() { sessionOpen = false; }
    public void LogScreen(string title) { screensLogged.Add(title); }
}
