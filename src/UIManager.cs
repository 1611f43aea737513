// The mission HUD: shows what the mission scripts tell it, and leads to the debrief at game over.
using System.Collections;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public static UIManager instance;

	public UILabel labelMissionType;
	public UILabel labelGameMessage;
	public UILabel labelTimer;
	public UILabel labelGrenadeCount;
	public UILabel labelAmmo;			// magazine ammo over magazine capacity, e.g. "12/15"
	public UILabel labelInvAmmo;		// ammo carried outside the magazine
	public UILabel labelInvAmmoName;
	public UISprite spriteWeapon;		// named after the active weapon's product id
	public UISlider sliderLife;			// fraction of max hit points, 0..1
	public GameObject buttonMedkit;
	public GameObject buttonAbort;
	public GameObject panelGameOver;

	// Seconds the game-over panel shows before the debrief loads.
	public float debriefDelay = 3f;

	private bool isGameOver;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// The HUD's starting state: no message or time yet, full life, the medkit button only while
	/// medkits are left, and the game-over panel hidden.
	/// </summary>
	public void Init()
	{
		isGameOver = false;
		labelMissionType.text = string.Empty;
		labelGameMessage.text = string.Empty;
		labelTimer.text = string.Empty;
		SetLifeAmount(1f);
		NGUITools.SetActive(buttonMedkit, Player.instance == null || Player.instance.IsMedkitsAvailable());
		NGUITools.SetActive(buttonAbort, true);
		NGUITools.SetActive(panelGameOver, false);
	}

	public void SetLabelMissionType(string missionType)
	{
		labelMissionType.text = missionType;
	}

	public void SetLabelGameMessage(string message)
	{
		labelGameMessage.text = message;
	}

	public void SetLabelTimer(string time)
	{
		labelTimer.text = time;
	}

	public void SetLabelGrenadeCount(int count)
	{
		labelGrenadeCount.text = count.ToString();
	}

	public void SetAmmoAmount(int magAmmo, int magCapacity)
	{
		labelAmmo.text = magAmmo + "/" + magCapacity;
	}

	public void SetInvAmmoAmount(int invAmmo)
	{
		labelInvAmmo.text = invAmmo.ToString();
	}

	public void SetInvAmmoName(string ammoName)
	{
		labelInvAmmoName.text = ammoName;
	}

	public void SetSpriteWeapon(string weaponProductId)
	{
		spriteWeapon.spriteName = weaponProductId;
	}

	public void SetLifeAmount(float lifeFraction)
	{
		sliderLife.value = Mathf.Clamp01(lifeFraction);
	}

	public void HideMedkitButton()
	{
		NGUITools.SetActive(buttonMedkit, false);
	}

	/// <summary>
	/// The HUD's part of an abort. The abort button calls SceneManager.AbortMission, which calls
	/// this and then ends the game itself, so this must not call back.
	/// </summary>
	public void AbortMission()
	{
		NGUITools.SetActive(buttonAbort, false);
	}

	/// <summary>
	/// Called by SceneManager once the result is saved. Later calls are ignored.
	/// </summary>
	public void OnGameOver()
	{
		if (!isGameOver) {
			isGameOver = true;
			NGUITools.SetActive(buttonAbort, false);
			NGUITools.SetActive(panelGameOver, true);
			StartCoroutine(CoLoadDebriefAfterDelay());
		}
	}

	IEnumerator CoLoadDebriefAfterDelay()
	{
		yield return new WaitForSeconds(debriefDelay);

		// Cleared before leaving, as every scene does, so the next scene's managers register afresh.
		SingletonClearer.ClearSingletons();
		Application.LoadLevel("LoadingMissionDebrief");
	}
}
