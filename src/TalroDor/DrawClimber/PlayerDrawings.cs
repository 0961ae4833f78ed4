/*
 * Asset holding a list of Drawing entries. GetDrawing returns the entry at an index, or null when
 * the index is past the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "__PlayerDrawings", menuName = "AA/PlayerDrawings")]
    public class PlayerDrawings : ScriptableObject
    {
        [SerializeField] public List<Drawing> drawings = null;

        public Drawing GetDrawing(int index)
        {
            if(index  < drawings.Count)
            {
                return drawings[index];
            }
            return null;
        }
    }
}
