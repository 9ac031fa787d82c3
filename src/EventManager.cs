/*
 * Keeps one multicast delegate per EventID and combines or removes handlers with + and -. Send
 * calls them synchronously in registration order.
 */
using System.Collections.Generic;

public delegate void EventHandle(params object[] param);

public enum EventID
{
    PlayGame,
    ReplayGame,
    PlayNextLevelGame,
    QuitGameScene,
    WithdrawMovement,
    GivePlayerSword,
    OnCreateGameComplete,
    OnMoveEnd,
    GameWin,
    GameLevelChange,
    GameNodeChange,
    PowerChange,
    ChangeQualitySetting,
    LoadingFadeIn,
    LoadingFadeOut,
    FadeOutComplete,
    ShowTip,
    ShowDesc,
}

/// <summary>
/// Game-wide events: handlers registered per EventID get the parameters given to Send.
/// </summary>
public class EventManager : Singleton<EventManager>
{
    private readonly Dictionary<EventID, EventHandle> _handles = new Dictionary<EventID, EventHandle>();

    public void Register(EventID id, EventHandle handle)
    {
        _handles.TryGetValue(id, out var handles);
        // When the ID is absent, handles stays null, and null plus the handle is the handle alone.
        // Registering the same handler twice makes it run twice.
        _handles[id] = handles + handle;
    }

    public void UnRegister(EventID id, EventHandle handle)
    {
        if (_handles.TryGetValue(id, out var handles))
        {
            // Removing the last handler leaves a null in the dictionary, which is why Send invokes
            // with ?.
            _handles[id] = handles - handle;
        }
    }

    public void Send(EventID id, params object[] param)
    {
        if (_handles.TryGetValue(id, out var handles))
        {
            // Delegates are immutable, so handlers added or removed during this call do not change
            // who runs now.
            handles?.Invoke(param);
        }
    }
}
