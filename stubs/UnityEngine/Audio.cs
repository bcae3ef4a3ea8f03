// Stand-in for the engine's audio listener; there is no audio device, nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}
}
