// Stand-in for the Facebook SDK, a sign-in and social service that can't be reached here: Init
// calls back, Login logs in, and Feed and API print what they would post.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod
    {
        GET,
        POST
    }

    public class FBResult
    {
        public string Error;
    }

    public static class FbDebug
    {
        public static void Warn(string msg)
        {
            Console.WriteLine("Facebook warning: " + msg);
        }
    }

    public static class FB
    {
        public static bool IsLoggedIn { get; private set; }

        // An error that a test makes the service answer with; null answers with success.
        public static string Error;

        static FBResult Answer()
        {
            return new FBResult { Error = IsLoggedIn ? Error : "not logged in" };
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            onInitComplete();
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            IsLoggedIn = true;
            Console.WriteLine("Facebook: logged in for " + scope);
            callback(Answer());
        }

        public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
            string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
        {
            Console.WriteLine("Facebook: feed to '" + toId + "' link " + link + " name " + linkName + " caption " + linkCaption
                + " description " + linkDescription + " picture " + picture + " source " + mediaSource + " action " + actionName
                + " " + actionLink + " ref " + reference);
            callback(Answer());
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
        {
            Console.WriteLine("Facebook: " + method + " " + query + ": " + string.Join(", ", formData.parts));
            callback(Answer());
        }
    }
}
