/*
 * Reports app activation and a few game events to the Facebook SDK. Awake and each return from
 * pause activate the app, initialising the SDK first when needed. GameController calls the Log
 * methods at score milestones and when a new ball is earned.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
    void Awake()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            // ActivateApp needs an initialised SDK, so it runs in the Init callback.
            FB.Init(delegate ()
            {
                FB.ActivateApp();
            }, null);
        }
    }

    public void LogCompletedTutorialEvent()
    {
        var tutParams = new Dictionary<string, object>();
        // Parameter values are fixed; no game state is sent.
        tutParams[Facebook.Unity.AppEventParameterName.ContentID] = "Point50";
        tutParams[Facebook.Unity.AppEventParameterName.Success] = 1;
        tutParams[Facebook.Unity.AppEventParameterName.Description] = "50 Puan";
        FB.LogAppEvent(Facebook.Unity.AppEventName.CompletedTutorial, parameters: tutParams);
    }

    public void LogViewedContentEvent()
    {
        var tutParams = new Dictionary<string, object>();
        tutParams[Facebook.Unity.AppEventParameterName.Description] = "Game Over";
        FB.LogAppEvent(Facebook.Unity.AppEventName.ViewedContent, parameters: tutParams);
    }

    public void LogAchievedLevelEvent()
    {
        var tutParams = new Dictionary<string, object>();
        tutParams[Facebook.Unity.AppEventParameterName.Level] = "500";
        tutParams[Facebook.Unity.AppEventParameterName.Description] = "500 puan";
        FB.LogAppEvent(Facebook.Unity.AppEventName.AchievedLevel, parameters: tutParams);
    }

    /// <summary>
    /// Event with no parameters, logged from scoreUp each time a ball is earned.
    /// </summary>
    public void LogBallChargeEvent()
    {
        FB.LogAppEvent("Ball Charge");
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Check the pauseStatus to see if we are in the foreground
        // or background
        if (!pauseStatus)
        {
            //app resume
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(delegate ()
                {
                    FB.ActivateApp();
                }, null);
            }
        }
    }
}
