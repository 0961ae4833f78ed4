/*
 * A random whole number from 0 to 99 for the named use.
 */
using UnityEngine;

public static partial class AARandom
{
    public static int GetRandom100(string key)
    {
        return Random.Range(0, 100);
    }
}
