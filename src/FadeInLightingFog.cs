/*
 * After StartFadeIn snaps fog back through Reset, eases the scene fog start and end distances from
 * start.start and target.start toward start.end and target.end.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class FadeInLightingFog: MonoBehaviour
{
    public float duration;


    [SerializeField]
    private RangeFloatSerializable start;

    [SerializeField]
    private RangeFloatSerializable target;

    void Awake()
    {
        Reset();
    }

    void Update()
    {
        // Each frame closes deltaTime/duration of the gap, about 0.8% at 60 fps with duration 2;
        // it never disables itself.
        RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, start.end, Time.deltaTime / duration);
        RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, target.end, Time.deltaTime / duration);
    }

    public void Reset()
    {
        RenderSettings.fogStartDistance = start.start;
        RenderSettings.fogEndDistance = target.start;
        enabled = false;
    }

    public void StartFadeIn()
    {
        Reset();
        enabled = true;
    }

}
