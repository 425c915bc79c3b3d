/// <summary>
/// Lock state of a stage, ordered Locked 0, Unlocked 1, Completed 2.
/// </summary>
public enum StageStatuses
{
    Locked,
    Unlocked,
    Completed
}
