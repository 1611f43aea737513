/*
 * Shows a short flash: each ShowMuzzleFlash call picks a new random size and adds a random roll,
 * makes the renderer visible and resets a 0.05-second timer that one coroutine counts down each
 * frame before hiding it.
 */
using UnityEngine;
using System.Collections;

public class MuzzleFlash : MonoBehaviour {

	private bool isRunning_coMuzzleFlash;
	private float timer;
	
	public void ShowMuzzleFlash()
	{
		gameObject.transform.localScale = Vector3.one * Random.Range(3f,5.2f);
		gameObject.transform.Rotate(0f,0f,Random.Range(0f,90f));
		gameObject.renderer.enabled=true;
		timer =.05f;
		if (!isRunning_coMuzzleFlash)
			StartCoroutine(coMuzzleFlash());
	}
	
	void OnDisable()
	{
		isRunning_coMuzzleFlash = false;
	}
	
	public void HideMuzzleFlash()
	{
		gameObject.renderer.enabled = false;
	}
	
	IEnumerator coMuzzleFlash()
	{
		isRunning_coMuzzleFlash = true;
		while(timer>0)
		{
			yield return null; 
			timer -= Time.deltaTime;
		}
		HideMuzzleFlash();
		isRunning_coMuzzleFlash = false;
	}
}
