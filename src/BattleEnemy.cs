/*
 * Serializable battle record for an enemy: name, HP held as a double, scene object, EnemyBehavior
 * component and five status flags.
 */
using UnityEngine;

[System.Serializable]
public class BattleEnemy
{
    public string charaName;
    public double charaHP;
    public GameObject enemyObject;
    public EnemyBehavior enemyBevaviour;

    /// <summary>
    /// The constructor never sets these flags, so each starts false.
    /// </summary>
    public bool isBlind;
    public bool isPoison;
    public bool isCharm;
    public bool isStun;
    public bool isCurse;

    public BattleEnemy(string name, double hp, GameObject obj, EnemyBehavior beh)
    {
        charaName = name;
        charaHP = hp;
        enemyObject = obj;
        enemyBevaviour = beh;
    }
}
