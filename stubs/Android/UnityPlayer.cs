// Stand-in for the Android side of the Unity player: the activity the game reaches through AndroidJavaClass (see README).
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static GameActivity currentActivity = new GameActivity();
    }
}
