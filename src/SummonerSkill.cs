/*
 * A serializable record of one summoner skill. SkillController multiplies its duration and
 * coolDown by boost factors and compares them against timers advanced by Time.deltaTime.
 */
using System;
using UnityEngine;

[Serializable]
public class SummonerSkill
{
    public int skillID;
    public string skillNamge;
    public int skillLV;
    public int skillValue;
    public float duration;
    public float coolDown;


    // Constructor
    public SummonerSkill(int id, string name, int lv, int value, float dur, float cool)
    {
        this.skillID = id;
        this.skillNamge = name;
        this.skillLV = lv;
        this.skillValue = value;
        this.duration = dur;
        this.coolDown = cool;
    }

}
