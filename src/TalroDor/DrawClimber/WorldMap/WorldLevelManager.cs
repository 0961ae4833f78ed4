/*
 * World-map level manager whose Start, OnClickedButtonPlay and DOStart only call the
 * IWorldLevelManager versions. Start also runs in edit mode, and DOStart is on the context menu.
 */
using UnityEngine;
using DG.Tweening;

using TalroDor.Internal;

namespace TalroDor.DrawClimber.WorldMap
{
    [ExecuteInEditMode]
    public class WorldLevelManager : IWorldLevelManager
    {
        public override void Start()
        {
            base.Start();
        }
        public override void OnClickedButtonPlay()
        {
            base.OnClickedButtonPlay();
        }
        [ContextMenu("DOStart")]
        public override void DOStart()
        {
            base.DOStart();
        }
    }
}
