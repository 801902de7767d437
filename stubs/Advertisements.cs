// Stand-in for the ad service: plays nothing and reports each ad as watched to the end.
using System;

namespace UnityEngine.Advertisements;
public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions {
    public Action<ShowResult> resultCallback;
}

public static class Advertisement {
    public static void Show(string placementId, ShowOptions showOptions) { showOptions.resultCallback(ShowResult.Finished); }
}
