/*
 * Loads the default sprite from Resources once and caches it; IsEmptySprite tells whether a sprite
 * is that shared default, and reloads it if the cached object was destroyed.
 */
using UnityEngine;

public static class EmptySprite
{
    #region Methods

    private static Sprite instance;

    public static Sprite Get()
    {
        if (instance == null)
        {
            instance = Resources.Load<Sprite>("procedural_ui_image_default_sprite");
        }

        return instance;
    }

    public static bool IsEmptySprite(Sprite s)
    {
        if (Get() == s)
            return true;

        return false;
    }

    #endregion
}
