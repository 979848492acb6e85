/// <summary>
/// Missions screen panel.
/// </summary>
public class UIMissionController : UIPanelGeneric {
}
