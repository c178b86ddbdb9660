/*
 * Serializable record of a playable character's stats, copied field by field from the
 * constructor's arguments. The constructor leaves charaUniqueName, charaObject and charaStatus at
 * their defaults, so those hold values only if assigned after construction. The size enum names
 * the two size classes that charaSize can take.
 */
using UnityEngine;

[System.Serializable]
public class Character
{
    public int charaID;
    public string charaName;
    public string charaUniqueName;
    public int charaLV;
    public int charaATK;
    public int charaSkill1LV;
    public int charaSkill1Value;
    public int charaSkill2LV;
    public int charaSkill2Value;
    public float charaCastTime;
    public int charaCOST;
    public enum size
    {
        Small,
        Midium
    }
    public size charaSize;
    public GameObject charaObject;
    public CharaBehavior charaStatus;

    public Character(int id, string name,int lv,int atk, int skill1LV, int skill1Value, int skill2LV, int skill2Value, float castTime, int cost,size csize)
    {
        this.charaID = id;
        this.charaName = name;
        this.charaLV = lv;
        this.charaATK = atk;
        this.charaSkill1LV = skill1LV;
        this.charaSkill1Value = skill1Value;
        this.charaSkill2LV = skill2LV;
        this.charaSkill2Value = skill2Value;
        this.charaCastTime = castTime;
        this.charaCOST = cost;
        this.charaSize = csize;
    }
}
