/*
 * Plain record for one skill: its ID, name, level, effect value in percent, and its duration and
 * cooldown in seconds, all set by the constructor.
 */
using UnityEngine;

public class Skill
{
    public int skillID;             // ID
    public string skillNamge;       // スキルの名称
    public int skillLV;             // スキルのレベル
    public int skillValue;          // 効果値[％表示]
    public float duration;          // 持続時間[秒数]
    public float coolDown;          // クールダウン時間[秒数]

    public Skill(int id, string name, int lv, int value, float dur, float cool)
    {
        skillID = id;
        skillNamge = name;
        skillLV = lv;
        skillValue = value;
        duration = dur;
        coolDown = cool;
    }
}
