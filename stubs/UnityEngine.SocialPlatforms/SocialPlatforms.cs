// Stand-in for the engine's social platforms namespace, which System_Main imports and calls nothing from.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
	}
}
