/*
 * Inspector settings for one show or hide animation of BasicUIObject; TransitionType selects
 * whether the position pair or the scale pair is used.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class TweenTransitionData
{
    public Ease EaseType;
    public float TransitionTime;
    public TweenTransitionType TransitionType;

    [Header("Move Transition Data")]
    public Vector3 StartPosition;
    public Vector3 TargetPosition;

    [Header("Scale Transition Data")]
    public Vector3 StartScale;
    public Vector3 TargetScale;

    /// <summary>
    /// Read only from the deactivation data, where it disables the object once the transition ends.
    /// </summary>
    public bool IsHideOnEnd = true;

}
