/*
 * Provides translated strings from an XML spreadsheet resource, loaded once into a
 * key-to-translations dictionary. The lazily created singleton loads the XML, reads any saved
 * language, and then picks a language from the system setting, which a saved choice overrides.
 * GetText looks up a key and indexes its row by the Language enum value. Setting currentLanguage
 * raises OnChangeLang for subscribers and saves the choice in PlayerPrefs.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class Localization
{
	public delegate void OnChangeLanguage ();
	public event OnChangeLanguage OnChangeLang;

	static volatile Localization m_instanceSingleton;

	static Language m_currentLanguage = Language.EN;
	static string m_fileName = "xmlLocalization_android";
	static Dictionary<string,string[]> m_locDict;

	static bool m_createInstance = false;
	static object m_syncLock = new object ();

	public static Localization Instance
	{
		get
		{
			// Double-checked lock: the volatile field lets callers skip the lock once the instance
			// exists, and the inner check stops two threads from both loading.
			if(m_instanceSingleton == null)
			{
				lock(m_syncLock)
				{
					if(m_instanceSingleton == null)
					{
						m_instanceSingleton = new Localization();
						LoadXML();
						// The saved preference must be read before SetLanguageFromSystem, which
						// uses it to override the system choice.
						LoadLanguageFromPlayerPrefs();
						SetLanguageFromSystem();
						m_createInstance = true;
					}
				}
			}

			return m_instanceSingleton;
		}
	}

	private void Awake()
	{
	
	}

	private static void LoadXML()
	{
		//load all Xml and create one big dict

		if(m_locDict != null)
			return;

		m_locDict = new Dictionary<string, string[]>();

		// The resource named by m_fileName must exist under a Resources folder. The parsed
		// document and the asset are released right after the dictionary is filled, and a filled
		// dictionary makes later calls return early.
		TextAsset textAsset = (TextAsset) Resources.Load(m_fileName);

		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(textAsset.text);

		FillDictionary();

		//unload xml documet
		xmlDoc.RemoveAll();

		Resources.UnloadAsset(textAsset);
	}

	public static Language currentLanguage
	{
		get
		{
			return m_currentLanguage;
		}

		set
		{
			// Setting the same value does nothing: no event and no save. Reading Instance here
			// also creates the singleton if needed.
			if(m_currentLanguage != value)
			{
				m_currentLanguage = value;

				if(Instance.OnChangeLang != null)
					Instance.OnChangeLang();

				SaveLanguageInPlayerPrefs();
			}
		}
	}

	static int _langFromPlayerPrefs = -1;

	static void SaveLanguageInPlayerPrefs()
	{
		// Keeps the in-memory copy in step with PlayerPrefs so a later SetLanguageFromSteam
		// applies this choice.
		_langFromPlayerPrefs = (int)m_currentLanguage;
		PlayerPrefs.SetInt(LANGUAGE_SAVE_NAME, (int)m_currentLanguage);
	}

	const string LANGUAGE_SAVE_NAME = "LANGUAGE_SAVE_NAME";

	static void LoadLanguageFromPlayerPrefs()
	{
		// -1 means no language has been saved.
		_langFromPlayerPrefs = PlayerPrefs.GetInt(LANGUAGE_SAVE_NAME, -1);
	}

	public static string GetText(string _textID, Language _lang = Language.NULL)
	{
		//if first get value - Localization.GetText("textID") - we need create instance for load LocalizationXML
		if(!m_createInstance)
		{
			// Reading Instance runs the one-time XML load; m_locDict is null until then.
			Localization obj = Localization.Instance;
		}

		// Language.NULL means use the current language.
		Language lang = (_lang == Language.NULL) ? m_currentLanguage : _lang;
		string localizedText = string.Empty;

		// A missing key returns a visible placeholder. A key whose row has no cell for this
		// language holds null there, and so returns "translate error".
		if(m_locDict.ContainsKey(_textID))
			localizedText = m_locDict[_textID][(int)lang];
		else
			localizedText = "<text: " + _textID + " not found>";

		if(localizedText == null)
			localizedText = "translate error";

		return localizedText;
	}

	static XmlDocument xmlDoc = null;

	static void FillDictionary()
	{
		// Walks ss:Worksheet, then Table, then each Row. If several worksheets or tables are
		// present, the last one found is used.
		XmlNodeList childNodeList = xmlDoc.DocumentElement.ChildNodes;

		XmlNode worksheet = null;

		int size = childNodeList.Count;
		XmlNode node = null;

		for (int i=0; i<size; i++) 
		{
			node = childNodeList.Item(i);

			if (node.Name == "ss:Worksheet") 
			{
				worksheet = node;
			}
		}

		XmlNode table = null;

		size = worksheet.ChildNodes.Count;

		for (int i=0; i<size; i++) 
		{
			node = worksheet.ChildNodes.Item(i);
			if (node.Name == "Table") 
			{
				table = node;
			}
		}
		//now we have Table child nodes 
		childNodeList = table.ChildNodes;

		XmlNodeList childNodeListChild = null;
		XmlNode _node = null;

		size = childNodeList.Count;

		for (int i=0; i<size; i++) 
		{
			node = childNodeList.Item(i);

			if(node.Name == "Row")
			{
				childNodeListChild = node.ChildNodes;
				// The first cell is the key, and cell n is stored at index n-1, so column order
				// must match the Language enum values. Example: a row with a key and three cells
				// fills indices 0 to 2 and leaves the rest null. A duplicate key overwrites the
				// earlier row.
				string key = childNodeListChild.Item(0).InnerText;//first element contain localization key
				string[] languages = new string[20];

				for(int l = 1; l < childNodeListChild.Count; l++)
				{
					languages[l - 1] = childNodeListChild.Item(l).InnerText;
				}
				m_locDict[key] = languages;


			}
		}
	}

	private static void SetLanguageFromSteam(string forceLang = "")
	{
		string steamLanguage = string.Empty;
		// An empty name, which an unmapped system language produces, falls back to the name from
		// MySteamManager.
		if (forceLang == string.Empty) 
		{
			steamLanguage = MySteamManager.GetSteamUILanguage();
		} 
		else 
		{
			steamLanguage = forceLang;
		}

		Debug.Log("SetLanguageFromSteam: " + steamLanguage);
		// Only these three names change the language; any other name keeps the current value,
		// which is English by default.
		switch(steamLanguage)
		{
			case "english": m_currentLanguage = Language.EN; break;
			case "russian": m_currentLanguage = Language.RU; break;
			case "ukrainian": m_currentLanguage = Language.UA; break;
		}

		Language currentLangFromPref = (Language)_langFromPlayerPrefs;
		// A saved language other than the three supported ones is forced to English, and then any
		// saved choice overrides the detected one. Example: a Russian system with English saved
		// ends up English.
		if ((_langFromPlayerPrefs != -1) && (currentLangFromPref != Language.EN) &&
		    (currentLangFromPref != Language.RU) &&
		    (currentLangFromPref != Language.UA)) {
			//if no steam or ios or android - language is english
			_langFromPlayerPrefs = (int)Language.EN;
		}
		if (_langFromPlayerPrefs != -1) {
			m_currentLanguage = (Language)_langFromPlayerPrefs;
		}
	}

	private static void SetLanguageFromSystem()
	{
		// Converts the system language into a lowercase name for SetLanguageFromSteam; unlisted
		// languages give an empty name.
		SystemLanguage systemLanguage = Application.systemLanguage;
		string name = string.Empty;
		switch(systemLanguage)
		{
		case SystemLanguage.English:
			name = "english";
			break;
		case SystemLanguage.Spanish:
			name = "spanish";
			break;
		case SystemLanguage.German:
			name = "german";
			break;
		case SystemLanguage.French:
			name = "french";
			break;
		case SystemLanguage.Italian:
			name = "italian";
			break;
		case SystemLanguage.Portuguese:
			name = "portuguese";
			break;
		case SystemLanguage.Swedish:
			name = "swedish";
			break;
		case SystemLanguage.Turkish:
			name = "turkish";
			break;
		case SystemLanguage.Russian:
			name = "russian";
			break;
		case SystemLanguage.Ukrainian:
			name = "ukrainian";
			break;
		case SystemLanguage.ChineseSimplified:
			name = "schinese";
			break;
		case SystemLanguage.Polish:
			name = "polish";
			break;
		case SystemLanguage.Korean:
			name = "koreana";
			break;
		case SystemLanguage.Hungarian:
			name = "hungarian";
			break;
		case SystemLanguage.Japanese:
			name = "japanese";
			break;
		case SystemLanguage.Dutch:
			name = "dutch";
			break;
		}
		SetLanguageFromSteam (name);
	}
}
