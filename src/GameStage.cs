/// <summary>
/// One world of nine levels in the menu; WorldsWidgetScript sets its status.
/// </summary>
public class GameStage
{
	public StageStatuses StageStatus { get; set; }
}
