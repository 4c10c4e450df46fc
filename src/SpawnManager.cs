/*
 * Runs the menus, saved settings and the endless tunnel from one scene object. Start restores the
 * music, sound and controller-side settings saved with ES2 and shows the main menu. The mode
 * buttons set currGameMode and call Restart, which resets the player and lays three tunnels 65
 * units apart. During play, Update adds one tunnel at the far end whenever PlayerScript's spawn
 * flag is raised, advances the theme every 21 tunnels and sometimes drops a power2 pickup.
 * SetHighScores ends a round by comparing the score with the stored best for the current mode.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class SpawnManager : MonoBehaviour
{
	//Tunnel Theme 1
	//Tunnel Prefabs
	public GameObject t1t0;
	
	public GameObject t1t1;
	
	public GameObject t1t2;
	
	public GameObject t1t3;
	
	//Tunnel Theme 2
	//Tunnel Prefabs
	public GameObject t2t0;
	
	public GameObject t2t1;
	
	public GameObject t2t2;
	
	//Tunnel Theme 3
	//Tunnel Prefabs
	public GameObject t3t0;
	
	public GameObject t3t1;
	
	public GameObject t3t2;
	
	public GameObject t3t3;
	
	public GameObject t3t4;
	
	public GameObject t3t5;
	
	public GameObject t3t6;
	
	/// <summary>
	/// Loaded from the saved "currentlySelectedIndex" on each Restart and passed to
	/// PlayerScript.SetShip; 0 when nothing is saved.
	/// </summary>
	public int playerShipIndex;
	
	/// <summary>
	/// Z at which the next tunnel is placed; Restart resets it to 0 and each spawn adds 65, so
	/// tunnels sit end to end at 0, 65, 130 and so on.
	/// </summary>
	public float lastTunnelPosition;
	
	/// <summary>
	/// Found by name in Start and kept inactive until Restart; Update does no score or spawn work
	/// while it is null.
	/// </summary>
	[System.NonSerialized]
	public static UnityEngine.GameObject player;
	
	/// <summary>
	/// Theme 0, 1 or 2, choosing which prefab set GetTunnel draws from; copied to PlayerScript
	/// every frame, and Tunnel.Start reads it from there.
	/// </summary>
	public int currTheme;
	
	public bool gameOver;
	
	public GameObject power2;
	
	/// <summary>
	/// 0 main menu, 1 paused, 2 game over; BackPressed uses it to pick the panel to bring back.
	/// </summary>
	[System.NonSerialized]
	public static int currMenuMode;
	
	public UnityScript.Lang.Array tunnelList = new UnityScript.Lang.Array();
	
	/// <summary>
	/// Counts tunnels spawned during play; at 21 it resets and the theme moves on.
	/// </summary>
	private int passedTunnels;
	
	public UIPanelManager gamePlayMenu;
	
	public UIPanelManager ReadyGoManager;
	
	public GameObject MenuBackgroundLayerBright;
	
	public GameObject leftRightText;
	
	/// <summary>
	/// Joystick side, persisted under "controllerLeft"; false when never saved.
	/// </summary>
	[System.NonSerialized]
	public static bool controllerLeft;
	
	public GameObject currScoreTextGamePlay;
	
	public GameObject GameOverHighestScore;
	
	public GameObject currScoreTextGameOver;
	
	/// <summary>
	/// Score of the current round, cleared by Restart and compared against the stored best in
	/// SetHighScores.
	/// </summary>
	[System.NonSerialized]
	public static int currScoreInt;
	
	/// <summary>
	/// 0 survival, 1 mine, 2 pro, as set by the mode buttons; selects the high-score key here and,
	/// in Tunnel.Start, whether mines are spawned.
	/// </summary>
	public int currGameMode;
	
	/// <summary>
	/// Spawns left before another pickup may appear; counted down per spawned tunnel and set to 10
	/// after a pickup appears.
	/// </summary>
	public int slowCounter;
	
	public Material flashingShip;
	
	/// <summary>
	/// Signed alpha change per second for flashingShip; Update flips it between 2 and -2 at the
	/// alpha bounds.
	/// </summary>
	public float flashSpeed = 1f;
	
	/// <summary>
	/// Persisted under "MenuMusicB"; true when nothing is saved.
	/// </summary>
	[System.NonSerialized]
	public static bool music;
	
	/// <summary>
	/// Persisted under "SoundEffectsB"; true when nothing is saved, and ButtonClickSFX checks it on
	/// every click.
	/// </summary>
	[System.NonSerialized]
	public static bool sfx;
	
	public GameObject musicOnButton;
	
	public GameObject sfxOnButton;
	
	public AudioSource MenuMusic;
	
	public AudioSource ButtonSFX;
	
	public GameObject blackShadePrefabRef;
	
	public GameObject DebugText;
	
	public GameObject DebugText2;
	
	public Canvas shareFB;
	
	public bool onetime = true;
	
	public int minemine;
	
	public int abc;

	public bool gamestart;

	public GameObject GamePlayGlobal;

	//FB sharing
	public Canvas FBship;
	public GameObject MainMenuPanel;
	
	public GameObject ModeSelect;
	
	public GameObject GameOverPanel;
	
	public GameObject GamePlayPanel;
	
	public GameObject UnlockShip;
	
	public GameObject MusicMenuPanel;
	
	public GameObject HelpPanel;
	
	public UnityEngine.UI.Text CurrentScore;
	
	public UnityEngine.UI.Text HighScore;
	
	public UnityEngine.UI.Text CerrentScorGamePlay;
	
	public UnityEngine.UI.Text Musictext;
	
	public UnityEngine.UI.Text Soundtext;
	
	public UnityEngine.UI.Text JoyStick;
	
	public string prevMenuName = "what";
	
	/// <summary>
	/// Prefab from GetTunnel's last pick, returned again until sameCounter runs out.
	/// </summary>
	public GameObject prevTunnel;
	
	/// <summary>
	/// Calls left before GetTunnel picks a new prefab.
	/// </summary>
	public int sameCounter = 3;
	
	public GameObject HideThisOnScreenShot;
	
	public GameObject particleStars;
	
	public GameObject DestanceText;
	
	/// <summary>
	/// Flips the flag, starts or stops MenuMusic to match, and saves the new value so Start
	/// restores it.
	/// </summary>
	public virtual void  MusicOnOff ()
	{
		if (music)
		{
			music = false;
			Musictext.text = "OFF";
			MenuMusic.Stop();
		}
		else
		{
			music = true;
			Musictext.text = "ON";
			MenuMusic.Play();
		}
		
		ES2.Save<bool>(music, "MenuMusicB");
	}

	/// <summary>
	/// Only the flag and label change here; ButtonClickSFX reads the flag on each click.
	/// </summary>
	public virtual void  SFXOnOff ()
	{
		if (sfx)
		{
			sfx = false;
			Soundtext.text = "OFF";
		}
		else
		{
			sfx = true;
			Soundtext.text = "ON";
		}

		ES2.Save<bool>(sfx, "SoundEffectsB");
	}

	/// <summary>
	/// Shows only the main menu panel, then restores the saved settings; a missing key falls back
	/// to music and sfx on and the controller on the right.
	/// </summary>
	public virtual void  Start ()
	{
		shareFB.enabled=false;
		FBship.enabled=false;
		MainMenuPanel.SetActive(true);
		ModeSelect.SetActive(false);
		GameOverPanel.SetActive(false);
		GamePlayPanel.SetActive(false);
		UnlockShip.SetActive(false);
		MusicMenuPanel.SetActive(false);
		HelpPanel.SetActive(false);
		GamePlayGlobal =  GameObject.Find("GamePlayGlobal");

		if (ES2.Exists("MenuMusicB")) music = ES2.Load<bool>("MenuMusicB");
		else music = true;

		if (ES2.Exists("SoundEffectsB")) sfx = ES2.Load<bool>("SoundEffectsB");
		else sfx = true;

		if (music)
		{
			((UIStateToggleBtn) musicOnButton.GetComponent("UIStateToggleBtn")).SetToggleState("On");
			Musictext.text = "ON";
		}
		else
		{
			((UIStateToggleBtn) musicOnButton.GetComponent("UIStateToggleBtn")).SetToggleState("Off");
			Musictext.text = "OFF";
		}
		if (sfx)
		{
			((UIStateToggleBtn) sfxOnButton.GetComponent("UIStateToggleBtn")).SetToggleState("On");
			Soundtext.text = "ON";
		}
		else
		{
			((UIStateToggleBtn) sfxOnButton.GetComponent("UIStateToggleBtn")).SetToggleState("Off");
			Soundtext.text = "OFF";
		}
		
		// The toggle buttons and labels already match the loaded flags; menu music starts only
		// when music is enabled.
		if (music)MenuMusic.Play();

		flashSpeed = 2f;

		slowCounter = 0;
		
		UnityEngine.Input.multiTouchEnabled = false;
		
		player = GameObject.Find("Player");
		
		// Kept inactive until Restart activates it.
		player.active = false;
		
		currMenuMode = 0;
		
		if(ES2.Exists("controllerLeft")) controllerLeft = ES2.Load<bool>("controllerLeft");
		else controllerLeft = false;

		if (!controllerLeft)
		{
			((SpriteText) leftRightText.GetComponent("SpriteText")).Text = "Right";
			JoyStick.text="Right";
			controllerLeft = false;
		}
		else
		{
			((SpriteText) leftRightText.GetComponent("SpriteText")).Text = "Left";
			JoyStick.text="Left";
			controllerLeft = true;
		}
	}
	
	public virtual void  ButtonClickSFX ()
	{
		if (sfx)ButtonSFX.Play();
	}
	
	public virtual void  PlayClick ()
	{
		ButtonClickSFX();
		MainMenuPanel.SetActive(false);
		ModeSelect.SetActive(true);
	}
	
	public virtual void  SetHighScores ()
	{
		GameOverPanel.SetActive(true);
		GamePlayPanel.SetActive(false);
		gamestart = false;

		// currScoreInt / 10 is integer division, so a score of 347 gives 34 and the rounding
		// leaves it unchanged.
		int addon = UnityScript.Lang.UnityBuiltins.parseInt(Mathf.Round(currScoreInt / 10));
		GameObject.Find("UnlockManager").SendMessage("SetGameOverPoints",addon);
		
		CurrentScore.text=currScoreInt.ToString();
		
		int storedScore = 0;

		GameObject.Find("AddsManger").SendMessage("EnteringGameOverMenu");

		// Each mode keeps its best under its own key. A new best is saved and posted only when
		// strictly higher, so tying the record posts nothing: stored 500 and score 520 saves and
		// shows 520, while score 480 shows 500. A mode other than 0 to 2 leaves HighScore
		// untouched.
		if (currGameMode == 1)
		{
			if (ES2.Exists("mineHigh")) storedScore = ES2.Load<int>("mineHigh");
			else storedScore = 0;

			if (currScoreInt > storedScore)
			{
				storedScore = currScoreInt;
				ES2.Save<int>(currScoreInt, "mineHigh");
				GamePlayGlobal.SendMessage("PostMine", storedScore);
			}
			HighScore.text=storedScore.ToString();
			
		}
		else if (currGameMode == 0)
		{
			if (ES2.Exists("survivalHigh")) storedScore = ES2.Load<int>("survivalHigh");
			else storedScore = 0;

			if (currScoreInt > storedScore)
			{
				storedScore = currScoreInt;
				ES2.Save<int>(currScoreInt, "survivalHigh");
				GamePlayGlobal.SendMessage("PostSurvival", storedScore);
			}

			HighScore.text=storedScore.ToString();
		}
		
		else if (currGameMode == 2)
		{
			if (ES2.Exists("proHigh")) storedScore = ES2.Load<int>("proHigh");
			else storedScore = 0;

			if (currScoreInt > storedScore)
			{
				storedScore = currScoreInt;
				ES2.Save<int>(currScoreInt, "proHigh");
				GamePlayGlobal.SendMessage("PostProHigh", storedScore);
			}

			HighScore.text=storedScore.ToString();
		}
	}
	
	public virtual void  FBClick ()
	{
		ButtonClickSFX();
		FBship.enabled=true;
	}
	
	public virtual void  FBBack ()
	{
		ButtonClickSFX();
		FBship.enabled=false;
	}
	
	/// <summary>
	/// Brings in the panel that matches currMenuMode; any other value brings none. Mode 0 also
	/// turns the bright menu background back on.
	/// </summary>
	public virtual void  BackPressed ()
	{
		if (currMenuMode == 0)
		{
			MenuBackgroundLayerBright.active = true;
			gamePlayMenu.BringIn("Main Menu");
			CountDown.help = true;
		}
		else if (currMenuMode == 1) //Paused
		{
			gamePlayMenu.BringIn("Pause Menu");
		}
		else if (currMenuMode == 2) //Game Over
		{
			gamePlayMenu.BringIn("GameOverMenu");
		}
	}
	
	public virtual void  BackShare ()
	{
		ButtonClickSFX();
		shareFB.enabled=false;
		BackPressed();
		
	}
	
	/// <summary>
	/// On the main menu, pulses flashingShip's alpha. During play, shows the score and spawns one
	/// tunnel each time the spawn flag is raised.
	/// </summary>
	public virtual void  Update ()
	{
		if (gamePlayMenu.CurrentPanel)
		{
			if (prevMenuName != gamePlayMenu.CurrentPanel.name)
			{
				prevMenuName = gamePlayMenu.CurrentPanel.name;
			}
			
			if (gamePlayMenu.CurrentPanel.name == "Main Menu")
			{
				currMenuMode = 0;
				// Alpha moves 2 per second, so one sweep between 0 and 1 takes half a second. The
				// direction flips only once a bound is reached or passed, so a single frame can
				// carry it slightly beyond.
				float newColor = flashingShip.color.a + (flashSpeed * Time.deltaTime);
				Color desiredColor = flashingShip.color;
				desiredColor.a = newColor;
				flashingShip.color = desiredColor;
				
				if (flashingShip.color.a >= 1) flashSpeed = -2;
				if (flashingShip.color.a <= 0) flashSpeed = 2;
			}
		}
		
		if(player!=null)
		{
			CerrentScorGamePlay.text=currScoreInt.ToString();
			
			// After 21 spawned tunnels the theme advances, wrapping from 2 back to 0.
			if (passedTunnels == 21)
			{
				passedTunnels = 0;
				currTheme += 1;
			}

			if (currTheme == 3)currTheme = 0;
			
			((PlayerScript) player.GetComponent("PlayerScript")).currTheme = currTheme;
			
			// Tunnel.Update raises this flag as it destroys a tunnel left behind the player. The
			// replacement goes 65 past the last one and the flag is cleared at once, so at most
			// one tunnel is added per frame.
			if (((PlayerScript) player.GetComponent("PlayerScript")).spawn)
			{
				passedTunnels += 1;
				GameObject t = GetTunnel();
				GameObject tunnelSpawnedObject = (GameObject) UnityEngine.Object.Instantiate(t, t.transform.position, t.transform.rotation);
				Vector3 tunnelPosition = tunnelSpawnedObject.transform.position;
				tunnelPosition.z = lastTunnelPosition;
				tunnelSpawnedObject.transform.position = tunnelPosition;
				lastTunnelPosition += 65;
				tunnelList.Push(tunnelSpawnedObject);
				((PlayerScript) player.GetComponent("PlayerScript")).spawn = false;

				// Counts down on every spawn, even while the score is 300 or less.
				slowCounter--;
				if (currScoreInt > 300)
				{
					// Above 300 points, each spawn has a 1 in 8 chance of a pickup once the
					// cooldown has run out, because integer Range(0, 8) returns 0 to 7.
					if ((Mathf.Round(UnityEngine.Random.Range(0, 8)) == 0) && (slowCounter <= 0))
					{
	
						// Values 0 to 3 offset the pickup 3 units diagonally toward one corner (2
						// gives x 3, y -3); values 4 to 6 leave it at x 0, y 0, at the new
						// tunnel's z.
						int slowrandom = UnityEngine.Random.Range(0, 7);
						int powerposition = 3;
						int powerposx = 0;
						int powerposy = 0;
						if (slowrandom == 0)
						{
							powerposx += powerposition;
							powerposy += powerposition;
						}
						else if (slowrandom == 1)
						{
							powerposx -= powerposition;
							powerposy -= powerposition;
						}
						else if (slowrandom == 2)
						{
							powerposx += powerposition;
							powerposy -= powerposition;
						}
						else if (slowrandom == 3)
						{
							powerposx -= powerposition;
							powerposy += powerposition;
						}
						slowCounter = 10;
						UnityEngine.Object.Instantiate(power2, new Vector3(powerposx, powerposy, tunnelSpawnedObject.transform.position.z), power2.transform.rotation);
					}
				}
				
			}
		}
		
	}
	
	//Modes Buttons
	public virtual void  MineMode ()
	{
		
		// Mine mode starts only when PlayerPrefs "unlockmine" holds 2. Otherwise the share canvas
		// is shown; this includes a missing key, for which GetInt returns 0.
		ButtonClickSFX();

		int sharedb = PlayerPrefs.GetInt("unlockmine");
		
		if (sharedb == 2)
		{
			currGameMode = 1;
			Restart();
		}
		else
		{
			shareFB.enabled = true;
		}
	}

	public virtual void  SurvivalMode ()
	{
		ButtonClickSFX();
		currGameMode = 0;
		Restart();
	}

	public virtual void  ProMode ()
	{
		
		ButtonClickSFX();
		currGameMode = 2;
		Restart();
	}
	
	/// <summary>
	/// Setting menu mode 0 first makes BackPressed bring in the main menu.
	/// </summary>
	public virtual void  StopGame ()
	{
		player.active = false;
		currMenuMode = 0;
		BackPressed();
	}
	
	/// <summary>
	/// Time scale 0 freezes everything driven by scaled time. With music on, game music pauses and
	/// menu music plays; mode 1 makes BackPressed return to the pause menu.
	/// </summary>
	public virtual void  Pause ()
	{
		UnityEngine.Time.timeScale = 0;
		currMenuMode = 1;

		if (music)
		{
			((CountDown) player.GetComponent("CountDown")).GameMusic.Pause();
			MenuMusic.Play();
		}
	}
	
	public virtual void  Resume ()
	{
		UnityEngine.Time.timeScale = 1;

		if (music)
		{
			((CountDown) player.GetComponent("CountDown")).GameMusic.Play();
			MenuMusic.Stop();
		}
	}

	/// <summary>
	/// Starts a round in currGameMode. It shows the gameplay panel, activates the player and resets
	/// its position, rotation, velocity, countdown and ship, then destroys the old tunnels and lays
	/// three new ones.
	/// </summary>
	public virtual void  Restart ()
	{

		gamestart = true;
		ModeSelect.SetActive(false);
		GameOverPanel.SetActive(false);
		GamePlayPanel.SetActive(true);
		GameObject.Find("AddsManger").SendMessage("EnteringGamePlayMenu");
		
		if (ES2.Exists("currentlySelectedIndex")) playerShipIndex = ES2.Load<int>("currentlySelectedIndex");
		else playerShipIndex = 0;
		
		player.active = true;
		((PlayerScript) player.GetComponent("PlayerScript")).SetJoyStick();
		MenuBackgroundLayerBright.active = false;
		currScoreInt = 0;
		UnityEngine.Time.timeScale = 1;
		
		
		gameOver = false;
		
		player.transform.position = new Vector3(0, 0, 0);
		
		player.transform.eulerAngles = new Vector3(20, 180, 0);
		
		player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		
		((CountDown) player.GetComponent("CountDown")).ReStart();
		
		((PlayerScript) player.GetComponent("PlayerScript")).Restart();
		((PlayerScript) player.GetComponent("PlayerScript")).SetShip(playerShipIndex);
		// Reset before spawning, so the start tunnels land at 0, 65 and 130 with the next at 195;
		// the tunnel at 0 is the one Tunnel.Start treats specially.
		lastTunnelPosition = 0;
		
		int i;
		
		for(i = 0; i < tunnelList.length; i++)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object) tunnelList[i]);
		}
		
		//spawn three new Tunnels
		for(i = 0; i < 3; i++)
		{
			// GetTunnel's repeat counter carries over from the previous round, so these may
			// continue its last prefab.
			GameObject t = GetTunnel();
			GameObject tunnelSpawnedObject = (GameObject) UnityEngine.Object.Instantiate(t, t.transform.position, t.transform.rotation);
			Vector3 tunnelPosition = tunnelSpawnedObject.transform.position;
			tunnelPosition.z = lastTunnelPosition;
			tunnelSpawnedObject.transform.position = tunnelPosition;
			lastTunnelPosition += 65;
			tunnelList.Push(tunnelSpawnedObject);
		}
		
		
	}
	
	/// <summary>
	/// Returns the prefab for the next spawn, reusing each pick for three spawns in a row. After a
	/// pick the counter is 3; the next two calls drop it to 2 and 1 and return prevTunnel, and the
	/// third drops it to 0 and picks again. A theme change therefore shows only at the next pick.
	/// </summary>
	public virtual GameObject GetTunnel ()
	{
		sameCounter -= 1;
		GameObject result = null;
		
		// The very first call, with no tunnel picked yet, picks one too.
		if (sameCounter <=0 || prevTunnel == null)
		{
			sameCounter = 3;
		}
		else
		{
			return prevTunnel;
		}
		
		int randomtunnel;
		// Themes 0, 1 and 2 offer 4, 3 and 7 prefabs, each equally likely because integer Range
		// excludes its max; any other theme yields null.
		if (currTheme == 0)
		{
			randomtunnel = UnityEngine.Random.Range(0, 4);
			
			if (randomtunnel == 0) result = t1t0;
			else if (randomtunnel == 1) result = t1t1;
			else if (randomtunnel == 2) result = t1t2;
			else if (randomtunnel == 3) result = t1t3;
		}
		else if (currTheme == 1)
		{
			randomtunnel = UnityEngine.Random.Range(0, 3);
			
			if (randomtunnel == 0) result = t2t0;
			else if (randomtunnel == 1) result = t2t1;
			else if (randomtunnel == 2) result = t2t2;
		}
		else if (currTheme == 2)
		{
			randomtunnel = UnityEngine.Random.Range(0, 7);
			
			if (randomtunnel == 0) result = t3t0;
			else if (randomtunnel == 1) result = t3t1;
			else if (randomtunnel == 2) result = t3t2;
			else if (randomtunnel == 3) result = t3t3;
			else if (randomtunnel == 4) result = t3t4;
			else if (randomtunnel == 5) result = t3t5;
			else if (randomtunnel == 6) result = t3t6;
		}
		
		prevTunnel = result;
		return result;
	}
	
	public virtual void  SetShipIndex (int index)
	{
		playerShipIndex = index;
	}
	
	/// <summary>
	/// Toggles and saves the side; only the JoyStick label is updated here.
	/// </summary>
	public virtual void  LeftRightPressed ()
	{
		ButtonClickSFX();
		if (controllerLeft)
		{
			
			controllerLeft = false;
			JoyStick.text="Right";
			ES2.Save<bool>(false, "controllerLeft");
		}
		else
		{
			JoyStick.text="Left";
			controllerLeft = true;
			ES2.Save<bool>(true, "controllerLeft");
		}
	}
	
	public virtual void  UnlockShip_Click ()
	{
		ButtonClickSFX();
		UnlockShip.SetActive(true);
	}
	
	/// <summary>
	/// Restores the panel layout Start sets up and asks AddsManger to hide its banner.
	/// </summary>
	public virtual void  MainMenu_Click ()
	{
		ButtonClickSFX();
		shareFB.enabled=false;
		FBship.enabled=false;
		MainMenuPanel.SetActive(true);
		ModeSelect.SetActive(false);
		GameOverPanel.SetActive(false);
		GamePlayPanel.SetActive(false);
		UnlockShip.SetActive(false);
		MusicMenuPanel.SetActive(false);
		HelpPanel.SetActive(false);
		GameObject.Find("AddsManger").SendMessage("HideBanner");
	}
	
	public virtual void  Music_Click ()
	{
		ButtonClickSFX();
		MusicMenuPanel.SetActive(true);
	}
	
	public virtual void  Help_Click ()
	{
		ButtonClickSFX();
		HelpPanel.SetActive(true);
	}
}
