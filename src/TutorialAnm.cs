/*
 * Moves this object along a scripted tutorial path once startAnimating becomes true. Start puts it
 * at y = -50 and x = 85 plus the device offset. The x is negated when SpawnManager.controllerLeft
 * is set, and Start records that spot as home. Update then runs a 3.7-second timeline of
 * 70-units-per-second moves, snaps back home, and finally drops the object far below and stops.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialAnm : MonoBehaviour
{
	public bool startAnimating;

	/// <summary>
	/// Seconds since animating began; reset to zero when the timeline finishes.
	/// </summary>
	public float anmTimer;

	/// <summary>
	/// Home position captured at the end of Start and restored from 3.4 s.
	/// </summary>
	public float initialPosX;

	public float initialPosY;

	public virtual void Start()
	{
		this.anmTimer = 0;
		this.startAnimating = false;
		float val = 85f;
		UnityEngine.Vector3 position = this.transform.position;
		position.y = -50f;
		this.transform.position = position;
		// With a device offset of 10, x becomes 95, or -95 when controllerLeft is set.
		val = val + MultiPlatForm.DeviceOffset;
		if (!SpawnManager.controllerLeft)
		{
			position.x = val;
			this.transform.position = position;
		}
		else
		{
			position.x = -val;
			this.transform.position = position;
		}
		this.initialPosX = this.transform.position.x;
		this.initialPosY = this.transform.position.y;
	}

	public virtual void Update()
	{
		if (this.startAnimating)
		{
			this.anmTimer += UnityEngine.Time.deltaTime;
			// The thresholds are tested from latest to earliest, so each frame falls into exactly
			// one phase.
			if (this.anmTimer >= 3.7f)
			{
				this.startAnimating = false;
				this.anmTimer = 0;
				UnityEngine.Vector3 position = this.transform.position;
				// Hides the object by moving it far below rather than disabling it.
				position.y = -5000f;
				this.transform.position = position;
			}
			else if (this.anmTimer >= 3.4f)
			{
				UnityEngine.Vector3 position = this.transform.position;
				// Snapping to the recorded home removes drift, since per-frame deltaTime steps
				// rarely cancel exactly.
				position.x = this.initialPosX;
				position.y = this.initialPosY;
				this.transform.position = position;
			}
			else if (this.anmTimer < 3.2f)
			{
				// Between 3.2 and 3.4 s no branch moves the object, which gives a short pause
				// before the snap home.
				if (this.anmTimer >= 2.2f)
				{
					UnityEngine.Vector3 position = this.transform.position;
					// About one second upward, lifting roughly 70 units.
					position.y = position.y + (70f * UnityEngine.Time.deltaTime);
					this.transform.position = position;
				}
				else if (this.anmTimer >= 1.7f)
				{
					UnityEngine.Vector3 position = this.transform.position;
					// Diagonal phase of 0.5 s, about 35 units left and 35 down.
					position.x = position.x - (70f * UnityEngine.Time.deltaTime);
					position.y = position.y - (70f * UnityEngine.Time.deltaTime);
					this.transform.position = position;
				}
				else if (this.anmTimer >= 0.6f)
				{
					UnityEngine.Vector3 position = this.transform.position;
					// About 1.1 s rightward, roughly 77 units, after the opening 0.6 s leftward
					// step of about 42.
					position.x = position.x + (70f * UnityEngine.Time.deltaTime);
					this.transform.position = position;
				}
				else if (this.anmTimer >= 0f)
				{
					UnityEngine.Vector3 position = this.transform.position;
					position.x = position.x - (70f * UnityEngine.Time.deltaTime);
					this.transform.position = position;
				}
			}
		}
	}
}
