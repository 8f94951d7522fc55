/*
 * Exercises the library parts on their own: interpolators, the GUI widgets, the rect helpers, the
 * realtime wait, the star pickup, the image sequence player, the camera border script and the
 * empty menu screen. Most tests start the main menu and destroy its "Menu" object so only their
 * own widgets draw, then drive the widgets from a Runner, whose Update and OnGUI call whatever
 * delegates the test sets. Run samples an interpolator once a frame by coroutine until it reports
 * finished, and AssertEndsAt checks it got to its end on the expected frame and not before.
 * Positions are compared as Rect strings in pixels of the 1280x800 screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using zaltevik;

public class LibraryTests
{
	/// <summary>
	/// A plain component, so the test's delegates run in the engine's update and GUI phases; a null
	/// delegate does nothing.
	/// </summary>
	private class Runner : MonoBehaviour
	{
		public Action update;
		public Action gui;

		void Update()
		{
			update?.Invoke();
		}

		void OnGUI()
		{
			gui?.Invoke();
		}
	}

	/// <summary>
	/// A star that counts a collision only with objects tagged "Ball", so the untagged Rock lying
	/// on it is never collected.
	/// </summary>
	private class BallStar : ZaltevikStarScript
	{
		public override bool checkStarCollision(Collider other)
		{
			return other.CompareTag("Ball");
		}
	}

	private static Runner StartWithoutMenu()
	{
		Game.Start();
		// The menu is up by 2.5 seconds; after its destruction a further 0.1 seconds leaves only
		// the test's own draws.
		Game.Wait(2.5f);
		GameObject.Destroy(GameObject.Find("Menu"));
		Game.Wait(0.1f);
		return new GameObject("t").AddComponent<Runner>();
	}

	private static List<T> Run<T>(Runner runner, Interpolator interpo, Func<T> read)
	{
		List<T> values = new List<T>();
		// A value is recorded each frame while isFinished is false, so the list ends with the last
		// value read before the interpolator reports finished.
		IEnumerator Loop()
		{
			while (!interpo.isFinished())
			{
				values.Add(read());
				yield return 0;
			}
		}
		runner.StartCoroutine(Loop());
		// Three seconds outlast every duration used here (the longest is 1.5), so each loop is
		// over before the next Run starts.
		Game.Wait(3f);
		return values;
	}

	private static void AssertEndsAt<T>(List<T> values, T end, int frames)
	{
		// At 60 frames a second, 0.5 seconds gives 30 values; one more is allowed for where the
		// first sample falls.
		Assert.InRange(values.Count, frames, frames + 1);
		Assert.Equal(end, values.Last());
		// The end value must not appear before the last sample, so an interpolator that gets there
		// early fails.
		Assert.DoesNotContain(end, values.Take(values.Count - 1));
	}

	[Fact]
	public void InterpolatorsReachTheirEndAtTheirDurationAndNotBefore()
	{
		Runner runner = StartWithoutMenu();
		Interpolator f = new LinearInterpolator(0.5f, 2f, 7f);
		AssertEndsAt(Run(runner, f, f.getValueAsFloat), 7f, 30);
		Interpolator v2 = new LinearInterpolator(1f, new Vector2(0f, 10f), new Vector2(100f, -10f));
		AssertEndsAt(Run(runner, v2, v2.getValueAsVector2), new Vector2(100f, -10f), 60);
		Interpolator v3 = new LinearInterpolator(0.25f, Vector3.zero, new Vector3(1f, 2f, 3f));
		AssertEndsAt(Run(runner, v3, v3.getValueAsVector3), new Vector3(1f, 2f, 3f), 15);

		Interpolator pf = new PowInterpolator(0.5f, 0f, 10f, 3f);
		List<float> pow = Run(runner, pf, pf.getValueAsFloat);
		AssertEndsAt(pow, 10f, 30);
		// About halfway through, a power of 3 gives close to 10 × 0.5³ = 1.25.
		Assert.InRange(pow[14], 1.1f, 1.4f);
		Interpolator pv2 = new PowInterpolator(1f, Vector2.zero, new Vector2(4f, 8f), 2f);
		AssertEndsAt(Run(runner, pv2, pv2.getValueAsVector2), new Vector2(4f, 8f), 60);
		Interpolator pv3 = new PowInterpolator(0.5f, Vector3.one, new Vector3(5f, 5f, 5f), 3f);
		AssertEndsAt(Run(runner, pv3, pv3.getValueAsVector3), new Vector3(5f, 5f, 5f), 30);
	}

	[Fact]
	public void ElasticInterpolatorSwingsPastItsEndThenSettlesOnIt()
	{
		Runner runner = StartWithoutMenu();
		// it stops when its swing has died down to 0.5 %: step ln(200) / damping
		Interpolator f = new ElasticInterpolator(1.5f, 0f, 100f, 5f, 10f);
		List<float> values = Run(runner, f, f.getValueAsFloat);
		AssertEndsAt(values, 100f, 96);
		// Goes 15% to 30% past 100 before settling.
		Assert.InRange(values.Max(), 115f, 130f);
		Interpolator v2 = new ElasticInterpolator(1.5f, new Vector2(-1f, 0f), new Vector2(3f, 5f), 10f, 5f);
		AssertEndsAt(Run(runner, v2, v2.getValueAsVector2), new Vector2(3f, 5f), 48);
		Interpolator v3 = new ElasticInterpolator(1f, Vector3.zero, new Vector3(0f, 0f, 9f), 10.5f, 2f);
		AssertEndsAt(Run(runner, v3, v3.getValueAsVector3), new Vector3(0f, 0f, 9f), 31);
	}

	private static string DrawnAt(string name)
	{
		Player.Draw d = Game.Drawn(name).FirstOrDefault();
		// Null when nothing by that name is seen, so a missing draw fails the Equal with a
		// readable value.
		return d == null ? null : d.rect.ToString();
	}

	[Fact]
	public void ImageButtonCallsBackOnceForATapEndingInsideItsTouchRect()
	{
		Runner runner = StartWithoutMenu();
		List<object> calls = new List<object>();
		ZaltevikGUIImageButton button = new ZaltevikGUIImageButton(false, null, new Rect(100, 100, 200, 100), "btn_play", "btn_play_pressed", c => calls.Add(c), "go");
		// The touch rect is the left half of the drawn rect, in fractions of it: x 100 to 200.
		button.setTouchableRect(0f, 0f, 0.5f, 1f);
		runner.update = button.processTouch;
		runner.gui = button.draw;
		Game.Wait(0.2f);
		Assert.Equal("100,100 200x100", DrawnAt("btn_play"));
		// The callback runs on the tap itself, with the value given to the button.
		Player.Tap(150, 150);
		Assert.Equal(new object[] { "go" }, calls);
		// A second tap at once, before 0.15 seconds have passed, is not taken: the count stays at
		// one below.
		Player.Tap(150, 150);
		Game.Wait(0.15f);
		// drawn there, but outside the touch rect (the left half)
		Game.Tap(250, 150);
		// 250 is inside the drawing but outside the touch rect; 500 is outside both.
		Game.Tap(500, 150);
		Assert.Single(calls);
		Game.Tap(190, 190);
		Assert.Equal(2, calls.Count);
	}

	[Fact]
	public void ButtonDrawnFromOnGUICallsBackWhenTapped()
	{
		Runner runner = StartWithoutMenu();
		List<object> calls = new List<object>();
		ZaltevikGUIButton button = new ZaltevikGUIButton(null, new Vector2(0.25f, 0.5f), new Vector2(0.5f, 0.25f), "Go", c => calls.Add(c), 3);
		runner.gui = button.draw;
		Game.Wait(0.1f);
		// Position and size are fractions of the screen: 0.25 × 1280 = 320, 0.5 × 800 = 400, 0.5 ×
		// 1280 = 640, 0.25 × 800 = 200.
		Assert.Equal("320,400 640x200", DrawnAt("\"Go\""));
		Game.Tap(100, 100);
		Assert.Empty(calls);
		Game.Tap(640, 500);
		// The callback receives the value given at construction, 3.
		Assert.Equal(new object[] { 3 }, calls);
	}

	[Fact]
	public void LabelDrawsItsTextWithItsSizeStyle()
	{
		Runner runner = StartWithoutMenu();
		ZaltevikGUILabel big = new ZaltevikGUILabel(null, new Rect(10, 20, 300, 50), "Hello", ZaltevikGUILabel.LabelSize.BIG);
		big.setTextAnchor(TextAnchor.UpperRight);
		big.setOpacity(0.5f);
		ZaltevikGUILabel small = new ZaltevikGUILabel(null, new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.1f), "World", ZaltevikGUILabel.LabelSize.SMALL);
		small.setTextAnchor(TextAnchor.MiddleLeft);
		runner.gui = () => { big.draw(); small.draw(); };
		Game.Wait(0.1f);
		Assert.Equal("10,20 300x50", DrawnAt("\"Hello\""));
		// The label's opacity becomes the draw's alpha.
		Assert.Equal(0.5f, Game.Drawn("\"Hello\"")[0].alpha);
		// The small label's fractions give 0.5 × 1280 = 640, 0.5 × 800 = 400, 0.25 × 1280 = 320
		// and 0.1 × 800 = 80.
		Assert.Equal("640,400 320x80", DrawnAt("\"World\""));
		GUISkin skin = ZaltevikUIManager.instance.getGUISkin();
		// Setting a label's anchor shows on the skin's shared style for its size.
		Assert.Equal(TextAnchor.UpperRight, skin.GetStyle("BigLabel").alignment);
		Assert.Equal(TextAnchor.MiddleLeft, skin.GetStyle("SmallLabel").alignment);
	}

	[Fact]
	public void PanelPassesTouchesAndDrawsToItsChildrenAndMovesThemWithIt()
	{
		Runner runner = StartWithoutMenu();
		int calls = 0;
		bool outside = false;
		ZaltevikGUIPanel panel = new ZaltevikGUIPanel(false, new Rect(200, 100, 400, 300));
		ZaltevikGUIImageButton button = new ZaltevikGUIImageButton(false, panel, new Vector2(0.1f, 0.1f), 0.25f, "btn_play", null, c => calls++);
		new ZaltevikGUISprite(false, panel, new Vector2(0.5f, 0.5f), 0.25f, "btn_back");
		runner.update = panel.Update;
		runner.gui = panel.draw;
		Game.Wait(0.2f);
		// Children are placed in fractions of the panel (200,100 400x300): 200 + 0.1 × 400 = 240,
		// 100 + 0.1 × 300 = 130, and 0.25 of the width (100) for both sides; the sprite's corner
		// is at the panel's centre, 400,250.
		Assert.Equal("240,130 100x100", DrawnAt("btn_play"));
		Assert.Equal("400,250 100x100", DrawnAt("btn_back"));
		Game.Tap(290, 180);
		Assert.Equal(1, calls);
		// moved, it is drawn pressed (no pressed art: a little larger) where it now is
		List<Player.Draw> pressed = null;
		// Keeps the first draws made while a touch is down, which show the button pressed.
		runner.gui = () => { panel.draw(); if (Input.touchCount > 0) pressed = pressed ?? Player.Draws(); };
		// The move is an offset from the panel's own place: the button goes from 240,130 to
		// 340,180.
		panel.changePosition(100, 50);
		Game.Tap(390, 230);
		// Pressed, it grows 10% about its centre 390,230: 335,175 110x110.
		Assert.Equal("335,175 110x110", pressed.Single(d => d.name == "btn_play").rect.ToString());
		Assert.Equal(2, calls);
		panel.changePosition(0, 0);
		runner.gui = panel.draw;
		runner.StartCoroutine(panel.MoveOutside(ZaltevikGUIWidget.DIRECTION.RIGHT, 0.5f, () => outside = true, ZaltevikGUIWidget.INTERPOLATOR.LINEAR));
		Game.Wait(0.25f);
		// Halfway through the linear slide the button is near 240 + 540 = 780.
		Assert.InRange(Game.Drawn("btn_play")[0].rect.x, 700f, 860f);
		Game.Wait(0.5f);
		Assert.True(outside);
		Assert.Empty(Player.Draws());
		// The panel ends with its left edge at the screen's right edge: 200 + 1080 = 1280, so its
		// button is at 1320.
		Assert.Equal(240f + 1080f, button.rect.x);
		Game.Tap(290, 180);
		// A tap where the button was before the slide no longer calls back.
		Assert.Equal(2, calls);
	}

	[Fact]
	public void WidgetSlidOutsideAndBackInsideEndsWhereItStarted()
	{
		Runner runner = StartWithoutMenu();
		bool back = false;
		ZaltevikGUISprite sprite = new ZaltevikGUISprite(false, null, new Rect(300, 200, 120, 60), "btn_back");
		runner.gui = sprite.draw;
		sprite.setOutside(ZaltevikGUIWidget.DIRECTION.LEFT);
		Game.Wait(0.1f);
		// Outside on the left, it sits its own width (120) left of the edge.
		Assert.Equal(-120f, sprite.rect.x);
		Assert.False(Game.Shows("btn_back"));
		runner.StartCoroutine(sprite.MoveBackInside(0.5f));
		Game.Wait(0.6f);
		Assert.Equal("300,200 120x60", DrawnAt("btn_back"));
		runner.StartCoroutine(sprite.MoveOutside(ZaltevikGUIWidget.DIRECTION.TOP, 0.5f, null, ZaltevikGUIWidget.INTERPOLATOR.POW));
		Game.Wait(0.6f);
		// Outside at the top, it sits its own height (60) above the edge.
		Assert.Equal(-60f, sprite.rect.y);
		Assert.False(Game.Shows("btn_back"));
		runner.StartCoroutine(sprite.MoveBackInside(1.5f, () => back = true, 0.2f, ZaltevikGUIWidget.INTERPOLATOR.ELASTIC));
		Game.Wait(0.5f);
		// The elastic return takes its 1.5 seconds: not done at 0.5, done by 1.5, and back at its
		// start.
		Assert.False(back);
		Game.Wait(1f);
		Assert.True(back);
		Assert.Equal("300,200 120x60", DrawnAt("btn_back"));
	}

	[Fact]
	public void SpriteSequenceChangesFrameOverTime()
	{
		Runner runner = StartWithoutMenu();
		ZaltevikGUISpriteSequence sequence = new ZaltevikGUISpriteSequence(false, null, new Rect(0, 0, 100, 100), "help_sequence");
		runner.update = sequence.processTouch;
		runner.gui = sequence.draw;
		List<string> frames = new List<string>();
		for (int i = 0; i < 60; i++)
		{
			Player.RunFrames(1);
			// Single holds because only the sequence draws once the menu is gone.
			frames.Add(Player.Draws().Single().name);
		}
		Assert.Equal("help_sequence_01", frames[0]);
		Assert.Equal(new[] { "help_sequence_01", "help_sequence_02" }, frames.Distinct().OrderBy(n => n));
		// a new frame every 0.08 s of real time: 5 frames at 60 a second
		Assert.InRange(Enumerable.Range(1, 59).Count(i => frames[i] != frames[i - 1]), 11, 12);
		// a shorter array set on the second frame starts again at its first
		while (Player.Draws().Single().name != "help_sequence_02")
		{
			Player.RunFrames(1);
		}
		sequence.setTextureArray(new[] { sequence.getTextureArray()[0] });
		Player.RunFrames(1);
		Assert.Equal("help_sequence_01", Player.Draws().Single().name);
	}

	[Fact]
	public void RectQuadrillageSplitsABoxIntoRowsAndColumnsWithPadding()
	{
		Game.Start();
		// padding 0.025 of the box's width: 10
		Rect[] grid = ZaltevikGUIUtil.RectQuadrillageInRect(new Rect(100, 50, 400, 200), 2, 3, 0.025f);
		// Cell width (400 − 4 × 10) / 3 = 120 and height (200 − 3 × 10) / 2 = 85, giving x 110,
		// 240, 370 and y 60, 155.
		Assert.Equal(new[] { "110,60 120x85", "240,60 120x85", "370,60 120x85", "110,155 120x85", "240,155 120x85", "370,155 120x85" },
			grid.Select(r => r.ToString()));
		Rect[] row = ZaltevikGUIUtil.RectQuadrillageInRect(new Rect(0, 0, 300, 50), 1, 3);
		// Without padding the cells fill the box: 300 / 3 = 100 wide.
		Assert.Equal(new[] { "0,0 100x50", "100,0 100x50", "200,0 100x50" }, row.Select(r => r.ToString()));
	}

	[Fact]
	public void WaitForSecRealtimeEndsWhileTheGameIsPaused()
	{
		Runner runner = StartWithoutMenu();
		bool waited = false;
		bool scaled = false;
		IEnumerator WaitRealtime()
		{
			yield return runner.StartCoroutine(ZaltevikUtil.WaitForSecRealtime(1f));
			waited = true;
		}
		IEnumerator WaitScaled()
		{
			yield return new WaitForSeconds(1f);
			scaled = true;
		}
		// With the time scale at 0 the scaled wait never ends, while the realtime one ends between
		// 0.9 and 1.1 seconds.
		Time.timeScale = 0f;
		runner.StartCoroutine(WaitRealtime());
		runner.StartCoroutine(WaitScaled());
		Game.Wait(0.9f);
		Assert.False(waited);
		Game.Wait(0.2f);
		Assert.True(waited);
		Assert.False(scaled);
	}

	[Fact]
	public void StarGlowsIsCollectedOnceByTheBallCountsFadesAndGoes()
	{
		Game.Level(1, 1);
		Game.Wait(0.5f);
		GameObject star = new GameObject("Star");
		star.transform.position = new Vector3(30f, 30f, 0f);
		// The ball lies 10 units from the star, and the untagged rock lies right on it.
		star.AddComponent<Renderer>();
		star.AddComponent<SphereCollider>().isTrigger = true;
		star.AddComponent<BallStar>();
		GameObject ball = new GameObject("TestBall");
		ball.tag = "Ball";
		ball.transform.position = new Vector3(30f, 40f, 0f);
		ball.AddComponent<SphereCollider>();
		GameObject rock = new GameObject("Rock");
		rock.transform.position = new Vector3(30f, 30f, 0f);
		rock.AddComponent<SphereCollider>();
		Player.RunFrames(1);
		// After one frame the star has a child carrying a lens flare.
		LensFlare flare = star.transform.GetChild(0).GetComponent<LensFlare>();
		List<float> brightness = new List<float>();
		GameObject clone = null;
		for (int i = 0; i < 300; i++)
		{
			Player.RunFrames(1);
			brightness.Add(flare.brightness);
			clone = clone ?? GameObject.Find("Star(Clone)");
		}
		// Over 300 frames the flare pulses between 0.7 and about 1.
		Assert.Equal(0.7f, brightness.Min(), 3);
		Assert.InRange(brightness.Max(), 1f, 1.1f);
		// the first star ever clones itself once, out of play and already taken, without counting
		Assert.Equal(-100f, clone.transform.position.z);
		// == uses the engine's override, so it is true once the clone is destroyed although the
		// reference is still held.
		Assert.True(clone == null);
		Assert.Equal(0, ZaltevikGameManager.NB_STAR_TAKEN);
		// The private top-stars panel is made visible so its star images are drawn and can be
		// counted.
		ZaltevikGUIPanel topStars = (ZaltevikGUIPanel)typeof(ZaltevikGameGUIManager).GetField("mPanelTopStars", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(ZaltevikGameManager.instance.GetComponent<ZaltevikGameGUIManager>());
		topStars.setVisible(true);

		ball.transform.position = star.transform.position;
		Player.RunFrames(1);
		Assert.Equal(1, ZaltevikGameManager.NB_STAR_TAKEN);
		Assert.NotNull(Game.Playing("star_1"));
		Game.Wait(0.7f);
		// After collection the star fades to full transparency within 0.7 seconds.
		Assert.Equal(0f, star.renderer.material.color.a);
		Assert.Single(Game.Drawn("img_level_star"));
		Assert.Equal(2, Game.Drawn("img_level_star_disabled").Count);
		ball.transform.position = new Vector3(30f, 40f, 0f);
		Player.RunFrames(1);
		ball.transform.position = star.transform.position;
		Player.RunFrames(1);
		// Leaving and touching it again doesn't count a second time.
		Assert.Equal(1, ZaltevikGameManager.NB_STAR_TAKEN);
		Game.Wait(1f);
		// The collected star is destroyed by the end; the engine's == reports it as null.
		Assert.True(star == null);
	}

	private static DefaultImageSequencePlayer Sequence(string name, bool loop)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Renderer>();
		DefaultImageSequencePlayer player = go.AddComponent<DefaultImageSequencePlayer>();
		// Four 4x4 textures named a to d, played over 0.4 seconds.
		player.images = "abcd".Select(c => (Texture)new Texture2D(4, 4) { name = c.ToString() }).ToArray();
		player.animationDuration = 0.4f;
		player.playAtStart = true;
		player.loop = loop;
		return player;
	}

	[Fact]
	public void ImageSequencePlayerPlaysItsImagesOverItsDurationLoopsAndStops()
	{
		StartWithoutMenu();
		DefaultImageSequencePlayer once = Sequence("once", false);
		DefaultImageSequencePlayer looped = Sequence("looped", true);
		List<string> seen = new List<string>();
		for (int i = 0; i < 6; i++)
		{
			Game.Wait(i == 0 ? 0.05f : 0.1f);
			seen.Add(once.renderer.material.mainTexture.name + looped.renderer.material.mainTexture.name);
		}
		// Read at 0.05, 0.15 … 0.55 seconds: both step through a to d, then the single run stays
		// on d while the loop starts again at a.
		Assert.Equal(new[] { "aa", "bb", "cc", "dd", "da", "db" }, seen);
		looped.Stop();
		Game.Wait(1f);
		// Stop keeps the image it stopped on; Play starts again at the first.
		Assert.Equal("b", looped.renderer.material.mainTexture.name);
		looped.Play();
		Game.Wait(0.05f);
		Assert.Equal("a", looped.renderer.material.mainTexture.name);
	}

	[Fact]
	public void CamBorderScriptPlacesTheBordersAtTheCameraEdges()
	{
		Game.Start();
		Camera.main.transform.position = new Vector3(2f, 1f, -10f);
		GameObject[] borders = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			borders[i] = new GameObject("Border" + i);
			borders[i].transform.position = new Vector3(0.5f, 0.5f, 0f);
			borders[i].AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		}
		CamBorderScript script = new GameObject("Borders").AddComponent<CamBorderScript>();
		(script.leftBorder, script.rightBorder, script.bottomBorder, script.topBorder) = (borders[0], borders[1], borders[2], borders[3]);
		Player.RunFrames(1);
		// the view (size 5, 1280x800) spans x -6..10, y -4..6; each border lies just outside its edge
		Assert.Equal(new Vector3(-7f, 0.5f, 0f), borders[0].transform.position);
		Assert.Equal(new Vector3(11f, 0.5f, 0f), borders[1].transform.position);
		// Each border moves only across its own edge and keeps 0.5 for its other coordinate.
		Assert.Equal(new Vector3(0.5f, -5f, 0f), borders[2].transform.position);
		Assert.Equal(new Vector3(0.5f, 7f, 0f), borders[3].transform.position);
	}

	[Fact]
	public void EmptyScreenIsAMenuScreenThatDrawsNothing()
	{
		Game.Start();
		Game.Wait(2.5f);
		// Added to the menu object, the screen registers itself under its screenName.
		EmptyScreen empty = GameObject.Find("Menu").AddComponent<EmptyScreen>();
		Game.Wait(0.1f);
		Assert.Same(empty, ZaltevikGUIMenu.instance.getScreen(EmptyScreen.screenName));
		Assert.True(Game.Shows("btn_play"));
		ZaltevikGUIMenu.instance.jumpToScreen(MenuCenter.screenName, EmptyScreen.screenName);
		Game.Wait(0.1f);
		Assert.Same(empty, ZaltevikGUIMenu.instance.getCurrentScreen());
		// On the empty screen only the menu's background is drawn.
		Assert.Equal(new[] { "menu_background" }, Player.Draws().Select(d => d.name));
		Game.Tap(300, 350);
		Game.Wait(1f);
		// A tap a second later leaves the empty screen current.
		Assert.Same(empty, ZaltevikGUIMenu.instance.getCurrentScreen());
	}

	[Fact]
	public void RectHelpersSplitAnAreaAndPlaceARectInIt()
	{
		Game.Start();
		// The centre rect is half of each side and centred: (800 − 400) / 2 = 200, (400 − 200) / 2
		// = 100; the left and right rects are halves of the width, top and bottom halves of the
		// height.
		Assert.Equal("200,100 400x200", ZaltevikGUIUtil.RectCenter(800, 400).ToString());
		Assert.Equal("0,0 400x400", ZaltevikGUIUtil.RectLeft(800, 400).ToString());
		Assert.Equal("400,0 400x400", ZaltevikGUIUtil.RectRight(800, 400).ToString());
		Assert.Equal("0,0 800x200", ZaltevikGUIUtil.RectTop(800, 400).ToString());
		Assert.Equal("0,200 800x200", ZaltevikGUIUtil.RectBottom(800, 400).ToString());
		Vector2 dim = new Vector2(0.25f, 0.5f);
		Vector2[] placed = {
			ZaltevikGUIUtil.PositionRectCenter(800, 400, dim), ZaltevikGUIUtil.PositionRectTopLeft(800, 400, dim),
			ZaltevikGUIUtil.PositionRectTopRight(800, 400, dim), ZaltevikGUIUtil.PositionRectBottomLeft(800, 400, dim),
			ZaltevikGUIUtil.PositionRectBottomRight(800, 400, dim), ZaltevikGUIUtil.PositionRectTop(800, 400, dim),
			ZaltevikGUIUtil.PositionRectRight(800, 400, dim), ZaltevikGUIUtil.PositionRectBottom(800, 400, dim),
			ZaltevikGUIUtil.PositionRectLeft(800, 400, dim) };
		// Sizes are fractions of the area, 0.25 × 800 = 200 and 0.5 × 400 = 200, so the centre is
		// at (600 / 2, 200 / 2) = (300, 100), right-hand places at x 800 − 200 = 600, and bottom
		// places at y 400 − 200 = 200.
		Assert.Equal(new[] { new Vector2(300, 100), new Vector2(0, 0), new Vector2(600, 0), new Vector2(0, 200), new Vector2(600, 200),
			new Vector2(300, 0), new Vector2(600, 100), new Vector2(300, 200), new Vector2(0, 100) }, placed);
	}
}
