using System;
using UnityEngine;

[Serializable]
public class TutorialAnm : MonoBehaviour
{
	public bool startAnimating;

	public float anmTimer;

	public float initialPosX;

	public float initialPosY;

	public virtual void Start()
	{
		this.anmTimer = 0;
		this.startAnimating = false;
		// Base distance from centre; the device offset widens it, e.g. 85 + 10 gives x = 95 or
		// -95.
		float val = 85f;
		float val2 = -50f;
		UnityEngine.Vector3 position = this.transform.position;
		float single = val2;
		UnityEngine.Vector3 vector3 = position;
		vector3.y = single;
		this.transform.position = vector3;
		val = val + MultiPlatForm.DeviceOffset;
		// Controller on the left puts the hint on the left edge (negative x), otherwise the right.
		if (!SpawnManager.controllerLeft)
		{
			float single1 = val;
			UnityEngine.Vector3 vector31 = this.transform.position;
			float single2 = single1;
			UnityEngine.Vector3 vector32 = vector31;
			vector32.x = single2;
			this.transform.position = vector32;
		}
		else
		{
			float single3 = -val;
			UnityEngine.Vector3 vector33 = this.transform.position;
			float single4 = single3;
			UnityEngine.Vector3 vector34 = vector33;
			vector34.x = single4;
			this.transform.position = vector34;
		}
		// Recorded after placement so the snap-back returns to this edge point, not the scene
		// position.
		this.initialPosX = this.transform.position.x;
		this.initialPosY = this.transform.position.y;
	}

	public virtual void Update()
	{
		if (this.startAnimating)
		{
			this.anmTimer += UnityEngine.Time.deltaTime;
			// Bands are checked from the latest time down, so each frame runs only one step.
			if (this.anmTimer >= 3.7f)
			{
				this.startAnimating = false;
				this.anmTimer = 0;
				UnityEngine.Vector3 vector3 = this.transform.position;
				// Hides the sprite far below the view instead of disabling it, so it can be
				// triggered again.
				float single = -5000f;
				UnityEngine.Vector3 vector31 = vector3;
				vector31.y = single;
				this.transform.position = vector31;
			}
			else if (this.anmTimer >= 3.4f)
			{
				float single1 = this.initialPosX;
				UnityEngine.Vector3 vector32 = this.transform.position;
				float single2 = single1;
				UnityEngine.Vector3 vector33 = vector32;
				vector33.x = single2;
				this.transform.position = vector33;
				float single3 = this.initialPosY;
				UnityEngine.Vector3 vector34 = this.transform.position;
				float single4 = single3;
				UnityEngine.Vector3 vector35 = vector34;
				vector35.y = single4;
				this.transform.position = vector35;
			}
			else if (this.anmTimer < 3.2f)
			{
				if (this.anmTimer >= 2.2f)
				{
					// Movement scales with deltaTime, so distance depends on time, not frame rate:
					// 1 s at 70 units/s is 70 units.
					float single5 = this.transform.position.y + (70f * UnityEngine.Time.deltaTime);
					UnityEngine.Vector3 vector36 = this.transform.position;
					float single6 = single5;
					UnityEngine.Vector3 vector37 = vector36;
					vector37.y = single6;
					this.transform.position = vector37;
				}
				else if (this.anmTimer >= 1.7f)
				{
					float single7 = this.transform.position.x - (70f * UnityEngine.Time.deltaTime);
					UnityEngine.Vector3 vector38 = this.transform.position;
					float single8 = single7;
					UnityEngine.Vector3 vector39 = vector38;
					vector39.x = single8;
					this.transform.position = vector39;
					float single9 = this.transform.position.y - (70f * UnityEngine.Time.deltaTime);
					UnityEngine.Vector3 vector310 = this.transform.position;
					float single10 = single9;
					UnityEngine.Vector3 vector311 = vector310;
					vector311.y = single10;
					this.transform.position = vector311;
				}
				else if (this.anmTimer >= 0.6f)
				{
					float single11 = this.transform.position.x + (70f * UnityEngine.Time.deltaTime);
					UnityEngine.Vector3 vector312 = this.transform.position;
					float single12 = single11;
					UnityEngine.Vector3 vector313 = vector312;
					vector313.x = single12;
					this.transform.position = vector313;
				}
				else if (this.anmTimer >= 0f)
				{
					float single13 = this.transform.position.x - (70f * UnityEngine.Time.deltaTime);
					UnityEngine.Vector3 vector314 = this.transform.position;
					float single14 = single13;
					UnityEngine.Vector3 vector315 = vector314;
					vector315.x = single14;
					this.transform.position = vector315;
				}
			}
		}
	}
}
