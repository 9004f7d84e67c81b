// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // A device without a microphone: there are no devices and nothing is recorded.
    public static class Microphone
    {
        public static string[] devices { get { return new string[0]; } }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) { return null; }

        public static void End(string deviceName) { }

        public static int GetPosition(string deviceName) { return 0; }

        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
        {
            minFreq = 0;
            maxFreq = 0;
        }
    }
}
