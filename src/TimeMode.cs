/*
 * Runs a timed lap race in which each touch sends the ball on to the next base when it is inside
 * the current base's radius, and otherwise brakes it. Start copies the bases, radii, lap count and
 * time limit from the sibling GameManager and then builds the lap labels, so Update relies on both
 * having run. Update accumulates elapsed time against mTimes and ends the game on timeout or once
 * every lap is done. It also tracks the segment the ball is on, to flip its sprite and to detect
 * overshoots. A lap with no miss and no overshoot earns bonus time. Coroutines drive the label
 * fades, and OnGUI draws the labels.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

public class TimeMode : MonoBehaviour
{
    public GameObject mSpark;
    /// <summary>
    /// Holds one accumulated time per lap, indexed by mCurrentLap while that lap runs.
    /// </summary>
    public float[] mTimeCurrentLap;
    public int mCurrentLap;
    /// <summary>
    /// Holds the time elapsed since the first touch, compared against the limit mTimes; it is never
    /// reduced.
    /// </summary>
    public float mTimeLeft = 0f;
    public int mCurrentBase;
    /// <summary>
    /// Counts the bases reached in a row during the current lap; it reaches the base count only if
    /// no touch missed and the ball never passed a target.
    /// </summary>
    public int mCounterInBase;
    GameObject[] mBases;
    GameObject mBall;
    float[] mRadius;
    public float mTimes;
    bool mFirstClick = false;
    protected bool mDisplayTimeLab = false;
    protected bool mFreezeTime = false;
    /// <summary>
    /// mLastBase and mNewCurrentBase are the start and end bases of the segment the ball is on,
    /// recomputed each frame while laps remain; the lap check in Update reads mLastBase.
    /// </summary>
    private int mLastBase = 0;
    private int mNewCurrentBase = 0;
    Texture mArrow;
    float distance = 0;
    ZaltevikGUILabel mTimeCurrentLapLabel;
    ZaltevikGUILabel mBonusLabelVanish;
    ZaltevikGUIPanel mLapsPanel;
    ZaltevikGUILabel[] mLapsLabel;
    /// <summary>
    /// Stays true until the first touch, so before play the segment stays from base 0 to base 0
    /// instead of wrapping to the last base.
    /// </summary>
    bool mFirstUpdate = true;

    /// <summary>
    /// Set while the bonus grows every base, so the usual growth of the reached base is skipped
    /// once and the flag is cleared.
    /// </summary>
    bool perfectLap;
    public ZaltevikGUIPanel getLapsPanel()
    {
        return mLapsPanel;
    }

    void Start()
    {
        Initialisation();
        initUserInterface();
    }

    void Initialisation()
    {
        // Entry i of mRadius is the touch radius of mBases[i].
        mRadius = new float[GetComponent<GameManager>().mBases.Length];
        mBases = new GameObject[GetComponent<GameManager>().mBases.Length];
        for (int i = 0; i < mBases.Length; ++i)
        {
            mBases[i] = GetComponent<GameManager>().mBases[i];
            mRadius[i] = GetComponent<GameManager>().mRadius[i];
        }
        mTimeCurrentLap = new float[GetComponent<GameManager>().getNbTour()];
        mBall = GetComponent<GameManager>().mBall;
        // mTimes is the time limit checked in Update and extended by the lap bonus.
        mTimes = GetComponent<GameManager>().mTimes;
    }

    void initUserInterface()
    {
        mTimeCurrentLapLabel = new ZaltevikGUILabel(null, new Vector2(0.3f, 0.4f), new Vector2(0.4f, 0.3f), string.Empty);
        mLapsPanel = new ZaltevikGUIPanel(false, new Vector2(-0.02f, 0.3f), new Vector2(0.25f, 0.4f));
        // One rect per lap is cut from the panel's rect, so label i shows lap i + 1.
        Rect[] mLapsList = ZaltevikGUIUtil.RectQuadrillageInRect(mLapsPanel.rect, GetComponent<GameManager>().getNbTour(), 1);
        mLapsLabel = new ZaltevikGUILabel[mLapsList.Length];
        for (int i = 0; i < mLapsList.Length; i++)
        {
            mLapsLabel[i] = new ZaltevikGUILabel(mLapsPanel, mLapsList[i], "Lap " + (i+1) + " : 00:00");
            // Only lap 1's label starts visible and big; later labels fade in as their lap begins.
            mLapsLabel[i].setOpacity(0f);
        }
        mLapsLabel[0].setOpacity(1f);
        mLapsLabel[0].setLabelSize(ZaltevikGUILabel.LabelSize.BIG);
        mLapsPanel.setOutside(ZaltevikGUIWidget.DIRECTION.LEFT);

        mBonusLabelVanish = new ZaltevikGUILabel(null, new Vector2(0.22f, 0.85f), new Vector2(0.08f, 0.05f), "+2", ZaltevikGUILabel.LabelSize.BIG);
        mBonusLabelVanish.setVisible(false);
    }

    public void TurnOnEveryLaps()
    {
        // Fades in only finished laps, the indices below mCurrentLap; Update calls this when time
        // runs out.
        for (int i = 0; i < mCurrentLap; i++)
        {
            StartCoroutine(ChangeTimeLabelOpacity(1.5f, 1f, mLapsLabel[i]));
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Nothing runs until the path is built and the game is in the RUNNING mode.
        if (!CreatePath.sFinishCreatePath)
        {
            return;
        }

        if (ZaltevikGameManager.gameMode != ZaltevikGameManager.GAME_MODE.RUNNING)
        {
            return;
        }

        // Timeout is checked first and returns, so it wins over a finish in the same frame.
        if (mTimeLeft >= mTimes)
        {
            TurnOnEveryLaps();
            ZaltevikGameManager.instance.finishGameAndLose();
            return;
        }

        // There is no return here, so touch handling below still runs, while the lap block is
        // skipped.
        if (mCurrentLap == GetComponent<GameManager>().getNbTour())
        {
            ZaltevikGameManager.instance.finishGameAndWin();
        }

        if (mCurrentLap < GetComponent<GameManager>().getNbTour())
        {
            mLastBase = 0;
            mNewCurrentBase = 0;
            float mSens = 0f;
            if (mFirstClick)
            {
                mTimeLeft += Time.deltaTime;
                mTimeCurrentLap[mCurrentLap] += Time.deltaTime;
                mLapsLabel[mCurrentLap].setText("Lap " + (mCurrentLap + 1) + " : " + string.Format("{0:00.00}", mTimeCurrentLap[mCurrentLap]));
                mFirstUpdate = false;
                mNewCurrentBase = 1;
                mLastBase = 0;
            }


            // A target of base 0 means the ball is on the closing segment from the last base, e.g.
            // from 3 to 0 with 4 bases; otherwise the segment runs from mCurrentBase - 1 to
            // mCurrentBase.
            if (mCurrentBase == 0)
            {
                if (!mFirstUpdate)
                {
                    mNewCurrentBase = 0;
                    mLastBase = mBases.Length - 1;
                }

            }
            else
            {
                mNewCurrentBase = mCurrentBase;
                mLastBase = mCurrentBase - 1;
            }
            // The sign of the segment's x extent chooses the ball's facing.
            mSens = (mBases[mNewCurrentBase].transform.position - mBases[mLastBase].transform.position).x;
            MirrorEffect(mSens);


            // If the ball is farther from the segment's start than the segment length plus the
            // target's radius, it has passed the target, and the streak resets.
            float mDistanceBases = (mBases[mNewCurrentBase].transform.position - mBases[mLastBase].transform.position).magnitude + mRadius[mNewCurrentBase];
            float mDistanceBall = (mBall.transform.position - mBases[mLastBase].transform.position).magnitude;
            if (mDistanceBases < mDistanceBall)
            {
                mCounterInBase = 0;
            }

        }

        if (GetComponent<GameManager>().detectTouch())
        {
            mFirstClick = true;
            // Measures the 2D distance, ignoring z; a touch counts only inside the current
            // target's radius.
            distance = Vector2.Distance(mBall.transform.position, mBases[mCurrentBase].transform.position);
            if (distance < mRadius[mCurrentBase])
            {
                // mLastBase at the last index means the target was base 0, so reaching it closes a
                // lap.
                if (mLastBase == mBases.Length - 1)
                {
                    GetComponent<GameGUIManager>().launchDisplayStar(mCurrentLap);
                    mCurrentLap++;
                    StartCoroutine(textDisplayInternal(1f));
                    if (mCurrentLap < mLapsLabel.Length)
                    {
                        StartCoroutine(ChangeTimeLabelOpacity(1f, 1f, mLapsLabel[mCurrentLap]));
                        mLapsLabel[mCurrentLap].setLabelSize(ZaltevikGUILabel.LabelSize.BIG);
                        StartCoroutine(ChangeTimeLabelOpacity(0.5f, 0.5f, mLapsLabel[mCurrentLap - 1]));
                    }
                    mLapsLabel[mCurrentLap - 1].setLabelSize(ZaltevikGUILabel.LabelSize.MEDIUM);
                    // The bonus needs every base reached in a row this lap and more laps to come.
                    // It grows with the level: level 3 adds 2 s, level 8 adds 3 s, and level 12
                    // adds 5 s.
                    if (mCounterInBase == mBases.Length && mCurrentLap < GetComponent<GameManager>().getNbTour())
                    {
                        if (ZaltevikGameManager.CURRENT_LEVEL <= 5)
                        {
                            mTimes += 2f; mBonusLabelVanish.setText("+2");
                        }
                        else if (ZaltevikGameManager.CURRENT_LEVEL <= 10)
                        {
                            mTimes += 3f; mBonusLabelVanish.setText("+3");
                        }
                        else
                        {
                            mTimes += 5f; mBonusLabelVanish.setText("+5");
                        }

                        for (int i = 0; i < mBases.Length; i++)
                        {
                            perfectLap = true;
                            StartCoroutine(mBases[i].GetComponent<AnimateBases>().IncreaseSize(0.2f));
                        }

                        if (perfectLap)
                        {
                            ZaltevikAudioManager.instance.PlaySound("perfect_take_off", ZaltevikAudioManager.SOUND_TYPE.NORMAL, 0.75f);
                        }

                        StartCoroutine(Vanish(mBonusLabelVanish, 1.5f));
                    }
                    // Resets before the increment below, so the new lap's count starts at 1 with
                    // base 0.
                    mCounterInBase = 0;

                    // Rewrites every finished lap's label with its final time.
                    for (int i = mCurrentLap - 1; i >= 0; --i)
                    {
                        mLapsLabel[i].setText("Lap " + (i + 1) + " : " + string.Format("{0:00.00}", mTimeCurrentLap[i]));
                    }
                }
                
                // Grows the reached base unless the bonus already grew them all on this touch.
                if (!perfectLap && mCurrentLap <= GetComponent<GameManager>().getNbTour())
                {
                    StartCoroutine(mBases[mCurrentBase].GetComponent<AnimateBases>().IncreaseSize(0.2f));
                }
                else
                {
                    perfectLap = false;
                }
                mCounterInBase++;
                // Advances with wraparound: with 4 bases, base 3 goes to 0.
                mCurrentBase = (mCurrentBase + 1) % mBases.Length;

                mBall.GetComponent<MoveTo>().goToNextBase(mBases[mCurrentBase]);

            }
            else
            {
                // A touch outside the radius breaks the streak and brakes the ball.
                mCounterInBase = 0;
                mBall.GetComponent<MoveTo>().Break();
            }
        }

    }


    public void MirrorEffect(float X)
    {


        // A negative x negates the ball's x scale to mirror it; zero or a positive x keeps the
        // positive scale.
        if (X < 0)
        {
            mBall.transform.localScale = new Vector3(-5, 5, .1f);
        }
        else
        {
            mBall.transform.localScale = new Vector3(5, 5, .1f);
        }
    }


    /// <summary>
    /// Shows the lap just finished: its time fades in over 1 s and then out over 0.5 s, one opacity
    /// step per frame, while mDisplayTimeLab lets OnGUI draw it.
    /// </summary>
    IEnumerator textDisplayInternal(float time)
    {

        mDisplayTimeLab = true;
        mTimeCurrentLapLabel.setText(string.Format("{0:00.00}", mTimeCurrentLap[mCurrentLap - 1]));
        Interpolator interpo;


        interpo = new LinearInterpolator(1f, 0f, 1f);
        while (!interpo.isFinished())
        {
            mTimeCurrentLapLabel.setOpacity(interpo.getValueAsFloat());
            yield return 0;
        }

        interpo = new LinearInterpolator(0.5f, 1f, 0f);
        while (!interpo.isFinished())
        {
            mTimeCurrentLapLabel.setOpacity(interpo.getValueAsFloat());

            yield return 0;
        }



        mDisplayTimeLab = false;

    }

    IEnumerator ChangeTimeLabelOpacity(float duration, float targetValue, ZaltevikGUILabel label)
    {
        // Starts from the label's current opacity, so a half-faded label moves on from where it
        // is.
        LinearInterpolator interpo = new LinearInterpolator(duration, label.getOpacity(), targetValue);

        while (!interpo.isFinished())
        {
            label.setOpacity(interpo.getValueAsFloat());
            yield return 0;
        }
    }



    void OnGUI()
    {
        GUI.skin = ZaltevikUIManager.instance.getGUISkin();
        mBonusLabelVanish.draw();

        // Draws the lap-time label only while textDisplayInternal runs.
        if (mDisplayTimeLab)
        {
            mTimeCurrentLapLabel.draw();
        }

        mLapsPanel.draw();
    }

    IEnumerator Vanish(ZaltevikGUILabel label, float duration)
    {
        label.setVisible(true);
        // The label rises by 20% of the screen height over the duration.
        LinearInterpolator interpo = new LinearInterpolator(duration, label.rect.y, label.rect.y - Screen.height * 0.2f);

        while (!interpo.isFinished())
        {
            float nextValue = interpo.getValueAsFloat();

            // Opacity is step * 2 below 0.5 and (1 - step) * 2 after that, so steps of 0.25 and
            // 0.75 both give 0.5.
            label.setOpacity(interpo.getStep() < 0.5f ? interpo.getStep() * 2 : (1f - interpo.getStep()) * 2);
            label.rect.y = nextValue;
            yield return 0;
        }

        // Restores the start position so the next bonus rises from the same spot.
        label.rect.y = label.initialRect.y;
        label.setVisible(false);
    }

}
