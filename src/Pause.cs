using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour
{
    public CanvasGroup pauseMenu;
    public float originalTimeScale = 1f;
    public float fadeSpeed = 0.1f;

    public void PauseGame()
    {
        // Stored so that UnpauseGame can restore it. PlayerController only calls this while the
        // time scale is nonzero, so 0 is never stored here.
        originalTimeScale = Time.timeScale;

        pauseMenu.blocksRaycasts = true;
        pauseMenu.interactable = true;
        
        // Stops any fade still running so that a fade-in and a fade-out never overlap on the same
        // group.
        pauseMenu.DOKill();
        // Time is frozen only after the fade ends. The tween runs on scaled time, so freezing
        // first would stall the fade.
        pauseMenu.DOFade(1, fadeSpeed).onComplete = SetTimeScale0;
    }
    void SetTimeScale0()
    {
        Time.timeScale = 0f;
    }
    public void UnpauseGame()
    {
        // Restored before the fade-out starts so that the tween can advance.
        Time.timeScale = originalTimeScale;

        pauseMenu.blocksRaycasts = false;
        pauseMenu.interactable = false;
        
        pauseMenu.DOKill();
        pauseMenu.DOFade(0, fadeSpeed);  
    }
    public void ReturnToMainMenu()
    {
        // Build index 0 in the scene list. The time scale is restored first, as in UnpauseGame, so
        // that the next game's fades and waits can run.
        Time.timeScale = originalTimeScale;
        SceneManager.LoadScene(0);
    }
}
