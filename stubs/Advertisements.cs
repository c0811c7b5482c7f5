// Stand-in for the rewarded-ad service (UnityEngine.Advertisements): shows no ad, prints what it was
// asked and reports the result it holds, which is that the ad finished.
using System;

namespace UnityEngine.Advertisements;
public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions
{
    public Action<ShowResult> resultCallback;
}

public static class Advertisement
{
    public static ShowResult result = ShowResult.Finished;

    public static void Show(string placementId, ShowOptions options)
    {
        Console.WriteLine("Advertisement.Show " + placementId);
        options.resultCallback(result);
    }
}
