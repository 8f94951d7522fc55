/*
 * Keeps one persistent UI manager alive across scene loads. Awake picks a GUI skin from the screen
 * width and computes a centred, letterboxed virtual screen rectangle with a fixed aspect ratio. It
 * also builds a 1×1 black fader texture. Start waits half a real-time second and then fades the
 * black cover out, and only after that does it clear firstLaunch, which unlocks the pause overlay.
 * startLoadLevel fades to black, loads the level and fades back. showResume and
 * onResumeButtonPressed toggle a dimmed overlay with a resume button that also blocks menu updates
 * and pauses sounds. OnGUI draws the fader and overlay above the menu.
 */
using UnityEngine;
using System.Collections;


public class ZaltevikUIManager : MonoBehaviour
{
    private static ZaltevikUIManager ui_Instance;
    /// <summary>
    /// Static, so any later instance sees it as true and destroys its own GameObject in Awake,
    /// leaving the first one in charge.
    /// </summary>
    private static bool created = false;



    /// <summary>
    /// Looks the manager up lazily and, if none exists in the scene, creates a GameObject named
    /// "UIManager" to hold one.
    /// </summary>
    public static ZaltevikUIManager instance
	{
        get
		{
            if (ui_Instance == null)
            {
                ui_Instance = FindObjectOfType(typeof(ZaltevikUIManager)) as ZaltevikUIManager;
                if (ui_Instance == null)
                {
                    ZaltevikUtil.showLog("Could not locate an ZaltevikUIManager object. Creating one...");
                    GameObject obj = new GameObject();
                    obj.name = "UIManager";
                    ui_Instance = obj.AddComponent(typeof(ZaltevikUIManager)) as ZaltevikUIManager;
                }
            }
            return ui_Instance;
        }
    }

    private GUISkin mySkin;
    /// <summary>
    /// Starts at 1 so the screen is fully black until Start's fade-out runs.
    /// </summary>
    private float currentFaderOpacity = 1f;
    private Texture2D faderImg;
    private Texture2D loadingImg;
    private Rect fullScreenRect;
    private bool firstLaunch = true;

    /// <summary>
    /// Width divided by height of the virtual screen; 1.5 is a 3:2 area.
    /// </summary>
    public float virtualcreenRatio = 1.5f;
    public float realScreenRatio;
    [HideInInspector]
    public Rect virtualScreenRect;
    public bool showVirtualScreenRect = false;

    public Texture2D resumeTexture;
    public zaltevik.ZaltevikGUIImageButton mIButtonResume;
    private bool showResumeButton = false;

    void Awake()
	{
		if (!created)
		{
            GUISkin tmpGUISkinSmall = (GUISkin)Resources.Load("Small/GUISkin001Small",typeof(GUISkin));
            GUISkin tmpGUISkinMedium = (GUISkin)Resources.Load("Medium/GUISkin001Medium",typeof(GUISkin));
            GUISkin tmpGUISkinLarge = (GUISkin)Resources.Load("Large/GUISkin001Large",typeof(GUISkin));
            
            // Keeps this object, and its running coroutines, alive through Application.LoadLevel.
            DontDestroyOnLoad(this.transform.gameObject);
            created = true;

            
            // A width of 960 or more selects the large skin, 481 to 959 the medium one, and 480 or
            // less the small one.
            if(Screen.width >= 960)
            {
                mySkin = tmpGUISkinLarge;
            }
            else if(Screen.width > 480)
            {
                mySkin = tmpGUISkinMedium;
            }
            else
            {
                mySkin = tmpGUISkinSmall;
            }

            realScreenRatio = Screen.width / (float)Screen.height;
            
            // A wider screen gets pillarboxed and a taller one letterboxed. Example: 1920×1080 has
            // a ratio of 1.78, above 1.5, so the virtual width is 1620 at x = 150. At 1024×768 the
            // ratio is 1.33, so the virtual height is 682.7 at y ≈ 42.7.
            if(realScreenRatio > virtualcreenRatio)
            {
                float virtualWidth = Screen.height * virtualcreenRatio;
                
                virtualScreenRect = new Rect((Screen.width - virtualWidth) * 0.5f, 0f, virtualWidth, Screen.height);
            }
            else if(realScreenRatio < virtualcreenRatio)
            {
                float virtualHeight = Screen.width / virtualcreenRatio;
                
                virtualScreenRect = new Rect(0f, (Screen.height - virtualHeight) * 0.5f, Screen.width, virtualHeight);
            }
            else
            {
                virtualScreenRect = new Rect(0,0,Screen.width,Screen.height);
            }
            
            initLoadingElements();
		}
		else
			Destroy(gameObject);
        
    }
    
    public GUISkin getGUISkin()
    {
        return mySkin;
    }

    /// <summary>
    /// Ignored until Start has finished its first fade. The fader is set to 1, but while the button
    /// is shown OnGUI draws it at 0.75.
    /// </summary>
    public void showResume()
    {
        if(!firstLaunch)
        {
            ZaltevikGUIMenu.disableUpdateMenu = true;
            
            showResumeButton = true;
            currentFaderOpacity = 1f;
            
            ZaltevikAudioManager.instance.PauseAllSounds();
        }
    }
    
