/// <summary>
/// The fight's result, set by Health before it loads the title scene.
/// </summary>
public static class WinLose
{
    public static bool won;
    public static bool lost;
}
