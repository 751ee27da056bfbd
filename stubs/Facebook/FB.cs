// Stand-in for the Facebook SDK for Unity (not to be had here): nothing leaves the machine; each
// call prints one line and is kept in FB.calls for the host and the tests to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static readonly List<string> calls = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Record("Init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Record("ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Record("LogAppEvent " + logEvent + (parameters == null ? "" : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))));
        }

        static void Record(string call)
        {
            calls.Add(call);
            Console.WriteLine("FB." + call);
        }
    }

    public static class AppEventName
    {
        public const string CompletedTutorial = "CompletedTutorial";
        public const string ViewedContent = "ViewedContent";
        public const string AchievedLevel = "AchievedLevel";
    }

    public static class AppEventParameterName
    {
        public const string ContentID = "ContentID";
        public const string Success = "Success";
        public const string Description = "Description";
        public const string Level = "Level";
    }
}
