/*
 * Serializable battle record for one party character: name, HP, a hate counter, its scene object
 * and its CharaBehavior component.
 */
using UnityEngine;

[System.Serializable]
public class BattleChara
{
    public string charaName;
    public int charaHP;
    public int charaHate;
    public GameObject charaObject;
    public CharaBehavior charaStatus;

    public BattleChara(string name, int hp, GameObject obj, CharaBehavior beh)
    {
        charaName = name;
        charaHP = hp;
        // Hate always starts at zero, whatever the arguments.
        charaHate = 0;
        charaObject = obj;
        charaStatus = beh;
    }
}
