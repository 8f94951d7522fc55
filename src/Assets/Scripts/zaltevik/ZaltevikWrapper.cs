/*
 * Forwards Unity C# calls to Java methods on an Android activity through raw JNI. A single lazily
 * created instance looks up the activity class, caches a method ID for each call it forwards,
 * reads the current activity object from a static Java field, and copies integer ad-size and
 * android.view.Gravity constants into public static fields. Each public method logs its name and
 * returns early when compileWithoutWrapper is set; getters then return a fixed placeholder
 * instead. Otherwise the method packs its arguments into a jvalue array and invokes the cached
 * method on the stored activity. compileWithoutWrapper must be set to false before the first
 * getInstance call, because the constructor reads it once and only then does the lookups.
 */
using System;
using UnityEngine;

namespace zaltevik
{
	/// <summary>
	/// Singleton reached only through getInstance, since the constructor is private; all JNI
	/// handles live in instance fields, while the Java constants are published as statics.
	/// </summary>
	public class ZaltevikWrapper {

		/// <summary>
		/// Stays null until the first getInstance call and is never reset, so the lookups run at
		/// most once per process.
		/// </summary>
		private static ZaltevikWrapper instance = null;

		/// <summary>
		/// Defaults to true, so every method stays a no-op or placeholder until code sets it to
		/// false before the singleton is first built.
		/// </summary>
		public static bool	compileWithoutWrapper = true;

		/// <summary>
		/// Ad-size constants read from the Java side, with ANDROID_BANNER used by the one-argument
		/// createBanner; they stay 0 unless the constructor ran with the flag false.
		/// </summary>
		public static int ANDROID_BANNER;
		public static int ANDROID_IAB_BANNER;
		public static int ANDROID_IAB_LEADERBOARD;
		public static int ANDROID_IAB_MRECT;

		/// <summary>
		/// Copies of the android.view.Gravity flags, which are bit masks, so callers can OR them
		/// together, e.g. ANDROID_AD_BOTTOM | ANDROID_AD_CENTER_HORIZONTAL for a bottom-centred
		/// banner.
		/// </summary>
		public static int ANDROID_AD_BOTTOM;
		public static int ANDROID_AD_TOP;
		public static int ANDROID_AD_LEFT;
		public static int ANDROID_AD_RIGHT;
		public static int ANDROID_AD_CENTER;
		public static int ANDROID_AD_CENTER_HORIZONTAL;
		public static int ANDROID_AD_CENTER_VERTICAL;

		/// <summary>
		/// Target object for every CallXxxMethod below, read once from a static Java field in the
		/// constructor.
		/// </summary>
		private IntPtr mCalnelixUnityPlayerActivityInstance;

		/// <summary>
		/// Two IDs for the same Java name postCreateBanner, told apart by their JNI signatures: two
		/// ints versus six ints.
		/// </summary>
		private IntPtr mPostCreateBannerMethodID;
		private IntPtr mPostCreateBannerWithPosMethodID;
		private IntPtr mPostShowBannerMethodID;
		private IntPtr mPostHideBannerMethodID;

		private IntPtr mSocialMethodID;
		private IntPtr mShareFacebookMethodID;
		private IntPtr mShareTwitterMethodID;
		private IntPtr mSendEmailMethodID;
		private IntPtr mIsAccountCreatedMethodID;
		private IntPtr mPostExitPopUpID;
		private IntPtr mTrackEventID;
		private IntPtr mDisplayZaltevikReferenceListID;

		private IntPtr mGetDeviceModelID;
	 	private IntPtr mGetDeviceUDID;
	 	private IntPtr mGetSecurityNameID;
		private IntPtr mGetInstallerPNameID;
		private IntPtr mGetPackageNameID;
		private IntPtr mGetVersionNameID;
		private IntPtr mGetVersionCodeID;
		private IntPtr mGetLanguageID;
		private IntPtr mGetCountryID;
		private IntPtr mIsNetworkReachableID;
		private IntPtr mShowRatePopupID;
		private IntPtr mShowPopupDisableBannerID;
		private IntPtr mIsBannerRemovedID;
		private IntPtr mSearchMarketForApplicationID;

