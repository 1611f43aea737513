// The voice-over: speaks the mission briefing, extraction call and result while voice is enabled.
using System.Collections.Generic;
using UnityEngine;

public class VoiceManager : MonoBehaviour
{
	public static VoiceManager instance;

	// Seconds between the phrases of one announcement.
	public float phraseGap = 1.5f;

	private bool isInitialized;
	private bool isVoiceEnabled;

	private Queue<string> phrases = new Queue<string>();
	private float nextPhraseTime;

	void Awake()
	{
		// Kept across scenes like AudioManager; a later copy destroys itself.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(instance.gameObject);
		} else {
			GameObject.Destroy(gameObject);
		}
	}

	public void Init()
	{
		if (!isInitialized) {
			isInitialized = true;
		}
	}

	/// <summary>
	/// Turning voice off also drops what was still waiting to be said.
	/// </summary>
	public void EnableVoice(bool isEnabled)
	{
		isVoiceEnabled = isEnabled;
		if (!isEnabled) {
			phrases.Clear();
		}
	}

	/// <summary>
	/// For example "Briefing_Sabotage", "Resistance_Medium", "Minutes_5" for a five-minute sabotage.
	/// </summary>
	public void PlayMissionBriefing(MissionType missionType, Resistance resistance, int missionDurationSeconds)
	{
		Say("Briefing_" + missionType, "Resistance_" + resistance, "Minutes_" + ToMinutes(missionDurationSeconds));
	}

	public void PlayExtraction(int timeRemainingSeconds)
	{
		Say("Extraction", "MinutesRemaining_" + ToMinutes(timeRemainingSeconds));
	}

	public void PlayMissionFailure(int timeRemainingSeconds)
	{
		if (timeRemainingSeconds <= 0) {
			Say("MissionFailure_TimeUp");
		} else {
			Say("MissionFailure");
		}
	}

	public void PlayMissionSuccess()
	{
		Say("MissionSuccess");
	}

	void Update()
	{
		// One phrase at a time, so the parts of an announcement do not talk over each other.
		if (phrases.Count > 0 && Time.time >= nextPhraseTime) {
			AudioManager.PlaySound(phrases.Dequeue());
			nextPhraseTime = Time.time + phraseGap;
		}
	}

	private void Say(params string[] clipNames)
	{
		if (isVoiceEnabled) {
			foreach (string clipName in clipNames) {
				phrases.Enqueue(clipName);
			}
		}
	}

	// Whole minutes, rounded up: 61 seconds says 2.
	private int ToMinutes(int seconds)
	{
		return seconds > 0 ? Mathf.CeilToInt(seconds / 60f) : 0;
	}
}
