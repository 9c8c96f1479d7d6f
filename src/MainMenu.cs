/*
 * Begin button handler that loads the scene named GameScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    public void ClickBegin()
    {
        SceneManager.LoadScene("GameScene");

    }
}
