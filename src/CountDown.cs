using UnityEngine;

/// <summary>
/// Counts a run down before play starts, then starts the run's music and, once, the tutorial hint.
/// </summary>
public class CountDown : MonoBehaviour {

	/// <summary>
	/// Set at start and on the main menu: the next run shows the tutorial hint.
	/// </summary>
	public static bool help = true;

	/// <summary>
	/// True while a run counts down; the player does not move.
	/// </summary>
	public bool countDown;

	public float countDownTime = 3;

	public AudioSource GameMusic;

	public AudioSource MenuMusic;

	public TutorialAnm tutorial;

	float timer;

	public void ReStart () {
		countDown = true;
		timer = countDownTime;
	}

	void Update () {
		if (!countDown)
			return;
		timer -= Time.deltaTime;
		if (timer > 0)
			return;
		countDown = false;
		if (SpawnManager.music) {
			GameMusic.Play ();
			MenuMusic.Stop ();
		}
		if (help) {
			tutorial.startAnimating = true;
			help = false;
		}
	}
}
