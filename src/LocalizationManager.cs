/*
 * Loads a language file from Resources/Languages into a key-to-text table and answers lookups from
 * it. The file alternates lines, a key followed by its text. Both GetText overloads need a
 * successful load first, since the table is created there.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class LocalizationManager : MonoBehaviour {
 
    private Hashtable textTable;
	private bool init = false;
    public bool isInitOver(){
		return init;
	}
	
	public void setCurrentLanguage(LanguageInformation lang){
		LoadLanguage(lang.identifier);
	}

    public bool LoadLanguage(string locFileName)
    {
        string filePath = "Languages/" + locFileName;
		 
		TextAsset languageAsset = Resources.Load(filePath, typeof(TextAsset)) as TextAsset  ;
		// A missing asset returns false and leaves the previous table and the init flag unchanged.
		if (languageAsset == null) return false;

        if (textTable == null)
        {
            textTable = new Hashtable();
        }

        textTable.Clear();

		StringReader reader = new StringReader(languageAsset.text);
		
		
		while(true) {
			string key = reader.ReadLine();
           
			string value = reader.ReadLine();
			
            // Reading stops at the first missing key or value, so a trailing key without text is
            // dropped. A repeated key makes Hashtable.Add throw.
            if (key != null && value != null)
            {
                textTable.Add(key, value);
            }
            else
            {
                break;
            }
        }
		reader.Close();
		init = true;
        return true;
    }
	
	void debugHashTable(){
		
		foreach (DictionaryEntry entry in textTable)
		{
				Debug.Log(entry.Key + " / " + entry.Value);
				Debug.Log(textTable[entry.Key] );
		}
	}

    public string GetText(string key)
    {
        // An unknown key returns null.
        return textTable[key] as string;
    }

    public string GetText(string key, string token)
    {
		// The accuracy token is a fraction turned into a percentage, for example "0.5" becomes
		// "50".
		if (key == "[SENSOR]SHOOT_ACCURACY"){
			float percent = float.Parse(token);
			percent *= 100 ;
			token = ""+percent;
		}
        string text = textTable[key] as string;
        // Every capital X in the text is replaced by the token, so the key must exist in the
        // loaded table.
        return text.Replace("X", token);
    }
	void Start () {
	}
	
	// utiliser pour les pages qui sont isole
	
	public void externalLoadLanguage(){
		DataManager dataManager = DataManager.GetInstance();
		LoadLanguage(dataManager.getSavedLanguage());
	}	
}
