/*
 * Drives one dinosaur in the cave selection scene. Assigning the state property flips the sprite's
 * facing and shows or hides the padlock and black tint for locked dinos. Each frame, Update moves
 * the character according to _state until it reaches the middle or leaves the screen, then sets
 * _state to IDLE directly. OnEnable keeps only the camera's current hero active and sends it
 * running in from the left. Setting unlockDino makes the next IDLE frame play the unlock effect.
 */
using UnityEngine;
using System.Collections;

public class PlatformerController2dCave: PlatformerCharacter2D
{
  public enum ActveStatus
  {
    LOCKED,
    UNLOCKED

  }

  public enum RunStatus
  {
    RUN_LEFT_MID,
    RUN_MID_RIGHT,
    RUN_RIGHT_MID,
    RUN_MID_LEFT,
    IDLE,
    GO_OUT,
    GO_IN
  }


  /// <summary>
  /// Defaults to LOCKED, the first enum member, until something sets stateLocked.
  /// </summary>
  ActveStatus currentState;
  RunStatus _state;
  /// <summary>
  /// Holds the last value assigned through the state property. Update writes _state directly, so
  /// reaching IDLE there does not change beforeState.
  /// </summary>
  public RunStatus beforeState = RunStatus.IDLE;
  CaveCameraScript camera;

  public bool isActive = false;
  public bool unlockDino = false;

  #region Properties
  /// get and set dino status
  public ActveStatus stateLocked
  {
    get
    {
      return currentState;
    }
    set
    {
      currentState = value;
    }
  }
  /// <summary>
  /// get and set RunStatus
  /// </summary>
  public RunStatus state
  {
    get
    {
      return _state;
    }
    // Leftward states (RUN_MID_LEFT, RUN_RIGHT_MID, GO_IN) make the x scale negative, and every
    // other state makes it positive. States that bring a dino onto the middle (RUN_LEFT_MID,
    // RUN_RIGHT_MID, GO_IN) update the padlock and tint to match its lock status.
    set
    {
      this._state = value;

      if(_state == RunStatus.RUN_MID_LEFT || state == RunStatus.RUN_RIGHT_MID || state == RunStatus.GO_IN)
      {
        Vector2 characterScale = gameObject.transform.localScale;
        gameObject.transform.localScale = new Vector2(-Mathf.Abs(characterScale.x), characterScale.y);
      }
      else
      {
        Vector2 characterScale = gameObject.transform.localScale;
        gameObject.transform.localScale = new Vector2(Mathf.Abs(characterScale.x), characterScale.y);
        if(state == RunStatus.GO_OUT)
          hideLockIcon(false);
      }

      if( _state == RunStatus.RUN_LEFT_MID || _state == RunStatus.RUN_RIGHT_MID || _state == RunStatus.GO_IN)
      {
        if(stateLocked == ActveStatus.LOCKED)
        {
          showLockIcon();
          lockDinoDisplay(true);
        }
        else
        {
          hideLockIcon();
          lockDinoDisplay(false);
        }
        
      }

      beforeState = _state;

    }
  }

  /// <summary>
  /// Paints every child sprite black when locked. Otherwise each sprite gets the colour built from
  /// components 255, 255, 255, 1.
  /// </summary>
  private void lockDinoDisplay(bool locked)
  {
    SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
    foreach(SpriteRenderer sprite in sprites)
    {
      if(locked)
      {
        sprite.color = new Color(0,0,0,1);
      }
      else
      {
        sprite.color = new Color(255,255,255,1);
      }
    }
  }

  #endregion

  /// <summary>
  /// The setter is used so the facing is reset. A dino that is not the camera's current hero
  /// deactivates itself, and when actualHero is null the dino stays active and idle.
  /// </summary>
  void OnEnable()
  {
    camera = Camera.main.GetComponent<CaveCameraScript>();
     state = beforeState = RunStatus.IDLE;

    if(camera.actualHero != null)
    {
      if(gameObject.name == camera.actualHero.name)
      {
        state = RunStatus.RUN_LEFT_MID;
        // Stopping the named coroutines before restarting them keeps repeated enables from running
        // two copies.
        StopCoroutine("AutoRoar");
        StopCoroutine("Blink");
        StartCoroutine("AutoRoar");
        StartCoroutine("Blink");
      }
      else
      {
        gameObject.SetActive(false);
      }
    }

   
  }

  void FixedUpdate()
  {
    base.FixedUpdate();
  }

