using UnityEngine;

//the main camera, following the player
public class KTCamera : MonoBehaviour
{
	public Transform target;
	public Vector3 offset = new Vector3 (0, 12, -10);
	
	void Update()
	{
		transform.position = target.position + offset;
	}
}
