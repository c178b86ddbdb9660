/*
 * Serializable battle record for a summoned monster: name, scene object, MonsterStatus and two
 * buff flags that start false.
 */
using UnityEngine;

[System.Serializable]
public class BattleMonster
{
    public string monsName;
    public GameObject monsObject;
    public MonsterStatus monsStatus;

    public bool isEnchant;
    public bool isWarCry;

    public BattleMonster(string name, GameObject obj, MonsterStatus stat)
    {
        monsName = name;
        monsObject = obj;
        monsStatus = stat;
    }
}
