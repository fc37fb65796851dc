// Stand-in for the ConsoliAds ad SDK. No ad server is reachable: a fetch is answered a frame later
// with no ad, unless a test's own call has set RTBScene.served to a scene to answer with.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum RequestedAdType { InterstitialAd, RewardedVideo }

public enum RequestState { Idle, Requested, Completed, Failed }

public class CAScene { }

public class RTBScene {
	public static CAScene served;

	Dictionary<RequestedAdType, RequestState> states = new ();

	public event Action<RequestedAdType, int, CAScene, bool> onGetRTBInterstitialSuccess, onGetRTBRewardedVideoSuccess;
	public event Action<RequestedAdType, int> onGetRTBInterstitialFail, onGetRTBRewardedVideoFail;

	public RequestState GetSceneState (RequestedAdType adType) => states.GetValueOrDefault (adType);

	public void getRTBAdNetwork (int sceneIndex, int sceneID, RequestedAdType adType, bool isFirstCall, bool userConsent)
	{
		states [adType] = RequestState.Requested;
		ConsoliAds.Instance.StartCoroutine (Answer (sceneIndex, adType, isFirstCall, served));
	}

	IEnumerator Answer (int sceneIndex, RequestedAdType adType, bool isFirstCall, CAScene scene)
	{
		yield return null;
		bool interstitial = adType == RequestedAdType.InterstitialAd;
		states [adType] = scene == null ? RequestState.Failed : RequestState.Completed;
		if (scene == null)
			(interstitial ? onGetRTBInterstitialFail : onGetRTBRewardedVideoFail)?.Invoke (adType, sceneIndex);
		else
			(interstitial ? onGetRTBInterstitialSuccess : onGetRTBRewardedVideoSuccess)?.Invoke (adType, sceneIndex, scene, isFirstCall);
	}
}

public class ConsoliAds : MonoBehaviour {
	public static ConsoliAds Instance;

	public Dictionary<int, CAScene> scenes = new ();
	public List<int> failed = new ();

	void Awake () { Instance = this; }

	public void replaceAndLoadRTBAdNetworkInSceneList (RequestedAdType adType, int sceneIndex, CAScene newScene, bool isFirstCall)
	{
		scenes [sceneIndex] = newScene;
	}

	public void UpdateSceneFaildForRTB (RequestedAdType adType, int sceneIndex)
	{
		failed.Add (sceneIndex);
	}
}

public class CALogManager {
	public static CALogManager Instance = new ();

	public void Log (string message) { Console.WriteLine (message); }
}
