/*
 * Turns share requests from the win, loss and menu screens into an analytics event plus a call to
 * a native wrapper that posts to Facebook or Twitter. Each public Post method first records a
 * tracking event, then passes its message to shareOnFacebook or shareOnTwitter. Those two attach
 * the store link from getLinkToShare with a one-letter suffix per network. The singleton accessor
 * reuses a component already in the scene, or otherwise adds one to the "UIManager" object or to a
 * new object.
 */
using UnityEngine;

public class ZaltevikSocialManager : MonoBehaviour
{
	//////////////////////////Methods//////////////////////////
	#region Singleton
	private static ZaltevikSocialManager so_Instance = null;
	/// <summary>
	/// Searches the scene only while the cached reference is null. Unity makes a destroyed
	/// component compare equal to null, so after destruction it is looked up or created again.
	/// </summary>
	public static ZaltevikSocialManager instance {
		get{
			if (so_Instance == null) {
				so_Instance =FindObjectOfType(typeof(ZaltevikSocialManager)) as ZaltevikSocialManager;
				if (so_Instance == null){
					ZaltevikUtil.showLog("Could not locate an ZaltevikSocialManager object. Creating one...");
					GameObject go = GameObject.Find("UIManager");
					if(go == null) go = new GameObject("ZaltevikSocialManager");
					so_Instance = go.AddComponent(typeof(ZaltevikSocialManager)) as ZaltevikSocialManager;
				}
			}
			return so_Instance;
		}
	}
	
	#endregion Singleton
	public void PostMessageWin(SOCIAL_NETWORK _socialNetwork)
	{
		// The enum has exactly two values, so every value reaches a case. The Lost and Share
		// methods follow the same pattern with different event names and texts.
		switch (_socialNetwork) {
		case SOCIAL_NETWORK.FACEBOOK:
			ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle","ShareFacebookPopupWin","Launch",0);
			shareOnFacebook(ZaltevikConstants.DESCRIPTION, getWinMessage());
			break;
		case SOCIAL_NETWORK.TWITTER:
			ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle","ShareTwitterPopupWin","Launch",0);
			shareOnTwitter(getWinMessage());
			break;
		}
	}
	
	public void PostMessageLost(SOCIAL_NETWORK _socialNetwork)
	{
		switch (_socialNetwork) {
		case SOCIAL_NETWORK.FACEBOOK:
			ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle","ShareFacebookPopupLost","Launch",0);
			shareOnFacebook(ZaltevikConstants.DESCRIPTION, getLostMessage());
			break;
		case SOCIAL_NETWORK.TWITTER:
			ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle","ShareTwitterPopupLost","Launch",0);
			shareOnTwitter(getLostMessage());
			break;
		}
	}
	public void PostShare(SOCIAL_NETWORK _socialNetwork)
	{
		switch (_socialNetwork) {
		case SOCIAL_NETWORK.FACEBOOK:
			ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle","ShareFacebookMenu","Launch",0);
			shareOnFacebook(ZaltevikConstants.DESCRIPTION, getShareMessage());
			break;
		case SOCIAL_NETWORK.TWITTER:
			ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle","ShareTwitterMenu","Launch",0);
			shareOnTwitter(getShareMessage());
			break;
		}
	}
	
	private void shareOnFacebook(string _description,string _message)
	{

        // The link gets a second suffix, so Facebook receives the store URL followed by "af".
        zaltevik.ZaltevikWrapper.getInstance().shareOnFacebook(ZaltevikUtil.GetFacebookURLImage(), getLinkToShare()+"f", _description, _message);
		
	}
	
	private void shareOnTwitter(string _message)
	{
		// Twitter gets a single string: the message, a space, then the store URL followed by "at".
		zaltevik.ZaltevikWrapper.getInstance().shareOnTwitter(_message + " "+getLinkToShare()+"t");
	}

    public string getLinkToShare()
    {
        return ZaltevikConstants.URL_LINK_STORE + "a";
    }
	
	private string getLostMessage()
	{
        return ZaltevikConstants.MESSAGE_LOST + " playing CrazyShuttle";
	}
	private string getWinMessage()
	{
		return ZaltevikConstants.MESSAGE_WIN +" playing CrazyShuttle";
	}
	
    /// <summary>
    /// Unlike the win and loss texts, this text is fixed here rather than taken from
    /// ZaltevikConstants.
    /// </summary>
    public string getShareMessage(){
        return "You should try CrazyShuttle on the Android Market!";
    }
	
	public enum SOCIAL_NETWORK{
		FACEBOOK, 
		TWITTER
	}
}