		/// <summary>
		/// Skipping everything when the flag is set leaves all IDs, the activity handle and the
		/// static constants at their zero defaults.
		/// </summary>
		private ZaltevikWrapper() {
			if( compileWithoutWrapper )
				return;

			// The class path here and the method names and signatures below must match the Java
			// activity exactly, or GetMethodID finds nothing for that entry.
			IntPtr activityClass = AndroidJNI.FindClass("com/prilaro/android/library/activity/CalnelixUnityPlayerActivity");

			mPostCreateBannerMethodID	= AndroidJNI.GetMethodID(activityClass, "postCreateBanner", "(II)V");
			mPostCreateBannerWithPosMethodID	= AndroidJNI.GetMethodID(activityClass, "postCreateBanner", "(IIIIII)V");
			mPostShowBannerMethodID		= AndroidJNI.GetMethodID(activityClass, "postShowBanner", "()V");
			mPostHideBannerMethodID		= AndroidJNI.GetMethodID(activityClass, "postHideBanner", "()V");

			mSocialMethodID				= AndroidJNI.GetMethodID(activityClass, "startSocialActivity", "()V");
			mShareFacebookMethodID		= AndroidJNI.GetMethodID(activityClass, "shareOnFacebook", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
			mShareTwitterMethodID		= AndroidJNI.GetMethodID(activityClass, "shareOnTwitter", "(Ljava/lang/String;)V");
			mSendEmailMethodID			= AndroidJNI.GetMethodID(activityClass, "sendEmail", "()V");
			mIsAccountCreatedMethodID	= AndroidJNI.GetMethodID(activityClass, "isAccountCreated", "()Z");
			mPostExitPopUpID		= AndroidJNI.GetMethodID(activityClass, "startExitPopUp", "()V");
			mTrackEventID        = AndroidJNI.GetMethodID(activityClass, "trackEvent", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)V");
			mDisplayZaltevikReferenceListID = AndroidJNI.GetMethodID(activityClass, "displayZaltevikReferenceList", "()V");

			mGetDeviceModelID			= AndroidJNI.GetMethodID(activityClass, "getDeviceModel", "()Ljava/lang/String;");
			mGetDeviceUDID				= AndroidJNI.GetMethodID(activityClass, "getDeviceId", "()Ljava/lang/String;");
			mGetSecurityNameID			= AndroidJNI.GetMethodID(activityClass, "getSecurityName", "()Ljava/lang/String;");
			mGetInstallerPNameID		= AndroidJNI.GetMethodID(activityClass, "getInstallerPName", "()Ljava/lang/String;");
			mGetPackageNameID			= AndroidJNI.GetMethodID(activityClass, "getAppPackageName", "()Ljava/lang/String;");
			mGetVersionNameID			= AndroidJNI.GetMethodID(activityClass, "getVersionName", "()Ljava/lang/String;");
			mGetVersionCodeID			= AndroidJNI.GetMethodID(activityClass, "getVersionCode", "()I");
			mGetLanguageID				= AndroidJNI.GetMethodID(activityClass, "getLanguage", "()Ljava/lang/String;");
			mGetCountryID				= AndroidJNI.GetMethodID(activityClass, "getCountry", "()Ljava/lang/String;");
			mIsNetworkReachableID		= AndroidJNI.GetMethodID(activityClass, "isNetworkReachable", "()Z");
			mShowRatePopupID			= AndroidJNI.GetMethodID(activityClass, "postShowRatePopup", "()V");
			mShowPopupDisableBannerID	= AndroidJNI.GetMethodID(activityClass, "postShowPopupDisableBanner", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
			mIsBannerRemovedID			= AndroidJNI.GetMethodID(activityClass, "isBannerRemoved", "()Z");
			mSearchMarketForApplicationID = AndroidJNI.GetMethodID(activityClass, "searchMarketForApplication", "(Ljava/lang/String;)V");


			// The activity object is read only here, so later calls all target the object that was
			// stored in this static field at construction time.
			IntPtr jfield = AndroidJNI.GetStaticFieldID(activityClass, "mCurrentCalnelixUnityPlayerActivity", "Lcom/prilaro/android/library/activity/CalnelixUnityPlayerActivity;");
			mCalnelixUnityPlayerActivityInstance = AndroidJNI.GetStaticObjectField(activityClass, jfield);



			// Get Admob Constants
			IntPtr admobClass = AndroidJNI.FindClass("com/prilaro/android/library/thirdparty/admob/Admob");

			// The same jfield local is reused for each lookup, and each ID is consumed immediately
			// by the following GetStaticIntField.
			jfield = AndroidJNI.GetStaticFieldID(admobClass, "BANNER", "I");
			ANDROID_BANNER = AndroidJNI.GetStaticIntField(admobClass, jfield);

			jfield = AndroidJNI.GetStaticFieldID(admobClass, "IAB_BANNER", "I");
			ANDROID_IAB_BANNER = AndroidJNI.GetStaticIntField(admobClass, jfield);
			jfield = AndroidJNI.GetStaticFieldID(admobClass, "IAB_LEADERBOARD", "I");
			ANDROID_IAB_LEADERBOARD = AndroidJNI.GetStaticIntField(admobClass, jfield);
			jfield = AndroidJNI.GetStaticFieldID(admobClass, "IAB_MRECT", "I");
			ANDROID_IAB_MRECT = AndroidJNI.GetStaticIntField(admobClass, jfield);



			// Get AD POSITION constants
			IntPtr gravityClass = AndroidJNI.FindClass("android/view/Gravity");

			// Gravity is a standard Android class, so these values come from the platform rather
			// than the app library.
			jfield = AndroidJNI.GetStaticFieldID(gravityClass, "BOTTOM", "I");
			ANDROID_AD_BOTTOM = AndroidJNI.GetStaticIntField(gravityClass, jfield);
			jfield = AndroidJNI.GetStaticFieldID(gravityClass, "TOP", "I");
			ANDROID_AD_TOP = AndroidJNI.GetStaticIntField(gravityClass, jfield);
			jfield = AndroidJNI.GetStaticFieldID(gravityClass, "LEFT", "I");
			ANDROID_AD_LEFT = AndroidJNI.GetStaticIntField(gravityClass, jfield);
			jfield = AndroidJNI.GetStaticFieldID(gravityClass, "RIGHT", "I");
			ANDROID_AD_RIGHT = AndroidJNI.GetStaticIntField(gravityClass, jfield);
			jfield = AndroidJNI.GetStaticFieldID(gravityClass, "CENTER", "I");
			ANDROID_AD_CENTER = AndroidJNI.GetStaticIntField(gravityClass, jfield);
			jfield = AndroidJNI.GetStaticFieldID(gravityClass, "CENTER_HORIZONTAL", "I");
			ANDROID_AD_CENTER_HORIZONTAL = AndroidJNI.GetStaticIntField(gravityClass, jfield);
			jfield = AndroidJNI.GetStaticFieldID(gravityClass, "CENTER_VERTICAL", "I");
			ANDROID_AD_CENTER_VERTICAL = AndroidJNI.GetStaticIntField(gravityClass, jfield);
		}

		/// <summary>
		/// Lazily builds the singleton; the first call triggers every JNI lookup in the
		/// constructor, so it decides whether the wrapper is live or stubbed.
		/// </summary>
		public static ZaltevikWrapper getInstance()
		{
			if (instance == null)
			{
				instance = new ZaltevikWrapper();
			}

			return instance;
		}

		/// <summary>
		/// Like the other parameterless calls, it passes an empty jvalue array to match the ()V
		/// signature.
		/// </summary>
		public void launchExitPopUp () {

			ZaltevikUtil.showLog("Call launchExitPopUp");

			if( compileWithoutWrapper ) {
				return;
			}

			jvalue[] param = new jvalue[0];

			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostExitPopUpID, param);
		}

		/// <summary>
		/// Creates a banner of the fixed ANDROID_BANNER size at the given gravity, matching the
		/// Java (II)V overload.
		/// </summary>
		public void createBanner(int gravity) {

			ZaltevikUtil.showLog ("Call createBanner");

			if( compileWithoutWrapper ) {
				return;
			}

			jvalue[] param = new jvalue[2];

			param[0] = new jvalue();
			param[0].l = new IntPtr(ANDROID_BANNER);

			param[1] = new jvalue();
			param[1].l = new IntPtr(gravity);

			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostCreateBannerMethodID, param);
		}

