// Stand-in for the Unity engine: only the members the game calls (see README).
using System;

namespace UnityEngine
{
    // The clip's samples, interleaved by channel. A clip loaded without a file holds none.
    public sealed class AudioClip : Object
    {
        float[] m_Data = new float[0];
        int m_Samples;

        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length { get { return (float)m_Samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            clip.m_Data = new float[lengthSamples * channels];
            return clip;
        }

        // Copies from offsetSamples on, as far as the clip and the array reach.
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            int count = Math.Max(0, Math.Min(data.Length, m_Data.Length - start));
            Array.Copy(m_Data, start, data, 0, count);
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            int count = Math.Max(0, Math.Min(data.Length, m_Data.Length - start));
            Array.Copy(data, 0, m_Data, start, count);
            return true;
        }
    }
}
