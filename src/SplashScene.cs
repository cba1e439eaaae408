/*
 * On wake, additively loads the scene at build index 1, keeping the splash scene's objects loaded.
 */
using UnityEngine;

public class SplashScene : MonoBehaviour {

    void Awake()
    {
        Application.LoadLevelAdditive(1);
    }
}