		/// <summary>
		/// Six-argument form where the caller picks the size, e.g. ANDROID_IAB_MRECT, plus gravity
		/// and four offsets, passed in this order to match the (IIIIII)V overload.
		/// </summary>
		public void createBanner(int adSize, int gravity, int left, int top, int right, int bottom) {

			ZaltevikUtil.showLog ("Call createBanner");

			if( compileWithoutWrapper ) {
				return;
			}

			jvalue[] param = new jvalue[6];

			param[0] = new jvalue();
			param[0].l = new IntPtr(adSize);

			param[1] = new jvalue();
			param[1].l = new IntPtr(gravity);
			
			param[2] = new jvalue();
			param[2].l = new IntPtr(left);

			param[3] = new jvalue();
			param[3].l = new IntPtr(top);
			
			param[4] = new jvalue();
			param[4].l = new IntPtr(right);

			param[5] = new jvalue();
			param[5].l = new IntPtr(bottom);

			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostCreateBannerWithPosMethodID, param);
		}

		/// <summary>
		/// Shows a banner that createBanner has set up; nothing here tracks whether one was
		/// created.
		/// </summary>
		public void showBanner() {

			ZaltevikUtil.showLog ("Call showBanner");

			if( compileWithoutWrapper ) {
				return;
			}

			jvalue[] param = new jvalue[0];

			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostShowBannerMethodID, param);
		}

		public void hideBanner() {

			ZaltevikUtil.showLog("Call hideBanner");

			if( compileWithoutWrapper ) {
				return;
			}

			jvalue[] param = new jvalue[1];

			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostHideBannerMethodID, param);
		}

		public void launchZaltevikAccount() {
			ZaltevikUtil.showLog("Call social activity");

			if (compileWithoutWrapper) {
				return;
			}

			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mSocialMethodID, new jvalue[0]);
		}

		/// <summary>
		/// Each string is turned into a new Java string so the four-String signature receives
		/// proper object references.
		/// </summary>
		public void shareOnFacebook(string picture, string link, string description, string msg)  {
			
			ZaltevikUtil.showLog ("Call share facebook");

			if( compileWithoutWrapper ) {
				return;
			}

			jvalue[] param = new jvalue[4];

			param[0] = new jvalue();
			param[0].l = AndroidJNI.NewStringUTF(picture);

			param[1] = new jvalue();
			param[1].l = AndroidJNI.NewStringUTF(link);

			param[2] = new jvalue();
			param[2].l = AndroidJNI.NewStringUTF(description);

			param[3] = new jvalue();
			param[3].l = AndroidJNI.NewStringUTF(msg);
			
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mShareFacebookMethodID, param);

			// NewStringUTF creates JNI local references; deleting them after the Java call returns
			// keeps repeated calls from filling the local reference table.
			for(int i=0; i<param.Length; i++) {
				AndroidJNI.DeleteLocalRef(param[i].l);
			}
		}

		public void shareOnTwitter(string msg) {
		
			ZaltevikUtil.showLog ("Call share twitter");

			if( compileWithoutWrapper ) {
				return;
			}

			jvalue[] param = new jvalue[1];
			// jvalue is a struct, so the array element already exists and its field can be set
			// without new jvalue().
			param[0].l = AndroidJNI.NewStringUTF(msg);
		
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mShareTwitterMethodID, param);
			AndroidJNI.DeleteLocalRef(param[0].l);
		}



		/// <summary>
		/// Forwards five strings for a popup: four Facebook share fields and one Twitter message,
		/// in the order the Java signature expects.
		/// </summary>
		public void showPopupDisableBanner(string pictureFacebook, string linkFacebook, string descriptionFacebook, string msgFacebook, string msgTwitter) {
		
			ZaltevikUtil.showLog ("Call showPopupDisableBanner");

			
			if( compileWithoutWrapper ) {
				return;
			}

			jvalue[] param = new jvalue[5];

			param[0] = new jvalue();
			param[0].l = AndroidJNI.NewStringUTF(pictureFacebook);
			
			param[1] = new jvalue();
			param[1].l = AndroidJNI.NewStringUTF(linkFacebook);
			
			param[2] = new jvalue();
			param[2].l = AndroidJNI.NewStringUTF(descriptionFacebook);
			
			param[3] = new jvalue();
			param[3].l = AndroidJNI.NewStringUTF(msgFacebook);
			
			param[4] = new jvalue();
			param[4].l = AndroidJNI.NewStringUTF(msgTwitter);
			
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mShowPopupDisableBannerID, param);

			// Frees all five Java strings once the call returns, for the same local-reference
			// reason as in shareOnFacebook.
			for(int i=0; i<param.Length; i++) {
				AndroidJNI.DeleteLocalRef(param[i].l);
			}
		}

		public void sendEmail() {

			ZaltevikUtil.showLog ("Call send Email");

			if( compileWithoutWrapper ) {
				return;
			}

			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mSendEmailMethodID, new jvalue[0]);
		}

		/// <summary>
		/// Sends three strings and one int, matching the (String, String, String, int) Java
		/// signature.
		/// </summary>
		public void trackEvent(string category, string action, string label, int val) {

			ZaltevikUtil.showLog ("Call trackEvent");

			if( compileWithoutWrapper ) {
				return;
			}

			jvalue[] param = new jvalue[4];
			
			param[0] = new jvalue();
			param[0].l = AndroidJNI.NewStringUTF(category);
			
			param[1] = new jvalue();
			param[1].l = AndroidJNI.NewStringUTF(action);
			
			param[2] = new jvalue();
			param[2].l = AndroidJNI.NewStringUTF(label);
			
			param[3] = new jvalue();
			// The fourth slot carries the integer, not an object created here, so it is left out
			// of the DeleteLocalRef calls below.
			param[3].l = new IntPtr(val);
			
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mTrackEventID, param);
			AndroidJNI.DeleteLocalRef(param[0].l);
			AndroidJNI.DeleteLocalRef(param[1].l);
			AndroidJNI.DeleteLocalRef(param[2].l);
		}

		/// <summary>
		/// The placeholder strings from this and the other getters let editor or desktop runs
		/// proceed without a device.
		/// </summary>
		public string getDeviceUDID() {

			ZaltevikUtil.showLog("Call getDeviceUDID");

			if( compileWithoutWrapper ) {
				return "DebugAppUDID";
			}

			// CallStringMethod converts the returned Java string into a managed string, so nothing
			// is left for the caller to release.
			return AndroidJNI.CallStringMethod(mCalnelixUnityPlayerActivityInstance, mGetDeviceUDID, new jvalue[0]);
		}

		public string getDeviceModel() {

			ZaltevikUtil.showLog("Call getDeviceModel");

			if( compileWithoutWrapper ) {
				return "DebugAppDeviceModel";
			}

			return AndroidJNI.CallStringMethod(mCalnelixUnityPlayerActivityInstance, mGetDeviceModelID, new jvalue[0]);
		}

		public string getLanguage()
		{
			ZaltevikUtil.showLog ("Call getLanguage");

			if( compileWithoutWrapper ) {
				return "DebugAppLanguage";
			}

			return AndroidJNI.CallStringMethod (mCalnelixUnityPlayerActivityInstance, mGetLanguageID, new jvalue[0]);
		}

		public string getCountry()

		{
			ZaltevikUtil.showLog ("Call getCountry");

			if( compileWithoutWrapper) {
				return "DebugAppCountry";
			}

			return AndroidJNI.CallStringMethod (mCalnelixUnityPlayerActivityInstance, mGetCountryID, new jvalue[0]);
		}

		/// <summary>
		/// In stub mode this reports an existing account, so flows gated on it proceed.
		/// </summary>
		public bool isAccountCreated()
		{
			ZaltevikUtil.showLog ("Call isAccountCreated");

			
			if( compileWithoutWrapper ) {
				return true;
			}

			return AndroidJNI.CallBooleanMethod(mCalnelixUnityPlayerActivityInstance, mIsAccountCreatedMethodID, new jvalue[0]);
		}

		public void launchZaltevikReferenceList() {
			ZaltevikUtil.showLog ("Call launchZaltevikReferenceList");
			
			if( compileWithoutWrapper ) {
				return;
			}
			
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mDisplayZaltevikReferenceListID, new jvalue[0]);
		}

		public string getSecurityName() {

			ZaltevikUtil.showLog("Call getSecurityName");

			
			if( compileWithoutWrapper )
			{
				return "DebugAppSecurityName";
			}

			// The empty-string default is always overwritten by the call result below.
			string result = string.Empty;
			result = AndroidJNI.CallStringMethod(mCalnelixUnityPlayerActivityInstance, mGetSecurityNameID, new jvalue[0]);

			return result;
		}

		public string getPackageName() {

			ZaltevikUtil.showLog("Call getPackageName");

			if( compileWithoutWrapper ) {
				return "DebugAppPackageName";
			}

			return AndroidJNI.CallStringMethod(mCalnelixUnityPlayerActivityInstance, mGetPackageNameID, new jvalue[0]);
		}

		public string getVersionName() {

			ZaltevikUtil.showLog("Call getVersionName");

			if( compileWithoutWrapper ) {

				return "DebugAppVersionName";
			}

			return AndroidJNI.CallStringMethod(mCalnelixUnityPlayerActivityInstance, mGetVersionNameID, new jvalue[0]);
		}

		/// <summary>
		/// Java returns an int that is converted to its decimal text, e.g. 42 becomes "42"; in stub
		/// mode the placeholder is not numeric, so callers that parse it must handle failure.
		/// </summary>
		public string getVersionCode() {

			ZaltevikUtil.showLog ("Call getVersionCode");

			if( compileWithoutWrapper ) {

				return "DebugAppVersionCode";
			}

			return AndroidJNI.CallIntMethod(mCalnelixUnityPlayerActivityInstance, mGetVersionCodeID, new jvalue[0]).ToString ();
		}

		public string getInstallerPackageName() {

			ZaltevikUtil.showLog("Call getInstallerPackageName");

			if( compileWithoutWrapper )  {
				return "DebugAppInstallerPackageName";
			}

			string result = string.Empty;
			result = AndroidJNI.CallStringMethod(mCalnelixUnityPlayerActivityInstance, mGetInstallerPNameID, new jvalue[0]);

			return result;
		}

		/// <summary>
		/// Stub mode reports the network as reachable, so online paths run in the editor.
		/// </summary>
		public bool isNetworkReachable() {

			ZaltevikUtil.showLog ("Call isNetworkReachable");

			if( compileWithoutWrapper )  {
				return true;
			}

			return AndroidJNI.CallBooleanMethod(mCalnelixUnityPlayerActivityInstance, mIsNetworkReachableID, new jvalue[0]);
		}

		public void launchRatePopup() {

			ZaltevikUtil.showLog("Call launchRatePopup");

			if( compileWithoutWrapper ) {
				
				return;
			}
			
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mShowRatePopupID, new jvalue[0]);
		}

		/// <summary>
		/// Passes a single package name string to the Java search method, then frees the temporary
		/// Java string.
		/// </summary>
		public void searchStoreForApplication(string _applicationPackage) {
			
			ZaltevikUtil.showLog ("Call searchStoreForApplication");

			if( compileWithoutWrapper )
				return;

			jvalue[] param = new jvalue[1];
			
			param[0] = new jvalue();
			param[0].l = AndroidJNI.NewStringUTF(_applicationPackage);

			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mSearchMarketForApplicationID, param);
			AndroidJNI.DeleteLocalRef(param[0].l);
		}

		/// <summary>
		/// Stub mode returns false, so banners are treated as still enabled when no device is
		/// present.
		/// </summary>
		public bool isBannerRemoved()
		{

			ZaltevikUtil.showLog("Call isBannerRemoved");
			
			if( compileWithoutWrapper )  {
				return false;
			}
			
			bool result = false;
			result = AndroidJNI.CallBooleanMethod(mCalnelixUnityPlayerActivityInstance, mIsBannerRemovedID, new jvalue[0]);
			
			return result;
		}
	}
}
