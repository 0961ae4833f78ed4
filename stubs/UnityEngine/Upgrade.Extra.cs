// Stand-in for Unity's Animator.Play (the state played is kept) and Color.grayscale (the colour's
// luminance), as the upgrade buttons call them.
namespace UnityEngine
{
    public partial class Animator
    {
        public string statePlayed;
        public void Play(string stateName) => statePlayed = stateName;
    }

    public partial struct Color
    {
        public float grayscale => 0.299f * r + 0.587f * g + 0.114f * b;
    }
}
