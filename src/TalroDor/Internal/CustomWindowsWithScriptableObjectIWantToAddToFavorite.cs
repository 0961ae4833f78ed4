/*
 * A ScriptableObject singleton whose INIT stores this asset as the shared _instance.
 */
using UnityEngine;
using TalroDor.Internal.Settings;
using DG.Tweening;
namespace TalroDor.Internal
{
    public class CustomWindowsWithScriptableObjectIWantToAddToFavorite : SOSingleton<CustomWindowsWithScriptableObjectIWantToAddToFavorite>
    {
        public override void INIT()
        {
            _instance = this;
        }

    }
}
