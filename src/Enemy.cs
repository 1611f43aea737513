/*
 * Per-enemy component that holds the character, the armor pieces and the AI FSM, and picks armor
 * visuals and hit points. It turns hits, head shots and deaths into sounds, effects and reports to
 * EnemiesManager. isAlive gates those reports so each death is counted once, and OnEnable sets it
 * back to true, which lets EnemiesManager reuse a dead enemy. timeOfDeath feeds the resurrection
 * order, and a coroutine jitters and spins the muzzle flash while a timer runs.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
  #region MEMBERS
  public GameObject bloodSplatter;
  public GameObject head;
  public GameObject headwrap;
  public GameObject helmet;
  public GameObject vest;
  public bool isBoss;
  public PlayMakerFSM enemyAIFSM;
  public GameObject character;
  public GameObject muzzleFlash;
  public Material[] materials;
  private Vector3 initialMuzzleFlashScale;
  private EnemyType enemyType;
  private float maxHitPoints = 1f;
  private bool isAlive;
  private float timeOfDeath;
  
  private bool isRunning_CoMuzzleFlash;
  private float timerMuzzleFlash;
  private float timerSpinMuzzleFlash;
  private float timeLastVoice = 0f;
  
  private float distVisual;
  private float distShoot;
  #endregion
  
  #region AWAKE AND START METHODS
  void Awake()
  {
    // Baseline for the per-frame scale jitter in CoMuzzleFlash.
    initialMuzzleFlashScale = muzzleFlash.transform.localScale;
    
    // defaults
    distVisual = 50f;
    distShoot = 75f;

    // override for shooter top down
    TeltaVex.GameType gameType = TeltaVex.MasterGameManager.instance.GetGameType();
    // The top-down mode shrinks both ranges to roughly a quarter of the defaults.
    if(gameType == TeltaVex.GameType.ShooterTopDown)
    {
      distVisual = 12f;
      distShoot = 20f;
    }

  }

  private void OnEnable()
  {
    isAlive = true;
  }
  #endregion
  
  #region METHODS
  public float GetDistVisual()
  {
    return distVisual;
  }

  public float GetDistShoot()
  {
    return distShoot;
  }
  
  public void SetAppearance()
  {
    if(materials.Length > 0)
    {
      // Bosses wear the first material on both helmet and vest.
      if(isBoss)
      {
        helmet.renderer.material = materials[0];
        vest.renderer.material = materials[0];
      }
      else if(Random.Range(0,3) == 0)
      {
      }
    }
    
    // Bosses always get helmet and vest. Regulars are tiered by maxHitPoints: above 5 helmet and
    // vest, above 3 headwrap and vest, otherwise headwrap only, so 4 hit points gives Armored.
    if(isBoss)
    {
      headwrap.SetActive(false);
      helmet.SetActive(true);
      vest.SetActive(true);
      // Boss hit points come from this table and replace any value from SetMaxHitPoints:
      // reputation 20 gives 8, reputation 60 gives 15.
      int rep = Player.instance.GetPlayerReputation();
      if(rep <= 5) maxHitPoints = 2f;
      else if(rep < 15)
      {
        maxHitPoints = 4f;
      }
      else if(rep < 25)
      {
        maxHitPoints = 8f;
      }
      else if(rep < 35)
      {
        maxHitPoints = 10f;
      }
      else if(rep < 50)
      {
        maxHitPoints = 12f;
      }
      else
      {
        maxHitPoints = 15f;
      }
    }
    else if(maxHitPoints > 5f)
    {
      enemyType = EnemyType.HeavilyArmored;
      headwrap.SetActive(false);
      helmet.SetActive(true);
      vest.SetActive(true);
    }
    else if(maxHitPoints > 3f)
    {
      enemyType = EnemyType.Armored;
      headwrap.SetActive(true);
      helmet.SetActive(false);
      vest.SetActive(true);
    }
    else
    {
      headwrap.SetActive(true);
      helmet.SetActive(false);
      vest.SetActive(false);
    }
  }
  
  public bool IsBoss()
  {
    return isBoss;
  }
  
  public GameObject GetCharacter()
  {
    return character;
  }
  
  public float GetMaxHitPoints()
  {
    // Logs on every call.
    Debug.Log("Enemy GetMaxHitPoints called!. Value is " + maxHitPoints);
    return maxHitPoints;
  }

  public void SetMaxHitPoints(float max)
  {
    maxHitPoints = max;
  }

  public void RaiseMaxHitPoints(float addAmount)
  {
    maxHitPoints += addAmount;
  }
  
  // returns true if the muzzle flash is shown
  public bool ShowMuzzleFlash()
  {
    if(muzzleFlash == null) return false;
    // Each call restarts the 0.35-second countdown, so shots fired while the coroutine runs extend
    // one flash instead of starting another.
    timerMuzzleFlash = 0.35f;
    if(!isRunning_CoMuzzleFlash) StartCoroutine(CoMuzzleFlash());
    return true;
  }
  
  IEnumerator CoMuzzleFlash()
  {
    isRunning_CoMuzzleFlash = true;
    muzzleFlash.SetActive(true);
    
    while(timerMuzzleFlash > 0.0)
    {
      timerMuzzleFlash -= Time.deltaTime;
      
      muzzleFlash.transform.localScale = initialMuzzleFlashScale * Random.Range(0.95f, 1.25f);
        
      // Spins at most once per half second, and then only on 4 of 10 rolls (6–9); the flash named
      // MuzzleFlashSMG keeps its rotation.
      if(Time.time > timerSpinMuzzleFlash + 0.5f && Random.Range(0,10)>5)
      {
        if(!muzzleFlash.name.Equals("MuzzleFlashSMG")) muzzleFlash.transform.Rotate(0f, Random.Range(-50f, 50f), 0f);
        timerSpinMuzzleFlash = Time.time;
      }
      
      yield return null;
    }
    
    muzzleFlash.SetActive(false);
    isRunning_CoMuzzleFlash = false;
  }
  
  public void HeadShot()
  {
    // Only a live enemy reacts; a head shot does not kill here but reports both a head shot and a
    // hit.
    if(isAlive)
    {
      Debug.Log("Enemy headshot!");
      GameObject splatter = CFX_SpawnSystem.GetNextObject(bloodSplatter, true);
      splatter.transform.position = head.transform.position;

      PlaySound("headshot");
      PlaySporadicSound("enemyDie");
        
      EnemiesManager.instance.ReportHeadShot();
      EnemiesManager.instance.ReportEnemyHit();
    }
  }
  
  public float Hit()
  {
    if(isAlive)
    {
      Debug.Log("Enemy hit!");
      PlaySporadicSound("enemyHit");
      EnemiesManager.instance.ReportEnemyHit();
    }
    // The damage per projectile is returned even for a dead enemy, for the caller to apply.
    return EnemiesManager.instance.GetCurrentPlayerDamagePP();
  }

  private void OnDisable()
  {
    // Coroutines stop on disable, so the flash is hidden and the flag cleared to let the next
    // flash start one.
    muzzleFlash.SetActive(false);
    isRunning_CoMuzzleFlash = false;
  }
  
  public void PlaySporadicSound(string soundName)
  {    
    // Needs 0.35 seconds since the last voice and a 50% roll, and the timestamp moves only when a
    // sound plays.
    if(Time.time > timeLastVoice + .35f && Random.Range(0,2)==0)
    {
      AudioManager.PlaySoundOnGameObject(soundName, character);
      timeLastVoice = Time.time;
    }
  }
  
  public void PlaySound(string soundName)
  {    
    // Unlike PlaySporadicSound, this skips the cooldown and the chance roll.
    AudioManager.PlayCappedSoundAtGameObjectLocation(soundName, character);
  }
  
  public void ProcessKilled(GameObject riflePlaceholder)
  {
    // The alive check makes the kill report, the time of death and the weapon drop happen once per
    // life.
    if(isAlive)
    {
      isAlive = false;
      timeOfDeath = Time.time;
      
      EnemiesManager.instance.ReportEnemyKilled();
      riflePlaceholder.SetActive(false);
      // The integer Random.Range excludes its top, so the value passed is 3 to 18.
      WeaponSpawner.instance.Spawn("AK47", riflePlaceholder, Random.Range(3,19));
    }
  }

  public bool IsAlive()
  {
    return isAlive;
  }
  
  public void SetIsAlive(bool status)
  {
    isAlive = status;
  }
  
  public float GetTimeOfDeath()
  {
    return timeOfDeath;
  }
  #endregion
}
