/*
 * Keeps one RTBScene per placement slot and starts real-time-bidding ad network fetches for them.
 * LoadAdNetworkFromAPI looks up the slot's scene and checks its state for the requested ad type.
 * Only if that state allows a new fetch does it attach result handlers (when Idle) and then call
 * getRTBAdNetwork. The handlers pass each result to ConsoliAds.Instance.
 */
using System;

public class RTBManager
{
    /// <summary>
    /// Sized once in the constructor and indexed by sceneIndex, so an index outside 0 to size-1
    /// throws in LoadAdNetworkFromAPI.
    /// </summary>
    RTBScene[] sceneList;

    // Constructor
    public RTBManager(int size)
    {
        sceneList = new RTBScene[size];
        // Each slot gets its own RTBScene up front, so later lookups find a scene rather than
        // null; a size of 0 gives an empty list.
        for (int index = 0; index < size; index++)
        {
            sceneList[index] = new RTBScene();
        }
    }
    #region RTB

    public void LoadAdNetworkFromAPI(Int32 sceneIndex, int sceneID, RequestedAdType requestedAdType, bool isFirstCall, bool userConsent)
    {
        RTBScene rtbScene = sceneList[sceneIndex];
        // Only Idle, Completed or Failed start a fetch; any other state leaves the switch
        // untouched, so nothing is requested.
        switch (rtbScene.GetSceneState(requestedAdType))
        {
            case RequestState.Idle:
            case RequestState.Completed:
            case RequestState.Failed:
                // Every ad type other than InterstitialAd uses the rewarded-video events.
                // They are hooked once, on the placement's first fetch of that type, before it starts.
                if (rtbScene.GetSceneState(requestedAdType) == RequestState.Idle)
                {
                    if (requestedAdType == RequestedAdType.InterstitialAd)
                    {
                        // Logs the result, then passes the new scene with its ad type and index to
                        // ConsoliAds to replace the entry in its scene list.
                        rtbScene.onGetRTBInterstitialSuccess += (RequestedAdType adtype, int index, CAScene NewScene, bool isFirstCallFromAPI) =>
                        {
                            CALogManager.Instance.Log("RTBNetworkResponseInterface OnFetchCompletedWithNewScene");
                            ConsoliAds.Instance.replaceAndLoadRTBAdNetworkInSceneList(adtype, index, NewScene, isFirstCallFromAPI);
                        };                // Delegate hook
                        rtbScene.onGetRTBInterstitialFail += ConsoliAds.Instance.UpdateSceneFaildForRTB;
                    }
                    else
                    {
                        rtbScene.onGetRTBRewardedVideoSuccess += (RequestedAdType adtype, int index, CAScene NewScene, bool isFirstCallFromAPI) =>
                        {
                            CALogManager.Instance.Log("RTBNetworkResponseInterface OnFetchCompletedWithNewScene");
                            ConsoliAds.Instance.replaceAndLoadRTBAdNetworkInSceneList(adtype, index, NewScene, isFirstCallFromAPI);
                        };                // Delegate hook
                        rtbScene.onGetRTBRewardedVideoFail += ConsoliAds.Instance.UpdateSceneFaildForRTB;
                    }
                }
                rtbScene.getRTBAdNetwork(sceneIndex, sceneID, requestedAdType, isFirstCall, userConsent);
                break;
        }
    }
    #endregion
}
