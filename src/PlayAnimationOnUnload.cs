/*
 * Fades this canvas in and restarts its animator when the scene named StartScene unloads. On
 * enable the canvas is hidden while StartScene is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayAnimationOnUnload : MonoBehaviour {

    public Animator animator;
    public CanvasGroup canvas;

    void OnEnable()
    {
        canvas.alpha = 0;
        // IsValid is false when no loaded scene has that name, so the canvas stays visible outside
        // the start scene.
        if (!SceneManager.GetSceneByName("StartScene").IsValid())
        {
            canvas.alpha = 1;
        }
        SceneManager.sceneUnloaded += OnSceneUnLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneUnloaded -= OnSceneUnLoaded;
    }

    void OnSceneUnLoaded(Scene scene)
    {
        Debug.Log("UnLoaded game scene " + scene.name);
        if (scene.name == "StartScene")
        {
            // Rebind resets the animator so its animation plays from the start.
            animator.Rebind();
            canvas.alpha = 1;
        }
    }
}
