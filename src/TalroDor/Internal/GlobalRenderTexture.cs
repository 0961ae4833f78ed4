/*
 * Creatable asset sharing one RenderTexture reference; value, Get and Set come from IGlobalValue.
 */
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Renderer Texture", menuName = "AA/Global Variables/Create Global Renderer Texture")]
    public class GlobalRenderTexture : IGlobalValue<RenderTexture>
    {
    }

}
