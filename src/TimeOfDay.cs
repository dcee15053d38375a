/// <summary>
/// Holds one static time of day shared by all scripts, starting at 0.3. IsNight is true only in the
/// narrow band between 0.89 and 0.91.
/// </summary>
public class TimeOfDay
{
    public static float timeOfDay = 0.3f;
    
    internal static bool IsNight()
    {
        return timeOfDay > 0.89f && timeOfDay < 0.91f;
    }
}
