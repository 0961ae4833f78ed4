/*
 * Empty MonoBehaviour with no fields or behaviour; it only attaches to GameObjects.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace TalroDor.Internal
{
    public class Confettis : MonoBehaviour
    {
    
    }

}
