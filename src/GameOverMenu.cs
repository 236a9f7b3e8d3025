/*
 * Shows this menu on LevelManager's GameOverActivate and hides it on GameOverDesactivate. Each
 * time it is shown again, the restart button is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenu : MonoBehaviour
{
    [SerializeField]
    private Button restartButton;

    private bool firstTime = true;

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

    private void Start()
    {
        // Starts hidden. The static subscriptions made in Awake still reactivate it later.
        gameObject.SetActive(false);
    }
    private void LevelManager_GameOverDesactivate()
    {
        gameObject.SetActive(false);
    }
    private void LevelManager_GameOverActivate()
    {
        gameObject.SetActive(true);
    }
    private void OnEnable()
    {
        // The first OnEnable happens at scene load, before Start hides the menu, so no button is
        // selected then.
        if (firstTime)
        {
            firstTime = false;
        }
        else
        {
            SelectWhenActive(restartButton);
        }
    }

    public void SelectWhenActive(Button button)
    {
        button.Select();
        button.OnSelect(null);
    }

}
