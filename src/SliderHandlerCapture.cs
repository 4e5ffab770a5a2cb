/*
 * Acts as a two-position scroll switch between photo mode (0) and video mode (1). On drag end the
 * scrollbar value is rounded and applied. While no finger touches the screen, Update eases the
 * scrollbar toward that value. ChangeCaptureMode shows the matching controls and highlights the
 * matching label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SliderHandlerCapture : MonoBehaviour, IEndDragHandler
{
    private RectTransform _scrollContent;
    private Scrollbar _scrollBar;
    public float valueScroll;

    public GameObject startRecord;
    public GameObject stopRecord;
    public GameObject nextButton;
    public GameObject prevButton;

   
    private void Start()
    {
        _scrollBar = transform.GetChild(1).GetComponent<Scrollbar>();
        _scrollBar.value = 0;
    }

    private void Update()
    {
        if (Input.touchCount == 0)
        {
            // Lerp factor is deltaTime × 2; at 60 fps the bar closes about 3.3% of the remaining
            // gap per frame.
            _scrollBar.value = Mathf.Lerp(_scrollBar.value, valueScroll, Time.deltaTime*2f);
        }
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        // Rounds to the nearest end, e.g. 0.6 → 1, 0.4 → 0.
        valueScroll = Mathf.Round(_scrollBar.value);
        ChangeCaptureMode((int)valueScroll);
    }

    public void ChangeCaptureMode (int x)
    {
        // x is an int, so only 0 or below selects photo mode.
        if (x < 0.5)
        {
            startRecord.SetActive(false);
            stopRecord.SetActive(false);
            prevButton.SetActive(false);
            nextButton.SetActive(true);
            transform.GetChild(0).GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 1);
            transform.GetChild(0).GetChild(1).GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
        }
        else 
        {
            startRecord.SetActive(true);
            prevButton.SetActive(true);
            nextButton.SetActive(false);
            transform.GetChild(0).GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
            transform.GetChild(0).GetChild(1).GetComponent<Text>().color = new Color(1, 1, 1, 1);
        }
    }

    public void ChangeScrollValue(float value)
    {
        // The cast truncates, so 0.7 selects photo mode while valueScroll keeps 0.7, the point
        // Update eases toward.
        ChangeCaptureMode((int)value);
        valueScroll = value;
    }
}
