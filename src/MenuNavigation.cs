/*
 * Shows one menu screen at a time from the menuScreens list and offers quit and scene-loading
 * actions. Start hides every screen and then shows the first. Each later switch hides the current
 * screen before showing the new one and recording it as current.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MenuNavigation : MenuBase {
    GameObject currentScreen = null;
    public List<GameObject> menuScreens = new List<GameObject>();

    void InstantTransitionTo(GameObject toScreen)
    {
        if (toScreen == null) 
        {
            return;
        }

        if (currentScreen != null) currentScreen.SetActive(false);

        toScreen.SetActive(true);
        currentScreen = toScreen;
    }


    public void InstantTransitionTo(string screenName)
    {
        // The name match ignores case, and an unknown name finds null, which leaves the current
        // screen showing.
        InstantTransitionTo(menuScreens.Find(screen => screen.name.ToLower() == screenName.ToLower()));
    }


    public void QuitGame()
    {
        Application.Quit();
    }

    public void LoadSceneName(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void LoadSceneIndex(int i)
    {
        SceneManager.LoadScene(i);
    }

	void Start () 
    {
        foreach (var screen in menuScreens)
        {
            screen.SetActive(false);
        }

        if (menuScreens.Count > 0) InstantTransitionTo(menuScreens[0]);
	}
}
