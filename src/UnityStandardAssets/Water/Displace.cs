/*
 * Switches the global shader keywords for water vertex displacement along with this component:
 * enabling it turns displacement on for every shader using the keywords, and disabling it turns
 * displacement off. Awake runs the handler that matches the current enabled state, so the keywords
 * agree with the component from the start.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode, RequireComponent(typeof(WaterBase))]
    public class Displace : MonoBehaviour
    {
        public void Awake()
        {
            if (enabled)
            {
                OnEnable();
            }
            else
            {
                OnDisable();
            }

        }

        public void OnEnable()
        {
            // The keywords are always set as a pair, so only one of ON and OFF is enabled at any
            // time.
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
        }

        public void OnDisable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
        }
    }
}
