/*
 * Tracks whether play is paused, toggling on each start-button press from PlayerInput. It raises
 * GameOnPaused or GameUnPaused for listeners such as the pause panel and the button selector.
 * ExitSelecLevel loads the MainMenu scene asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    #region Atributos
    private enum GameState { Pause, Game };
    private bool paused;
    private GameState currentState = GameState.Game;
    #endregion
    #region Eventos
    public static event StandardDelegate GameOnPaused;
    public static event StandardDelegate GameUnPaused;
    #endregion

    #region Metodos
    private void Awake()
    {
        PlayerInput.OnStartButtonDown += SwitchPause;
    }

    private void OnDestroy()
    {
        PlayerInput.OnStartButtonDown -= SwitchPause;
    }

    public void ToPause()
    {
        // The state guards make each event fire only on an actual change, so calling ToPause while
        // paused or ToGame while playing raises nothing.
        if (currentState != GameState.Game) return;

        currentState = GameState.Pause;
        GameOnPaused();
    }

    public void ToGame()
    {
        if (currentState == GameState.Game) return;

        currentState = GameState.Game;

        GameUnPaused();

    }

    /// <summary>
    /// On every start-button press, resumes from Pause and pauses from Game.
    /// </summary>
    private void SwitchPause()
    {
        paused = currentState != GameState.Pause;

        // Because paused is recomputed from currentState on every press, the flag never drifts
        // from the real state.
        if (paused) ToPause(); else ToGame();
    }

    public void ExitSelecLevel()
    {
        SceneManager.LoadSceneAsync("MainMenu");
    }
    #endregion
}
