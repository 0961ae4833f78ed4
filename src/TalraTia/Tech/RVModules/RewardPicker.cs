/*
 * Weighted random picker over a RewardPickerData. SetupCandidates builds the live candidate list
 * and weight sum, skipping unset ids, exclusions and already-picked entries, and PickOne rolls
 * against that list. Picks made with removal are recorded in alreadyPickedCandidates and only take
 * effect at the next SetupCandidates. The constructor runs SetupCandidates once, so the picker can
 * pick right away.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TalraTia.Tech.RVModules
{
    //Holds and pick stuffs for our rvmodules
    public class RewardPicker : IRewardPicker
    {
        protected RewardPickerData config;
        protected float probabilitySum = 0;

        protected List<Candidate> candidates;
        protected List<Candidate> alreadyPickedCandidates;

        public List<Candidate> AlreadyPickedCandidates
        {
            get { return alreadyPickedCandidates; }
        }

        protected Items.PackContent bestReward;
        /// <summary>
        /// When true, SetupCandidates leaves the best reward out of the pool; it only affects
        /// setups run after it is set.
        /// </summary>
        public bool ForbidBestPrice = false;

        #region Properties

        public RewardPickerData Config
        {
            get => config;
        }

        public Candidate BestReward
        {
            // Reads the configured best reward directly, so it is returned even when excluded or
            // forbidden.
            get => config.bestRewardCandidate;
        }

        public List<Candidate> Candidates
        {
            get => candidates;
        }


        #endregion

        #region Ctor

        public RewardPicker(RewardPickerData _config)
        {
            config = _config;
            candidates = new List<Candidate>();
            alreadyPickedCandidates = new List<Candidate>();
            SetupCandidates();
        }

        #endregion

        #region Public

        public void ResetPickedCandidates()
        {
            this.alreadyPickedCandidates.Clear();
        }

        public void SetupCandidates(List<int> _exclusions = null)
        {
            probabilitySum = 0;
            candidates.Clear();

            // A copy is consumed so that each picked entry cancels exactly one matching candidate;
            // a candidate listed twice and picked once stays in the pool once.
            List<Candidate> _alreadyPickedCandidates = new List<Candidate>(this.alreadyPickedCandidates);

            if (!ForbidBestPrice)
            {
                CheckCandidateValidity(config.bestRewardCandidate, _exclusions, _alreadyPickedCandidates);
            }

            for (int i = 0; i < config.rewardCandidates.Count; i++)
            {
                CheckCandidateValidity(config.rewardCandidates[i], _exclusions, _alreadyPickedCandidates);
            }
        }

        private void CheckCandidateValidity(Candidate _candidate, List<int> _exclusions, List<Candidate> _alreadyPickedCandidates)
        {
            // int.MinValue marks an unset id, which is the RewardPickerServer default.
            if (_candidate.id == int.MinValue) return;
            int excluded = _exclusions?.IndexOf(_candidate.id) ?? -1;
            if (excluded >= 0) return;
            // Equality here is by id and weight, unlike IsAlreadyPicked.
            int alreadyPickedIndex = _alreadyPickedCandidates?.IndexOf(_candidate) ?? -1;
            if (alreadyPickedIndex >= 0)
            {
                _alreadyPickedCandidates.RemoveAt(alreadyPickedIndex);
                return;
            }
            this.probabilitySum += _candidate.weight;
            candidates.Add(_candidate);
        }

        public int PickOne(bool _removePickedElement = false)
        {
            if (candidates.Count <= 0) return int.MinValue;

            // Both branches of the ternary yield probabilitySum, so the roll lies between the lower
            // bound and the lower bound plus the sum. With weights 10, 30 and 60 and a roll of 35:
            // 35-10=25 stays above 1, then 25-30=-5 falls to 1 or below, so the second candidate wins.
            float roll = Random.Range(RewardPickerData.LowerBound,
                RewardPickerData.LowerBound + (probabilitySum != RewardPickerData.UpperBound ? probabilitySum : RewardPickerData.UpperBound));

            for (int i = 0; i < candidates.Count; i++)
            {
                roll -= candidates[i].weight;
                if (roll <= RewardPickerData.LowerBound)
                {
                    int value = candidates[i].id;

                    if (_removePickedElement)
                    {
                        // The candidate is only recorded here; it stays in the pool until
                        // SetupCandidates runs again.
                        alreadyPickedCandidates.Add(candidates[i]);
                    }

                    return value;
                }
            }

            return int.MinValue;
        }

        public int[] Pick(int _count = 1, bool _removePickedElement = false)
        {
            int[] picking = new int[_count];

            for (int i = 0; i < _count; i++)
            {
                // Candidates are not rebuilt between iterations, so the same id can appear more
                // than once in the result.
                picking[i] = PickOne(_removePickedElement);
            }

            return picking;
        }

        //Verify if a reward has been picked in prior call
        public bool IsAlreadyPicked(int id)
        {
            // Matches by id only, so an entry of any weight counts.
            for (int i = 0; i < alreadyPickedCandidates.Count; i++)
            {
                if (id == alreadyPickedCandidates[i].id)
                {
                    return true;
                }
            }

            return false;
        }

        public void AddToAlreadyPicked(int id)
        {
            // Searches only the current candidates; an id absent from the last SetupCandidates is
            // not recorded.
            for (int i = 0; i < candidates.Count; i++)
            {
                if (id == candidates[i].id)
                {
                    alreadyPickedCandidates.Add(candidates[i]);
                    return;
                }
            }
        }

        #endregion
    }
}
