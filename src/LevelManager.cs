/*
 * Runs one level's state: lives, collected items, coins, key and shield, the playing, paused,
 * game-over and winner states, and the level timer. It listens to item, shield, death,
 * Start-button and timer-collider events and rebroadcasts changes through static events and
 * delegates that UI and level objects subscribe to. In Awake it copies lives and items from a
 * GameManager tagged in the scene, if there is one. On winning it writes the level's results back
 * to that GameManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{

	public static event StandardDelegate GameOnPaused;
	public static event StandardDelegate GameUnPaused;
	public static event StandardDelegate GameOverActivate;
	public static event StandardDelegate GameOverDesactivate;
	public static event StandardDelegate OnLifeEarned;

	private GameManager GM;
	public static IntDelegate changeLifes;
	public static IntDelegate countItems;
	public static ByteDelegate ResetLifes;
	public static ByteDelegate ResetItems;
	public static StandardDelegate GetShield;
	public static StandardDelegate GetKey;
	public static StandardDelegate GetCoin;
	public static StandardDelegate ResetLevel;
	public static StandardDelegate ResetStats;
	public static stringDelegate ChangeTime;

	private enum GameState { Pause, Game, GameOver, Winner };

	private bool paused = false;
	private GameState currentState = GameState.Game;
	private string time;
	private string timing;
	[SerializeField] private bool keyStone;
	[SerializeField] private bool shield;

	private byte itemsLifes;
	private byte lifes;
	private byte index;
	private byte Coins;

	void Awake()
	{
		if (GameObject.FindGameObjectWithTag("GameManager"))
		{
			GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
			itemsLifes = GM.GetitemsLifes();
			lifes = GM.Getlifes();
			index = GM.GetLevel();
			// index holds the level number minus one, the slot passed to the per-level setters in
			// ToWinnerGame.
			index--;
		}
		else
		{
			itemsLifes = 0;
			lifes = 3;
		}

		CollectableItem.GetItem += Items;
		PlayerController.LoseShield += ItemShield;
		DeathCounter.EndDeathAnimation += LoseLevel;
		PlayerInput.OnStartButtonDown += SwitchPause;
		ColliderTimer.StopTime += TimeTrialStop;
		ColliderTimer.GameWinner += LevelEnd;

		// These delegates are invoked without a null check, so each needs a subscriber before this
		// Awake runs.
		countItems(itemsLifes);
		changeLifes(lifes);
	}

	void OnDestroy()
	{
		CollectableItem.GetItem -= Items;
		PlayerController.LoseShield -= ItemShield;
		DeathCounter.EndDeathAnimation -= LoseLevel;
		PlayerController.LoseLife -= LoseLevel;
		PlayerInput.OnStartButtonDown -= SwitchPause;
		ColliderTimer.StopTime -= TimeTrialStop;
		ColliderTimer.GameWinner -= LevelEnd;
		ResetLevel = null;
	}

	public void ToPause()
	{
		// Only a running game can be paused; a pause request on the game-over or winner screen
		// returns here.
		if (currentState != GameState.Game) return;

		currentState = GameState.Pause;
		GameOnPaused();
	}

	public void ToGame()
	{
		if (currentState == GameState.Game) return;

		// The state being left decides the event: leaving Pause raises GameUnPaused, while leaving
		// GameOver or Winner raises GameOverDesactivate.
		GameState lastState = currentState;
		currentState = GameState.Game;
		paused = false;

		if (lastState == GameState.Pause)
			GameUnPaused();
		else
			GameOverDesactivate();
	}

	public void ToGameOver()
	{
		if (currentState == GameState.Pause) return;

		currentState = GameState.GameOver;
		GameOverActivate();
	}

	public void ToWinnerGame()
	{
		if (currentState == GameState.Pause) return;

		currentState = GameState.Winner;

		// Carries lives and the item counter over to the GameManager and stores this level's
		// coins, key flag and timing string under index.
		GM.SetitemsLifes(itemsLifes);
		GM.Setlifes(lifes);
		GM.SetIndex(index);
		GM.SetCoinsLevel(Coins, index);
		GM.SetDragonKeys(keyStone, index);
		GM.SetTimeLevel(timing, index);
	}

	void Items(string tag)
	{
		switch (tag)
		{
			case "DragonKey":
				keyStone = true;
				if (GetKey != null)
					GetKey();
				break;
			case "Shield":
				shield = true;
				GetShield();
				break;
			case "ItemLife":
				itemsLifes++;
				Coins++;
				// Every 100 life items turn into one extra life. For example, 99 items and 3 lives
				// plus one item become 0 items and 4 lives, and OnLifeEarned is raised.
				if (itemsLifes == 100)
				{
					itemsLifes = 0;
					lifes++;
					changeLifes(lifes);

					if (OnLifeEarned != null)
						OnLifeEarned();
				}
				countItems(itemsLifes);
				break;
			case "Life":
				lifes++;
				changeLifes(lifes);
				break;
			case "Activator":
				StartCoroutine(PlayerTimer());
				break;
		}
	}

	void ItemShield()
	{
		shield = false;
	}

	void LoseLevel()
	{
		// With no lives left the level is reset and game over is entered. Otherwise a life is
		// spent, the level's coins are zeroed and the level is reset. Both paths stop the timer
		// first.
		if (lifes <= 0)
		{
			TimeTrialStop();
			ResetLevel();
			ToGameOver();
		}
		else
		{
			lifes--;
			Coins = 0;
			changeLifes(lifes);
			TimeTrialStop();
			ResetLevel();
		}
	}

	void LevelEnd()
	{
		ToWinnerGame();
	}

	void TimeTrialStop()
	{
		// Stops every coroutine on this component, which here means the PlayerTimer started by the
		// Activator item.
		StopAllCoroutines();
	}

	void SwitchPause()
	{
		// A Start press resumes from Pause and asks for a pause from any other state, which
		// ToPause refuses on the game-over and winner screens; the flag also freezes PlayerTimer.
		paused = currentState != GameState.Pause;

		if (paused)
			ToPause();
		else
			ToGame();
	}

	IEnumerator PlayerTimer()
	{
		float seconds = 0;
		float minutes = 0;
		// seconds never drops below zero, so the loop only ends when TimeTrialStop stops it or the
		// object goes away.
		while (seconds >= 0)
		{
			// Seconds roll into minutes at 60. timing is a compact minutes-and-seconds string, for
			// example 1 minute 5 seconds gives "0105"; time is the display form sent through
			// ChangeTime.
			if (seconds >= 60)
			{
				minutes++;
				seconds = 0;
			}

			seconds += paused ? 0 : Time.deltaTime;

			timing = minutes.ToString("#00") + seconds.ToString("#00");
			time = minutes.ToString("#00") + "'' " + seconds.ToString("#00") + "' ";
			ChangeTime(time);
			yield return null;
		}
	}

	//= = = = = = =B O T O N E S= = = = = = = =
	public void RestartLevel()
	{
		// Restores the lives and items the GameManager held on entering the level and pushes them
		// to the counters. It then returns to the game state before raising ResetLevel and
		// ResetStats.
		keyStone = false;
		Coins = 0;
		itemsLifes = GM.GetitemsLifes();
		lifes = GM.Getlifes();
		ResetLifes(lifes);
		ResetItems(itemsLifes);
		ToGame();
		ResetLevel();
		ResetStats();
	}

	public void ExitLevel()
	{
		SceneManager.LoadSceneAsync("levelselection");
	}

	public void ExitGame()
	{
		Application.Quit();
	}
}
