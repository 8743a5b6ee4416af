/*
 * Once Init is called, creates one Enemy per timer tick, the first after generateTimeInSeconds,
 * until the live count reaches maxEnemies, or maxEnemies plus extraCount for kExtraCount.
 * ReduceEnemies frees a slot, and StopGeneration ends the ticks.
 */
using UnityEngine;
using System.Collections.Generic;

//generates enemies over time around the terrain
public class EnemyGenerator : MonoBehaviour
{
	public float generateTimeInSeconds = 3;
	public int maxEnemies = 5;
	
	List<Enemy> enemies = new List<Enemy> ();
	Constants.ExtraType extra;
	Constants.EnemyType parent;
	int enemyLimit, generatedCount;
	
	public void Init(Constants.ExtraType extra, int extraCount, Constants.EnemyType parent)
	{
		this.extra = extra;
		this.parent = parent;
		
		enemyLimit = maxEnemies;
		
		if (extra == Constants.ExtraType.kExtraCount)
		{
			enemyLimit += extraCount;
		}
		
		// Cancelling first means a repeated Init restarts the timer instead of adding a second
		// one.
		CancelInvoke ("GenerateEnemy");
		InvokeRepeating ("GenerateEnemy", generateTimeInSeconds, generateTimeInSeconds);
	}
	
	void GenerateEnemy()
	{
		if (enemies.Count >= enemyLimit)
		{
			return;
		}
		
		generatedCount++;
		
		Constants.EnemyType type = parent;
		
		//any kind
		if (type == Constants.EnemyType.kEnemyNone)
		{
			// A generatedCount of 1 gives 2 (elephant), 5 gives 6 (leopard) and 6 wraps to 1
			// (hyena), so with no parent all six kinds take turns.
			type = (Constants.EnemyType)(1 + generatedCount % 6);
		}
		
		GameObject enemyObject = new GameObject (type.ToString ());
		enemyObject.transform.position = new Vector3 (generatedCount * 10, 0, 20);
		
		Enemy enemy = enemyObject.AddComponent<Enemy> ();
		enemy.type = type;
		enemy.extra = extra;
		enemies.Add (enemy);
	}
	
	public void ReduceEnemies(Enemy enemy)
	{
		enemies.Remove (enemy);
		Destroy (enemy.gameObject);
	}
	
	public void StopGeneration()
	{
		CancelInvoke ("GenerateEnemy");
	}
	
	public int EnemyCount
	{
		get
		{
			return enemies.Count;
		}
	}
}
