/*
 * Names the game's achievements and passes unlocks and progress to mobileIntegration. setLogro
 * unlocks a code only once and remembers that it did in plain UnityEngine.PlayerPrefs under
 * "logro_" plus the code. This flag goes through neither Keys nor its cloud sync.
 * achievements_android pairs each of the twenty keeper codes with an Android achievement id
 * string.
 */
using UnityEngine;
using System.Collections.Generic;

public class Logros : MonoBehaviour {

	
	
	
	
	public static string keeper_1 = "keeper_1";
	public static string keeper_2 = "keeper_2";
	public static string keeper_3 = "keeper_3";
	public static string keeper_4 = "keeper_4";
	public static string keeper_5 = "keeper_5";
	public static string keeper_6 = "keeper_6";
	public static string keeper_7 = "keeper_7";
	public static string keeper_8 = "keeper_8";
	public static string keeper_9 = "keeper_9";
	public static string keeper_10 = "keeper_10";
	public static string keeper_11 = "keeper_11";
	public static string keeper_12 = "keeper_12";
	public static string keeper_13 = "keeper_13";
	public static string keeper_14 = "keeper_14";
	public static string keeper_15 = "keeper_15";
	public static string keeper_16 = "keeper_16";
	public static string keeper_17 = "keeper_17";
	public static string keeper_18 = "keeper_18";
	public static string keeper_19 = "keeper_19";
	public static string keeper_20 = "keeper_20";
	
	
	
	/// <summary>
	/// Keyed by the keeper code strings above; a code not in this table has no entry here.
	/// </summary>
	public static Dictionary<string, string> achievements_android = new Dictionary<string, string>()
	{
		
	{keeper_1,"ACHIEVEMENT_ID_01"}
	,{keeper_2,"ACHIEVEMENT_ID_02"}
	,{keeper_3,"ACHIEVEMENT_ID_03"}
	,{keeper_4,"ACHIEVEMENT_ID_04"}
	,{keeper_5,"ACHIEVEMENT_ID_05"}
	,{keeper_6,"ACHIEVEMENT_ID_06"}
	,{keeper_7,"ACHIEVEMENT_ID_07"}
	,{keeper_8,"ACHIEVEMENT_ID_08"}
	,{keeper_9,"ACHIEVEMENT_ID_09"}
	,{keeper_10,"ACHIEVEMENT_ID_10"}
	,{keeper_11,"ACHIEVEMENT_ID_11"}
	,{keeper_12,"ACHIEVEMENT_ID_12"}
	,{keeper_13,"ACHIEVEMENT_ID_13"}
	,{keeper_14,"ACHIEVEMENT_ID_14"}
	,{keeper_15,"ACHIEVEMENT_ID_15"}
	,{keeper_16,"ACHIEVEMENT_ID_16"}
	,{keeper_17,"ACHIEVEMENT_ID_17"}
	,{keeper_18,"ACHIEVEMENT_ID_18"}
	,{keeper_19,"ACHIEVEMENT_ID_19"}
	,{keeper_20,"ACHIEVEMENT_ID_20"}
	};
	
	/// <summary>
	/// Returns true only on the first call for a code; later calls read 1, skip the mobile call and
	/// return false.
	/// </summary>
	public static bool setLogro(string code){
		int val = UnityEngine.PlayerPrefs.GetInt("logro_" + code, 0);
		if(val == 0){
			mobileIntegration.setLogroMobile(code);
			UnityEngine.PlayerPrefs.SetInt("logro_" + code, 1);
		}
		return val == 0;
	}
	
	public static void addLogro(string code, int val, int current, int total){
		mobileIntegration.addLogroMobile(code, val);
	}
}
