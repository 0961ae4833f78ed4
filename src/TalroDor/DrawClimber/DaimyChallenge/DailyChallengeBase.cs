/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using TalraTia.Tool.Utilities;
using TalraTia.Tool.Rewards;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using Sirenix.OdinInspector;



namespace TalroDor.DrawClimber.DaimyChallenge
{
    public class DailyChallengeBase : MonoBehaviour
    {
		
	}
}
