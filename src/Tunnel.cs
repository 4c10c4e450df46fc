/*
 * Fills one spawned tunnel segment with hazards when it starts and removes the segment once the
 * player has passed it. In mine mode, tunnels away from z 0 get seven mines and nothing else.
 * Otherwise a dark shade and one themed obstacle are placed near the far end, and the obstacle may
 * be turned 90 degrees. Update destroys the tunnel 35 units behind the player and raises
 * PlayerScript's spawn flag, so SpawnManager adds a replacement; it also fades the shade as the
 * player nears it.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class Tunnel : MonoBehaviour
{
	public GameObject player;
	
	public GameObject gamePlay;
	
	public int obsticleNumber;
	
	public GameObject t1ob0;
	
	public GameObject t1ob1;
	
	public GameObject t1ob2;
	
	public GameObject t1ob3;
	
	public GameObject t1ob4;
	
	public GameObject t1ob5;
	
	public GameObject t2ob0;
	
	public GameObject t2ob1;
	
	public GameObject t2ob2;
	
	public GameObject t2ob3;
	
	public GameObject t2ob4;
	
	public GameObject t3ob0;
	
	public GameObject t3ob1;
	
	public GameObject t3ob2;
	
	public GameObject t3ob3;
	
	public GameObject t3ob4;
	
	public GameObject t3ob5;
	
	public GameObject mine0;
	
	public GameObject mine1;
	
	public GameObject mine2;
	
	/// <summary>
	/// Copied from PlayerScript in Start, so a tunnel keeps the theme that was current when it was
	/// created.
	/// </summary>
	public int currTheme;
	
	public int randomnumber;
	
	public GameObject blackShadeObject;

	public virtual void  Start ()
	{
		player = GameObject.Find("Player");
		gamePlay =  GameObject.Find("GamePlay");
		currTheme = ((PlayerScript) player.GetComponent("PlayerScript")).currTheme;
		
		//if mine mode is on, spawn the mines
		if (((SpawnManager) gamePlay.GetComponent("SpawnManager")).currGameMode == 1)
		{
			// The tunnel at z 0 gets no mines. Mines start 30 before the tunnel's z and step by
			// 10, so a tunnel at 65 gets mines at 35, 45, up to 95.
			if (transform.position.z != 0)
			{
				float startPos = transform.position.z - 30;
				for(int i = 0; i < 7; i++)
				{
					
					GameObject spawnObj = GetMine();
					GameObject mineToSpawn = (GameObject) UnityEngine.Object.Instantiate(spawnObj, spawnObj.transform.position, spawnObj.transform.rotation);
					Vector3 minePosition = mineToSpawn.transform.position;
					minePosition.z = startPos;
					mineToSpawn.transform.position = minePosition;
					
					// Integer Range excludes the max, so x and y are whole numbers from -6 to 5.
					int rndPosX = UnityEngine.Random.Range(-6, 6);
					
					minePosition = mineToSpawn.transform.position;
					minePosition.x = rndPosX;
					mineToSpawn.transform.position = minePosition;
					
					//vertical position
					int rndPosY = UnityEngine.Random.Range(-6, 6);
					
					minePosition = mineToSpawn.transform.position;
					minePosition.y = rndPosY;
					mineToSpawn.transform.position = minePosition;
					
					
					//towards
					if (Mathf.Round(UnityEngine.Random.Range(0, 5)) == 1)
					{
						// One mine in five (Range gives 0 to 4, matched against 1) is moved onto
						// the player's current x and y.
						minePosition = mineToSpawn.transform.position;
						minePosition.x = player.transform.position.x;
						mineToSpawn.transform.position = minePosition;
						
						minePosition = mineToSpawn.transform.position;
						minePosition.y = player.transform.position.y;
						mineToSpawn.transform.position = minePosition;
					}
					
					
					startPos += 10;
					// Parenting to the tunnel makes the mines go when the tunnel is destroyed.
					mineToSpawn.transform.parent = transform;
				}
				
			}
			
			//this is for making theme 2 tunnel a little higher
			if (tag == "T2TH2")
			{
				Vector3 raisedPosition = transform.position;
				raisedPosition.y += 5;
				transform.position = raisedPosition;
			}
			
			// Mine mode returns here, so these tunnels get no shade or obstacle.
			return;
		}
		
		
		//setting shade
		blackShadeObject = ((GameObject) UnityEngine.Object.Instantiate(((SpawnManager) gamePlay.GetComponent("SpawnManager")).blackShadePrefabRef, new Vector3(transform.position.x, transform.position.y, transform.position.z + 32), transform.rotation));
		blackShadeObject.transform.parent = transform;
		
		GameObject tempObsticle = GetObsticle();
		GameObject objectToSpawn = (GameObject) UnityEngine.Object.Instantiate(tempObsticle, tempObsticle.transform.position, tempObsticle.transform.rotation);
		Vector3 obsticlePosition = objectToSpawn.transform.position;
		// Only z is set; x and y stay as in the obstacle prefab.
		obsticlePosition.z = transform.position.z + 32.3f;
		objectToSpawn.transform.position = obsticlePosition;
		
		// The shade is already a child, so it rises with a T2TH2 tunnel; the obstacle is parented
		// only afterwards and keeps its own height.
		if (tag == "T2TH2")
		{
			Vector3 raisedPosition = transform.position;
			raisedPosition.y += 5;
			transform.position = raisedPosition;
		}
		
		objectToSpawn.transform.parent = transform;
		objectToSpawn.transform.rotation = Quaternion.identity;
		IEnumerator childEnumerator = objectToSpawn.transform.GetEnumerator();
		while (childEnumerator.MoveNext())
		{
			Transform child = (Transform) childEnumerator.Current;
			// Children named "1" or "Obsticle Colliders" are skipped; each other child must carry
			// ObsticleScript, and its rotatedObject is cleared.
			if (child.name == "1" || child.name == "Obsticle Colliders") continue;
			((ObsticleScript) child.GetComponent("ObsticleScript")).rotatedObject = false;
		}
		
		// T1O1 obstacles are never turned. Otherwise Range(0, 3) gives 0 to 2, so two in three
		// obstacles are flagged as rotated and turned 90 degrees about z.
		if (objectToSpawn.tag == "T1O1") return;
		var ran = Mathf.Round(UnityEngine.Random.Range(0, 3));
		if (ran != 0)
		{
			IEnumerator rotatedEnumerator = objectToSpawn.transform.GetEnumerator();
			while (rotatedEnumerator.MoveNext())
			{
				Transform child = (Transform) rotatedEnumerator.Current;
				if (child.name == "1" || child.name == "Obsticle Colliders") continue;
				((ObsticleScript) child.GetComponent("ObsticleScript")).rotatedObject = true;
			}
			
			objectToSpawn.transform.Rotate(new Vector3(0, 0, 90));
		}
	}

	public virtual void  Update ()
	{
		if(player!=null)
		{
		// At 35 units behind the player the tunnel is destroyed and the spawn flag raised;
		// SpawnManager.Update answers with one new tunnel.
		if (transform.position.z < (player.transform.position.z - 35))
		{
			((PlayerScript) player.GetComponent("PlayerScript")).spawn = true;
			UnityEngine.Object.Destroy(gameObject);
		}
		
		if (blackShadeObject != null)
		if (blackShadeObject.transform.position.z - player.transform.position.z < 90)
		{
			var newColor = blackShadeObject.GetComponent<Renderer>().material.color.a - ((((PlayerScript) player.GetComponent("PlayerScript")).speed / 1000) * Time.deltaTime);
			Color desiredColor = blackShadeObject.GetComponent<Renderer>().material.color;
			desiredColor.a = newColor;
			blackShadeObject.GetComponent<Renderer>().material.color = desiredColor;
		}
		}
		
	}

	/// <summary>
	/// Picks one of three mine prefabs with equal chance.
	/// </summary>
	public virtual GameObject GetMine()
	{
		GameObject result = null;

		randomnumber = UnityEngine.Random.Range(0, 3);

		if (randomnumber == 0) result = mine0;
		else if (randomnumber == 1) result = mine1;
		else if (randomnumber == 2) result = mine2;

		return result;
	}

	/// <summary>
	/// Themes 0 and 1 draw from 6 and 5 obstacles. Theme 2 uses t3ob5 for the tunnel at z 0 and one
	/// of 5 others elsewhere; any other theme returns null.
	/// </summary>
	public virtual GameObject GetObsticle()
	{
		GameObject result = null;

		if (currTheme == 0)
		{
			randomnumber = UnityEngine.Random.Range(0, 6);
			
			if (randomnumber == 0) result = t1ob0;
			else if (randomnumber == 1) result = t1ob1;
			else if (randomnumber == 2) result = t1ob2;
			else if (randomnumber == 3) result = t1ob3;
			else if (randomnumber == 4) result = t1ob4;
			else if (randomnumber == 5) result = t1ob5;
		}
		else if (currTheme == 1)
		{
			randomnumber = UnityEngine.Random.Range(0, 5);
			
			if (randomnumber == 0) result = t2ob0;
			else if (randomnumber == 1) result = t2ob1;
			else if (randomnumber == 2) result = t2ob2;
			else if (randomnumber == 3) result = t2ob3;
			else if (randomnumber == 4) result = t2ob4;
		}
		else if (currTheme == 2)
		{
			if (transform.position.z == 0) result = t3ob5;
			else
			{
				randomnumber = UnityEngine.Random.Range(0, 5);
				
				if (randomnumber == 0) result = t3ob0;
				else if (randomnumber == 1) result = t3ob1;
				else if (randomnumber == 2) result = t3ob2;
				else if (randomnumber == 3) result = t3ob3;
				else if (randomnumber == 4) result = t3ob4;
			}
			
		}

		return result;
	}
}
