using UnityEngine;

//an enemy made by the EnemyGenerator
public class Enemy : MonoBehaviour
{
	public Constants.EnemyType type;
	public Constants.ExtraType extra;
}
