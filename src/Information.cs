/// <summary>
/// Per-page notices screen. main.cs never enters PHASE_INFORMATION, so only the inherited
/// IsExited is used.
/// </summary>
public class Information : Task
{
}
