/*
 * String extension methods that use a trailing "~" as a hidden marker. IsHidden tests for it, Hide
 * appends it once, Show removes one, and Toggle picks Show for true and Hide for false. Null or
 * empty input counts as hidden and logs an error.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public static class VisibilityHelper
{
    /// <summary>
    /// If the file name ends with ~, it is considered hidden
    /// </summary>
    /// <param name="fileNameWithExtension">The file name with extensions e.g. image.png~. Not the path.</param>
    public static bool IsHidden(this string fileNameWithExtension)
    {
        if (String.IsNullOrEmpty(fileNameWithExtension))
        {
            Debug.LogError("The file name is null or empty, therefore the path is considered hidden");
            return true;
        }

        return fileNameWithExtension.EndsWith("~");
    }

    public static string Hide(this string fileNameWithExtension)
    {
        // Names that are already hidden, null and empty included, come back unchanged, so "a.png~"
        // never gets a second tilde.
        if (!fileNameWithExtension.IsHidden())
        {
            fileNameWithExtension += "~";
        }

        return fileNameWithExtension;
    }

    public static string Show(this string fileNameWithExtension)
    {
        // The empty check keeps Remove away from an empty string. Only one tilde is removed, so
        // "a.png~~" becomes "a.png~".
        if (fileNameWithExtension.IsHidden() && !String.IsNullOrEmpty(fileNameWithExtension))
        {
            fileNameWithExtension = fileNameWithExtension.Remove(fileNameWithExtension.Length - 1, 1);
        }

        return fileNameWithExtension;
    }

    public static String Toggle(this string fileNameWithExtension, bool enable)
    {
        return enable ? fileNameWithExtension.Show() : fileNameWithExtension.Hide();
    }
}
