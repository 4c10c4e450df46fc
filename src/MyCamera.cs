using UnityEngine;

/// <summary>
/// Follows the player along z at the distance it starts at; after a crash it backs away instead.
/// </summary>
public class MyCamera : MonoBehaviour {

	public Transform target;

	public SpawnManager spawnManager;

	/// <summary>
	/// Set at a crash; the next run clears it.
	/// </summary>
	public bool goBackBit;

	public float goBackSpeed;

	float distance;

	void Start () {
		distance = transform.position.z - target.position.z;
	}

	void Update () {
		if (goBackBit && !spawnManager.gameOver)
			goBackBit = false;
		Vector3 position = transform.position;
		if (goBackBit)
			position.z -= goBackSpeed * Time.deltaTime;
		else
			position.z = target.position.z + distance;
		transform.position = position;
	}
}
