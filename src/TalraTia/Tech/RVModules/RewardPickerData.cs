/*
 * ScriptableObject asset that stores one picker's best reward and its weighted candidates, plus a
 * random id used to find the matching server entry. Reset builds empty defaults, and Initialize
 * then overwrites them from a RewardPickerServer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.RVModules
{
    [CreateAssetMenu(fileName = "RewardPicker", menuName = "TalraTia/RV module/Data")]
    public class RewardPickerData : ScriptableObject
    {
        public int id;

        public const float LowerBound = 1.0f;
        public const float UpperBound = 100f;

        public Candidate bestRewardCandidate;
        public List<Candidate> rewardCandidates;

        #region Ctor

        public RewardPickerData()
        {
            Reset();
        }

        #endregion

        #region Public

        public void Reset()
        {
            // A fresh hash is drawn on each Reset, so a server entry keyed to the previous id no
            // longer matches in RVModule.Awake.
            id = Guid.NewGuid().GetHashCode();
            bestRewardCandidate = new Candidate();
            rewardCandidates = new List<Candidate>();
        }

        public void Initialize(RewardPickerServer _rewardPickerServer)
        {
            // The best reward is always replaced, even when the arrays below are rejected.
            bestRewardCandidate = new Candidate(_rewardPickerServer.bestRewardId, _rewardPickerServer.bestRewardWeight);

            // Mismatched or empty arrays leave the current candidate list untouched; for example,
            // 3 ids with 2 weights change nothing.
            if (_rewardPickerServer.rewardIds.Length == _rewardPickerServer.rewardWeights.Length &&
                _rewardPickerServer.rewardIds.Length != 0)
            {
                rewardCandidates = new List<Candidate>();
                for (int i = 0; i < _rewardPickerServer.rewardIds.Length; i++)
                {
                    int id = _rewardPickerServer.rewardIds[i];
                    float weight = _rewardPickerServer.rewardWeights[i];
                    var candidate = new Candidate(id, weight);
                    rewardCandidates.Add(candidate);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Value struct whose default equality compares both id and weight, which RewardPicker relies
    /// on when it matches picked entries with IndexOf.
    /// </summary>
    [Serializable]
    public struct Candidate
    {
        public int id;
        public float weight;

        public Candidate(int id, float weight)
        {
            this.id = id;
            this.weight = weight;
        }
    }
}
