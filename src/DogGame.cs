using UnityEngine;

using System.IO;
using System.Collections.Generic;

/// <summary>
/// Static key-value store of encoded strings, persisted to file.dat in the persistent data path.
/// </summary>
public static class DogGame
{
	public static Dictionary<string, string> Data;

	public static void Set (string name, string val)
	{
		//make sure that Data exist and is loaded, as Get does.
		if (Data == null || Data.Count == 0) {
			Data = Load ();
		}

		//convert name to key in database.
		string key = name.ToName ();

		//check if key exist.
		if (Data.ContainsKey (key)) {
			Data [key] = val;
		} else {
			Data.Add (key, val);
		}
	}

	public static string Get (string name)
	{
		return Get (name, 0.Enc ());
	}

	public static string Get (string name, string default_val)
	{
		// An empty dictionary is treated as not loaded, so after Flush clears Data the next Get
		// reloads from the file.
		if (Data == null || Data.Count == 0) {
			Data = Load ();
		}

		//convert name to key in database
		if (Data.ContainsKey (name.ToName ())) {
			return Data [name.ToName ()];
		} else {
			//create new variable with  -> key : default_val
			Set (name, default_val);
			return default_val;
		}
	}

	public static Dictionary<string, string> Load ()
	{
		string path = Application.persistentDataPath + "/file.dat";

		//if it's not exist, then create new one with name = 'file.dat'; length = 0;
		if (!File.Exists (path)) {
			CreateFile (path);
		}

		FileStream fs = new FileStream (path, FileMode.OpenOrCreate);
		BinaryReader br = new BinaryReader (fs);
		if (Data == null) {
			Data = new Dictionary<string, string> ();
		}
		Dictionary<string, string> loaded = new Dictionary<string, string> ();
		int length = br.ReadInt32 ();
		for (int i = 0; i < length; i++) {
			string t = br.ReadString ();
			//take the first 3 character of t. Length is converted from name;
			int key_length = int.Parse (t.Substring (0, 3).NameToString ());

			//this is key
			string key = t.Substring (3, key_length);
			//this is value
			string val = t.Substring (key.Length + 3);

			//--------Key
			//length 3
			//key
			//content

			loaded.Add (key, val);
		}


		//release memory
		br.Close ();
		fs.Close ();

		return loaded;
	}

	private static void CreateFile (string path)
	{
		FileStream fs = new FileStream (path, FileMode.Create);
		BinaryWriter bw = new BinaryWriter (fs);

		bw.Write (0);

		bw.Close ();
		fs.Close ();


	}

	/// <summary>
	/// Save current Database into file.
	/// </summary>
	public static void Flush ()
	{
		//read current database and save to 'temp'
		Dictionary<string, string> temp = DogGame.Load ();

		//combine database and current file
		foreach (KeyValuePair<string, string> v in Data) {
			//check if tmp's key already existed.
			if (temp.ContainsKey (v.Key)) {
				temp [v.Key] = v.Value;
			} else {
				temp.Add (v.Key, v.Value);
			}
		}

		//override the file with 'temp' value
		FileStream fs = new FileStream (Application.persistentDataPath + "/file.dat", FileMode.OpenOrCreate);
		BinaryWriter bw = new BinaryWriter (fs);
		// Flush merges in-memory values over the file contents so entries not loaded this session
		// are kept; values in memory win.
		bw.Write (temp.Count);
		foreach (KeyValuePair<string, string> v in temp) {
			//combine 3 information
			string f = v.Key.Length.ToString ("000").ToName () + v.Key + v.Value;
			bw.Write (f);
		}
		bw.Close ();
		fs.Close ();

		// Clearing forces the next Get to reload the merged file.
		Data.Clear ();
	}

	public static void ClearFile ()
	{
		FileStream fs = new FileStream (Application.persistentDataPath + "/file.dat", FileMode.OpenOrCreate);
		BinaryWriter bw = new BinaryWriter (fs);
		bw.Write (0);
		bw.Close ();
		fs.Close ();

		//make sure that Data exist.
		if (Data == null) {
			Data = new Dictionary<string, string> ();
		}
		Data.Clear ();
	}
}
