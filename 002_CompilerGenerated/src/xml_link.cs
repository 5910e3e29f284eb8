/*
 * Saves and loads player progress and settings as SaveData.xml in the app's persistent data
 * folder. SaveGame copies the level, three high scores, their pending flags and the two mute flags
 * from static_variables into a UserData. It then serializes that record with XmlSerializer to a
 * UTF-8 string, and CreateXML writes the string, replacing any old file. LoadGame reads the file
 * into _data through LoadXML, deserializes it and copies the values back. Awake must run first,
 * because it sets the static instance, the folder path and the UserData that both paths use.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class DemoData
{
	public int LevelReached;
	public int HscoreE;
	public int HscoreM;
	public int HscoreH;
	public bool sfxMute;
	public bool musicMute;
	public bool HscoreEPending;
	public bool HscoreMPending;
	public bool HscoreHPending;
	public DemoData()
	{
	}
}
[Serializable]
public class UserData
{
	public DemoData _iUser;
	public UserData()
	{
		_iUser = new DemoData();
	}
}
[Serializable]
public class xml_link : MonoBehaviour
{
	private string _FileLocation;
	private string _FileName;
	private UserData myData;
	private string _data;
	[NonSerialized]
	public static xml_link instance;
	public xml_link()
	{
		_FileName = "SaveData.xml";
	}
	public virtual void Awake()
	{
		instance = this;
		_FileLocation = Application.persistentDataPath;
		myData = new UserData();
	}
	public virtual void Update()
	{
	}
	public static void iSaveGame()
	{
		instance.SaveGame();
	}
	public virtual void SaveGame()
	{
		myData._iUser.LevelReached = static_variables.HighestLevelReached;
		myData._iUser.HscoreE = RuntimeServices.UnboxInt32(static_variables.HighScore[0]);
		myData._iUser.HscoreM = RuntimeServices.UnboxInt32(static_variables.HighScore[1]);
		myData._iUser.HscoreH = RuntimeServices.UnboxInt32(static_variables.HighScore[2]);
		// Pending flags are kept as numbers in static_variables and count as true for any value
		// not equal to 0.
		myData._iUser.HscoreEPending = !RuntimeServices.EqualityOperator(static_variables.HighScorePending[0], 0);
		myData._iUser.HscoreMPending = !RuntimeServices.EqualityOperator(static_variables.HighScorePending[1], 0);
		myData._iUser.HscoreHPending = !RuntimeServices.EqualityOperator(static_variables.HighScorePending[2], 0);
		myData._iUser.sfxMute = static_variables.sfxMute;
		myData._iUser.musicMute = static_variables.musicMute;
		_data = this.SerializeObject(myData);
		CreateXML();
	}
	public virtual void LoadGame()
	{
		LoadXML();
		// _data keeps its earlier value when no file exists, so it is null only if nothing was
		// read or saved; in that case the statics are left untouched.
		if (!RuntimeServices.EqualityOperator(_data, null))
		{
			myData = (UserData)RuntimeServices.Coerce(this.DeserializeObject(_data), typeof(UserData));
			static_variables.HighestLevelReached = myData._iUser.LevelReached;
			static_variables.HighScore[0] = myData._iUser.HscoreE;
			static_variables.HighScore[1] = myData._iUser.HscoreM;
			static_variables.HighScore[2] = myData._iUser.HscoreH;
			// The flags go back as 1 or 0 to match the numeric form that SaveGame reads.
			static_variables.HighScorePending[0] = myData._iUser.HscoreEPending ? 1 : 0;
			static_variables.HighScorePending[1] = myData._iUser.HscoreMPending ? 1 : 0;
			static_variables.HighScorePending[2] = myData._iUser.HscoreHPending ? 1 : 0;
			static_variables.sfxMute = myData._iUser.sfxMute;
			static_variables.musicMute = myData._iUser.musicMute;
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Loaded XML ", static_variables.HighScorePending[0]), " "), static_variables.HighScorePending[1]));
		}
	}
	public virtual string UTF8ByteArrayToString(byte[] characters)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetString(characters);
	}
	public virtual byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetBytes(pXmlString);
	}
	public virtual string SerializeObject(object pObject)
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(UserData));
		System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		// Takes the bytes the writer put into the memory stream and decodes them as UTF-8 into the
		// returned string.
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}
	public virtual object DeserializeObject(string pXmlizedString)
	{
		XmlSerializer xs = new XmlSerializer(typeof(UserData));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, Encoding.UTF8);
		System.Xml.XmlTextReader xmlTextReader = new System.Xml.XmlTextReader(memoryStream);
		// With no resolver, external references are not fetched, and any DTD in the text makes
		// reading fail.
		xmlTextReader.XmlResolver = null;
		xmlTextReader.ProhibitDtd = true;
		return xs.Deserialize(xmlTextReader);
	}
	public virtual void CreateXML()
	{
		StreamWriter writer = null;
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(_FileLocation, "/"), _FileName));
		FileInfo t = new FileInfo(RuntimeServices.op_Addition(RuntimeServices.op_Addition(_FileLocation, "/"), _FileName));
		// An existing file is deleted before it is recreated, so each save leaves only the latest
		// text.
		if (!t.Exists)
		{
			writer = t.CreateText();
		}
		else
		{
			t.Delete();
			writer = t.CreateText();
		}
		writer.Write(_data);
		writer.Close();
		Debug.Log("File written.");
	}
	public virtual void LoadXML()
	{
		Debug.Log(_FileLocation);
		
		// The path is built from the folder and file name the same way CreateXML builds it.
		if (File.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(_FileLocation, "/"), _FileName)))
		{
			StreamReader r = File.OpenText(RuntimeServices.op_Addition(RuntimeServices.op_Addition(_FileLocation, "/"), _FileName));
			// The whole file is read as one string; LoadGame deserializes it afterwards, not here.
			string info = r.ReadToEnd();
			r.Close();
			_data = info;
			Debug.Log("File Read");
		}
		else
		{
			Debug.Log("No File");
		}
	}
	public virtual void Main()
	{
	}
}
