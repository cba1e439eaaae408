using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Save files: each save root is written with XmlSerializer as UTF-8 XML to a plain file named
/// fileName in Application.persistentDataPath.
/// </summary>
public static class SaveLoadHelper
{
	private static UTF8Encoding s_Encoding = new UTF8Encoding(false);
	
	private static string GetPath(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}
	
	public static bool ExistsFile(string fileName)
	{
		return File.Exists(GetPath(fileName));
	}
	
	public static string SerializeObject(Type type, object obj)
	{
		XmlSerializer serializer = new XmlSerializer(type);
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Encoding = s_Encoding;
		settings.Indent = true;
		
		using(MemoryStream stream = new MemoryStream())
		{
			using(XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				serializer.Serialize(writer, obj);
			}
			return s_Encoding.GetString(stream.ToArray());
		}
	}
	
	public static void CreateXML(string fileName, ref string data)
	{
		string path = GetPath(fileName);
		File.WriteAllText(path, data, s_Encoding);
		
		Debug.Log("SaveLoadHelper save : " + path);
	}
	
	public static string LoadXML(string fileName)
	{
		string path = GetPath(fileName);
		if(!File.Exists(path))
		{
			Debug.LogWarning("SaveLoadHelper no file : " + path);
			return string.Empty;
		}
		return File.ReadAllText(path, s_Encoding);
	}
	
	/// <summary>
	/// Callers use the result at once, so an empty or broken file gives a new default object
	/// instead of null.
	/// </summary>
	public static object DeserializeObject(Type type, string xml)
	{
		object result = null;
		if(!string.IsNullOrEmpty(xml))
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(type);
				using(StringReader reader = new StringReader(xml))
				{
					result = serializer.Deserialize(reader);
				}
			}
			catch(InvalidOperationException e)
			{
				Debug.LogError("SaveLoadHelper broken data : " + type.Name + " " + e.Message);
			}
		}
		
		if(result == null)
		{
			result = Activator.CreateInstance(type);
		}
		return result;
	}
}
