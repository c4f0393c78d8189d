/*
 * Opens the game-over panel and restarts the game by reloading scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverManager : Singleton<GameOverManager>
{
    public PopupPanel gameOverPanel;

    public void GameOver()
    {
        OpenGameOverPanel();
    }

    void OpenGameOverPanel()
    {
        gameOverPanel.Open(true);
    }

    void CloseGameOverPanel()
    {
        gameOverPanel.Close(true);
    }

    public void Restart()
    {
        // Static fields survive a scene load, so the shared panel flag is reset by hand.
        PopupPanel.onPanelUp = false;
        SceneManager.LoadScene(0);
    }
}
