/*
 * Steers a player ship forward along z, ramps its speed with a distance-based score, and ends the
 * run on a crash. FixedUpdate does the per-step work: it adjusts speed (including a timed
 * slow-down that OnTriggerEnter starts), moves the ship in one of two ways, and clamps the ship's
 * position and rotation. The first way is a touch joystick read by raycast; the second is
 * rigidbody forces from currAcc and currDir. State is shared with SpawnManager through its static
 * fields (currScoreInt, controllerLeft, sfx, music, currMenuMode) and its instance fields gameOver
 * and currGameMode, and the CountDown component gates input. Restart sets the speed baseline
 * before a run and SetShip creates the model, which OnCollisionEnter destroys on a layer 8 hit.
 */
using UnityEngine;

/// <summary>
/// Player script.
/// </summary>
[System.Serializable]
public class PlayerScript : MonoBehaviour {

	/// <summary>
	/// The spawn.
	/// </summary>
	public bool spawn;

	/// <summary>
	/// The index of the selected Theme.
	/// </summary>
	public int currTheme;

	/// <summary>
	/// Current Direction.
	/// </summary>
	public float dir;

	/// <summary>
	/// Current Controller.
	/// </summary>
	public TV_Controller currentController;

	/// <summary>
	/// Current direction.
	/// </summary>
	public direction currDir;

	/// <summary>
	/// Current acceleration.
	/// </summary>
	public accleration currAcc;

	/// <summary>
	/// The x angle.
	/// </summary>
	int xAngle = 20;

	/// <summary>
	/// The z angle.
	/// </summary>
	int zAngle = 180; 

	/// <summary>
	/// The angle.
	/// </summary>
	public Vector3 angle;

	/// <summary>
	/// The crash particle.
	/// </summary>
	public GameObject crashParticle;

	/// <summary>
	/// The spawn manager.
	/// </summary>
	public GameObject spawnManager;

	/// <summary>
	/// The speed.
	/// </summary>
	public float speed = 150;

	/// <summary>
	/// The vertical speed.
	/// </summary>
	public float verticalSpeed = 500;

	/// <summary>
	/// The horizontal speed.
	/// </summary>
	public float horizontalSpeed = 50;

	/// <summary>
	/// The cam.
	/// </summary>
	public GameObject cam;

	/// <summary>
	/// The tilt center y.
	/// </summary>
	public float tiltCenterY = 50;

	/// <summary>
	/// The joy stick transform.
	/// </summary>
	public Transform joyStickTransform;

	/// <summary>
	/// The joy stick top.
	/// </summary>
	public Transform joyStickTop;

	/// <summary>
	/// The slow down.
	/// </summary>
	public bool slowDown;

	/// <summary>
	/// The slow down timer.
	/// </summary>
	public float slowDownTimer;

	/// <summary>
	/// The initial speed.
	/// </summary>
	public int initialSpeed;

	/// <summary>
	/// The speed increment.
	/// </summary>
	public float speedIncrement;

	/// <summary>
	/// The crash SFX.
	/// </summary>
	public AudioSource CrashSFX;

	/// <summary>
	/// The power UPSFX.
	/// </summary>
	public AudioSource PowerUPSFX;

	/// <summary>
	/// The ship0.
	/// </summary>
	public GameObject Ship0;

	/// <summary>
	/// The ship1.
	/// </summary>
	public GameObject Ship1;

	/// <summary>
	/// The ship2.
	/// </summary>
	public GameObject Ship2;

	/// <summary>
	/// The ship3.
	/// </summary>
	public GameObject Ship3;

	/// <summary>
	/// The ship4.
	/// </summary>
	public GameObject Ship4;

	/// <summary>
	/// The ship5.
	/// </summary>
	public GameObject Ship5;

	/// <summary>
	/// The ship6.
	/// </summary>
	public GameObject Ship6;

	/// <summary>
	/// The ship7.
	/// </summary>
	public GameObject Ship7;

	/// <summary>
	/// The current ship model.
	/// </summary>
	public GameObject currentShipModel;

