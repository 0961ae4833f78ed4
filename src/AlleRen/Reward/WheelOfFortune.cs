/*
 * Runs a two-stage prize wheel screen. Opening builds a four-slot wheel of coin amounts, plus the
 * cheapest locked paid skin when one exists. It then shows either a free SPIN button or a
 * rewarded-video button, depending on ButtonWheelOfFortune.isReady. A spin hands the winning slot
 * and the remaining slots back through CallbackCoins, which grants the coins or unlocks the skin.
 * After the first spin the three unwon slots move onto the three-slot wheel for one more spin;
 * after the second spin both wheels hide and only CLOSE remains. The wheel4PartsDONE and
 * wheel3PartsDONE flags track that progress and are cleared on close or when a free spin is ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalroDor.Internal;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Obdatec;

namespace AlleRen.Reward
{
    public class WheelOfFortune : RewardManagerElement
    {
        public ButtonWheelOfFortune buttonWheelOfFortune;
        public WheelOfFortuneYouEarned wheelOfFortuneYouEarned;
        public WheelOfFortuneYouUnlockedASkin wheelOfFortuneYouUnlockedASkin;

        public PlayerModelManager playerModelManager;
        /// <summary>
        /// 60 * 60 * 4 = 14400 seconds, that is four hours.
        /// </summary>
        private int numberOfSecondesBetwwenWheel => 60 * 60 * 4;
        public TextMeshProUGUI text;
        public wheel weel4parts;
        public wheel weel3parts;
        /// <summary>
        /// Set once the four-slot wheel has been spun; it decides which wheel the next spin and the
        /// next OpenWheel use.
        /// </summary>
        public bool wheel4PartsDONE;
        public bool wheel3PartsDONE;

        public GameObject buttonSPIN;
        public GameObject buttonCLOSE;
        public GameObject buttonRV;
        #region UNITY
        void OnEnable()
        {
            // Both wheels start at the same random angle, so switching from one to the other shows
            // no jump.
            weel4parts.transform.eulerAngles = AARandom.RandomRange(0f,360f) * Vector3.forward;
            weel3parts.transform.eulerAngles = weel4parts.transform.eulerAngles;
        }
        #endregion

        #region API
        public override void OPEN(float duration = 0.15f)
        {
            base.OPEN(duration);
            OpenWheel();
        }
        #endregion

        #region OnClicked
        public void OpenWheel()
        {
            wheelOfFortuneYouEarned.gameObject.SetActive(false);
            wheelOfFortuneYouUnlockedASkin.gameObject.SetActive(false);
            // This local lookup, not the field of the same name, supplies isReady for the rest of
            // this method.
            ButtonWheelOfFortune buttonWheelOfFortune = FindObjectOfType<ButtonWheelOfFortune>();
            gameObject.SetActive(true);
            canvasGroup.gameObject.SetActive(true);
            // Candidates are locked skins with a positive price; with skins priced 200 and 500
            // still locked, the 200 skin goes on the wheel.
            var playerSkinNotUnlocked = playerModelManager.playerskins.FindAll( p=> !p.isUnlocked && p.price > 0 ).OrderBy( p=> p.price);
            if ( playerSkinNotUnlocked != null && playerSkinNotUnlocked.Count() > 0 )
            {
                var playerSkinNotUnlockedOrderFirst = playerSkinNotUnlocked.OrderBy(p=> p.price).ToList();
                var playerSkin = (PlayerSkin)playerSkinNotUnlockedOrderFirst.First();
                weel4parts.Init(playerSkin);
            }
            else 
            {
                // With no candidate skin, the wheel gets coin prizes only.
                weel4parts.Init();
            }
            text.gameObject.SetActive(!buttonWheelOfFortune.isReady);

            buttonSPIN.gameObject.SetActive(buttonWheelOfFortune.isReady);
            buttonRV.gameObject.SetActive(!buttonWheelOfFortune.isReady);
            
            buttonCLOSE.gameObject.SetActive(true);
            {
                // A ready free spin starts the sequence over on the four-slot wheel; otherwise the
                // wheel matching the saved progress is shown.
                if ( buttonWheelOfFortune.isReady )
                {
                    wheel4PartsDONE = false;
                    wheel3PartsDONE = false;
                    weel4parts.gameObject.SetActive(true);
                    weel3parts.gameObject.SetActive(false);
                }
                else 
                {
                    if ( wheel4PartsDONE == false )
                    {
                        weel4parts.gameObject.SetActive(true);
                        weel3parts.gameObject.SetActive(false);
                    }
                    else 
                    {
                        weel4parts.gameObject.SetActive(false);
                        weel3parts.gameObject.SetActive(true);                        
                    }
                }
            }
        }

        public void OnClickedSPIN()
        {
            text.gameObject.SetActive(false);
            wheelOfFortuneYouEarned.gameObject.SetActive(false);
            wheelOfFortuneYouUnlockedASkin.gameObject.SetActive(false);
            // Resets the button component referenced by the field before the spin starts.
            buttonWheelOfFortune.GetComponent<ButtonWheelOfFortune>().Reset();
            // The first spin uses the four-slot wheel and any later spin uses the three-slot
            // wheel; both report back through CallbackCoins.
            if ( wheel4PartsDONE == false )
            {
                weel4parts.DORotate(new Action<WheelPart, List<WheelPart>>(CallbackCoins));
            }
            else 
            {
                weel3parts.DORotate(new Action<WheelPart, List<WheelPart>>(CallbackCoins));
            }
            // All buttons hide during the spin, so no second spin or close can start until
            // CallbackCoins turns them back on.
            buttonSPIN.SetActive(false);
            buttonCLOSE.SetActive(false);
            buttonRV.SetActive(false);
        }
        private void CallbackCoins( WheelPart wheelPart, List<WheelPart> wheelParts)
        {
            int coins = wheelPart.coins;
            weel3parts.transform.eulerAngles = weel4parts.transform.eulerAngles;
            text.gameObject.SetActive(false);
            // A positive amount is a coin prize; otherwise the slot holds the skin placed by
            // wheel.Init, which gave it the amount -100.
            if ( coins > 0 )
            {
                RewardManager.ShowDiamonds(false, null, coins, false, new Action(CallbackShowDiamonds), null, 1f, 0.5f);
                wheelOfFortuneYouEarned.gameObject.SetActive(true);
                wheelOfFortuneYouUnlockedASkin.gameObject.SetActive(false);
                wheelOfFortuneYouEarned.text.SetText(coins.ToString());
            }
            else 
            {
                wheelOfFortuneYouEarned.gameObject.SetActive(false);
                wheelOfFortuneYouUnlockedASkin.gameObject.SetActive(true);
                wheelOfFortuneYouUnlockedASkin.image.sprite = wheelPart.playerSkin.icone;

                // Clears selection and use on every skin so that the won skin becomes the only one
                // in use.
                foreach( ScriptableShopElement p in playerModelManager.playerskins)
                {
                    p.isSelected = false;
                    p.isInUse = false;
                }
                wheelPart.playerSkin.isUnlocked = true;
                wheelPart.playerSkin.isInUse = true;
                RewardManager.onRotateWheelOfFortuneDone?.Invoke();
            }
            
            // After the first spin, the four-slot wheel hides and its three remaining slots are
            // copied onto the three-slot wheel. A rewarded-video button then offers the second
            // spin.
            if ( wheel4PartsDONE == false )
            {
                wheel4PartsDONE = true;
                weel4parts.gameObject.SetActive(false);
                weel3parts.gameObject.SetActive(true);
                weel3parts.Init(wheelParts);
                buttonSPIN.SetActive(false);
                buttonCLOSE.SetActive(true);
                buttonRV.SetActive(true);
            }
            else 
            {
                // After the second spin both wheels hide, leaving only CLOSE.
                if ( wheel3PartsDONE == false )
                {

                    wheel3PartsDONE = true;
                    buttonSPIN.SetActive(false);
                    buttonCLOSE.SetActive(true);
                    buttonRV.SetActive(false);      
                    weel4parts.gameObject.SetActive(false);
                    weel3parts.gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Runs when the diamond reward display finishes; it shows the three-slot wheel unless the
        /// second spin is already done.
        /// </summary>
        private void CallbackShowDiamonds()
        {
            weel4parts.gameObject.SetActive(false);
            weel3parts.gameObject.SetActive(true);
            if ( wheel3PartsDONE == true )
            {
                weel4parts.gameObject.SetActive(false);
                weel3parts.gameObject.SetActive(false);
            }
        }
        public void OnClickedCLOSE()
        {
            RewardManager.CloseWheelOfFortune();
            // Clearing both flags makes the next opening begin again from the four-slot wheel.
            wheel4PartsDONE = false;
            wheel3PartsDONE = false;
            Application.targetFrameRate = 30;
        }
        /// <summary>
        /// Treats the video as completed successfully and spins straight away.
        /// </summary>
        public void OnClickedRewardedVideo()
        {
             OnCompleteRewardedVideo(true);
        }
        private void OnCompleteRewardedVideo(bool success)
        {
            if ( success )
            {
                OnClickedSPIN();
            }
        }
        #endregion
    }
}
