using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Serialize Objects to create save games or a savegame system
/// </summary>
public static class SaveLoad
{
	/// <summary>
	/// Save a file in binary format
	/// </summary>
	/// <param name="filename">Filename with extension (e.g.: HighScore.dat)</param>
	/// <param name="obj">Object to serialize</param>
	public static void SaveFile (string filename, object obj)
	{
		try
		{
			using Stream stream = File.Open (Application.dataPath + "/" + filename, FileMode.Create);
			BinaryFormatter bformatter = new BinaryFormatter ();
			bformatter.Serialize (stream, obj);
			stream.Close ();
		}
		catch (Exception e)
		{
			// Failures are only logged; the caller gets no signal that nothing was written.
			Debug.LogWarning ("Save.SaveFile(): Failed to serialize object to a file " + filename + " (Reason: " + e.ToString () + ")");
		}
	}

	/// <summary>
	/// Loads a file which is serialized in a binary format
	/// </summary>
	/// <returns>The deserialized content of the file</returns>
	/// <param name="filename">Filename with extension (e.g.: HighScore.dat)</param>
	public static object LoadFile (string filename)
	{
		try
		{
			using Stream stream = File.Open (Application.dataPath + "/" + filename, FileMode.Open);
			BinaryFormatter bformatter = new BinaryFormatter ();
			object o = bformatter.Deserialize (stream);
			stream.Close ();
			return o;
		}
		catch (Exception e)
		{
			Debug.LogWarning ("SaveLoad.LoadFile(): Failed to deserialize a file " + filename + " (Reason: " + e.ToString () + ")");
			// Returns null on any failure, including a missing file, so callers must check before
			// casting.
			return null;
		}
	}
}
