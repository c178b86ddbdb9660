/*
 * A serializable record of one spell: id, name, level, a numeric value, cast time and cost. All of
 * its fields are set by a single constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class Spell
{
    public int spellID; // スペルのID
    public string spellName;

    public int spellLV; // レベル
    public int spellValue; // 数字1
    public float spellSpeed; // 詠唱時間
    public int spellCost; // Chronos


    // Constructor
    public Spell(int id, string name, int lv, int value, float castSpeed, int cost)
    {
        this.spellID = id;
        this.spellName = name;
        this.spellLV = lv;
        this.spellValue = value;
        this.spellSpeed = castSpeed;
        this.spellCost = cost;
    }
}
