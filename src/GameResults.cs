/// <summary>
/// The results of the last game, kept across scenes. DataManager saves and loads them.
/// </summary>
public static class GameResults
{
    public static bool dead;
    public static bool victorious;
    public static float timeInGame;
}
