/*
 * Holds the loaded translation table and the number separators for the device language. It also
 * looks up texts and fills their [label] placeholders. loadCurrentLocale picks the data file and
 * separators from the system language, and loadLocale reads JSON from Resources under "locales/".
 * getLiteral hands back the key itself when no table is loaded or the key is missing, so labels
 * show their raw key instead of failing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocaleManager {

	static Dictionary<string,object> locale;
	public static string current_locale;
	static string mile_separator = ",";
	static string decimal_separator = ".";

	public static void loadCurrentLocale(){
		if(Application.systemLanguage == SystemLanguage.English){
			mile_separator = ",";
			decimal_separator = ".";
			loadLocale("en");
		}else if(Application.systemLanguage == SystemLanguage.Catalan){
			mile_separator = ".";
			decimal_separator = ",";
			loadLocale("es");
		}else if(Application.systemLanguage == SystemLanguage.Spanish){
			mile_separator = ".";
			decimal_separator = ",";
			loadLocale("es");
		}else{
			// Every language other than English, Catalan and Spanish included, gets "es" with '.'
			// for thousands and ',' for decimals.
			mile_separator = ".";
			decimal_separator = ",";
			loadLocale("es");
		}
	}
	
	public static string formatNumber(int number){
		string[] bits = number.ToString().Split(".,".ToCharArray());
		string mainNumber = bits[0];
		string formatted = string.Empty;
		
		// Walks the digits right to left and puts the thousands separator before every third one;
		// with ",", 1234567 gives "1,234,567", and -123 gives "-123" because no separator goes
		// before the minus sign.
		for(int i = mainNumber.Length-1;i>=0;i--){
			if( ((mainNumber.Length - i-1)%3) == 0 && (mainNumber.Length - i-1)>0 && mainNumber[i] != '-' ){
				formatted = mile_separator + formatted;
			}
			formatted = mainNumber[i] + formatted;
		}
		if(bits.Length>1){
			formatted = formatted + decimal_separator + bits[1];
		}
		return formatted;
	}
	

	public static void loadLocale(string locale_name){

		Debug.Log("Locale load " + locale_name);

		bool ret = false;
		TextAsset json_text = (TextAsset)Resources.Load("locales/" + locale_name);

		// A missing file falls back to English by recursing once with "en".
		if(json_text == null && locale_name !="en"){
			Debug.Log("Locale load " + locale_name + " not found");
			loadLocale("en");
			return;
		}

		Dictionary<string, object> data = (Dictionary<string, object>)fastJSON.JsonParser.JsonDecode(json_text.text, ref ret);
		// fastJSON sets ret to report a successful parse; when English itself fails, the previous
		// table and current_locale stay as they were.
		if(ret){
			locale = data;	
			current_locale = locale_name;
		}else{
			if(locale_name !="en"){
				Debug.Log("Locale load " + locale_name + " no success");
				loadLocale("en");
				return;
			}
		}

	}

	public static string getLiteral(string key, string lab1, string val1){
		
		Dictionary<string,string> labels = new Dictionary<string,string>();
		// Dictionary.Add throws if two label names are equal.
		labels.Add(lab1, val1);
		
		return getLiteral(key, labels);
	}
	
	public static string getLiteral(string key, string lab1, string val1, string lab2, string val2){
		
		Dictionary<string,string> labels = new Dictionary<string,string>();
		labels.Add(lab1, val1);
		labels.Add(lab2, val2);
		
		return getLiteral(key, labels);
	}


	public static string getLiteral(string key, string lab1, string val1,string lab2, string val2,string lab3, string val3){
		
		Dictionary<string,string> labels = new Dictionary<string,string>();
		labels.Add(lab1, val1);
		labels.Add(lab2, val2);
		labels.Add(lab3, val3);
		
		return getLiteral(key, labels);
	}
	
	public static string getLiteral(string key){
		
		return getLiteral(key,null);
	}
	
	public static string getLiteral(string key, Dictionary<string,string> labels){

		if(locale == null || !locale.ContainsKey(key)) return key;

		string tex = locale[key].ToString();
		if(tex==null) tex = key;
		if(labels != null){
			foreach(string key_label in labels.Keys){
				// Each label replaces its bracketed name, e.g. "Score [n]" with n = "50" gives
				// "Score 50".
				tex = tex.Replace("[" + key_label + "]", labels[key_label]);
			}
		}

		return tex;
	}
	

}
