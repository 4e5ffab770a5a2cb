using UnityEngine.EventSystems;

/// <summary>
/// Sent up the hierarchy by a slot after a drop, so the owner can rebuild what the slots hold.
/// </summary>
public interface IHasChanged : IEventSystemHandler
{
    void HasChanged();
}
