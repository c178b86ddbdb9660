/*
 * Serializable stat record for an enemy type, with HP, attack and gold held as doubles. charaType
 * is not a constructor parameter, so it stays 0 unless assigned after construction.
 */
using UnityEngine;

[System.Serializable]
public class Enemy
{

    public int charaID;
    public string charaName;
    public int charaLV;
    public double charaHP;
    public double charaATK;
    public float charaSpeed;
    public double charaGold;
    public int charaType;


    public Enemy(int id,string name, int lv,double hp, double atk, float speed, double gold)
    {
        this.charaID = id;
        this.charaName = name;
        this.charaLV = lv;
        this.charaHP = hp;
        this.charaATK = atk;
        this.charaSpeed = speed;
        this.charaGold = gold;
    }
}
