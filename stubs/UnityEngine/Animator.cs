// Stand-in for Unity's Animator and SpriteRenderer: no animation is played; the animator keeps
// the triggers set and the states played, the sprite renderer its sprite.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
