/*
 * Hides this panel while the game-over menu is up, the opposite of GameOverMenu. GameOverActivate
 * deactivates it and GameOverDesactivate reactivates it. Subscriptions are made in Awake and
 * removed on destroy, so they keep working while the panel is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsMenu : MonoBehaviour
{
    private void Awake()
    {
        LevelManager.GameOverActivate += LevelManager_GameOverActivate;
        LevelManager.GameOverDesactivate += LevelManager_GameOverDesactivate;
    }

    private void OnDestroy()
    {
        LevelManager.GameOverActivate -= LevelManager_GameOverActivate;
        LevelManager.GameOverDesactivate -= LevelManager_GameOverDesactivate;
    }
    private void LevelManager_GameOverDesactivate()
    {
        gameObject.SetActive(true);
    }
    private void LevelManager_GameOverActivate()
    {
        gameObject.SetActive(false);
    }

}