	/// <summary>
	/// Movement speed is 0.4. Past x = -4 (or 4 going left), a second, smaller Move is issued in
	/// the same frame. Arriving at x ≥ -1.5 (or ≤ 1.5) stops the run. Leaving runs deactivate the
	/// dino at x ≥ 15 or x ≤ -13.
	/// </summary>
	void Update ()
  {
    if(this._state == RunStatus.RUN_LEFT_MID)
    {
         Move(0.4f,false, false,false,false,false);
         isActive = true;
         offOnParticle(true);
         if(gameObject.transform.position.x >= -4f)
             Move(0.05f,false, false,false,false,false);
         
         if(gameObject.transform.position.x >= -1.5)
         {
           
           // Writes the field directly, so facing and padlock stay as they were during the run.
           _state = RunStatus.IDLE;
           camera.CheckDinoTap();
        }
    }
    else if(_state == RunStatus.RUN_MID_RIGHT || _state == RunStatus.GO_OUT)
    {
      
      Move(0.4f,false, false,false,false,false);
      isActive = true;
      offOnParticle(true);
      if(gameObject.transform.position.x >= 15f)
      {
        gameObject.SetActive(false);
        _state = RunStatus.IDLE;
        camera.CheckDinoTap();
      }
    }
    else if(_state == RunStatus.RUN_RIGHT_MID || _state == RunStatus.GO_IN)
    {
      Move(-0.4f,false, false,false,false,false);
      isActive = true;
      offOnParticle(true);
      if(gameObject.transform.position.x <= 4f)
         Move(-0.05f,false, false,false,false,false);
      

      if(gameObject.transform.position.x <= 1.5f)
      {
        
        _state = RunStatus.IDLE;
        camera.CheckDinoTap();
      }

    }
    else if( _state == RunStatus.RUN_MID_LEFT)
    {
      
      Move(-0.4f,false, false,false,false,false);
      isActive = true;
      offOnParticle(true);
      if(gameObject.transform.position.x <= -13f)
      {
        gameObject.SetActive(false);
        _state = RunStatus.IDLE;
        camera.CheckDinoTap();
      }
    }
    else if(_state == RunStatus.IDLE)
    {
       // Runs the unlock once, then clears the request, so later idle frames do nothing extra.
       if(unlockDino == true)
             unlock();
             
           unlockDino = false;
           // While idle, the dino is stopped, the dust is off and the camera's tap check runs on
           // every frame.
           Move(0,false, false,false,false,false);
           offOnParticle(false);
           isActive = false;
      camera.CheckDinoTap();
    }
	}

  private void showLockIcon()
  {
    // The padlock is a single scene object shared by all dinos, found by name on each call.
    GameObject padlock = GameObject.Find("klodka").gameObject;
    padlock.GetComponent<Animator>().SetBool("show", true);
  }

  private void hideLockIcon(bool unlocked = false)
  {
    GameObject padlock = GameObject.Find("klodka").gameObject;
      padlock.GetComponent<Animator>().SetBool("show", false);
  }

  /// <summary>
  /// Plays the unlock trigger, reveals the padlock's first child, hides the padlock and plays a
  /// fanfare.
  /// </summary>
  private void unlockLockAnimation()
  {
    GameObject padlock = GameObject.Find("klodka").gameObject;
    padlock.GetComponent<Animator>().SetTrigger("unlock");
    
    padlock.transform.GetChild(0).gameObject.SetActive(true);

    padlock.GetComponent<Animator>().SetBool("show", false);

    GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.Fanfar);
    
  }

  /// <summary>
  /// Plays the landing sound only when x is between -4 and 4, so dinos outside that range land
  /// silently.
  /// </summary>
  public void landEffect()
  {
    if(gameObject.transform.position.x >= -4f)
    {
      if(gameObject.transform.position.x <= 4f)
      {
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.DinoJump);
      }
    }
  }

  public void AnimatorStepSoundCave()
  {
    // Step sounds are skipped while the dino is running off screen.
    if(_state != RunStatus.RUN_MID_RIGHT && _state != RunStatus.RUN_MID_LEFT)
      AnimatorStepSound();
  }

  public void AnimatorDinoHit()
  {
    GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.Poof);
  }

 

  /// <summary>
  /// Marks the dino unlocked and restores the same sprite colour that lockDinoDisplay(false) sets.
  /// </summary>
  private void unlock()
  {
    unlockLockAnimation();

    stateLocked = ActveStatus.UNLOCKED;

    SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
    foreach(SpriteRenderer sprite in sprites)
    {
       sprite.color = new Color(255,255,255,1);
    }

  }

  private void offOnParticle(bool on)
  {
    // The dust effect is one shared scene object, switched through the legacy enableEmission
    // property.
    GameObject.Find("RunDustEffect").GetComponent<ParticleSystem>().enableEmission = on;
  }

  /// <summary>
  /// Three seconds later, it reverses a run that has crossed x = 0 in the wrong direction. Example:
  /// if beforeState is RUN_LEFT_MID and x is 0.5, it sets RUN_RIGHT_MID.
  /// </summary>
  private IEnumerator checkPosition()
  {
    yield return new WaitForSeconds(3f);
      if(gameObject.transform.position.x > 0 && beforeState == RunStatus.RUN_LEFT_MID)
      {
        state = RunStatus.RUN_RIGHT_MID;
      }

      if(gameObject.transform.position.x < 0 && beforeState == RunStatus.RUN_RIGHT_MID)
      {
         state = RunStatus.RUN_LEFT_MID;
      }
  }
}
