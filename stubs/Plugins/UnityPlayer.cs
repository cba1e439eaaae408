// Stands in for the Java side of the Unity player (com.unity3d.player.UnityPlayer), reached through
// AndroidJavaClass by name: currentActivity is a plain object handed on to the Java-side plug-ins.
namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static readonly object currentActivity = new object();
	}
}
