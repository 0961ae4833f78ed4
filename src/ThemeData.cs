/*
 * Serializable class implementing IThemeData with no members of its own.
 */
using TalroDor.Internal;
using TalroDor.DrawClimber.Upgrade;
using UnityEngine;

[System.Serializable]
public class ThemeData : IThemeData
{
   
}
