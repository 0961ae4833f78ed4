/*
 * Declares a button type that adds nothing to ButtonScaleAnim and inherits all of its behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal
{
    public class AnimButton : ButtonScaleAnim
    {

    }

}
