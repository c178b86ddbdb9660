// Stand-in for the "Adfurikun" movie ad SDK's Unity components (global namespace), which no package
// registry here serves. Only the members the game scripts call are present, written from those call
// sites. There is no ad service: an ad is always prepared, and playing one prints that it was shown
// through UnityEngine.Host.Print ("ad: reward video shown", "ad: interstitial shown").
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public bool isPreparedMovieReward()
    {
        return true;
    }

    public void playMovieReward()
    {
        Host.Print("ad: reward video shown");
    }
}

public class AdfurikunMovieInterstitialUtility : MonoBehaviour
{
    public bool isPreparedMovieInterstitial()
    {
        return true;
    }

    public void playMovieInterstitial()
    {
        Host.Print("ad: interstitial shown");
    }
}
