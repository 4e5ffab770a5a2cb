/// <summary>
/// How a BasicUIObject moves between its states; NONE runs no tween.
/// </summary>
public enum TweenTransitionType
{
    NONE,
    MOVING,
    SCALING
}
