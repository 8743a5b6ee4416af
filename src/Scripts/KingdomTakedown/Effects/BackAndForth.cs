using UnityEngine;

//moves its object back and forth, as the arrow of the mini map hint
public class BackAndForth : MonoBehaviour
{
	public Vector3 direction = new Vector3 (1, 0, 0);
	public float speed = 4;
	
	Vector3 startPosition;
	
	void Start()
	{
		startPosition = transform.position;
	}
	
	void Update()
	{
		transform.position = startPosition + direction * (float)System.Math.Sin (Time.time * speed);
	}
}
