// Stand-ins for Unity's rendering assets (Material, Shader, Texture, Sprite, RenderTexture) and
// AnimationCurve: data only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public partial class Shader : Object
    {
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var p in source.properties) properties[p.Key] = p.Value; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => properties.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public void SetColor(string name, Color value) => properties[name] = value;
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public partial class RenderTexture : Texture
    {
    }

    public partial struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 size => new Vector2(width, height);
            }

    public partial class Sprite : Object
    {
    }

    [Serializable]
    public partial struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Evaluated by straight lines between the keys (Unity smooths them).</summary>
    [Serializable]
    public partial class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        /// <summary>
        /// Gives the same straight line as Linear, unlike Unity, whose EaseInOut curve starts and
        /// ends with flat tangents so it eases in and out.
        /// </summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            Linear(timeStart, valueStart, timeEnd, valueEnd);
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.LerpUnclamped(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine.Rendering { public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly } }
