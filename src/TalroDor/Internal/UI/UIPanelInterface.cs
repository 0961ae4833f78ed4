/*
 * Holds a reference to the UIPanelContainer this panel works with.
 */
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class UIPanelInterface : AAMonoBehaviour
    {
        public UIPanelContainer container;
    }
}
