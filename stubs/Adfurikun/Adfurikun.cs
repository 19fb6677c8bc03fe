// Stand-in for the Adfurikun ad SDK (AdfurikunMovieRewardUtility, AdfurikunMovieInterstitialUtility and their configs): movie ads are never prepared.
using System;
using UnityEngine;

[Serializable]
public class AdfurikunMovieRewardAdConfig
{
    public string iPhoneAppID;
    public string androidAppID;
}

[Serializable]
public class AdfurikunMovieInterstitialAdConfig
{
    public string iPhoneAppID;
    public string androidAppID;
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public enum ADF_MovieStatus
    {
        PREPARE_SUCCESS,
        START_PLAY,
        FINISH_PLAY,
        FINISH_READYFORREWARD,
        CLOSE_FINISH,
        ERROR_PLAY,
        NOT_PREPARED,
    }

    public interface IAdfurikunMovieRewardSrcObject
    {
    }

    private static AdfurikunMovieRewardUtility s_Instance;

    /// <summary>A utility object that is not part of the scene (no messages, not listed as a root).</summary>
    public static AdfurikunMovieRewardUtility instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = (AdfurikunMovieRewardUtility)EngineLoop.AddComponent(new GameObject("AdfurikunMovieRewardUtility", false), typeof(AdfurikunMovieRewardUtility), false);
            return s_Instance;
        }
    }

    public void setMovieRewardSrcObject(IAdfurikunMovieRewardSrcObject obj, string appID) { }

    public void initializeMovieReward(string appID) { }

    public bool isPreparedMovieReward(string appID) { return false; }

    public void playMovieReward(string appID) { }
}

public class AdfurikunMovieInterstitialUtility : MonoBehaviour
{
    public enum ADF_MovieStatus
    {
        PREPARE_SUCCESS,
        START_PLAY,
        FINISH_PLAY,
        FINISH_READYFORREWARD,
        CLOSE_FINISH,
        ERROR_PLAY,
        NOT_PREPARED,
    }

    private static AdfurikunMovieInterstitialUtility s_Instance;

    /// <summary>A utility object that is not part of the scene (no messages, not listed as a root).</summary>
    public static AdfurikunMovieInterstitialUtility instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = (AdfurikunMovieInterstitialUtility)EngineLoop.AddComponent(new GameObject("AdfurikunMovieInterstitialUtility", false), typeof(AdfurikunMovieInterstitialUtility), false);
            return s_Instance;
        }
    }

    public void setMovieInterstitialSrcObject(GameObject obj, string appID) { }

    public void initializeMovieInterstitial(string appID) { }

    public bool isPreparedMovieInterstitial(string appID) { return false; }

    public void playMovieInterstitial(string appID) { }
}
