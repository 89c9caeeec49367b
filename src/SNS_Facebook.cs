/*
 * Wraps the Facebook SDK behind static calls. The first instance to run Start becomes the
 * singleton and initialises the SDK. Feed and TakeScreenAndPost log the user in when needed, then
 * post a feed story or capture the screen and upload it to the user's photos. Progress reaches HUD
 * only through its static flags: Watting once the screenshot is taken, then Share on success or
 * Failed on an error or refused login.
 */
using UnityEngine;
using Facebook;
using System.Collections;

public class SNS_Facebook : MonoBehaviour
{
    private static SNS_Facebook _instance;
    /// <summary>
    /// Logs an error but still returns null when no instance has started, so callers check for
    /// null.
    /// </summary>
    public static SNS_Facebook Instance
    {
        get
        {
            if (_instance == null)
                Debug.LogError("SNS_Facebook Null reference.");
            return _instance;
        }
    }
    public const string androidKeyStoreLocation = "Assets\\ff-release-keystore";
    public const string androidKeyAlias = "meldaria";
    public const string androidKeyPwd = "YOUR_KEYSTORE_PASSWORD";
    public const string AppId = "YOUR_FACEBOOK_APP_ID";
    public const string AppName = "Fishie Fish";
    static InitDelegate OnInitCompleteDelegate;
    static HideUnityDelegate OnHideUnityDelegate;

    private void fb_Init()
    {
        FB.Init(delegate()
        {
            Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        }, delegate(bool isGameShown)
        {
            Debug.Log("Is game showing? " + isGameShown);
        });
    }

    void fb_Login(FacebookDelegate response)
    {
        // Callers pass a callback that checks FB.IsLoggedIn to tell whether the login succeeded.
        FB.Login("email,user_friends,publish_actions", response);
    }

    void fb_Feed(string FeedToId = "", string FeedLink = "", string FeedLinkName = "", string FeedLinkCaption = "", string FeedLinkDescription = "",
          string FeedPicture = "", string FeedMediaSource = "", string FeedActionName = "", string FeedActionLink = "", string FeedReference = "")
    {
        FB.Feed(FeedToId, FeedLink, FeedLinkName, FeedLinkCaption, FeedLinkDescription,
              FeedPicture, FeedMediaSource, FeedActionName, FeedActionLink, FeedReference, null, fb_Feed_Callback);
    }

    void fb_Feed_Callback(FBResult result)
    {

    }

    IEnumerator fb_TakeScreenshot(string message, string cacheScreemShotFileName = "fishies_fish_screenshot", string fileExtension = "png")
    {
        // Waits for the end of the frame so ReadPixels reads the fully rendered screen.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;

        // Create a texture the size of the screen, RGB24 format
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();
        // The PNG bytes are already encoded, so the texture is destroyed to free its memory.
        Destroy(tex);
        // Set before the upload starts so HUD shows its waiting panel during the request.
        HUD.Watting = true;

        var wwwForm = new WWWForm();
        // With the default arguments the attached file is named fishies_fish_screenshot.png.
        wwwForm.AddBinaryData("image", screenshot, cacheScreemShotFileName + "." + fileExtension);
        wwwForm.AddField("message", message);

        FB.API("me/photos", Facebook.HttpMethod.POST, fb_TakeScreenShot_Callback, wwwForm);
    }

    void fb_TakeScreenShot_Callback(FBResult result)
    {
        // An empty Error marks success; any error text sets Failed, so HUD turns the buttons back
        // on.
        if (string.IsNullOrEmpty(result.Error))
        {
            HUD.Share = true;  
        }
        else
        {
            HUD.Share=false;   
            HUD.Failed = true;
        }
    }

    void Start()
    {
        // Only the first instance registers and initialises; later ones leave _instance as it is.
        if (_instance == null)
        {
            _instance = this;
            fb_Init();
        }
    }

    public static void Feed(string FeedToId = "", string FeedLink = "", string FeedLinkName = "", string FeedLinkCaption = "", string FeedLinkDescription = "",
         string FeedPicture = "", string FeedMediaSource = "", string FeedActionName = "", string FeedActionLink = "", string FeedReference = "")
    {
        if (Instance != null)
        {
            if (FB.IsLoggedIn)
            {
                _instance.fb_Feed(FeedToId, FeedLink, FeedLinkName, FeedLinkCaption, FeedLinkDescription,
                    FeedPicture, FeedMediaSource, FeedActionName, FeedActionLink, FeedReference);
            }
            else
            {
                // The feed is retried after login only if the login succeeded; otherwise the call
                // ends with no post and no HUD flag.
                _instance.fb_Login(delegate(FBResult result)
                {
                    if (FB.IsLoggedIn)
                    {
                        _instance.fb_Feed(FeedToId, FeedLink, FeedLinkName, FeedLinkCaption, FeedLinkDescription,
                                         FeedPicture, FeedMediaSource, FeedActionName, FeedActionLink, FeedReference);
                    }
                });
            }
        }
    }

    public static void TakeScreenAndPost(string msg)
    {
        // An empty message is refused before any login or capture happens.
        if (string.IsNullOrEmpty(msg))
        {
            FbDebug.Warn("Message can't be null");
            return;
        }

        if (Instance != null)
        {
            if (FB.IsLoggedIn)
            {
                Instance.StartCoroutine(Instance.fb_TakeScreenshot(msg, "fishies_fish_screenshot", "png"));
            }
            else
            {
                _instance.fb_Login(delegate(FBResult result)
                {
                    if (FB.IsLoggedIn)
                    {
                        Instance.StartCoroutine(Instance.fb_TakeScreenshot(msg, "fishies_fish_screenshot", "png"));
                    }
                    else
                    {
                        // A refused or failed login reports through HUD.Failed, which turns the
                        // share buttons back on.
                        HUD.Failed = true;
                    }
                });
            }
        }
    }
}
