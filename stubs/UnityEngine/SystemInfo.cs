// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // A fixed, plain Android phone.
    public static class SystemInfo
    {
        public static string deviceName { get { return "Android Phone"; } }
        public static string deviceModel { get { return "Android Phone"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int processorCount { get { return 4; } }
        public static string processorType { get { return "ARMv7 VFPv3 NEON"; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static int graphicsShaderLevel { get { return 30; } }
        public static int graphicsPixelFillrate { get { return -1; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static bool supportsImageEffects { get { return true; } }
        /// <summary>
        /// The format is ignored and every format reports as supported, while Unity answers per
        /// format for the actual device.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
    }
}
