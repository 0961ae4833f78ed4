/*
 * Pushes players through a water volume. Trigger enter and exit keep a duplicate-free list of
 * PlayerBase objects tagged Player. After the game has started, DoUpdate gives each listed player
 * inside the collider bounds a horizontal push, vertical pressure, velocity limits and an arm
 * speed ratio. A player outside the bounds gets only fading vertical pressure and a reset ratio.
 * Awake also starts an endless up-and-down Y scale tween.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace TalroDor.DrawClimber
{
    public class Water : MonoBehaviour
    {
        public float verticalPressure = 1.0f;
        public Vector3 waterFlow = new Vector3(1f, 0f, 0f);

        public float slowDownArmsRatio = 1f;


        /// <summary>
        /// One value is shared by all listed players, so a player inside resets it for the others
        /// in the same pass.
        /// </summary>
        private float currentPressure = 0f;

        public BoxCollider waterCollider = null;
        private List<PlayerBase> playerList = new List<PlayerBase>();

        private PlayerBase player = null;
        private bool isInList = false;

        private Vector3 velocity = Vector3.zero;
        private float armRatio = 0f;

        private void Awake()
        {
            Vector3 myOriginalLocalScale = this.transform.localScale;
            // The Y scale moves to y - 10/y and back, one second each way. For example, y = 5
            // swings between 5 and 3.
            transform.DOScaleY(this.transform.localScale.y - 10.0f / this.transform.localScale.y, 1.0f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }

        private void OnDestroy()
        {
            this.transform.DOKill();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                // A player's several colliders can each enter; the search keeps one entry per
                // PlayerBase.
                player = other.gameObject.GetComponentInParent<PlayerBase>();
                isInList = false;
                for (int i = 0; i < playerList.Count; i++)
                {
                    if(playerList[i] == player)
                    {
                        isInList = true;
                        break;
                    }
                }
                if (!isInList)
                {
                    playerList.Add(player);
                }
                
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                player = other.gameObject.GetComponentInParent<PlayerBase>();
                for (int i = 0; i < playerList.Count; i++)
                {
                    if (playerList[i] == player)
                    {
                        // The exit of any one of the player's colliders removes the entry.
                        playerList.RemoveAt(i);
                        return;
                    }
                }
            }
        }


        public void DoUpdate()
        {
            if (GameManager.instance.gameHasStarted)
            {
                for (int i = 0; i < playerList.Count; i++)
                {
                    if (waterCollider.bounds.Contains(playerList[i].transform.position))
                    {
                        armRatio = playerList[i].GetArmLengthRatio();
                        currentPressure = verticalPressure;
                        // The x change is waterFlow.x * armRatio * (1 + upgrade) minus the current
                        // x velocity. For example, 1 * 0.5 * 1.2 - 0.3 = 0.3.
                        playerList[i].ChangeVelocity(new Vector3((waterFlow.x * armRatio * (1f + playerList[i].GetSpeedUpgradeValue())) - playerList[i].rigidBody.velocity.x, currentPressure, 0f));
                        playerList[i].ChangeVelocityLimits(new Vector3(0, verticalPressure, 0f));

                        // For example, slowDownArmsRatio 1 and armRatio 0.5 give a multiplier of
                        // 1.125.
                        playerList[i].speedRatioMultiplier = slowDownArmsRatio + (armRatio * 0.25f);
                    }
                    else
                    {
                        // Lerp by Time.deltaTime keeps about 98.3% of the pressure each frame at
                        // 60 fps, so 1.0 becomes about 0.983.
                        currentPressure = Mathf.Lerp(currentPressure, 0f, Time.deltaTime);
                        playerList[i].ChangeVelocity(new Vector3(0, currentPressure, 0f));
                        playerList[i].speedRatioMultiplier = 1f;
                    }
                }
            }
        }
    }
}
