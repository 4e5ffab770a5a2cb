/*
 * Shows and hides a UI or scene object, optionally with a DOTween move or scale animation set in
 * the inspector. Activate enables the GameObject at once, sets the start pose and tweens to the
 * target. It raises OnActivated immediately and OnTweenEnd when the tween completes. Deactivate
 * runs the deactivation tween; on completion, or at once when the instant flag is set, it raises
 * OnDeactivated and OnTweenEnd, clears IsShowing and may disable the object. Hide and Unhide only
 * change the alpha of an attached Image and leave the object active.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BasicUIObject : MonoBehaviour
{
    public delegate void BasicUIAction();
    public event BasicUIAction OnActivated;
    public event BasicUIAction OnDeactivated;

    public delegate void UIAction();
    public event UIAction OnTweenEnd;

    public TweenTransitionData TransitionDataActive { get { return _TransitionDataActive; } }
    public TweenTransitionData TransitionDataDeactive { get { return _TransitionDataDeactive; } }

    /// <summary>
    /// When true, Activate only enables the GameObject: no tween runs, IsShowing is not set, and
    /// neither OnActivated nor OnTweenEnd is raised.
    /// </summary>
    [SerializeField] private bool _IsInstanTransitionActive;
    [SerializeField] private TweenTransitionData _TransitionDataActive;
    /// <summary>
    /// When true, Deactivate skips the tween and runs OnTransitionEnd immediately.
    /// </summary>
    [SerializeField] private bool _IsInstanTransitionDeactive;
    [SerializeField] private TweenTransitionData _TransitionDataDeactive;

    /// <summary>
    /// Set by an animated Activate and cleared in OnTransitionEnd.
    /// </summary>
    public bool IsShowing;

    private Transform _Transform;

    private RectTransform _RectTransform;

    private Image _Image;

    #region unity monobehaviour

    void Awake()
    {
        _Transform = transform;
        // Null when the object has no RectTransform; the move branches then tween localPosition
        // instead of anchoredPosition.
        _RectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    public void Activate()
    {
        if (_IsInstanTransitionActive)
        {
            this.gameObject.SetActive(true);
            return;
        }

        // Awake of an object that was never active has not run yet, so _Transform may still be
        // null here; the SetActive(true) below triggers that Awake, which fills _RectTransform
        // before the move branch reads it.
        if (_Transform == null) _Transform = transform;
        if (_Transform == null) return;
        IsShowing = true;
        this.gameObject.SetActive(true);

        // The start pose is written before tweening so every show plays from the same point. Only
        // MOVING and SCALING start a tween; any other type just shows the object and raises
        // OnActivated.
        if (_TransitionDataActive.TransitionType == TweenTransitionType.MOVING)
        {
            if (_RectTransform == null)
            {
                _Transform.localPosition = _TransitionDataActive.StartPosition;
                _Transform.DOLocalMove(_TransitionDataActive.TargetPosition, _TransitionDataActive.TransitionTime).
                SetEase(_TransitionDataActive.EaseType).OnComplete(OnActiveTransitionEnd);
            }
            else
            {
                _RectTransform.anchoredPosition = _TransitionDataActive.StartPosition;
                _RectTransform.DOAnchorPos(_TransitionDataActive.TargetPosition, _TransitionDataActive.TransitionTime).
                SetEase(_TransitionDataActive.EaseType).OnComplete(OnActiveTransitionEnd);
            }
        }
        else if (_TransitionDataActive.TransitionType == TweenTransitionType.SCALING)
        {
            _Transform.localScale = _TransitionDataActive.StartScale;
            _Transform.DOScale(_TransitionDataActive.TargetScale, _TransitionDataActive.TransitionTime).
            SetEase(_TransitionDataActive.EaseType).OnComplete(OnActiveTransitionEnd);
        }

        // Raised right after the tween starts, not when it ends; completion is signalled through
        // OnTweenEnd.
        if (OnActivated != null) OnActivated();
    }

    public void Deactivate()
    {
        if (_IsInstanTransitionDeactive)
        {
            OnTransitionEnd();
            return;
        }

        if (_Transform == null) _Transform = transform;
        if (_Transform == null) return;

        // Same pose logic as Activate but with the deactivation data; completion goes to
        // OnTransitionEnd, which finishes the hide.
        if (_TransitionDataDeactive.TransitionType == TweenTransitionType.MOVING)
        {
            if (_RectTransform == null)
            {
                _Transform.localPosition = _TransitionDataDeactive.StartPosition;
                _Transform.DOLocalMove(_TransitionDataDeactive.TargetPosition, _TransitionDataDeactive.TransitionTime).
                SetEase(_TransitionDataDeactive.EaseType).OnComplete(OnTransitionEnd);
            }
            else
            {
                _RectTransform.anchoredPosition = _TransitionDataDeactive.StartPosition;
                _RectTransform.DOAnchorPos(_TransitionDataDeactive.TargetPosition, _TransitionDataDeactive.TransitionTime).
                SetEase(_TransitionDataDeactive.EaseType).OnComplete(OnTransitionEnd);
            }
        }
        else if (_TransitionDataDeactive.TransitionType == TweenTransitionType.SCALING)
        {
            _Transform.localScale = _TransitionDataDeactive.StartScale;
            _Transform.DOScale(_TransitionDataDeactive.TargetScale, _TransitionDataDeactive.TransitionTime).
            SetEase(_TransitionDataDeactive.EaseType).OnComplete(OnTransitionEnd);
        }
    }

    private void OnActiveTransitionEnd()
    {
        if (OnTweenEnd != null) OnTweenEnd();
    }

    /// <summary>
    /// Shared end of a deactivation, reached from the instant path or a tween callback. Handlers
    /// run before IsShowing is cleared and before the object is disabled, so they still see it
    /// showing and active.
    /// </summary>
    private void OnTransitionEnd()
    {
        if (OnDeactivated != null) OnDeactivated();
        if (OnTweenEnd != null) OnTweenEnd();

        IsShowing = false;

        // IsHideOnEnd is read only from the deactivation data; with false the object stays active
        // in its end pose.
        if (_TransitionDataDeactive.IsHideOnEnd) this.gameObject.SetActive(false);
    }

    public void Hide()
    {
        // Looked up on every call; with no Image on the object, nothing changes.
        _Image = GetComponent<Image>();
        if (_Image != null)
        {
            Color tempColor = _Image.color;
            tempColor.a = 0f;   //alpa set to zero
            _Image.color = tempColor;
        }
    }
    public void Unhide()
    {

        _Image = GetComponent<Image>();
        if (_Image != null)
        {
            Color tempColor = _Image.color;
            // Sets full opacity rather than restoring the alpha the Image had before Hide.
            tempColor.a = 1f;
            _Image.color = tempColor;
        }

    }
}
