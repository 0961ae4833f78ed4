/*
 * Declares a MonoBehaviour whose one public hook, OnDrawInSameLevelDone, has an empty body, so
 * calling it changes nothing.
 */
using UnityEngine;

using TalraTia.Tool.Utilities;
using TalraTia.Tool.Rewards;
using TalroDor.Internal;
using TalroDor.Internal.Settings;


namespace TalroDor.DrawClimber.DaimyChallenge 
{ 
    public class DailyChallengeManager : MonoBehaviour 
    {
        public void OnDrawInSameLevelDone()
        {
           
        }

    }
}
