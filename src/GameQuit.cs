/*
 * Closes the player application through Application.Quit; the editor ignores it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameQuit : MonoBehaviour
{
    public void KillApplication()
    {
        Application.Quit();
    }
}
