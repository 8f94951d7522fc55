/*
 * Collectible star. Start warns if the material lacks _Color, resets the shared sound counter and
 * runs the initLensFlare hook. When flare features are on, it adds a child LensFlare that starts
 * pulsing after a random delay. The first star to start spawns a clone that is collected at once.
 * When a trigger passes the overridable checkStarCollision, the star plays a sound and updates the
 * game GUI and NB_STAR_TAKEN; with Zaltevik features on, it also fades out, switches on child
 * particles and destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using zaltevik;

public class ZaltevikStarScript : MonoBehaviour {

  public Flare mFlare;
  
  LensFlare mLensFlare;
	
  
  /// <summary>
  /// Guards OnTriggerEnter so a star counts only once, even when useZaltevikStarFeatures is off and
  /// the collider is kept.
  /// </summary>
  protected bool hasStarBeenUsed = false;
  protected bool useOneStarSound = false;
  
  /// <summary>
  /// Static counter for star_N sound names, shared by all stars. Every Start resets it to 1, and
  /// each collection without useOneStarSound raises it, so the third star after a reset plays
  /// star_3.
  /// </summary>
  static int currentStarSound;
  
  Color lensFlareColor;
  
  /// <summary>
  /// When false, the flare, fade and self-destruction are skipped, but collections are still
  /// counted.
  /// </summary>
  protected bool useZaltevikStarFeatures = true;

  float brightnessDuration = 1.5f;
  float minBrightness = 0.7f;
  float maxBrightness = 1.1f;

  bool shouldUseFlare = true;
  
  /// <summary>
  /// Static, so only the first star whose Start reaches initStarScript spawns the clone.
  /// </summary>
  static bool shouldInitStar = true;

  public void setLensBrightnessDuration(float _lensBrightnessDuration)
  {
    brightnessDuration = _lensBrightnessDuration;
  }

  public void setMinLensBrightness(float _minBrightness)
  {
    minBrightness = _minBrightness;
  }
  
  public void setMaxLensBrightness(float _maxBrightness)
  {
    maxBrightness = _maxBrightness;
  }

  public void setLensFlareColor(Color _color)
  {
    lensFlareColor = _color;
  }

  public void useFlare(bool _shouldUseFlare)
  {
    shouldUseFlare = _shouldUseFlare;
  }

  public virtual void initLensFlare() {}


  IEnumerator Start()
  {
    // reduceStarOpacity writes material.color, which needs the _Color property.
    if (!gameObject.renderer.material.HasProperty("_Color"))
    {
      ZaltevikUtil.showLog("Your stars should have the shader Transparent/Diffuse", Priority.MEDIUM);
    }
    
    currentStarSound = 1;
    
		initLensFlare();

		if (useZaltevikStarFeatures && shouldUseFlare)
    {
      GameObject flareGO = new GameObject();
      flareGO.transform.parent = transform;
      // The flare sits one unit along z toward the main camera: +1 when the camera's z is larger
      // than the star's, -1 otherwise.
      flareGO.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + (Camera.mainCamera.transform.position.z > transform.position.z ? 1f : -1f));
      flareGO.name = "Flare";

      mLensFlare = flareGO.AddComponent<LensFlare>();
      mLensFlare.flare = mFlare;
      mLensFlare.color = lensFlareColor;
      mLensFlare.brightness = minBrightness;

      // The random 0.5–3 s wait offsets the start of each star's pulse.
      yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 3f));
      
      StartCoroutine("displayLensFlare");
    }
		
    // Runs after the delay when the flare is used, and immediately otherwise.
    initStarScript();
  }

  void initStarScript()
  {
    if (!shouldInitStar)
    {
      return;
    }

    shouldInitStar = false;
    // The clone is placed 100 units back along z and collected at once through starTaken, so it
    // fades and is destroyed. Its own Start then finds shouldInitStar false and spawns nothing.
    GameObject otherStar = (GameObject)Instantiate(gameObject, transform.position - new Vector3(0f, 0f, 100f), transform.rotation);
    otherStar.GetComponent<ZaltevikStarScript>().starTaken();
  }


  /// <summary>
  /// One pulse raises brightness from min to max over brightnessDuration, holds for 0–1.5 s, falls
  /// back, then restarts itself by name. It loops until coroutines are stopped.
  /// </summary>
  IEnumerator displayLensFlare()
  {
    Interpolator interpo = new LinearInterpolator(brightnessDuration, minBrightness, maxBrightness);
    while (!interpo.isFinished())
    {
      mLensFlare.brightness = interpo.getValueAsFloat();
      yield return 0;
    }

    yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 1.5f));
    
    interpo = new LinearInterpolator(brightnessDuration, maxBrightness, minBrightness);
    while (!interpo.isFinished())
    {
      mLensFlare.brightness = interpo.getValueAsFloat();
      yield return 0;
    }

    StartCoroutine("displayLensFlare");
  }

  /// <summary>
  /// The default rejects every collider; subclasses must override it for stars to be collectable.
  /// </summary>
  public virtual bool checkStarCollision(Collider other)
  {
    return false;
  }

  void OnTriggerEnter(Collider other)
	{


    if (hasStarBeenUsed)
    {
      return;
    }
    
    if (checkStarCollision(other))
    {
      if (useOneStarSound)
      {
        ZaltevikAudioManager.instance.PlaySound("game_star", ZaltevikAudioManager.SOUND_TYPE.NORMAL, 1f);
      }
      else
      {
        ZaltevikAudioManager.instance.PlaySound("star_" + currentStarSound, ZaltevikAudioManager.SOUND_TYPE.NORMAL, 1f);
        currentStarSound++;
      }
      
      // The GUI update and the global star counter run for every collected star, with or without
      // Zaltevik features.
      ZaltevikGameManager.instance.GetComponent<ZaltevikGameGUIManager>().StartUpdateStarTexture();
      ZaltevikGameManager.NB_STAR_TAKEN++;

      hasStarBeenUsed = true;
			if (useZaltevikStarFeatures)
      {
        starTaken();
			}
    }
  }

  void starTaken()
  {
    // Removing the collider ends further triggers. StopAllCoroutines ends the pulse loop before
    // hideLensFlare starts, so the two never write brightness at the same time.
    Destroy(collider);
    StopAllCoroutines();

    StartCoroutine("hideLensFlare");
    StartCoroutine(reduceStarOpacity());

    for (int i = 0; i < gameObject.transform.GetChildCount(); i++)
    {
      if (gameObject.transform.GetChild(i).GetComponent<ParticleRenderer>())
      {
        gameObject.transform.GetChild(i).GetComponent<ParticleRenderer>().enabled = true;
      }
    }

    // Destroys the star after 1.5 s, before the 5 s Destroy queued by reduceStarOpacity.
    Destroy(gameObject, 1.5f);
  }

  /// <summary>
  /// Fades flare brightness from its current value to 0 over 0.5 s; does nothing when no flare was
  /// created.
  /// </summary>
  IEnumerator hideLensFlare()
  {
    if (mLensFlare != null)
    {
      Interpolator interpo = new LinearInterpolator(0.5f, mLensFlare.brightness, 0);
      while (!interpo.isFinished())
      {
        mLensFlare.brightness = interpo.getValueAsFloat();
        yield return null;
      }
    }

    yield return null;
  }
  
  /// <summary>
  /// Fades material alpha from 1 to 0 over 0.5 s, then, for children with a ParticleAnimator, stops
  /// emission and sets particle energy to 1.
  /// </summary>
  IEnumerator reduceStarOpacity()
  {
    Interpolator interpo = new LinearInterpolator(0.5f, 1f, 0);
    while (!interpo.isFinished())
    {
      Color color = gameObject.renderer.material.color;
      color.a = interpo.getValueAsFloat();
      gameObject.transform.renderer.material.color = color;
      yield return 0;
    }

    for (int i = 0; i < gameObject.transform.GetChildCount(); i++)
    {
      if (gameObject.transform.GetChild(i).GetComponent<ParticleAnimator>())
      {
        gameObject.transform.GetChild(i).GetComponent<ParticleEmitter>().minEnergy = 1;
        gameObject.transform.GetChild(i).GetComponent<ParticleEmitter>().maxEnergy = 1;
        gameObject.transform.GetChild(i).GetComponent<ParticleEmitter>().emit = false;
      }
    }

    Destroy(gameObject, 5);
  }
}
