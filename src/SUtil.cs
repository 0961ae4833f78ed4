/*
 * Shared helpers of the game's scripts.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class SUtil
{
    public static bool isPlaying => Application.isPlaying;

    /// <summary>
    /// The element at index, the index wrapping around the list (past the end it starts again,
    /// below zero it counts from the end); default when the list is null or empty.
    /// </summary>
    public static T Get<T>(this IList<T> list, int index)
    {
        if (list == null || list.Count == 0)
        {
            return default;
        }
        index %= list.Count;
        if (index < 0)
        {
            index += list.Count;
        }
        return list[index];
    }

    /// <summary>Whether the centre of the renderer's bounds is in the camera's view.</summary>
    public static bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
        Vector3 p = camera.WorldToScreenPoint(renderer.bounds.center);
        return p.z > 0f && p.x >= 0f && p.x <= camera.pixelWidth && p.y >= 0f && p.y <= camera.pixelHeight;
    }

    public static void EnableCG(CanvasGroup cg)
    {
        cg.alpha = 1f;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }

    public static void DisableCG(CanvasGroup cg)
    {
        cg.alpha = 0f;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    /// <summary>Destroys the object while playing, at once otherwise (in the editor).</summary>
    public static void DestroyIfInPlayMode(this Object obj)
    {
        if (isPlaying)
        {
            Object.Destroy(obj);
        }
        else
        {
            Object.DestroyImmediate(obj);
        }
    }
}