    /// <summary>
    /// The wait uses real time, so the initial fade is not held back by Time.timeScale.
    /// </summary>
    public IEnumerator Start()
    {
        if(resumeTexture == null)
        {
            resumeTexture = ZaltevikTextureManager.GetTexture("resume");
        }
        mIButtonResume = new zaltevik.ZaltevikGUIImageButton(false, null, new Vector2(0.15f, 0.35f), 0.7f, resumeTexture, null, this.onResumeButtonPressed);
        
        yield return StartCoroutine( ZaltevikUtil.WaitForSecRealtime(0.5f));
		yield return StartCoroutine( FadeOut(1.5f) );
        
        if(firstLaunch)
        {
            firstLaunch = false;
        }
    }
    
    private void initLoadingElements()
    {
        // A single black pixel, later stretched over the whole screen by DrawTexture.
        faderImg = new Texture2D(1,1);
        Color[] pixels = faderImg.GetPixels();
        for(int i = 0; i < pixels.Length; ++i)
        {
            pixels[i] = Color.black;
        }
        faderImg.SetPixels(pixels);
        faderImg.Apply();
        
        loadingImg = ZaltevikTextureManager.GetTexture("sprite_loading");

        // Captured once in Awake, so a later resolution change is not reflected here or in
        // getFullScreenRect.
        fullScreenRect = new Rect(0f, 0f, Screen.width, Screen.height);
    }

    public Rect getFullScreenRect()
    {
        return fullScreenRect;
    }
    
    IEnumerator FadeIn(float duration)
	{
		yield return StartCoroutine(FadeInOut(1f, duration) );
	}
	
	IEnumerator FadeOut(float duration)
	{
		yield return StartCoroutine(FadeInOut(0f, duration) );
	}
	
	/// <summary>
	/// Eases from the opacity at call time toward targetVal with SmoothStep over duration real
	/// seconds. durationVal turns elapsed time into a 0–1 fraction; for example, 0.25 s into a 0.5
	/// s fade gives 0.5. The last assignment lands exactly on the target after the loop.
	/// </summary>
	IEnumerator FadeInOut(float targetVal, float duration)
	{
		float currentOpacity = currentFaderOpacity;
		float startTime = Time.realtimeSinceStartup;
		
		float durationVal = 1f / duration;
		
		while(Time.realtimeSinceStartup - startTime < duration)
		{
			currentFaderOpacity = Mathf.SmoothStep(currentOpacity, targetVal, (Time.realtimeSinceStartup - startTime) * durationVal);
			yield return null;
		}
		
		currentFaderOpacity = targetVal;
	}
	
	public void startLoadLevel(string _level)
	{
		StartCoroutine( LoadLevel(_level));
	}
	
	IEnumerator LoadLevel(string _level)
	{
		// Runs only when the fader is fully clear, so a load requested during a fade is dropped.
		if(currentFaderOpacity == 0)
		{
            ZaltevikAudioManager.instance.DestroySoundFromName("ambiance_loop");
            ZaltevikAudioManager.instance.DestroySoundFromName("intro_loop");
            
			yield return StartCoroutine( FadeIn(0.5f) );
            
            // Because this object survives the load, the coroutine carries on afterwards and fades
            // the new scene in.
            Application.LoadLevel(_level);
            
            yield return StartCoroutine( FadeOut(0.5f) );
		}
	}

    private void Update()
    {
        if(showResumeButton)
        {
            mIButtonResume.processTouch();
        }
    }
	
	public void OnGUI()
	{
		// A lower depth draws on top, so this draws over the menu, which uses depth 10.
		GUI.depth = 0;

        if(showVirtualScreenRect)
        {
            GUI.Button(virtualScreenRect, string.Empty);
        }
        
        if(currentFaderOpacity > 0)
        {
            Color guiColor = GUI.color;
            // While paused, the dim is fixed at 0.75 whatever the fade state.
            guiColor.a = showResumeButton? 0.75f : currentFaderOpacity;
            GUI.color = guiColor;
            
            GUI.DrawTexture(fullScreenRect, faderImg);
            
            // The loading image appears only during fades after the first launch, never over the
            // resume overlay.
            if(!showResumeButton && !firstLaunch)
            {
                GUI.DrawTexture(fullScreenRect, loadingImg, ScaleMode.ScaleAndCrop);
            }
            
            // Alpha goes back to 1 so later GUI calls are not left faded.
            guiColor.a = 1f;
            GUI.color = guiColor;
        }

        if(showResumeButton)
        {
            mIButtonResume.draw();
        }
	}

    /// <summary>
    /// Drops the fader straight to 0 with no fade, which also lets LoadLevel run again.
    /// </summary>
    public void onResumeButtonPressed(object _command)
    {
        showResumeButton = false;
        ZaltevikGUIMenu.disableUpdateMenu = false;
        currentFaderOpacity = 0;
        ZaltevikAudioManager.instance.UnPauseAllSounds();
    }
}
