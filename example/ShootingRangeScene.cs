// The scene the engine would load from the game's asset files, built in code.
public static class ShootingRangeScene
{
    public static void Build()
    {
    }
}
