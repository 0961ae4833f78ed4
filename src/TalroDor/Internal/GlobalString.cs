/*
 * Shared string asset that converts implicitly to string, so it can be passed wherever a string is
 * expected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine.Serialization;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global String>", menuName = "AA/Global Variables/Create Global String")]
    public class GlobalString : IGlobalValue<string>
    {
    public GlobalString(string s)
    {
        Debug.LogWarning("tu n es pas censé creer par code un scriiptable object en mémoire");
        Set(s);
    }

    protected GlobalString()
    {
        
    }

    /// <summary>
    /// Reads through Get, so a null GlobalString throws here instead of converting to null.
    /// </summary>
    public static implicit operator string(GlobalString d) => d.Get();

    /// <summary>
    /// Always throws; a plain string cannot be cast into this asset.
    /// </summary>
    public static explicit operator GlobalString(string b) => throw new Exception("tu n es pas censé faire ce cast");
    
    public override string ToString() => Get();
    }

}
