/*
 * Battle record for the summoner, holding name, integer HP and scene object, all set once by the
 * constructor.
 */
using UnityEngine;

public class BattleSummoner
{
    public string charaName;
    public int charaHP;
    public GameObject charaObject;
    
    public BattleSummoner(string name, int hp, GameObject obj)
    {
        charaName = name;
        charaHP = hp;
        charaObject = obj;
    }
}
