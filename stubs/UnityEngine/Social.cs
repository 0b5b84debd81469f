// Stand-in for Unity 4's engine (UnityEngine): the social platform namespaces, present only so the code compiles.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform { }
}
