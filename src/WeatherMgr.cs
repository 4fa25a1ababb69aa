using System.Collections;
using UnityEngine;

/// <summary>
/// The level's weather: fog of some density and a changed sky, both set per level; a boss's death
/// brings them back to clear.
/// </summary>
public class WeatherMgr : MonoBehaviour
{
    public static WeatherMgr Instance;
    public bool isFog;
    public bool isSky;
    public float fogDensity;

    void Awake()
    {
        Instance = this;
    }

    // Fades the fog to the given density over fadeTm seconds; at 0 the level has no fog.
    public void BackFog(float density, float fadeTm)
    {
        StartCoroutine(FadeFog(density, fadeTm));
    }

    IEnumerator FadeFog(float density, float fadeTm)
    {
        float startDensity = fogDensity;
        for (float t = 0; t < fadeTm; t += Time.deltaTime)
        {
            fogDensity = Mathf.Lerp(startDensity, density, t / fadeTm);
            yield return null;
        }
        fogDensity = density;
        isFog = density > 0;
    }

    public void BackSky(int sky)
    {
        isSky = false;
    }
}
