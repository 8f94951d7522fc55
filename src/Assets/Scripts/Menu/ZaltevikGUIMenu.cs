/*
 * Runs one menu scene as a set of screens laid out on a virtual plane. Screens register themselves
 * by type name. The current screen and its previous link give the back navigation, and
 * cameraPosition is measured in whole-screen units. MoveToScreen animates cameraPosition with an
 * elastic interpolator while cross-fading the two screens' opacities. The static inAction flag
 * blocks input and new transitions until the move ends, and disableUpdateMenu is set by the UI
 * manager while paused. OnGUI draws the background, then each visible screen shifted by
 * (cameraPosition − screenPosition) × screen size, then every screen's alwaysDraw layer without
 * any offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZaltevikGUIMenu : MonoBehaviour 
{
	/// <summary>
	/// Also read by widgets, which skip their own opacity while a transition runs.
	/// </summary>
	public static bool inAction = false;
	
	
	private static ZaltevikGUIMenu menu_Instance = null;
	/// <summary>
	/// Unlike the UI manager, this never creates an instance; it only logs when none is found.
	/// </summary>
	public static ZaltevikGUIMenu instance
	{
		get
		{
			if (menu_Instance == null)
	        {
	           	menu_Instance = FindObjectOfType(typeof(ZaltevikGUIMenu)) as ZaltevikGUIMenu;
	        	if (menu_Instance == null)
				{
					ZaltevikUtil.showLog("Could not locate an ZaltevikGUIMenu object. You have to have exactly one ZaltevikGUIMenu in the scene.");
				}
	        }
	        return menu_Instance;
		}
	}
	
	public Texture2D 	background;
	public bool 		animateMenu = true;
	
	private zaltevik.ZaltevikGUIMenuScreen 								currentScreen;
	private Matrix4x4 												guiMatrix = Matrix4x4.identity;
	private Vector3 												matPos = Vector3.zero;
	private Dictionary<string, zaltevik.ZaltevikGUIMenuScreen> 			screenDictionnary = new Dictionary<string, zaltevik.ZaltevikGUIMenuScreen>();
	private float													moveToScreenDuration = 1.5f;
	private Vector2													cameraPosition = Vector2.zero;
	
	public static bool												disableUpdateMenu = false;
	
	void OnApplicationQuit() 
	{
		menu_Instance = null;
	}
	
	/// <summary>
	/// The key is the full type name including namespace, so getScreen and the move methods must
	/// use that string. A second screen of the same type makes Dictionary.Add throw.
	/// </summary>
	public void addScreen(zaltevik.ZaltevikGUIMenuScreen _screen)
	{
		screenDictionnary.Add(_screen.GetType().ToString(), _screen);
	}
	
	public zaltevik.ZaltevikGUIMenuScreen getScreen(string _screenName)
	{
		return screenDictionnary[_screenName];
	}
	
	public void 								setCurrentScreen(zaltevik.ZaltevikGUIMenuScreen _screen)
	{
		currentScreen = _screen;
		currentScreen.setScreenOpacity(1f);
	}

	public zaltevik.ZaltevikGUIMenuScreen 			getCurrentScreen()
	{
		return currentScreen;
	}
	
	
	/// <summary>
	/// Passes isBack as true so the destination's previous link is kept, letting repeated back
	/// presses walk further up the chain.
	/// </summary>
	public void startBackToPreviousScreen()
	{
		if(!inAction)
		{
			ZaltevikAudioManager.instance.PlaySound("bt_back", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
			StartCoroutine( MoveToScreen(currentScreen, currentScreen.getPreviousScreen(), true));
		}
	}
	
	public void startMoveToScreen(string _screenNameFrom, string _screenNameTo)
	{
		if(!inAction)
		{
			zaltevik.ZaltevikGUIMenuScreen screenFrom = screenDictionnary[_screenNameFrom];
			zaltevik.ZaltevikGUIMenuScreen screenTo = screenDictionnary[_screenNameTo];
			
			StartCoroutine( MoveToScreen(screenFrom, screenTo, false ));
			
			ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		}
	}
	
	/// <summary>
	/// Moves to the target and straight back, each leg taking 0.2 s, then restores the normal
	/// duration.
	/// </summary>
	public IEnumerator initMoveToScreen(string _screenNameFrom, string _screenNameTo)
	{
		if(!inAction)
		{
			float initialMoveScreenDuration = moveToScreenDuration;
			moveToScreenDuration = 0.2f;
			
			zaltevik.ZaltevikGUIMenuScreen screenFrom = screenDictionnary[_screenNameFrom];
			zaltevik.ZaltevikGUIMenuScreen screenTo = screenDictionnary[_screenNameTo];
			
			yield return StartCoroutine( MoveToScreen(screenFrom, screenTo, false ));
			yield return StartCoroutine( MoveToScreen( screenTo, screenFrom, false) );

			moveToScreenDuration = initialMoveScreenDuration;
		}
	}
	
	/// <summary>
	/// Switches instantly without setting inAction: it snaps the camera and sets opacities to 1 and
	/// 0.
	/// </summary>
	public void jumpToScreen(string _screenNameFrom, string _screenNameTo)
	{
		if(!inAction)
		{
			zaltevik.ZaltevikGUIMenuScreen screenFrom = screenDictionnary[_screenNameFrom];
			zaltevik.ZaltevikGUIMenuScreen screenTo = screenDictionnary[_screenNameTo];
	
			cameraPosition = screenTo.getScreenPosition();
			currentScreen = screenTo;
			currentScreen.setPreviousScreen(screenFrom);
			screenFrom.setScreenOpacity(0f);
			screenTo.setScreenOpacity(1f);
		}
	}
	
	private IEnumerator MoveToScreen(zaltevik.ZaltevikGUIMenuScreen _screenFrom, zaltevik.ZaltevikGUIMenuScreen _screenTo, bool _isBack)
	{
		inAction = true;
		
		if(animateMenu)
		{
			zaltevik.Interpolator interpo = new zaltevik.ElasticInterpolator(moveToScreenDuration, cameraPosition, _screenTo.getScreenPosition(), 10.5f, 2f, null);
			
			while(!interpo.isFinished())
			{
				cameraPosition = interpo.getValueAsVector2();
				// The step is doubled, so the destination reaches opacity 1 once the step reaches
				// 0.5, and the source gets the complement.
				_screenTo.setScreenOpacity( interpo.getStep() * 2f);
				_screenFrom.setScreenOpacity(1f - _screenTo.getScreenOpacity());
				yield return 0;
			}
		}
		else
		{
			_screenTo.setScreenOpacity(1f);
			_screenFrom.setScreenOpacity(0f);
		}
		
		// Snaps to the exact target after the animation ends.
		cameraPosition = _screenTo.getScreenPosition();
		
		currentScreen = _screenTo;
		
		if(!_isBack)
		{
			currentScreen.setPreviousScreen(_screenFrom);
		}
		
		inAction = false;
	}
	
	/// <summary>
	/// Requires currentScreen to be set, through setCurrentScreen or jumpToScreen, before the first
	/// frame that passes both guards.
	/// </summary>
	public void Update()
	{
		if(inAction)
		{
			return;
		}
		
		if(disableUpdateMenu)
		{
			return;
		}
		
		currentScreen.preProcessTouch();
		currentScreen.processTouch();
		
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape at the origin screen (camera at 0,0) opens the exit popup; anywhere else it
			// goes back one screen.
			if(cameraPosition == Vector2.zero)
			{
				// Quit
				zaltevik.ZaltevikWrapper.getInstance().launchExitPopUp();
			}
			else
			{
				startBackToPreviousScreen();
			}
		}
		
	}

	public void OnGUI()
	{
		GUI.depth = 10;
		
		GUI.skin = ZaltevikUIManager.instance.getGUISkin();

		// Draw Static Background
		matPos = Vector3.zero;
		GUI.matrix.SetTRS (matPos, Quaternion.identity, Vector3.one); 
		GUI.DrawTexture(ZaltevikUIManager.instance.getFullScreenRect(), background, ScaleMode.ScaleAndCrop);
		
		foreach(zaltevik.ZaltevikGUIMenuScreen screen in screenDictionnary.Values)
		{
			if(screen.getScreenOpacity() > 0)
			{
				Color guiColor = GUI.color;
				guiColor.a = screen.getScreenOpacity(); 
				GUI.color = guiColor;
				
				// Example: with the camera at (0,0) and a screen stored at (-1,0), the offset is
				// (Screen.width, 0), one full screen to the right. Values are rounded to whole
				// pixels.
				matPos.Set(Mathf.Round(Screen.width * (cameraPosition.x - screen.getScreenPosition().x)), Mathf.Round(Screen.height * (cameraPosition.y - screen.getScreenPosition().y)), 0f);
				
				GUI.matrix = guiMatrix * Matrix4x4.TRS(matPos, Quaternion.identity, Vector3.one);
				screen.draw();
			}
		}
		
		// Resets the matrix so alwaysDraw content is unshifted. It runs for every screen, whatever
		// its opacity.
		GUI.matrix = Matrix4x4.identity;
		
		foreach(zaltevik.ZaltevikGUIMenuScreen screen in screenDictionnary.Values)
		{
			screen.alwaysDraw();
		}
	}
}
