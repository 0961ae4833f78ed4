using PJ_EasySurvey;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.Systems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using TalroDor.Internal.UI;
using TalroDor.Internal.Particle;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine.Networking;
using Sirenix.Serialization;
namespace TalroDor {
namespace Internal {
	public class IGameManager : AAMonoBehaviour {
		#region GlobalInt
		[SerializeField]
		GlobalInt LEVEL_PLAYED_SINCE_WAKE_UP;
		#endregion

		#region GameStarted
		public void SetGameHasStartedGB(GlobalBool gb)
		{
			if (gb != null) gameHasStartedGB = gb;
		}

		[SerializeField] GameManagerEventHandler _gameManagerEventHandler;

		[SerializeField]
		private GlobalBool gameHasStartedGB;
		public bool gameHasStarted
		{
			get
			{
				return gameHasStartedGB.value;
			}
			set
			{
				if (value != gameHasStartedGB.value)
				{
					gameHasStartedEvent.Raise(value);
					gameHasStartedGB.value = value;
				}
			}
		}
		#endregion
		[SerializeField] GlobalGameObject buttonStartGO;
		#region Initial Setup
		[SerializeField]
		public TalroDor.Internal.Settings.UI.MenuManagerSettings menuManagerSettings;

        [SerializeField]
		public TalroDor.Internal.Settings.CurrentLevel _currentLevel;

		[SerializeField]
		public TalroDor.Internal.Settings.IColorManager colorManager;
		#endregion
		public GameObject[] toDisableAtStart;
		[SerializeField] internal bool isBonusLevel = false;
		[SerializeField] internal bool isFirstLevel;
		#region ByMySelf

		public int currentLevel;
		[SerializeField] private protected GlobalPlayerPrefsInt countTotalLoseCurrentLevel;

		[SerializeField] private protected GlobalFloat progression;
		[SerializeField] private protected GlobalInt score;
		[SerializeField] private protected GlobalBool useWorldMap;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEvent soUpdateEvent;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEvent soFixedUpdateEvent;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEvent onGameManagerStarted;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEvent onMainSceneWillBeReload;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventBool gameHasStartedEvent;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventIntBoolInt levelCompletedEvent;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventString gameOverWhyEvent;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEvent incrementProgression;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventFloat incrementProgressionFloat;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventBool incrementProgressionBool;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventFloat forceProgression;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventInt forceProgressionInt;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventFloat decrementProgression;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventInt decrementProgressionInt;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventIntInt initMenuManager;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEvent addFeverAmount;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEventInt addPoint;
		[SerializeField] internal TalroDor.Internal.SOEvent.AAGameEvent onFeverDone;
		protected bool showingPopupContinue;
		#endregion ByMySelf

		[SerializeField] bool HideProperties = true;

		#region AsyncOperation
		private protected AsyncOperation _async;
		#endregion
		#region DOAwake
		public bool DOAwake()
		{
			_gameManagerEventHandler.DOAwake(this);
			UnityEngine.CrashReportHandler.CrashReportHandler.SetUserMetadata("IGameManager", "DOAwake");
			Time.timeScale = 1;
			DOTween.timeScale = 1;
			gameHasStartedGB.value = false;
			currentLevel = _currentLevel.currentLevel;

			gameHasStarted = false;

			foreach (var item in toDisableAtStart)
			{
				if (item != null) item.SetActive(false);
			}
			return true;
		}
		public virtual void Start()
		{
			Time.timeScale = 1;
			DOTween.timeScale = 1;

			if (QuadaNo.isInit)
			{
				LEVEL_PLAYED_SINCE_WAKE_UP.value++;
				if (LEVEL_PLAYED_SINCE_WAKE_UP.value > 2) QuadaNo.ShowCrossPromo();
				QuadaNo.OnGameStarted(currentLevel);
				onGameManagerStarted.Raise();
				FadeManager.instance.DOFadeOut(null);
				SetColors();
				StartCoroutine(waitForButtonStart());
				return;
			}
			AASceneManager.LoadFirstScene();


		}
		private IEnumerator waitForButtonStart()
		{
			while (!gameHasStarted)
			{

				{
					float _wait = 0f;
					float totalWait = 5.55f;
					if (TalroDor.DrawClimber.ABTestHandler.instance.BETTER_ONBOARDING) totalWait = 3.55f;

					if (currentLevel <= 1)
					{
						totalWait = 1.5f;
						if (TalroDor.DrawClimber.ABTestHandler.instance.BETTER_ONBOARDING) totalWait = 1f;
					}
					while (_wait < totalWait && !gameHasStarted)
					{
						_wait += Time.unscaledDeltaTime;
						yield return null;
					}
				}

				if (!gameHasStarted)
				{
					if (buttonStartGO && buttonStartGO.value)
					{
						var go = buttonStartGO.value;
						go.SetActive(true);
						SUtil.EnableCG(go.GetComponent<CanvasGroup>());
					}
					else yield break;
				}

				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;


				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
			}
		}
		#endregion

