/*
 * Eases GlobalFog height toward targetFogHight, or toward this object's y when targetOnSelf, once
 * StartFadeIn enables it; Reset snaps back to initFogHight.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class FadeInFog: MonoBehaviour
{
    GlobalFog gf;

    public float initFogHight;
    public float targetFogHight;
    public bool targetOnSelf;
    public float duration;

    void Awake()
    {
        gf = GetComponent<GlobalFog>();
        Reset();
    }

    void Update()
    {
        if(targetOnSelf)
        {
            targetFogHight = transform.position.y;
        }
        if (gf.height != targetFogHight)
        {
            // Each frame closes deltaTime/duration of the gap; it disables itself only on exact
            // equality.
            gf.height = Mathf.Lerp(gf.height, targetFogHight, Time.deltaTime / duration);
        } 
        else
        {
            enabled = false;
        }
    }

    public void Reset()
    {
        gf.height = initFogHight;
        enabled = false;
    }

    public void StartFadeIn()
    {
        enabled = true;
    }
}
