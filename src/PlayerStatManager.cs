/*
 * Keeps player progress in PlayerPrefs, keyed by the name of each PlayerStatKey value. On Awake, a
 * missing current-stage key triggers seeding of all starting stats. After that, the static getters
 * and setters read or write one key each, and every setter saves at once.
 */
using UnityEngine;

public class PlayerStatManager : MonoBehaviour {

	void Awake () {
		// Only the current-stage key is checked, so deleting it alone makes the next Awake re-seed
		// every stat.
		if(!PlayerPrefs.HasKey(PlayerStatKey.iCurrentStage.ToString()))
		{
			FirstTimeUse();
		}
	}

	public void DeleteAllKey()
	{
		PlayerPrefs.DeleteAll();
	}

	void FirstTimeUse()
	{
		PlayerPrefs.SetInt(PlayerStatKey.iCurrentStage.ToString(), 1);
		PlayerPrefs.SetInt(PlayerStatKey.iBestStage.ToString(), 1);
		PlayerPrefs.SetInt(PlayerStatKey.iGold.ToString(), 0);
		PlayerPrefs.SetInt(PlayerStatKey.iCurrentLevel.ToString(), 1);
		PlayerPrefs.SetInt(PlayerStatKey.iCurrentTransformLevel.ToString(), 1);
		PlayerPrefs.SetInt(PlayerStatKey.iHealthPointLevel.ToString(), 1);
		PlayerPrefs.SetInt(PlayerStatKey.iAttackLevel.ToString(), 1);
		PlayerPrefs.SetInt(PlayerStatKey.iDefendLevel.ToString(), 1);
		// A fixed 1990 date, stored as ToBinary text, puts each skill's last use far in the past.
		string first_date = new System.DateTime(1990, 1, 1).ToBinary().ToString();
		PlayerPrefs.SetString(PlayerStatKey.sLastTimeUseLightningBolt.ToString(), first_date);
		PlayerPrefs.SetString(PlayerStatKey.sLastTimeUseDoubleDamage.ToString(), first_date);
		PlayerPrefs.SetString(PlayerStatKey.sLastTimeUseShield.ToString(), first_date);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// If a key was never set, the getters return PlayerPrefs defaults: 0, 0f or an empty string.
	/// </summary>
	public static int GetIntValue(PlayerStatKey key)
	{
		return PlayerPrefs.GetInt (key.ToString ());
	}

	public static float GetFloatValue(PlayerStatKey key)
	{
		return PlayerPrefs.GetFloat (key.ToString ());
	}
    public static string GetStringValue(PlayerStatKey key)
    {
        return PlayerPrefs.GetString(key.ToString());
    }

	public static void SetValue(PlayerStatKey key, int value)
	{
		PlayerPrefs.SetInt (key.ToString (), value);
		PlayerPrefs.Save ();
	}

    public static void SetValue(PlayerStatKey key, float value)
    {
        PlayerPrefs.SetFloat(key.ToString(), value);
        PlayerPrefs.Save();
    }

    public static void SetValue(PlayerStatKey key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
        PlayerPrefs.Save();
    }
}
