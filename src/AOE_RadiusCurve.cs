using UnityEngine;

public class AOE_RadiusCurve : MonoBehaviour
{
    public AnimationCurve curve;
    private AOE aoe;
    private float elapsed;
    // Start is called before the first frame update
    void Start()
    {
        aoe = GetComponent<AOE>();
    }

    // Update is called once per frame
    void Update()
    {
        // Time since Start is the x input of the curve, so the curve's x axis is in seconds.
        elapsed += Time.deltaTime;
        aoe.radiusMultiplier = curve.Evaluate(elapsed);
    }
}
