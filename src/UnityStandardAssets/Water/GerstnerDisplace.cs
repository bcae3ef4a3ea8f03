/*
 * Adds nothing to Displace: it switches the same global keywords and needs the same WaterBase
 * component.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode, RequireComponent(typeof(WaterBase))]
    public class GerstnerDisplace : Displace
    { }
}
