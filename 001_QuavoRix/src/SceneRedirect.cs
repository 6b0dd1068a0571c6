/*
 * Picks the scene to load from the command line when the object wakes. Unless
 * WindowsUtility.isEmbeded is true, it quits at once. It takes the text after the first argument
 * starting with "s_" as a scene code, and tries it as a GameScenes identifier first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneRedirect : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        if (!WindowsUtility.isEmbeded) {
            Application.Quit ();
            return;
        }


        string sceneIndex = string.Empty;

        foreach (string arg in System.Environment.GetCommandLineArgs())
        {
            try
            {
                // Arguments shorter than two characters make Substring throw, and the empty catch
                // skips them.
                if (arg.Substring(0, 2).Equals("s_"))
                {
                    sceneIndex = arg.Substring(2, arg.Length - 2);
                    break;
                }
            }
            catch
            {

            }
        }

        // Quits when no argument starts with "s_", or when that argument is just "s_".
        if (string.IsNullOrEmpty(sceneIndex))
        {
            Application.Quit();
            return;
        }

        int sceneId = -1;
        // On parse failure TryParse sets sceneId to 0, not -1, so a non-numeric code tries scene
        // identifier 0 first.
        int.TryParse(sceneIndex, out sceneId);
        if (sceneId >= 0)
        {
            try
            {
                // If the identifier has no scene name, or the lookup throws, the code falls
                // through to the text codes below.
                string sceneName = GameScenes.GetSceneName((GameScenes.Identifier)sceneId);
                if (!string.IsNullOrEmpty(sceneName))
                {
                    SceneManager.LoadScene(sceneName);
                    return;
                }
            }
            catch
            {
            }
        }

        // A code that matches none of these leaves Awake without loading a scene or quitting.
        if (sceneIndex.Equals("l"))
        {
            SceneManager.LoadScene(GameStatics.loadingScene);
        }
        else if (sceneIndex.Equals("gr"))
        {
            SceneManager.LoadScene("QuavoRixGameRoom");
        }
    }
}
