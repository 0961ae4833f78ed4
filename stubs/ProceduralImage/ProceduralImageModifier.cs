// Stand-in for the Procedural UI Image package's modifier base (UnityEngine.UI.ProceduralImage):
// a component beside a UI graphic that computes its corner radii; no mesh is built here.
using System;

namespace UnityEngine.UI.ProceduralImage
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ModifierIDAttribute : Attribute
    {
        public readonly string Name;
        public ModifierIDAttribute(string name) { Name = name; }
    }

    [DisallowMultipleComponent]
    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        Graphic graphic;
        protected Graphic _Graphic => graphic ??= GetComponent<Graphic>();
        public abstract Vector4 CalculateRadius(Rect imageRect);
    }
}
