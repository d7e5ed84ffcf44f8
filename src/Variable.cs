/*
 * Stores game numbers as short strings and turns them back into numbers, and maps key names to
 * stored names for DogGame's file. Both conversions read their character tables from the names of
 * GameObjects assigned to the Variable singleton. Awake must therefore have run before any Enc,
 * DecInt, ToName or NameToString call. Plus, Minus and MoreOrEqual work on the decoded integers
 * and re-encode any result.
 */
using UnityEngine;
using System.Collections.Generic;

public class Variable : MonoBehaviour
{
	public static Variable Singleton;
	/// <summary>
	/// The names of these objects serve as digit tables: character i of a name stands for digit i.
	/// Four of them are used, chosen by the key digit.
	/// </summary>
	public GameObject[] keys;
	/// <summary>
	/// The names of the first two objects form the pairs for ToName; characters at the same
	/// position map to each other.
	/// </summary>
	public GameObject[] key_names;

	void Awake ()
	{
		Singleton = this;
	}

	public static bool MoreOrEqual (string s1, string s2)
	{
		return s1.DecInt () >= s2.DecInt ();
	}

	public static string Plus (string s1, string s2)
	{
		return (s1.DecInt () + s2.DecInt ()).Enc();
	}

	public static string Minus (string s1, string s2)
	{
		// A negative difference is stored as 0, because Enc clamps negatives.
		return (s1.DecInt () - s2.DecInt ()).Enc();
	}
}

/// <summary>
/// String extension.
/// </summary>
public static class VariableExtension
{
	private static Dictionary<char, char> sd;
	private static Dictionary<char, char> isd;

	/// <summary>
	/// Converts string to int
	/// </summary>
	/// <returns>Int</returns>
	/// <param name="var">Variable.</param>
	public static int DecInt (this string var)
	{
		try {
			// The last character is the key digit written by Enc; it picks the same table again,
			// so decoding reverses the encoding.
			int key = int.Parse (var.Substring (var.Length - 1));
			char[] digits = var.Substring (0, var.Length - 1).ToCharArray ();
			int value = 0;

			//int random_strength
			int random_strength = 0;
			// Key 9 picks table 0, keys 6 to 8 table 1, keys 4 and 5 table 2, and keys 0 to 3
			// table 3.
			if (key > 8)
				random_strength = 0;
			else if (key > 5)
				random_strength = 1;
			else if (key > 3)
				random_strength = 2;
			else
				random_strength = 3;

			char[] chars = Variable.Singleton.keys[random_strength].name.ToCharArray();
			// Characters are stored lowest digit first, so position i is multiplied by 10 to the
			// power i.
			for (int i = 0; i < digits.Length; i++) {
				value += Convert (chars, digits [i]) * (int)Mathf.Pow (10, i);
			}
			return value;
		} catch (System.Exception) {
			return -1;
		}
	}

	public static float DecFloat (this string var)
	{
		// Values are stored in hundredths, so an encoded 123 reads as 1.23.
		return var.DecInt () / 100f;
	}

	public static bool DecBool (this string var)
	{
		return var.DecInt () > 0;
	}

	public static System.DateTime DecDate (this string var)
	{
		// Expects eight digits in the form yyyyMMdd, as written by the DateTime overload of Enc.
		string datetime = var.DecInt ().ToString ();
		System.DateTime date = new System.DateTime (
			                       int.Parse (datetime.Substring (0, 4)),
			                       int.Parse (datetime.Substring (4, 2)),
			                       int.Parse (datetime.Substring (6, 2))
		                       );
		return date;
	}

	/// <summary>
	/// Converts boolean to string
	/// </summary>
	/// <returns>String</returns>
	/// <param name="b">Boolean variable</param>
	public static string Enc (this bool b)
	{
		// True becomes a random value from 1 to 9998, so repeated encodings differ; DecBool only
		// tests whether the value is above zero.
		return (b ? UnityEngine.Random.Range (1, 9999) : 0).Enc ();
	}

	/// <summary>
	/// Converts integer to string
	/// </summary>
	/// <returns>String</returns>
	/// <param name="i">Integer variable</param>
	public static string Enc (this int i)
	{
		// Negative values are stored as 0.
		i = i < 0 ? 0 : i;
		string var = string.Empty;
		int key = Random.Range (0, 10);

		//int random_strength
		int random_strength = 0;
		if (key > 8)
			random_strength = 0;
		else if (key > 5)
			random_strength = 1;
		else if (key > 3)
			random_strength = 2;
		else
			random_strength = 3;
		
		char[] chars = Variable.Singleton.keys[random_strength].name.ToCharArray();

		while (i > 0) {
			// Example: 305 with key 7 uses table 1 and writes the characters for 5, 0 and 3, then
			// 7. Zero writes no digit characters, only the key.
			var += chars [i % 10];
			i /= 10;
		}
		var += key.ToString ();

		return var;
	}

	/// <summary>
	/// Converts float to string
	/// </summary>
	/// <returns>String</returns>
	/// <param name="f">Float variable</param>
	public static string Enc (this float f)
	{
		// Truncates below hundredths: 1.239 is stored as 123.
		return ((int)(f * 100)).Enc ();
	}

	public static string Enc (this System.DateTime t)
	{
		return int.Parse (t.Year.ToString ("0000") +
		t.Month.ToString ("00") +
		t.Day.ToString ("00")).Enc ();
	}

	//===================================================================================================================
	public static string ToName (this string t)
	{
		CreateSD ();

		// A character missing from the table logs a warning and returns an empty string.
		try {
			char[] ca = t.ToCharArray ();
			for (int i = 0; i < ca.Length; i++) {
				ca [i] = sd [ca [i]];
			}
			return new string (ca);
		} catch (System.Exception) {
			Debug.LogWarning ("Error: try to convert " + t);
		}

		return string.Empty;
	}

	public static string NameToString (this string s)
	{
		CreateSD ();
		char[] ca = s.ToCharArray ();
		for (int i = 0; i < ca.Length; i++) {
			// Unlike ToName, a character missing from the reverse table throws.
			ca [i] = isd [ca [i]];
		}
		return new string (ca);
	}

	public static string RemoveSpace (this string t)
	{
		return t.Replace (" ", string.Empty);
	}


	public static string RandTrue (this int i)
	{
		// The argument is ignored; the result always decodes to a value from 1 to 9998.
		int n = UnityEngine.Random.Range (1, 9999);
		return n.Enc ();
	}

	private static void CreateSD ()
	{
		if (sd == null) {
			sd = new Dictionary<char, char> ();
		}
		// The tables are built once per run; a repeated character in the first name would make Add
		// throw.
		if (sd.Count <= 0) {
			char[] key = Variable.Singleton.key_names [0].name.ToCharArray();
			char[] kname = Variable.Singleton.key_names [1].name.ToCharArray();
			for (int i = 0; i < key.Length; i++) {
				sd.Add (key [i], kname [i]);
			}
		}
		if (isd == null) {
			isd = new Dictionary<char, char> ();
		}
		if (isd.Count <= 0) {
			foreach (KeyValuePair<char, char> v in sd) {
				isd.Add (v.Value, v.Key);
			}
		}
	}

	private static int Convert (char[] k, char c)
	{
		for (int i = 0; i < k.Length; i++) {
			if (k [i] == c)
				return i;
		}
		// -100 marks a character that is not in the table.
		return -100;
	}
}