		[ContextMenu("ForceShowCrossPromo")]
		void ForceShowCrossPromo()
		{
			if (Application.isPlaying is false) return;
			QuadaNo.ShowCrossPromo();
		}

		[ContextMenu("ForceHideCrossPromo")]
		void ForceHideCrossPromo()
		{
			if (Application.isPlaying is false) return;
			QuadaNo.HideCrossPromo();
		}

		#region GameHasSTarted
		public virtual void OnClickedButtonStart()
		{
			ONStart();
		}
		[ContextMenu("DO ONStart")]
		public virtual void ONStart()
		{
			if (gameHasStarted) return;
			gameHasStarted = true;
			QuadaNo.HideCrossPromo();
		}
		#endregion GameHasSTarted
		#region COLOR   
		public virtual void SetColors()
		{
			colorManager.SetColors(currentLevel);
		}

		#endregion COLOR    
		#region Progression
		public virtual void IncrementProgression()
		{
			incrementProgression.Raise();
		}
		public virtual void IncrementProgression(bool isPerfect = false)
		{
			incrementProgressionBool.Raise(isPerfect);
		}
		public virtual void IncrementProgression(float pourcentToAdd)
		{
			incrementProgressionFloat.Raise(pourcentToAdd);
		}
		public virtual void ForceProgression(float currentProgression)
		{
			forceProgression.Raise(currentProgression);
		}
		public virtual void ForceProgression(int currentProgressionInt)
		{
			forceProgressionInt.Raise(currentProgressionInt);
		}
		public virtual void DecrementProgression(float amount)
		{
			decrementProgression.Raise(amount);
		}
		public virtual void DecrementProgression(int amount)
		{
			decrementProgressionInt.Raise(amount);
		}
		public virtual void AddFeverAmount()
		{
			addFeverAmount.Raise();
		}
		public virtual void AddPoint(int point)
		{
			addPoint.Raise(point);
		}
		public virtual void OnFeverDone()
		{
			onFeverDone.Raise();
		}
		#endregion Progression
		#region Gameover && SUCCESS
		[ContextMenu("DO ON SUCCESS")]
		private void ForceGameSuccess()
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-ForceGameSuccess");
			if (Application.isPlaying is false) return;
			gameHasStarted = true;
			OnSuccess();
		}
		public virtual void OnSuccess()
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-OnSuccess");
			if (gameHasStarted is false) return;
			GameEndedLogic();
			HapticHelper.Success();
			progression.value = 1f;
			levelCompletedEvent.Raise(currentLevel, true, score.value);
			if (isBonusLevel is false) countTotalLoseCurrentLevel.value--;
			currentLevel++;
			_currentLevel.currentLevel = currentLevel;
		}
		[ContextMenu("DO ON GAME OVER")]
		private void ForceGameSOver()
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-ForceGameSOver");
			if (Application.isPlaying is false) return;
			gameHasStarted = true;
			OnGameOver();
		}
		public virtual void OnGameOver(string reasonOfGameOver = null)
		{
			Debug.Log("2020-----TalroDor.Internal.OnGameOver");
			if (gameHasStarted is false) return;
			if (showingPopupContinue) return;
			countTotalLoseCurrentLevel.value++;
			gameOverWhyEvent.Raise(reasonOfGameOver);
			FadeManager.instance.DOFlash();
			showingPopupContinue = true;
			QuadaNo.ShowPopupContinue(OnGameOver_PopupContinueCallback);
		}
		public virtual void OnGameOver_PopupContinueCallback(bool success)
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-OnGameOver_PopupContinueCallback");
			showingPopupContinue = false;
			if (success)
			{
				OnGameOver_PopupContinue_SUCCESS_Callback();
				return;
			}
			else
			{
				OnGameOver_PopupContinue_FAIL_Callback();
			}
		}
		public virtual void OnGameOver_PopupContinue_SUCCESS_Callback()
		{
			gameHasStarted = true;
		}
		public virtual void OnGameOver_PopupContinue_FAIL_Callback()
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-OnGameOver_PopupContinue_FAIL_Callback");
			gameHasStarted = false;
			GameEndedLogic();
			HapticHelper.Failure();
			levelCompletedEvent.Raise(currentLevel, false, score.value);
		}
		public virtual void GameEndedLogic()
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-GameEndedLogic");
			if (useWorldMap.value)
			{
				_async = AASceneManager.LoadNextScene();
			}
			else
			{
				_async = AASceneManager.ReLoadScene();
			}
			Application.backgroundLoadingPriority = ThreadPriority.Low;
			_async.allowSceneActivation = false;
			gameHasStarted = false;

			IMenuManager.AnimOutTextComboCount(0.1f, 0f);
		}

		#endregion Gameover && SUCCESS
		#region RELOAD_LEVEL
		public virtual void ReloadLevel()
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-ReloadLevel");
			MonoBehaviour.print("IGameManager ReloadLevel");
			if (GameManager.instance.AdName is "") GameManager.instance.AdName = GameManager.instance.player.hasEnteredFinishingLine ? "level_win" : "level_fail";
			FadeManager.instance.DOFadeIn(FadeInGameEndCallBack);

		}

		public virtual void FadeInGameEndCallBack()
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-FadeInGameEndCallBack");
			MonoBehaviour.print("IGameManager FadeInGameEndCallBack");
			QuadaNo.ShowInterstitial(MyInterstitialCallback);
			onMainSceneWillBeReload.Raise();
			PlayerPrefs.Save();
			DOVirtual.DelayedCall(0.0166666682f, () =>
			{
				MonoBehaviour.print("IGameManager FadeInGameEndCallBack DelayedCall callback");
				StopAllCoroutines();
				if (_async is not null)
				{
					_async.allowSceneActivation = true;
				}
				else
				{
					if (useWorldMap.value)
					{
						_async = AASceneManager.LoadNextScene();
					}
					else
					{
						_async = AASceneManager.ReLoadScene();
					}

				}
			}, true).SetUpdate(true);
		}
		public virtual void OnUiProgessionCompletedEventCallback()
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-OnUiProgessionCompletedEventCallback");
			Debug.Log("IGAME MANAGER - OnUiProgessionCompletedEventCallback");
			OnSuccess();
		}

		public virtual void MyInterstitialCallback()
		{
			Debug.Log("2020-----TalroDor.Internal-IGameManager-MyInterstitialCallback");
			MonoBehaviour.print("IGameManager - MyINterstitialCallback");
			Time.timeScale = 1f;
			DOTween.timeScale = 1f;
		}
		public virtual void OnFeverTriggered()
		{

		}
		#endregion RELOAD_LEVEL

		#region Update FixeUpdate
		public virtual void ONUpdate(bool gameHasStarted)
		{
			if (gameHasStarted is false) return;
			if (showingPopupContinue) return;
			soUpdateEvent.Raise();
		}
		public virtual void ONFixedUpdate(bool gameHasStarted)
		{
			if (gameHasStarted is false) return;
			if (showingPopupContinue) return;
			soFixedUpdateEvent.Raise();
		}
		#endregion Update FixeUpdate

		#region DESTROYS
		private void OnDestroy()
		{
			MonoBehaviour.print("IGameManager OnDestroy");
		}
		public virtual void OnApplicationQuit()
		{
			MonoBehaviour.print("IGameManager OnApplicationQuit");
		}
		#endregion DESTROYS

		public virtual void SkipLevel()
		{


			currentLevel++;
			_currentLevel.currentLevel = currentLevel;
			ReloadLevel();
		}
	}
}
}
