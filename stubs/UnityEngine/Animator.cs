// Stand-in for Unity's Animator and SpriteRenderer: no animation is played; the animator keeps
// the triggers set, the bools and the states played, the sprite renderer its sprite.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
