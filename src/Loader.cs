/*
 * Loads scenes by enum, using each member's name as the scene name.
 */
using UnityEngine.SceneManagement;

public static class Loader {
    public enum Scene
    {
        Demo,
        Menu
    }
    public static void LoadScene(Scene scene)
    {
        SceneManager.LoadScene(scene.ToString());
    }
}
