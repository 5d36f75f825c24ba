// Stand-in for the Unity engine's AudioSource and UnityEngine.Audio.AudioMixer: a source keeps its pitch
// and whether it was told to play; a mixer keeps its exposed float parameters. No sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // Every parameter once set counts as exposed.
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            exposed[name] = value;
            return true;
        }

        // False (and 0) for a parameter that was never exposed.
        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}
