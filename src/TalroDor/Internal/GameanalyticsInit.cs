/*
 * Holds a settings reference; its Awake and Start have empty bodies and do nothing.
 */
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal
{
    public class GameAnalyticsInit : MonoBehaviour
    {
        public QuadaNoSettings settings;

        private void Awake()
        {
           
        }

        private void Start()
        {
           
        }
    }
}
