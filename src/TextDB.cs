/*
 * Loads localized strings from a comma-separated text resource into a table keyed by id, with one
 * column per language. It picks the language column from the Android market or the device
 * language. Start registers the instance and keeps the object across scenes. It loads the table at
 * once only when no Platform component is on the same object; otherwise TextDBInit loads it one
 * frame later through a coroutine. GetString then returns the entry for an id in the current
 * language, or an empty string for an unknown id.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;

public enum LANGUAGE
{	
	KOR,	
	CHINA,	
	JPN,	
	ENG	
}

/// <summary>
/// Text database.
/// </summary>
public class TextDB : MonoBehaviour {

	#region Singleton

	private static TextDB s_Instance = null;

	public static TextDB Instance()
	{
		return s_Instance;
	}

	void Awake()
	{
		// s_Instance is set only in Start, so only a copy created after the first one's Start is
		// destroyed here.
		if(s_Instance)
		{
			GameObject.Destroy(gameObject);
			return;
		}	
	}

	#endregion

	public	LANGUAGE language;	
	public	string fileName = null;	
	public	int idx = 0;	
	public	string text;	
	
	Dictionary<int, Dictionary<int, string>>	textDB = new Dictionary<int, Dictionary<int, string>>();	

	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(gameObject);
		s_Instance = this;

		Platform platform = GetComponent<Platform>();
		if(!platform)
		{
			LoadTextData();
		}
		SetCurrentLanguage();
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// Mirrors the public idx into the public text field every physics step.
		text = GetString(idx);
	}

	#region PUBLIC FUNCTION

	public string GetString(int idx)
	{
		if(textDB.ContainsKey(idx))
		{
			// The inner key is the enum position (KOR 0, CHINA 1, JPN 2, ENG 3), so the columns
			// after the id must follow that order.
			return textDB[idx][(int)language];			
		}

		return string.Empty;
	}

	private void SetCurrentLanguage()
	{
		// The TStore market forces Korean whatever the system language.
		if(Platform.Instance().GetMarket() == ANDROID_MARKET.TSTORE)
		{
			language = LANGUAGE.KOR;
			Debug.Log("TStore ---  lang : kr - " + language);
			return;
		}

        SystemLanguage strLanguage = Application.systemLanguage;
        switch (strLanguage)
        {
            case SystemLanguage.Korean:
                language = LANGUAGE.KOR;
                Debug.Log("lang : kr - " + strLanguage);
                break;
            case SystemLanguage.Chinese:
                language = LANGUAGE.CHINA;
                Debug.Log("lang : chinese - " + strLanguage);
                break;
            case SystemLanguage.Japanese:
                language = LANGUAGE.JPN;
                Debug.Log("lang : jpn - " + strLanguage);
                break;
            case SystemLanguage.Unknown:
                language = LANGUAGE.ENG;
                Debug.Log("lang : en - " + strLanguage);
                break;
            case SystemLanguage.English:
                language = LANGUAGE.ENG;
                Debug.Log("lang : en - " + strLanguage);
                break;
            default:
                language = LANGUAGE.ENG;
                Debug.Log("lang : en - " + strLanguage);
                break;
        }
	}

	public LANGUAGE GetCurrentLanguage()
	{
		return language;
	}

	public void TextDBInit()
	{
		StartCoroutine(LoadTextThread());
	}

	#endregion


	#region PRIVATE FUNCTION

	IEnumerator LoadTextThread()
	{
		// Waits one frame before parsing.
		yield return 0;

		LoadTextData();
	}

	private void LoadTextData()
	{
		TextAsset textData = Resources.Load("LocalFile/Script", typeof(TextAsset)) as TextAsset;
		string textCsv = Encoding.UTF8.GetString(textData.bytes);
		// Splits on newline; a trailing carriage return is trimmed from each row below.
		string[] rows = textCsv.Split("\n"[0]);
		
		foreach (string row in rows)
		{
			// Skips empty rows and single-character rows, such as a lone carriage return.
			if(row.Length <= 1)
				continue;
			
			string[] data = row.TrimEnd('\r').Split(',');
			// Sized for every column including the id, so the trailing slots stay null and are
			// stored as extra keys too.
			string[] value = new string[data.Length];
			int valueIdx = 0;
			// Column 0 holds the id. A field whose first backslash is its last character is joined
			// to the next field with a comma, so Hi\ followed by there becomes Hi,there.
			for(int i = 1; i < data.Length; i++)
			{
				string className = data[i].ToString();
				int idxRemoveChar = className.IndexOf('\\');
				while(idxRemoveChar == (className.Length) - 1)
				{
					if(idxRemoveChar < 0)
						break;
					className = className.Substring(0, idxRemoveChar);
					className += ",";
					className += data[++i];
					idxRemoveChar = className.IndexOf('\\');
				}
				value[valueIdx++] = className.ToString();
			}
			
			int id = 0;
			// Rows whose first field is not an integer, such as a header, are skipped. A repeated
			// id makes Add throw.
			if(Int32.TryParse(data[0], out id) == true)
			{
				textDB.Add(id, new Dictionary<int, string>());

				int temp = 0;
				Dictionary<int, string> temp2 = new Dictionary<int, string>();
				for(int i = 0; i < value.Length; ++i)
				{
					temp2.Add(temp++, value[i]);
				}
				textDB[id] = temp2;
			}
		}
	}
	#endregion
}
