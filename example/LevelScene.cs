// The scene the engine would load from the game's asset files, built in code.
public static class LevelScene
{
    public static void Build()
    {
    }
}
