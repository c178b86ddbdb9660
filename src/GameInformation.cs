using System.Globalization;
using UnityEngine;

/// <summary>
/// Persists progress in PlayerPrefs; every getter returns 0 when the key has never been saved.
/// </summary>
public class GameInformation : MonoBehaviour
{
    void Start ()
    {
        
    }

	void Update()
    {
        
    }

    /// <summary>
    /// 所持金をセーブする
    /// </summary>
    public static void SaveGold(double value)
    {
        // Gold is stored as a string because PlayerPrefs has no double setter, so values larger
        // than int are kept. The invariant culture keeps the text the same on every device.
        PlayerPrefs.SetString("Gold", value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// 所持金データなどをロード
    /// </summary>
    public static double LoadGold()
    {
        string tempString = PlayerPrefs.GetString("Gold");
        if(tempString == string.Empty)
        {
            // A missing key returns an empty string, which double.Parse would reject.
            tempString = "0";
        }
        
        // Parse uses the invariant culture, as ToString does when saving, so a change of the
        // device's number format does not change the amount read back.
        return double.Parse(tempString, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// ジェムデータをセーブする
    /// </summary>
    public static void SaveGem(int value)
    {
        PlayerPrefs.SetInt("Gem", value);
    }

    /// <summary>
    /// ジェムデータをロード
    /// </summary>
    public static int LoadGem()
    {
        return PlayerPrefs.GetInt("Gem");
    }

    /// <summary>
    /// 衛士の筋力、防御力、速さ、気合いをセーブする
    /// </summary>
    public static void SaveSummonerLV(string stat, int value)
    {
        // 引数に応じてどのデータを保存するかを決める
        string key = "Summoner" + stat;

        // Keys are "Summoner" plus the stat name, so the same stat string must be used to load.
        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// 筋力、防御力、速さ、気合いをロードする
    /// </summary>
    public static int LoadSummonerLV(string stat)
    {
        // 引数に応じてどのデータをロードするかを決める
        string key = "Summoner" + stat;
        return PlayerPrefs.GetInt(key);
    }

    /// <summary>
    /// モンスターのステータスをセーブする
    /// </summary>
    public static void SaveMonsterStatus(int id, string stat, int value)
    {
        // 引数に応じてどのデータを保存するかを決める
        string key = "MONSTER" + id.ToString() + stat;
        // The key has no separator, so id 1 with stat "1X" and id 11 with stat "X" both give
        // "MONSTER11X".
        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// モンスターのステータスをロードする
    /// </summary>
    public static int LoadMonsterStatus(int id, string stat)
    {
        string key = "MONSTER" + id.ToString() + stat;
        return PlayerPrefs.GetInt(key);
    }
}
