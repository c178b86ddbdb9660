/*
 * Serializable slot pairing an ID with a world position; the constructor leaves isActive false.
 */
using UnityEngine;

[System.Serializable]
public class CharacterPosition
{
    public int posID;
    public bool isActive;
    public Vector3 position;

    public CharacterPosition(int id, Vector3 pos)
    {
        this.posID = id;
        this.position = pos;
    }
}
