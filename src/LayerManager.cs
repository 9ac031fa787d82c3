using UnityEngine;

/// <summary>
/// Ray-cast masks of the layers the game puts objects on.
/// </summary>
public static class LayerManager
{
    public static int GameNodeMask => LayerMask.GetMask("GameNode");

    public static int GameFloorMask => LayerMask.GetMask("GameFloor");

    public static int UIModelMask => LayerMask.GetMask("UIModel");
}
