// Stand-ins for Unity's services, which are not rebuilt here: SceneManager (the host builds each scene
// in code), Social (no game service: no achievements), Unity Ads (a plain ad service that is always
// ready and whose video plays to the end) and Unity Analytics (an event is printed).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(new IAchievement[0]);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Not part of Unity: the host's code that builds a scene's objects, called with its name.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>The scene replaces the current one at the end of this frame.</summary>
        public static void LoadSceneAsync(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Unity Ads: video shown ({0})", placementId);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(ShowResult.Finished);
            }
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("Analytics: {0} {1}", customEventName, string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
