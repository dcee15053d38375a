/*
 * Each frame, samples the configured gradients at the current TimeOfDay value. The results set the
 * sky material's top and bottom colors, the fog color, the sun's light color and the outline
 * effect's far color.
 */
using Bodega;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class DayAndNight : MonoBehaviour
{

    public Material mat;
    public Light sun;
    public Gradient topSkyColor;
    public Gradient botSkyColor;
    public Gradient sunColor;

    public Gradient fog;
    public Gradient outlineFarColor;
    private PostProcessOutline outline;
    public PostProcessVolume vol;
    // Start is called before the first frame update
    void Start()
    {
        // Caches the outline settings from the volume profile, because Update writes to them every
        // frame.
        vol.profile.TryGetSettings(out outline);
    }

    // Update is called once per frame
    void Update()
    {
        mat.SetColor("_TopColor", topSkyColor.Evaluate(TimeOfDay.timeOfDay));
        mat.SetColor("_BotColor", botSkyColor.Evaluate(TimeOfDay.timeOfDay));
        RenderSettings.fogColor = fog.Evaluate(TimeOfDay.timeOfDay);
        sun.color = sunColor.Evaluate(TimeOfDay.timeOfDay);

        outline.farColor.value = outlineFarColor.Evaluate(TimeOfDay.timeOfDay);

    }
}
