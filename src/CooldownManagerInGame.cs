using UnityEngine;

/// <summary>
/// Holds the scene's cooldowns as its children and finds them by id.
/// </summary>
public class CooldownManagerInGame : Singleton<CooldownManagerInGame>
{
    protected CooldownManagerInGame() { }

    /// <summary>
    /// Returns null when no child cooldown has this id.
    /// </summary>
    public Cooldown GetCooldownById(string id)
    {
        foreach (Cooldown cooldown in GetComponentsInChildren<Cooldown>(true))
        {
            if (cooldown.id == id)
            {
                return cooldown;
            }
        }
        return null;
    }
}
