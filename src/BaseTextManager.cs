/*
 * Loads a PO-style translation file from Resources/Languages into a static key-to-text table and
 * answers lookups from it. The component's constructor maps the device language to a code and sets
 * the default file name to "string-" followed by that code. The Instance getter, used by every
 * public method, adds the component to a new "Default TextManager" GameObject on first use and
 * loads that file. LoadLanguage can later replace the table, or clear it when given null, and
 * GetText falls back to the key when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class BaseTextManager : MonoBehaviour {

	private static BaseTextManager instance;

	private static Dictionary<string, string> textTable;
	public string lang = "en";

	static string	_filename = string.Empty;
	/// <summary>
	/// Runs when Unity adds the component. Any device language not listed below maps to "en", and
	/// the chosen code sets the default file, e.g. French gives "string-fr".
	/// </summary>
	BaseTextManager() {
		switch(Application.systemLanguage)
		{
		case SystemLanguage.English:
			lang = "en";
			break;
		case SystemLanguage.French:
			lang = "fr";
			break;
		case SystemLanguage.Spanish:
			lang = "es";
			break;
		case SystemLanguage.Japanese:
			lang = "ja";
			break;
		case SystemLanguage.Chinese:
			lang = "zhcn";
			break;
		case SystemLanguage.Korean:
			lang = "ko";
			break;
		case SystemLanguage.Portuguese:
			lang = "ptbr";
			break;
		case SystemLanguage.Finnish:
			lang = "fi";
			break;
		case SystemLanguage.Lithuanian:
			lang = "lt";
			break;
		case SystemLanguage.Czech:
			lang = "cs";
			break;
		case SystemLanguage.Danish:
			lang = "da";
			break;
		case SystemLanguage.German:
			lang = "de";
			break;
		case SystemLanguage.Greek:
			lang = "el";
			break;
		case SystemLanguage.Indonesian:
			lang = "id";
			break;
		case SystemLanguage.Italian:
			lang = "it";
			break;
		case SystemLanguage.Norwegian:
			lang = "no";
			break;
		case SystemLanguage.Russian:
			lang = "ru";
			break;
		case SystemLanguage.Swedish:
			lang = "sv";
			break;
		case SystemLanguage.Thai:
			lang = "th";
			break;
		case SystemLanguage.Turkish:
			lang = "tr";
			break;
		default:
			lang = "en";
			break;

		}
		_filename = "string-" + lang;
	}

	public static string GetLang(){
		return Instance.lang;
	}

    static BaseTextManager Instance
	{
		get
		{
			if (instance == null)
			{
				var obj = new GameObject("Default TextManager");
				// instance is assigned before LoadLanguage runs, so the GetInstance call inside
				// LoadLanguage finds it and does not create a second object.
				instance = (BaseTextManager)obj.AddComponent(typeof(BaseTextManager));
				
				if (_filename != string.Empty) {
                    LoadLanguage(_filename);
				}
			}
			return instance;
		}
	}

    public static BaseTextManager GetInstance()
	{
		return Instance;
	}

	public static bool LoadLanguage(string filename)
	{
		_filename = filename;
		GetInstance();
		if (filename == null)
		{
			textTable = null;
			return false;
		}
		
		
		string langText = "Languages/" + filename;
		TextAsset file = (TextAsset)Resources.Load(langText, typeof(TextAsset));
		if (file == null)
		{
			return false;
		}
				
		// fill the dictionnary
		if (textTable == null)
		{
			textTable = new Dictionary<string, string>();
		}
		textTable.Clear();	
		
		
		StringReader reader = new StringReader(file.text);
		
		string key = null;
		string text = null;
		string line;
		while((line= reader.ReadLine()) != null)
		{
			if (line.StartsWith("msgid \""))
			{
				// Strips the 7-character prefix (msgid, a space and a quote) and the closing
				// quote: msgid "app_name" is 16 characters, so Substring(7, 8) gives app_name.
				key = line.Substring(7, line.Length - 8);
			}
			else if (line.StartsWith("msgstr \""))
			{
				text = line.Substring(8, line.Length - 9);
			}
			else if (key != null && text != null)
			{
				// A pair is committed only on the next line that is neither msgid nor msgstr, such
				// as a blank line, or after the loop ends; a key seen twice makes Dictionary.Add
				// throw.
				textTable.Add(key, text);
				text = null;
				key = null;
			}
		}
		if (key != null && text != null)
		{
			textTable.Add(key, text);
		}
		reader.Close();
		
		return true;
			
	}

	// Get A Translation Text
	public static string GetText(string key)
	{
        // Table keys hold newlines as the two characters backslash and n, so the key is escaped to
        // match and a found value is unescaped back; an empty value or missing entry returns the
        // escaped key.
        key = key.Replace("\n", "\\n");
        GetInstance();
		if (key != null &&  textTable != null && textTable.ContainsKey(key))
		{
            
			string value = textTable[key];
			if (value.Length > 0)
			{
                return value.Replace("\\n", "\n");

			}
			
		}

	    return key;
      

	}
}
