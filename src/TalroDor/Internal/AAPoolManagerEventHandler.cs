/*
 * Survives scene loads and, when told the main scene will reload, asks the pool manager found in
 * Awake to despawn everything it spawned.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class AAPoolManagerEventHandler : MonoBehaviour
    {
        private IAAPoolManager iAaPoolManager;
        void Awake()
        {
            iAaPoolManager = FindObjectOfType<IAAPoolManager>();
            DontDestroyOnLoad(this.gameObject);
        }

        private void DespawnAll()
        {
            iAaPoolManager.DespawnAll();
        }

        public void MainSceneWillBeReloaded()
        {
            DespawnAll();
        }
    }
}
