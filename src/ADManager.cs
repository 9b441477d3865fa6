/*
 * Drives a rewarded video ad. Awake starts the ad SDK and publishes the singleton, Start requests
 * the first ad, and ShowRewardVideoAd plays it once loaded. A nested listener marks the ad loaded
 * when the SDK reports it, logs an analytics event when it is shown, and on close grants energy
 * and resumes the game flow picked by MyGameManager.openADIndex. Each close ends by requesting a
 * fresh ad, so a new RewardVideoAd replaces the old one after every view.
 */
using System.Collections.Generic;
using UnityEngine;
using Tencent.GDT;

public class ADManager : MonoBehaviour
{
    private RewardVideoAd rewardVideoAd;
    /// <summary>
    /// Static so the nested listener, which holds no reference to the manager, can set it. It is
    /// reset to false whenever a new ad is requested.
    /// </summary>
    private static bool isLoaded;
    /// <summary>
    /// Only set here, so videos load unmuted.
    /// </summary>
    private bool volumeOn = true;
    public static ADManager instance;
    private void Awake()
    {
        // Assigned before anything else so the listener can reach the manager through instance
        // when it reloads after a close.
        instance = this;
        InitSDK();   
    }

    private void Start()
    {
        LoadRewardVideoAd();
    }

    public void InitSDK()
    {
        GDTSDKManager.Init(Constants.appid);   
    }
    public void LoadRewardVideoAd()
    {
        // Clearing the flag first sends any show attempt made before OnAdLoaded fires into the
        // reload branch.
        isLoaded = false;
        rewardVideoAd = new RewardVideoAd(Constants.rewardVideoPosId);
        
        rewardVideoAd.SetListener(new ExampleRewardVideoADListener());
        rewardVideoAd.SetVideoMuted(!volumeOn);
        rewardVideoAd.SetServerSideVerificationOptions("ddddUserId", "oizjxiuv98jdCustomData");
        rewardVideoAd.LoadAd();
    }
    public void ShowRewardVideoAd()
    {
        // Both checks are needed: the object exists as soon as a load is requested, but it is only
        // playable after OnAdLoaded.
        if (rewardVideoAd != null && isLoaded)
        {
            // isClick is cleared on both branches, whether or not an ad actually plays.
            MyGameManager.instance.isClick = false;
            rewardVideoAd.ShowAD();
        }
        else
        {
            if (!isLoaded)
            {
                LoadRewardVideoAd();
            }
            LoadRewardVideoAd();
            MyGameManager.instance.isClick = false;
        }
    }
    private sealed class ExampleRewardVideoADListener : IRewardVideoAdListener
    {
        public void OnAdLoaded()
        {
            // The only place that sets isLoaded to true; it runs from the SDK callback.
            isLoaded = true;
        }

        public void OnVideoCached()
        {

        }

        public void OnAdShown()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("AD", "Show");
            TalkingDataGA.OnEvent("AD", dictionary);
        }

        public void OnAdExposured()
        {
            
        }

        public void OnRewarded(Dictionary<string, string> rewardData)
        {
            foreach(KeyValuePair<string, string> kv in rewardData)
            {

            }
        }

        public void OnAdClicked()
        {
            
        }

        public void OnVideoCompleted()
        {
           
        }

        public void OnAdClosed()
        {
            // Every close grants energy through SetEnergyNum(10) before any index-specific step.
            MyGameManager.instance.SetEnergyNum(10);
            // openADIndex values 1 to 5 pick the follow-up. Any other value gets only the energy
            // grant and the reload.
            if(MyGameManager.instance.openADIndex == 1)
            {
                MyGameManager.instance.EnterMenu();
            }
            if(MyGameManager.instance.openADIndex == 2)
            {
                MyGameManager.instance.isDirectorSelect = true;
                MyGameManager.instance.isCurtain = true;
                MyGameManager.instance.isReLoad = true;
                MyGameManager.instance.StartGame(MyGameManager.instance.curLevel, MyGameManager.instance.curStage);
                // Child 2 of the player carries the PlayDownTrigger; its curLands list is cleared
                // after the stage restarts.
                MyGameManager.instance.player.transform.GetChild(2).GetComponent<PlayDownTrigger>().curLands.Clear();
            }
            if (MyGameManager.instance.openADIndex == 3)
            {
                MyGameManager.instance.isDirectorSelect = true;
                MyGameManager.instance.isCurtain = true;
                MyGameManager.instance.isReLoad = true;
                MyGameManager.instance.StartGame(MyGameManager.instance.curLevel, MyGameManager.instance.curStage);
                MyGameManager.instance.player.transform.GetChild(2).GetComponent<PlayDownTrigger>().curLands.Clear();
            }
            if (MyGameManager.instance.openADIndex == 4)
            {
                // Index 4 clears the next-level and director flags, pauses the game, then calls
                // Pass and closes the energy panel.
                MyGameManager.instance.isEnterNextLevel = false;
                MyGameManager.instance.isDirectorSelect = false;
                MyGameManager.instance.GamePause();
                MyGameManager.instance.Pass();
                UIManager.instance.CloseEnergyAddUI();
            }
            if (MyGameManager.instance.openADIndex == 5)
            {
                UIManager.instance.CloseEnergyAddUI();
                MyGameManager.instance.GameResume();
                MyGameManager.instance.isClick = false;
            }

            // Requests the next ad so a later ShowRewardVideoAd finds one loaded.
            instance.LoadRewardVideoAd();
        }

        public void OnError(AdError error)
        {
            
        }
    }
}
