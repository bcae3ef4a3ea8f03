/*
 * Each frame, in the editor as well, scrolls the water's wave texture offset. It reads WaveSpeed
 * and _WaveScale from the renderer's shared material and writes _WaveOffset as speed × (time / 20)
 * × scale, with each component wrapped into [0, 1). Because it edits sharedMaterial, every
 * renderer that uses the material scrolls together.
 */
using UnityEngine;


namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        void Update()
        {
            Renderer render = GetComponent<Renderer>();
            if (!render)
            {
                return;
            }

            Material mat = render.sharedMaterial;
            if (!mat)
            {
                return;
            }

            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");

            // Example: with WaveSpeed.x = 1.5, _WaveScale = 0.5 and Time.time = 40, t = 2 and
            // offset.x = 1.5 × 1 = 1.5, which Repeat wraps to 0.5.
            float t = Time.time / 20.0f;
            Vector4 offset = waveSpeed * (t * waveScale);

            Vector4 offsetClamped = new Vector4(
                Mathf.Repeat(offset.x, 1.0f),
                Mathf.Repeat(offset.y, 1.0f),
                Mathf.Repeat(offset.z, 1.0f),
                Mathf.Repeat(offset.w, 1.0f));
            mat.SetVector("_WaveOffset", offsetClamped);
        }
    }
}