	/// <summary>
	/// Sets the ship.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void SetShip (int id) {
		// The prefab is chosen by id 0 to 7, but every case uses Ship0's position and rotation as
		// the spawn pose. For any other id nothing is instantiated, and the lines below act on
		// whatever currentShipModel already held.
		if (id == 0)
			currentShipModel = Instantiate (Ship0, Ship0.transform.position, Ship0.transform.rotation) as GameObject;
		else if (id == 1)
			currentShipModel = Instantiate (Ship1, Ship0.transform.position, Ship0.transform.rotation) as GameObject;
		else if (id == 2)
			currentShipModel = Instantiate (Ship2, Ship0.transform.position, Ship0.transform.rotation) as GameObject;
		else if (id == 3)
			currentShipModel = Instantiate (Ship3, Ship0.transform.position, Ship0.transform.rotation) as GameObject;
		else if (id == 4)
			currentShipModel = Instantiate (Ship4, Ship0.transform.position, Ship0.transform.rotation) as GameObject;
		else if (id == 5)
			currentShipModel = Instantiate (Ship5, Ship0.transform.position, Ship0.transform.rotation) as GameObject;
		else if (id == 6)
			currentShipModel = Instantiate (Ship6, Ship0.transform.position, Ship0.transform.rotation) as GameObject;
		else if (id == 7)
			currentShipModel = Instantiate (Ship7, Ship0.transform.position, Ship0.transform.rotation) as GameObject;
		
		// Default pose is a 270 degree pitch about local x at 5x scale, and the ids below override
		// it. Ids 1, 2 and 4 keep 270/5, while id 7 keeps scale 5 with pitch 280.
		int pitch = 270;
		int scale = 5;
		
		// Id 0 is left unrotated at unit scale.
		if (id == 0) {
			pitch = 0;
			scale = 1;
		}
		
		if (id == 3) {
			scale = 7;
			pitch = 280;
		}
		
		if (id == 5) {
			scale = 6;
			pitch = 275;
		}
		
		if (id == 6) {
			scale = 7;
			pitch = 275;
		}
		if (id == 7)
			pitch = 280;
		
		// Parenting first makes the model follow the player's movement and rotation, and it makes
		// the angles and scale set next local to the player.
		currentShipModel.transform.parent = transform;
		
