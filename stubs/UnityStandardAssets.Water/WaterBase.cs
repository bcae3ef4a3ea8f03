// Stand-in for the standard-assets water base component that Displace and GerstnerDisplace require.
using UnityEngine;

namespace UnityStandardAssets.Water
{
	public class WaterBase : MonoBehaviour
	{
	}
}
