/*
 * Tutorial screen with a back button, an animated help sprite sequence and a fixed instruction
 * label. Its static screenName and mHelpSequence are read by other screens, and the level screen's
 * help popup reuses the sequence's frames.
 */
using zaltevik;

using UnityEngine;

public class MenuTutoriel : ZaltevikGUIMenuScreen
{
	#region global vars
	public static string						screenName;

	ZaltevikGUIImageButton							mButtonBack;

	public static ZaltevikGUISpriteSequence		mHelpSequence;
	ZaltevikGUILabel								mHelpLabel;
	#endregion

	public override void defineScreen () 
	{
		// The name is the class name, MenuTutoriel, which other screens pass to startMoveToScreen.
		screenName = this.GetType ().ToString ();
		setScreenPosition (1f, 0f);
	}

	public override void initScreen ()
	{
		mButtonBack = new ZaltevikGUIImageButton (false, null, new Vector2 (-0.1f, 0.75f), 0.6f, "btn_back", "btn_back_pressed", onBackButtonPressed);
		mButtonBack.setTouchableRect (0.32f, 0.01f, 0.62f, 0.62f);

		// The sequence moves right to 0.475 when realScreenRatio is above 1.5; otherwise it sits
		// at 0.4.
		mHelpSequence = new ZaltevikGUISpriteSequence (true, null, new Vector2 (ZaltevikUIManager.instance.realScreenRatio > 1.5f ? 0.475f : 0.4f, 0), 0.6f, "help_sequence");
		
		mHelpLabel = new ZaltevikGUILabel (null, new Vector2 (0.1f, 0.3f), new Vector2(0.35f, 0.2f),
		                                "Tap anywhere on the screen when the shuttle is on the planet!", ZaltevikGUILabel.LabelSize.BIG);
	}

	public override void drawScreen ()
	{
		mButtonBack.draw ();
		mHelpSequence.draw ();
		mHelpLabel.draw ();
	}

	public override void processTouch ()
	{
		mButtonBack.processTouch ();
		mHelpSequence.processTouch ();
	}
}