		currentShipModel.transform.localEulerAngles = new Vector3 (pitch, 0, 0);
		currentShipModel.transform.localScale = new Vector3 (scale, scale, scale);
	}

	/// <summary>
	/// Restart this instance.
	/// </summary>
	public void Restart () {
		// Speed restarts at 300 with an increment of 100 per second, and the slow-down timer is
		// refilled to 6 seconds for the next pickup.
		speed = 300;
		speedIncrement = 100;
		slowDown = false;
		slowDownTimer = 6;
		// Copied after speed is set, so FixedUpdate's recovery target starts at 300.
		initialSpeed = (int)speed;
	}

	/// <summary>
	/// Sets the joy stick.
	/// </summary>
	public void SetJoyStick () {
		// The base and knob go to x = 85 + DeviceOffset, or its negative when controllerLeft is
		// set. For example, an offset of 10 gives x = 95 on the right or -95 on the left.
		int val = 85;
		val = val + MultiPlatForm.DeviceOffset;
		if (!SpawnManager.controllerLeft) {
			joyStickTop.position = new Vector3 (val, joyStickTop.position.y, joyStickTop.position.z);
			joyStickTransform.position = new Vector3 (val, joyStickTransform.position.y, joyStickTransform.position.z);
		} else {
			joyStickTop.position = new Vector3 (-val, joyStickTop.position.y, joyStickTop.position.z);
			joyStickTransform.position = new Vector3 (-val, joyStickTransform.position.y, joyStickTransform.position.z);
		}
		// Outside a ±0.5 dead zone, each coordinate shrinks by 5·deltaTime of itself on each call.
		// For example, x = 4 with deltaTime 0.02 becomes 4 − 0.4 = 3.6. FixedUpdate calls this on
		// every step with no key held, so the ship drifts back toward the center.
		if (transform.position.x <= -0.5f) {
			transform.position = new Vector3 (transform.position.x + (transform.position.x * (-5) * Time.deltaTime), transform.position.y, transform.position.z);
		} else if (transform.position.x >= 0.5f) {
			transform.position = new Vector3 (transform.position.x - (transform.position.x * 5 * Time.deltaTime), transform.position.y, transform.position.z);
		}
		if (transform.position.y <= -0.5f) {
			transform.position = new Vector3 (transform.position.x, transform.position.y + (transform.position.y * (-5) * Time.deltaTime), transform.position.z); 
		} else if (transform.position.y >= 0.5f) {
			transform.position = new Vector3 (transform.position.x, transform.position.y - (transform.position.y * 5 * Time.deltaTime), transform.position.z);
		}
		// Both joystick parts return to the rest height y = -50 after their x is set.
		joyStickTop.position = new Vector3 (joyStickTop.position.x, -50, joyStickTop.position.z);
		joyStickTransform.position = new Vector3 (joyStickTransform.position.x, -50, joyStickTransform.position.z);
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	public virtual void FixedUpdate () {
		// facx and facy hold the joystick step. They stay 0 when no joystick hit occurs, and the
		// roll and pitch code below then treats the ship as centered and levels it.
		float facx = 0;
		float facy = 0;
		// This uses the speedIncrement from the previous step's score band, because the band is
		// recomputed further down.
		speed = speed + speedIncrement * Time.deltaTime;
		
		// During slow-down, speed is divided by 3 and then floored at 1500, so it sits at 1500 for
		// the whole timer. For example, 300 becomes 100 and is raised to 1500, and 1500 becomes
		// 500 and is raised back to 1500.
		if (slowDown) {
			slowDownTimer -= Time.deltaTime;
			speed = speed / 3;
			if (speed < 1500)
				speed = 1500;
			// When the timer expires it is refilled to 6 and the flag is cleared in the same step.
			if (slowDownTimer <= 0) {
				slowDownTimer = 6;
				slowDown = false;
			}
		} else {
			// Recovery adds initialSpeed / 70 per step using integer division. For example,
			// initialSpeed 3000 adds 42 each step until speed reaches it, on top of the normal
			// increment.
			if (speed < initialSpeed) {
				speed = speed + (initialSpeed / 70);
			}
		}
		
		float speedCF;
		
		// The score is the rounded z position divided by 5 in game mode 2, and speedIncrement
		// bands are tripled there. For example, z = 612.4 gives 612 / 5 = 122, which falls in the
		// <900 band, so the increment is 30·3 = 90.
		if ((spawnManager.GetComponent ("SpawnManager") as SpawnManager).currGameMode == 2) {
			SpawnManager.currScoreInt = (int)Mathf.Round (transform.position.z) / 5;
			speedCF = 3;
			if (SpawnManager.currScoreInt < 40)
				speedIncrement = 120 * speedCF;
			else if (SpawnManager.currScoreInt < 100)
				speedIncrement = 70 * speedCF;
			else if (SpawnManager.currScoreInt < 900)
				speedIncrement = 30 * speedCF;
			else if (SpawnManager.currScoreInt < 1300)
				speedIncrement = 10 * speedCF;
			else speedIncrement = 1 * speedCF;
		} else {
			// Other modes divide by 10. The same z of 612.4 gives 61, which falls in the <100
			// band, so the increment is 70.
			SpawnManager.currScoreInt = (int)Mathf.Round (transform.position.z) / 10;
			
			if (SpawnManager.currScoreInt < 40)
				speedIncrement = 120;
			else if (SpawnManager.currScoreInt < 100)
				speedIncrement = 70;
			else if (SpawnManager.currScoreInt < 900)
				speedIncrement = 30;
			else if (SpawnManager.currScoreInt < 1300)
				speedIncrement = 10;
			else speedIncrement = 1;
		}
		
		// The hard cap applies after slow-down, recovery and the increment.
		if (speed > 6000)
			speed = 6000;
		
		// Steering and forward motion run only while the game is not over and the countdown is
		// inactive. Otherwise the else branch below stops forward motion.
		if (!(spawnManager.GetComponent ("SpawnManager") as SpawnManager).gameOver && !(GetComponent ("CountDown") as CountDown).countDown) {
			// Both states are reset to neutral at the start of every active step.
			currAcc = accleration.NONE;
			currDir = direction.STRAIGHT;
			if (currentController == TV_Controller.JOYSTIC_II) {
                // A held key or touch drives the joystick. With nothing held, SetJoyStick
                // recenters the ship and the joystick visuals.
                if (Input.anyKey) {
				Vector3 hit_position = Input.mousePosition;
                // Only cameras tagged ControllerCamera cast the pointer ray, up to 100000 units.
                for (int i = 0; i < Camera.allCameras.Length; i++) {
				    if (Camera.allCameras[i].tag == "ControllerCamera") {
                        Ray ray = Camera.allCameras[i].ScreenPointToRay (hit_position);
                        RaycastHit hit = new RaycastHit ();
						if (Physics.Raycast (ray, out hit, 100000)) {
							// A hit on the side opposite the controller, or above y = 30, returns
							// from FixedUpdate entirely. That step then skips the position clamp,
							// the tilting and the forward velocity write.
							if (!SpawnManager.controllerLeft) {
								if (hit.point.x < 0)
									return;
							} else {
								if (hit.point.x > 0)
									return;
							}
							if (hit.point.y > 30)
								return;
							
							// The knob follows the hit point, then is held within 40 units of the
							// base horizontally and within y -92 to -20.
							joyStickTop.position = new Vector3 (hit.point.x, joyStickTop.position.y, joyStickTop.position.z);
							joyStickTop.position = new Vector3 (joyStickTop.position.x, hit.point.y, joyStickTop.position.z);
							if (joyStickTop.position.x < joyStickTransform.position.x - 40) {
								joyStickTop.position = new Vector3 (joyStickTransform.position.x - 40, joyStickTop.position.y, joyStickTop.position.z);
							}
							if (joyStickTop.position.x > joyStickTransform.position.x + 40) {
								joyStickTop.position = new Vector3 (joyStickTransform.position.x + 40, joyStickTop.position.y, joyStickTop.position.z);
							}
							if (joyStickTop.position.y > -20) {
								joyStickTop.position = new Vector3 (joyStickTop.position.x, -20, joyStickTop.position.z);
							}
							if (joyStickTop.position.y < -92) {
								joyStickTop.position = new Vector3 (joyStickTop.position.x, -92, joyStickTop.position.z);
							}
							// The offset from the base is clamped to ±50 in x and ±45 in y, then
							// divided by fac, which is smaller for larger deviceSize values. For
							// example, xf = 50 with fac 7 gives a target x of about 7.14, which is
							// later clamped to 6.
							float xf = hit.point.x - joyStickTransform.position.x;
							float yf = hit.point.y - joyStickTransform.position.y;
							if (xf < -50)
								xf = -50;
							if (xf > 50)
								xf = 50;
							if (yf > 45)
								yf = 45;
							if (yf < -45)
								yf = -45;
							int fac = 7;
							if (ScreenHeightAdjustment.deviceSize >= 3) {
								fac = 5;
							} else if (ScreenHeightAdjustment.deviceSize >= 2) {
								fac = 6;
							} else
								fac = 7;
							float xFac = (xf / fac);
							float yFac = (yf / fac);
							
							// The ship moves one eighth of the remaining distance each step. For
							// example, with target 7.14 and x = 2, facx = 0.64 and x becomes 2.64.
							// facx and facy also drive roll and pitch below.
							facx = (xFac - transform.position.x) / 8.0f;
							facy = (yFac - transform.position.y) / 8.0f;
							
							
							
							transform.position = new Vector3 (transform.position.x + facx, transform.position.y, transform.position.z);
							transform.position = new Vector3 (transform.position.x, transform.position.y + facy, transform.position.z);
						}
					}
				}
                }
                else SetJoyStick ();
			}
			
			
			// Every controller keeps the ship inside a box of ±6 on x and y.
			if (transform.position.x > 6.0f) {
				transform.position = new Vector3 (6.0f, transform.position.y, transform.position.z);
			}
			if (transform.position.x < -6.0f) {
				transform.position = new Vector3 (-6.0f, transform.position.y, transform.position.z);
			}
			if (transform.position.y > 6.0f) {
				transform.position = new Vector3 (transform.position.x, 6, transform.position.z);
			}
			if (transform.position.y < -6.0f) {
				transform.position = new Vector3 (transform.position.x, -6, transform.position.z);
			}        
			// Roll turns at 100°/s toward the movement. Unity reports z in the range 0 to 360, so
			// z above 180 means the ship is rolled the other way, and an extra 600°/s brings it
			// back quickly.
			if (facx > 0.1f) {
				transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 100 * Time.deltaTime);
				if (transform.rotation.eulerAngles.z > 180) {
					transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 600 * Time.deltaTime);
				}
			} else if (facx < -0.1f) {
				transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z - 100 * Time.deltaTime);
				if (transform.rotation.eulerAngles.z > 1) {
					if (transform.rotation.eulerAngles.z < 180) {
						transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z - 600 * Time.deltaTime);
					}
				}
			} else {
				if (transform.rotation.eulerAngles.z > -1 && transform.rotation.eulerAngles.z < 1) {
				} else if (transform.rotation.eulerAngles.z > 1 && transform.rotation.eulerAngles.z < 180) {
					transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z - 100 * Time.deltaTime);
				} else {
					
					if (transform.rotation.eulerAngles.z > 180)
						if (transform.rotation.eulerAngles.z < 361)
							
							transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 100 * Time.deltaTime);
				}
			}
			// Pitch works the same way, with extra 300°/s or 250°/s corrections. At rest it
			// settles in the 18 to 22 degree band, easing back at 150°/s.
			if (facy > 0.1f) {
				transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x + 100 * Time.deltaTime, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
				if (transform.rotation.eulerAngles.x > 200) {
					transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x + 300 * Time.deltaTime, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
				}
			} else if (facy < -0.1f) {
				transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x - 100 * Time.deltaTime, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
				if (transform.rotation.eulerAngles.x > 0)
					if (transform.rotation.eulerAngles.x < 200) {
						transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x - 250 * Time.deltaTime, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
					}
			} else {
				if (transform.rotation.eulerAngles.x > 18 && transform.rotation.eulerAngles.x < 22) {
				} else if (transform.rotation.eulerAngles.x > 20 && transform.rotation.eulerAngles.x < 200) {
					transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x - 150 * Time.deltaTime, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
				} else {
					if (transform.rotation.eulerAngles.x > 200 || transform.rotation.eulerAngles.x < 18)
						transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x + 150 * Time.deltaTime, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
				}
			}
			// For the other controllers, any velocity opposing the requested direction is zeroed
			// before the force is added, so reversals respond at once. The TILT controller pushes
			// down with 15 less force, and neutral input halves the velocity each step.
			if (currentController != TV_Controller.JOYSTIC_II) {
				if (currAcc == accleration.UP) {
					if (GetComponent<Rigidbody> ().velocity.y < 0.1f) {
						GetComponent<Rigidbody> ().velocity = new Vector3 (GetComponent<Rigidbody> ().velocity.x, 0, GetComponent<Rigidbody> ().velocity.z);
					}
					GetComponent<Rigidbody> ().AddForce (Vector3.up * verticalSpeed);
				} else if (currAcc == accleration.DOWN) {
					if (GetComponent<Rigidbody> ().velocity.y > 0.1f) {
						GetComponent<Rigidbody> ().velocity = new Vector3 (GetComponent<Rigidbody> ().velocity.x, 0, GetComponent<Rigidbody> ().velocity.z);
					}
					if (currentController == TV_Controller.TILT)
						GetComponent<Rigidbody> ().AddForce (Vector3.down * (verticalSpeed - 15));
					else
						GetComponent<Rigidbody> ().AddForce (Vector3.down * (verticalSpeed));
				} else {
					GetComponent<Rigidbody> ().velocity = new Vector3 (GetComponent<Rigidbody> ().velocity.x, GetComponent<Rigidbody> ().velocity.y - (GetComponent<Rigidbody> ().velocity.y) / 2, GetComponent<Rigidbody> ().velocity.z);
				}
				// Horizontal movement follows the same pattern with horizontalSpeed, and straight
				// input halves x velocity.
				if (currDir == direction.LEFT) {
					if (GetComponent<Rigidbody> ().velocity.x > 0.1f) {
						GetComponent<Rigidbody> ().velocity = new Vector3 (0, GetComponent<Rigidbody> ().velocity.y, GetComponent<Rigidbody> ().velocity.z);
					}
					GetComponent<Rigidbody> ().AddForce (Vector3.left * horizontalSpeed);
				} else if (currDir == direction.RIGHT) {
					if (GetComponent<Rigidbody> ().velocity.x < -0.1f) {
						GetComponent<Rigidbody> ().velocity = new Vector3 (0, GetComponent<Rigidbody> ().velocity.y, GetComponent<Rigidbody> ().velocity.z);
					}
					GetComponent<Rigidbody> ().AddForce (Vector3.right * horizontalSpeed);
				} else {
					GetComponent<Rigidbody> ().velocity = new Vector3 (GetComponent<Rigidbody> ().velocity.x - (GetComponent<Rigidbody> ().velocity.x) / 2, GetComponent<Rigidbody> ().velocity.y, GetComponent<Rigidbody> ().velocity.z);
				}
				// Vertical velocity is capped at ±10.
				if (GetComponent<Rigidbody> ().velocity.y > 10) {
					GetComponent<Rigidbody> ().velocity = new Vector3 (GetComponent<Rigidbody> ().velocity.x, 10, GetComponent<Rigidbody> ().velocity.z);
				}
				if (GetComponent<Rigidbody> ().velocity.y < -10) {
					GetComponent<Rigidbody> ().velocity = new Vector3 (GetComponent<Rigidbody> ().velocity.x, -10, GetComponent<Rigidbody> ().velocity.z);
				}
				
				// The target roll is 6·velocity.x, and z is converted to the range -180 to 180 so
				// comparisons work across 0. z then steps 150°/s toward the target with a 1 degree
				// dead band. For example, velocity.x = -5 gives a target of -30, and z = 350
				// becomes -10 and then -13 at deltaTime 0.02.
				zAngle = (int)(GetComponent<Rigidbody> ().velocity.x * 6);
				float faZ = transform.rotation.eulerAngles.z;
				if (faZ > 180)
					faZ = faZ - 360;
				if (faZ + 1 < zAngle)
					faZ = faZ + 150 * Time.deltaTime;
				else if (faZ - 1 > zAngle)
					faZ = faZ - 150 * Time.deltaTime;
				transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, faZ);
				
				// The target pitch is 8·velocity.y, floored at -20 degrees, and pitch is stepped
				// the same way.
				xAngle = (int)(GetComponent<Rigidbody> ().velocity.y * 8);
				if (xAngle < -20)
					xAngle = -20;
					
				float faX = transform.rotation.eulerAngles.x;
				if (faX > 180)
					faX = faX - 360;
				if (faX + 1 < xAngle)
					faX = faX + 150 * Time.deltaTime;
				else if (faX - 1 > xAngle)
					faX = faX - 150 * Time.deltaTime;
				transform.eulerAngles = new Vector3 (faX, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
			}
			// Yaw is pinned at 180 whatever the steps above did. Forward velocity is
			// speed·deltaTime, so a speed of 1500 with a 0.02 s step moves 30 units per second.
			transform.eulerAngles = new Vector3 (transform.rotation.eulerAngles.x, 180, transform.rotation.eulerAngles.z);
			GetComponent<Rigidbody> ().velocity = new Vector3 (GetComponent<Rigidbody> ().velocity.x, GetComponent<Rigidbody> ().velocity.y, speed * Time.deltaTime);
		} else {
			
			// While inactive, forward motion stops, and after game over the ship is parked at y =
			// -100 on every step.
			GetComponent<Rigidbody> ().velocity = new Vector3 (GetComponent<Rigidbody> ().velocity.x, GetComponent<Rigidbody> ().velocity.y, 0);
			if ((spawnManager.GetComponent ("SpawnManager") as SpawnManager).gameOver) {
				GetComponent<Rigidbody> ().transform.position = new Vector3 (GetComponent<Rigidbody> ().transform.position.x, -100, GetComponent<Rigidbody> ().transform.position.z);
			}
		}
	}

	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="other">Other.</param>
	public virtual void OnTriggerEnter (Collider other) {
		// Layer 14 is the power-up. When sfx is on, music is halved and GameVolumeNormal is
		// invoked by name 0.7 s later to restore it, so that method's name must stay unchanged.
		if (other.gameObject.layer == 14) {
			if (SpawnManager.sfx) {
				(GetComponent ("CountDown") as CountDown).GameMusic.volume = 0.5f;
				PowerUPSFX.Play ();
				Invoke ("GameVolumeNormal", 0.7f);
			}
			
			// initialSpeed is saved only when no slow-down is active. A second pickup therefore
			// keeps the earlier target instead of recording the pinned 1500, and the timer is
			// refilled either way.
			if (!slowDown)
				initialSpeed = (int)speed;
			slowDown = true;
			slowDownTimer = 6;
		}
	}

	/// <summary>
	/// Game volumes the normal.
	/// </summary>
	public virtual void  GameVolumeNormal () {
		(GetComponent ("CountDown") as CountDown).GameMusic.volume = 1;
	}

	/// <summary>
	/// Plaies the menu music.
	/// </summary>
	public virtual void PlayMenuMusic () {
		// This is invoked by name 2 seconds after a crash and plays only if music is enabled.
		if (SpawnManager.music)
			(spawnManager.GetComponent ("SpawnManager") as SpawnManager).MenuMusic.Play ();
	}

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	public virtual void OnCollisionEnter (Collision collision) {
		// A layer 8 collision ends the run. The gameOver check stops later collisions from
		// replaying the crash sequence.
		if (collision.gameObject.layer == 8) {
			if (!(spawnManager.GetComponent ("SpawnManager") as SpawnManager).gameOver) {
				if (SpawnManager.sfx)
					CrashSFX.Play ();
				// The destroyed model has to be recreated by SetShip before the ship is shown
				// again.
				Object.Destroy (currentShipModel);
				(GetComponent ("CountDown") as CountDown).GameMusic.Stop ();
				Invoke ("PlayMenuMusic", 2);
				SpawnManager.currMenuMode = 2;
				Vector3 position = transform.position;
				// The particle spawns at the player's x and y, 1 unit short of the obstacle along
				// z.
				position.z = collision.gameObject.transform.position.z - 1;
				// After the particle, the camera is told to pull back at speed / 150. For example,
				// a crash at 3000 gives 20.
				Instantiate (crashParticle, position, gameObject.transform.rotation);
				(cam.GetComponent ("MyCamera") as MyCamera).goBackBit = true;
				(cam.GetComponent ("MyCamera") as MyCamera).goBackSpeed = speed / 150.0f;
				// The joystick visuals are recentered and high scores saved before gameOver is
				// set, which is the last step.
				SetJoyStick ();
				(spawnManager.GetComponent ("SpawnManager") as SpawnManager).SetHighScores ();
				(spawnManager.GetComponent ("SpawnManager") as SpawnManager).gameOver = true;
			}
		}
	}

	/// <summary>
	/// Raises the GU event.
	/// </summary>
	public virtual void OnGUI () {
	}

	/// <summary>
	/// Main this instance.
	/// </summary>
	public virtual void Main () {
	}
}
