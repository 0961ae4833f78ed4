/*
 * Decides from the Android API level whether the device counts as old, and applies frame-rate and
 * physics timing from QuadaNoSettings. Start waits for ABTestHandler to initialise, sets the
 * isOldDevice flag, turns vibration off on old devices and picks the 30 or 60 fps profile. After
 * each scene load, OnGameManagerStarted rewrites both profiles from an A/B flag and applies the 60
 * fps one directly. Awake clears the flag so readers see false until detection runs.
 */
using System.Collections;
using TalroDor.DrawClimber;
using TalroDor.Internal.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalroDor.Internal{
public class OldDeviceDetection : MonoBehaviour
{
	[SerializeField]
	private GlobalBool isOldDevice;

	[SerializeField]
	private QuadaNoSettings settings;

	[SerializeField]
	private GlobalPlayerPrefsBool vibrationEnabled;

	private void Awake()
	{
		isOldDevice.value = false;
	}

	private void OnEnable()
	{
		SceneManager.sceneLoaded += SceneManagerOnsceneLoaded;
	}

	private void OnDisable()
	{
		SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
	}

	private void SceneManagerOnsceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		OnGameManagerStarted();
	}

	private IEnumerator Start()
	{
		// Yields one frame at a time until ABTestHandler reports it is initialised.
		while (!ABTestHandler.isInit)
		{
			yield return null;
		}
		isOldDevice.value = CheckIfIsOldDevice();
		if (isOldDevice.value)
		{
			vibrationEnabled.value = false;
			HapticHelper.vibrationEnabled = vibrationEnabled.value;
		}
		SetFrameRate();
	}

	public void OnGameManagerStarted()
	{
		// Before ABTestHandler is ready, scene loads leave timing untouched; Start applies it
		// later.
		if (!ABTestHandler.isInit)
		{
			return;
		}
		isOldDevice.value = CheckIfIsOldDevice();
		// Both branches target 60 fps; the A/B flag only picks the physics step, either 0.0065 s
		// (about 154 steps/s) or 0.005 s (200 steps/s), with maximumDeltaTime four times the step
		// in each case.
		if (ABTestHandler.instance.PHYSIC_MULT_BY_2)
		{
			settings._30fps.fixedDeltaTime = 0.0065f;
			settings._30fps.maximumDeltaTime = 0.026f;
			settings._30fps.targetFrameRate = 60;
		}
		else
		{
			settings._30fps.fixedDeltaTime = 0.005f;
			settings._30fps.maximumDeltaTime = 0.02f;
			settings._30fps.targetFrameRate = 60;
		}
		// The 60 fps profile is copied from the 30 fps one, so afterwards both hold identical
		// values and SetFrameRate applies the same timing either way.
		settings._60fps.fixedDeltaTime = settings._30fps.fixedDeltaTime;
		settings._60fps.maximumDeltaTime = settings._30fps.maximumDeltaTime;
		settings._60fps.targetFrameRate = settings._30fps.targetFrameRate;
		Application.targetFrameRate = settings._60fps.targetFrameRate;
		Time.fixedDeltaTime = settings._60fps.fixedDeltaTime;
		Time.maximumDeltaTime = settings._60fps.maximumDeltaTime;
	}

	private void SetDefaultResolution()
	{
	}

	private void DownscaleResolution()
	{
	}

	private void CheckFPS()
	{
	}

	/// <summary>
	/// SDK_INT is the Android API level: above 25 counts as current, 25 or lower as old.
	/// </summary>
	public bool CheckIfIsOldDevice()
	{
		if (GetSDKInt() > 25)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reads android.os.Build.VERSION.SDK_INT through Unity's Java bridge; the using block disposes
	/// the class handle.
	/// </summary>
	private int GetSDKInt()
	{
		using AndroidJavaClass androidJavaClass = new AndroidJavaClass("android.os.Build$VERSION");
		return androidJavaClass.GetStatic<int>("SDK_INT");
	}

	public void SetQualityScreen()
	{
	}

	public void SetFrameRate()
	{
		if (isOldDevice.value)
		{
			Set30FPS();
		}
		else
		{
			Set60FPS();
		}
	}

	private void Set60FPS()
	{
		Application.targetFrameRate = settings._60fps.targetFrameRate;
		Time.fixedDeltaTime = settings._60fps.fixedDeltaTime;
		Time.maximumDeltaTime = settings._60fps.maximumDeltaTime;
		QualitySettings.vSyncCount = 1;
	}

	private void Set30FPS()
	{
		Application.targetFrameRate = settings._30fps.targetFrameRate;
		Time.fixedDeltaTime = settings._30fps.fixedDeltaTime;
		Time.maximumDeltaTime = settings._30fps.maximumDeltaTime;
		QualitySettings.vSyncCount = 1;
	}
}
}
