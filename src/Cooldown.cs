using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A countdown in game time. While time is left CheckCooldown is true, onTick gets the part
/// left (1..0) each frame, and onEnd is raised when it runs out.
/// </summary>
public class Cooldown : MonoBehaviour
{
    public string id = string.Empty;
    public float coolDownPeriodInSeconds = 10f;

    [SerializeField]
    public UnityEvent onEnd = new UnityEvent();

    [SerializeField]
    public MyFloatEvent onTick = new MyFloatEvent();

    float timeLeft;
    bool isPaused;

    /// <summary>
    /// Starts from the full period, unless restart is false and time is still left: then a
    /// paused countdown resumes and a running one goes on.
    /// </summary>
    public void StartCooldown(bool restart)
    {
        if (restart || timeLeft <= 0f)
        {
            timeLeft = coolDownPeriodInSeconds;
        }
        isPaused = false;
        onTick.Invoke(PartLeft());
    }

    public bool CheckCooldown()
    {
        return timeLeft > 0f;
    }

    /// <summary>
    /// Stops the countdown without raising onEnd.
    /// </summary>
    public void ResetCooldown()
    {
        timeLeft = 0f;
        isPaused = false;
    }

    public void Pause()
    {
        isPaused = true;
    }

    void Update()
    {
        if (timeLeft <= 0f || isPaused)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft > 0f)
        {
            onTick.Invoke(PartLeft());
            return;
        }

        timeLeft = 0f;
        onTick.Invoke(0f);
        onEnd.Invoke();
    }

    float PartLeft()
    {
        return coolDownPeriodInSeconds > 0f ? timeLeft / coolDownPeriodInSeconds : 0f;
    }
}
