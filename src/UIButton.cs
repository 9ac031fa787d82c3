/// <summary>
/// The game's button type; it clicks like any UI button.
/// </summary>
public class UIButton : UnityEngine.UI.Button
{
}
