/// <summary>
/// Names a BasicUIObjectData group.
/// </summary>
public enum UIType
{
    NONE
}
