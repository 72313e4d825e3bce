using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Компонент задающий и выдающий награду
/// </summary>
public class Reward : MonoBehaviour
{
    /// <summary>
    /// Класс задающий тип награды и его значения
    /// </summary>
    [System.Serializable]
    public class Reward_Dir_Class
    {
        public string idName;   //Какую статку дает и какого типа
        public float value;     //Значение получаемое игроком
    }

    /// <summary>
    /// Список классов награды
    /// </summary>
    public List<Reward_Dir_Class> reward = new List<Reward_Dir_Class>();

    public void DealReward(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        // Searches obj and its children. The first RewardTaker found receives everything.
        var rewardTaker = obj.GetComponentInChildren<RewardTaker>();

        if (rewardTaker == null)
        {
            return;
        }

        // Entries are sent in list order. Duplicate idName entries are each granted.
        foreach (var rewardElement in reward)
        {
            rewardTaker.TakeReward(rewardElement.idName, rewardElement.value);
        }
    }

    public void SetReward(string idName,float value)
    {
        foreach(var p in reward)
        {
            // Updates every entry with this idName. An unknown id adds nothing.
            if(p.idName == idName)
            {
                p.value = value;
            }
        }
    }
}
