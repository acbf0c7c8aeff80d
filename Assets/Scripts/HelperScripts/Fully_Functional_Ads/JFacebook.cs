/*
 * Drives Facebook login, profile and friends loading, invites and feed sharing through the
 * SPFacebook plugin, which Awake adds to this GameObject if it is missing. Start hooks the init
 * and focus callbacks and begins initialization. Each request method first checks login state and
 * falls back to SignIn. Each one-shot result handler removes itself from its plugin event once it
 * runs. Results go out through JAllCalls, and losing app focus freezes game time until focus
 * returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class JFacebook : MonoBehaviour 
{
    public static JFacebook instance;

    private bool IsAuntificated;
    private bool IsUserInfoLoaded;
    [HideInInspector]
    public Image fbUserImage;
    [HideInInspector]
    public Sprite _UserProfileImage;

    private bool IsFrindsInfoLoaded;

    string title = "Hello";
    string message = "Play with me";

    private string status = "Ready";
    private string lastResponse = string.Empty;

    void Awake()
    {
        instance = this;
        if (!GetComponent<SPFacebook>())
        {
            gameObject.AddComponent<SPFacebook>();
        }
    }

    void Start()
    {
        SPFacebook.OnInitCompleteAction += OnInit;
        SPFacebook.OnFocusChangedAction += OnFocusChanged;
        SPFacebook.Instance.Init();
    }
  

    #region SignIn And SignOut
    /// <summary>
    /// Removing before adding keeps exactly one OnAuth subscription, however often SignIn is
    /// called. Before the plugin is initialized, this only calls OnInit, so the caller must call
    /// SignIn again to log in.
    /// </summary>
    public void SignIn()
    {
        if(SPFacebook.Instance.IsInited)
        { 
            SPFacebook.OnAuthCompleteAction -= OnAuth;
            SPFacebook.OnAuthCompleteAction += OnAuth;
            SPFacebook.Instance.Login();
        }
        else
        {
            OnInit();
        }
    }

    public void SignOut()
    {
        SPFacebook.Instance.Logout();
    }

    public bool IsConnectedWithFacebook()
    {
        return SPFacebook.Instance.IsLoggedIn;
    }
    #endregion

    #region Facebook Profile Loading
    /// <summary>
    /// When the user is not logged in, this starts sign-in instead and does not load data
    /// afterwards. Call it again once OnAuth reports a login.
    /// </summary>
    public void LoadUserData()
    {
        if (SPFacebook.Instance.IsLoggedIn)
        {
            SPFacebook.OnUserDataRequestCompleteAction += OnUserDataLoaded;
            SPFacebook.Instance.LoadUserData();
        }
        else
        {
            SignIn();
        }
    }

    public void LoadFriendsInfo(int limit)
    {
        if(SPFacebook.Instance.IsLoggedIn)
        {
            SPFacebook.OnFriendsDataRequestCompleteAction += OnFriendsDataLoaded;
            SPFacebook.Instance.LoadFrientdsInfo(limit);
        }
        else
        { 
            SignIn();
        }
    }

    public void GetFriendsList()
    {
        foreach (FB_UserInfo info in SPFacebook.Instance.friendsList)
        {
        }
    }
    #endregion

    #region Facebook Callbacks
    void Update()
    {
    }

    /// <summary>
    /// Serves as the plugin's init callback and is also called from SignIn. It calls Init again
    /// only while the user is not logged in.
    /// </summary>
    public void OnInit()
    {
        if (SPFacebook.Instance.IsLoggedIn)
        {
        }
        else
        {
            SPFacebook.Instance.Init();
        }
    }

    private void OnAuth(FB_Result result)
    {
        if (SPFacebook.Instance.IsLoggedIn)
        {
            IsAuntificated = true;
            if (JAllCalls.instance)
            {
                JAllCalls.instance.CallBackSignInFacebook();
            }
        }
    }

    /// <summary>
    /// A timeScale of 0 stops time-driven game updates while the app is in the background, and 1
    /// restores normal speed.
    /// </summary>
    private void OnFocusChanged(bool focus)
    {
        if (!focus)
        {
            Time.timeScale = 0f;
        }
        else
        { 
            Time.timeScale = 1f;
        }
    }

    private void OnUserDataLoaded(FB_Result result)
    {
        // Unsubscribing first means each LoadUserData call gets this result once, whether it
        // succeeds or fails.
        SPFacebook.OnUserDataRequestCompleteAction -= OnUserDataLoaded;
        if (result.Error == null)
        {
            IsUserInfoLoaded = true;

            SPFacebook.Instance.userInfo.LoadProfileImage(FB_ProfileImageSize.large);
            Texture2D img = SPFacebook.Instance.userInfo.GetProfileImage(FB_ProfileImageSize.large);

            ConvertTextureToSprite(img, out _UserProfileImage);
        }
        else
        {
            Debug.Log("Opps, user data load failed, something was wrong");
        }
    }

    private void OnFriendsDataLoaded(FB_Result res)
    {
        SPFacebook.OnFriendsDataRequestCompleteAction -= OnFriendsDataLoaded;
        if (res.Error == null)
        {
            foreach (FB_UserInfo info in SPFacebook.Instance.friendsList)
            {
                // Starts loading each friend's square picture. IsFrindsInfoLoaded only marks that
                // the list arrived.
                info.LoadProfileImage(FB_ProfileImageSize.square);
            }
            IsFrindsInfoLoaded = true;
        }
        else
        {
            Debug.Log("Opps, friends data load failed, something was wrong");
        }
    }
    #endregion

    #region Invite
    /// <summary>
    /// The result handler removes itself after the result arrives, whether or not it succeeded.
    /// </summary>
    public void InviteToPlayTheGame()
    {
        SPFacebook.Instance.SendInvite(title, message, string.Empty);
        SPFacebook.OnAppRequestCompleteAction += OnAppRequestCompleteAction;
    }

    void OnAppRequestCompleteAction(FB_AppRequestResult result)
    {
        if (result.IsSucceeded)
        {
            Debug.Log("App request succeeded");
            Debug.Log("ReuqetsId: " + result.ReuqestId);
            // CallBackOnInviteSucc runs once per recipient; for example, three invited friends
            // give three calls.
            foreach (string s in result.Recipients)
            {
                if (JAllCalls.instance)
                {
                    JAllCalls.instance.CallBackOnInviteSucc();
                }

            }
        }
        SPFacebook.OnAppRequestCompleteAction -= OnAppRequestCompleteAction;
    }
    #endregion

    #region Conversion
    /// <summary>
    /// Builds a sprite covering the whole texture with a centred pivot. For example, a 200×100
    /// texture gives rect (0,0,200,100) and pivot (0.5,0.5).
    /// </summary>
    private void ConvertTextureToSprite(Texture2D fromTexture, out Sprite toSprite)
    {
        Rect rec = new Rect(0, 0, fromTexture.width, fromTexture.height);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        toSprite = Sprite.Create(fromTexture, rec, pivot);
    }
    #endregion

    #region Status
    protected string Status 
    { 
        get { return status; }
        set { status = value; } 
    }

    protected Texture2D LastResponseTexture { get; set; }
    protected string LastResponse
    {
        get { return lastResponse; }
        set { lastResponse = value; }
    }
    #endregion

    #region Share Content

    /// <summary>
    /// When the user is not connected, this only starts sign-in, and the post is not sent
    /// afterwards.
    /// </summary>
    public void PostMsg()
    {
        if (IsConnectedWithFacebook())
        {
            PostWithAuthCheck();
        }
        else
        { 
            SignIn();
        }
    }

    public void PostWithAuthCheck()
    {
        // The link is built from the running build's application identifier, so it points to this
        // app's own store page.
        string storeLink = "https://play.google.com/store/apps/details?id=" + Application.identifier;

        SPFacebook.Instance.FeedShare(string.Empty, storeLink,
                    Application.productName, "I thought up a witty tagline about this Game ", "Best #androidgames by " + Application.companyName,
                    string.Empty, string.Empty, string.Empty, string.Empty);
    }


    public void OnShareNative()
    {
    }

    #endregion
}
