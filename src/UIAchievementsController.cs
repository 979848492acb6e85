/// <summary>
/// Achievements screen panel.
/// </summary>
public class UIAchievementsController : UIPanelGeneric {
}
