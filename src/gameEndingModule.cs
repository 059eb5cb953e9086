/*
 * Exposes a single call that quits the running application.
 */
using UnityEngine;

public class gameEndingModule : MonoBehaviour 
{

    public void endGame()
    {
        Application.Quit();
    }
}
