/*
 * Registers a global-variables asset type in the editor's create-asset menu, adding no members.
 */
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [CreateAssetMenu(fileName = "_____________GlobalVariables", menuName = "AA/GlobalVariables")]
    public class GlobalVariables : IGlobalVariables
    {
    }
}
