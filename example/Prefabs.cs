// The prefabs the game instantiates by name, built in code.
public static class Prefabs
{
    public static void Register()
    {
    }
}
