// Stand-in members the rewarded-video modules, the button animations and the particle controls
// call: the Animator's playback speed, its bools and triggers by name or by hash (a name's hash is
// remembered, so a trigger set by hash is kept under its name), and whether a particle system emits.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator
    {
        static readonly Dictionary<int, string> hashed = new Dictionary<int, string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1f;

        public static int StringToHash(string name)
        {
            int h = 0;
            foreach (char c in name) h = unchecked(h * 31 + c);
            hashed[h] = name;
            return h;
        }

        public void SetTrigger(int id) => SetTrigger(hashed.TryGetValue(id, out var n) ? n : id.ToString());
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public partial class ParticleSystem
    {
        public bool isEmitting => isPlaying;
    }
}
