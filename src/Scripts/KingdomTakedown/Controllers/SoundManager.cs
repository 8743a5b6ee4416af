/*
 * Plays each event sound once over effectsSource, while backgroundSource holds a single looping
 * clip chosen for day or night. A new PlayBackgroundSound call replaces that clip and starts it
 * again.
 */
using UnityEngine;

//plays the game's sounds
public class SoundManager : MonoBehaviour
{
	public AudioSource effectsSource, backgroundSource;
	public AudioClip battleStartClip, lowEnergyClip, levelUpClip, gameOverClip, callClip, familyClip, bossClip, gameWonClip, healthRechargeClip, dayClip, nightClip;
	
	public void PlayBattleStartSound()
	{
		effectsSource.PlayOneShot (battleStartClip);
	}
	
	public void PlayLowEnergySound()
	{
		effectsSource.PlayOneShot (lowEnergyClip);
	}
	
	public void PlayLevelUpSound()
	{
		effectsSource.PlayOneShot (levelUpClip);
	}
	
	public void PlayGameOverSound()
	{
		effectsSource.PlayOneShot (gameOverClip);
	}
	
	public void PlayCallSound()
	{
		effectsSource.PlayOneShot (callClip);
	}
	
	public void PlayFamilySound()
	{
		effectsSource.PlayOneShot (familyClip);
	}
	
	public void PlayBossSound()
	{
		effectsSource.PlayOneShot (bossClip);
	}
	
	public void PlayGameWonSound()
	{
		effectsSource.PlayOneShot (gameWonClip);
	}
	
	public void PlayHealthRechargeSound()
	{
		effectsSource.PlayOneShot (healthRechargeClip);
	}
	
	public void PlayBackgroundSound(bool isDay)
	{
		// loop is set before Play, so the chosen track keeps repeating until another call swaps
		// it.
		backgroundSource.clip = isDay ? dayClip : nightClip;
		backgroundSource.loop = true;
		backgroundSource.Play ();
	}
}
