/*
 * Each frame while its object is active, turns the hour held in time into a blend factor and tints
 * the water material's horizon color between the night and midday colors. The factor is 0 before
 * 5, ramps up to 1 by 8, holds at 1 until 18, ramps back down to 0 by 20 and stays 0 after that.
 */
using UnityEngine;

public class Daytime : MonoBehaviour
{



    public GameObject WaterMat;
    public Color NightWaterCol;
    public Color MidDayWaterCol;


    public float time;
    void Update()
    {
        if (!this.gameObject.active) return;

        // The colors are scaled to 0–255 here and divided by 255 again before use, so the result
        // is the same as a plain blend of the two colors.
        Vector3 MidDayWaterColFinall = new Vector3(255f * MidDayWaterCol.r, 255f * MidDayWaterCol.g, 255f * MidDayWaterCol.b);
        Vector3 NightWaterColFinall = new Vector3(255f * NightWaterCol.r, 255f * NightWaterCol.g, 255f * NightWaterCol.b);

        Vector3 ColV3;
        float ColInt;

        float t = time;

        if (t < 12)
        {
            if (t < 5)
            {
                ColInt = 0;
            }
            else if (t > 8)
            {
                ColInt = 1;
            }
            else
            {
                // Morning ramp: at t = 6.5 the factor is (6.5 − 5) / 3 = 0.5, halfway between the
                // night and midday colors.
                ColInt = (t - 5) / (8f - 5);
            }
        }
        else
        {
            if (t < 18)
            {
                ColInt = 1;
            }
            else if (t > 20)
            {
                ColInt = 0;
            }
            else
            {
                // Evening ramp runs downward: at t = 19 the factor is (20 − 19) / 2 = 0.5.
                ColInt = (20f - t) / (20 - 18);
            }
        }

        ColV3 = Vector3.Lerp(NightWaterColFinall, MidDayWaterColFinall, ColInt);
        // Reading material gives this renderer its own material instance, so renderers that share
        // the material are not tinted; alpha is always written as 0.
        WaterMat.GetComponent<MeshRenderer>().material.SetColor("_horizonColor", new Vector4(ColV3.x / 255f, ColV3.y / 255f, ColV3.z / 255f, 0));
    }
}
