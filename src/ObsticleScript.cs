/*
 * Moves and spins an obstacle once the player comes close. Each frame it scales its speeds from
 * the player's PlayerScript speed and counts down a delay. After the delay, and only within
 * trigger distance, it resolves any random rotation or direction and applies a pending
 * quarter-turn remap. It then steps along one axis and around z until an optional target height
 * locks it in place.
 */
using System;
using UnityEngine;

[Serializable]
public class ObsticleScript : MonoBehaviour {

	public GameObject	Part;

	public PartDirection	curDirection;

	public PartRotation		curRotation;

	public float			rotationSpeed;
	public float			directionSpeed;
	public float			slowSpeed = 1;
	public float			PartDelay;
	public float			PartTriggerDistance = 35;
	public bool				DisableMovement;
	public GameObject		player;


	public Vector3			finalPosition;

	private Vector3 initialPos;
	public bool				rotatedObject = false;


	// Use this for initialization
	public void Start ()
	{
		// Update dereferences player every frame, so a missing "Player" object makes every later
		// frame throw.
		player = GameObject.Find("Player");
		initialPos = transform.position;
	}
	
	// Update is called once per frame
	public void Update ()
	{

		// Both speeds come from the player's speed, for example 200 / 100 / 2 gives 1 unit or
		// degree per second.
		rotationSpeed = (player.GetComponent("PlayerScript") as PlayerScript).speed / 100 / slowSpeed;
		directionSpeed = (player.GetComponent("PlayerScript") as PlayerScript).speed / 100 / slowSpeed;

		// if part may move
		if (DisableMovement == false) {

			// The countdown runs only while movement is enabled and keeps going below zero.
			PartDelay -= Time.deltaTime;

			// if its time to release the part
			if (PartDelay <= 0) {

				// The gap is signed, so a part already behind the player also counts as within
				// range.
				if (transform.position.z - player.transform.position.z <= PartTriggerDistance) {

					// if has final position
					if (finalPosition.y != 0) {

						// if on way up and reached final position
						if (curDirection == PartDirection.UP) {
							if (transform.position.y >= finalPosition.y) {
								transform.position = new Vector3(transform.position.x, finalPosition.y, transform.position.z);
								// Snapping to the target and disabling movement freezes the part
								// for good, since nothing here sets DisableMovement back.
								DisableMovement = true;
								return;
							}


						// if on way down and reached final position
						} else if (curDirection == PartDirection.DOWN) {
							if (transform.position.y <= finalPosition.y) {
								transform.position = new Vector3(transform.position.x, finalPosition.y, transform.position.z);
								DisableMovement = true;
								return;
							}
						}

					}

					if (curRotation == PartRotation.RANDOM_ROTATION) {
						// Range with ints excludes its maximum, so this yields 1 or 2, and the
						// overwrite keeps that choice from then on.
						curRotation = (PartRotation) UnityEngine.Random.Range(1, 3);
					}

					if (curRotation == PartRotation.LEFT) {
						Quaternion rotation = transform.rotation;
						Vector3 euler = rotation.eulerAngles;
						euler.z = transform.rotation.eulerAngles.z - rotationSpeed * Time.deltaTime;
						rotation.eulerAngles = euler;
						transform.rotation = rotation;
					} else if (curRotation == PartRotation.RIGHT) {
						Quaternion rotation = transform.rotation;
						Vector3 euler = rotation.eulerAngles;
						euler.z = transform.rotation.eulerAngles.z + rotationSpeed * Time.deltaTime;
						rotation.eulerAngles = euler;
						transform.rotation = rotation;
					}

					if (curDirection == PartDirection.RANDOM) {
						// These casts yield 1 to 4, 1 to 2 or 3 to 4, again fixed once chosen.
						curDirection = (PartDirection) UnityEngine.Random.Range(1, 5);
					} else if (curDirection == PartDirection.RANDOM_HORIZONTAL) {
						curDirection = (PartDirection) UnityEngine.Random.Range(1, 3);
					} else if (curDirection == PartDirection.RANDOM_VERTICAL) {
						curDirection = (PartDirection) UnityEngine.Random.Range(3, 5);
					}

					if (rotatedObject == true) {
						// Clearing the flag first makes the remap happen only once, after any
						// random direction has been resolved.
						rotatedObject = false;

						if (curDirection == PartDirection.DOWN) {
							curDirection = PartDirection.RIGHT;
						} else if (curDirection == PartDirection.UP) {
							curDirection = PartDirection.LEFT;
						} else if (curDirection == PartDirection.LEFT) {
							curDirection = PartDirection.DOWN;
						} else if (curDirection == PartDirection.RIGHT) {
							curDirection = PartDirection.UP;
						}
					}

					// Movement is along a single axis at directionSpeed per second, scaled by
					// frame time.
					if (curDirection == PartDirection.DOWN) {
						transform.position = new Vector3(transform.position.x, transform.position.y - directionSpeed * Time.deltaTime, transform.position.z); 
					} else if (curDirection == PartDirection.UP) {
						transform.position = new Vector3(transform.position.x, transform.position.y + directionSpeed * Time.deltaTime, transform.position.z); 
					} else if (curDirection == PartDirection.LEFT) {
						transform.position = new Vector3(transform.position.x - directionSpeed * Time.deltaTime, transform.position.y, transform.position.z); 
					} else if (curDirection == PartDirection.RIGHT) {
						transform.position = new Vector3(transform.position.x + directionSpeed * Time.deltaTime, transform.position.y, transform.position.z); 
					}

				}

			}
		}

	}
}
