/*
 * Moves the player over the ground plane each frame, using the direction and state last given to
 * Move. The running sound plays only while the player runs. After Die, Move is ignored until
 * BecomeIdle resets the state. CallFamilyMembers gathers found clan members at the player only
 * when both mates and enemies exist.
 */
using UnityEngine;
using System.Collections;

//the player, moved by the joystick through GameController
public class KTPlayer : MonoBehaviour
{
	public float walkingSpeed = 3, runningSpeed = 6;
	public bool isInvincible;
	public AudioSource runningSound;
	public Transform[] familyMembers;
	
	Constants.PlayerState state = Constants.PlayerState.kPlayerIdle;
	Vector2 direction;
	
	public void Move(Vector2 movingVal, Constants.PlayerState playerState)
	{
		if (state == Constants.PlayerState.kPlayerDead)
		{
			return;
		}
		
		direction = movingVal;
		state = playerState;
		
		// The sound starts only when it is not already playing, so repeated running moves do not
		// restart it.
		if (state != Constants.PlayerState.kPlayerRunning)
		{
			StopRunningSound ();
		}
		else if (!runningSound.isPlaying)
		{
			runningSound.Play ();
		}
	}
	
	void Update()
	{
		// Idle and dead give speed 0. Walking with direction (1, 0) moves 3 × 0.02 = 0.06 along x
		// in a 0.02-second frame, and direction.y drives z.
		float speed = 0;
		
		if (state == Constants.PlayerState.kPlayerWalking)
		{
			speed = walkingSpeed;
		}
		else if (state == Constants.PlayerState.kPlayerRunning)
		{
			speed = runningSpeed;
		}
		
		transform.position += new Vector3 (direction.x, 0, direction.y) * (speed * Time.deltaTime);
	}
	
	public void StopRunningSound()
	{
		runningSound.Stop ();
	}
	
	public void Die()
	{
		state = Constants.PlayerState.kPlayerDead;
		StopRunningSound ();
	}
	
	public void BecomeIdle(bool isWon)
	{
		state = Constants.PlayerState.kPlayerIdle;
		StopRunningSound ();
	}
	
	public IEnumerator SetupStartingSound()
	{
		yield return new WaitForSeconds (0.5f);
		
		GameController.SharedController ().PlayBackgroundSound (true);
	}
	
	//the clan members found come to the player when an enemy is around
	public Constants.HelpState CallFamilyMembers()
	{
		int found = Controller.GetMatesFound ();
		
		// The clan check comes first, so with no mates found the answer is kHelpNoClan even when
		// no enemy is around.
		if (found == 0)
		{
			return Constants.HelpState.kHelpNoClan;
		}
		
		if (GameController.SharedController ().enemyGenerator.EnemyCount == 0)
		{
			return Constants.HelpState.kHelpNoEnemy;
		}
		
		// Moves no more members than both the found count and the array allow, so 5 found with 4
		// members moves 4.
		for (int i = 0; i < found && i < familyMembers.Length; i++)
		{
			familyMembers[i].position = transform.position;
		}
		
		return Constants.HelpState.kHelpOn;
	}
	
	public bool IsInvincible
	{
		get
		{
			return isInvincible;
		}
	}
	
	public Constants.PlayerState State
	{
		get
		{
			return state;
		}
	}
}
