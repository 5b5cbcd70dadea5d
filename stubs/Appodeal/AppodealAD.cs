// Stand-in for the ad service: it logs that an ad would show; no ad is shown.
using UnityEngine;

public class AppodealAD
{
    public static readonly AppodealAD inst = new AppodealAD();

    public void ShowAdWithDelay(float delay)
    {
        Debug.Log(string.Format("Ad: would show after {0} s", delay));
    }
}
