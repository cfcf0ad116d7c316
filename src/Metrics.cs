/*
 * Writes metric lines to the Unity log and appends them to one file, through a single lazily made
 * instance. A line is the local time in round-trip format, the session number or "-", the message
 * and any args, joined by semicolons. Session numbers are kept in PlayerPrefs, so they keep rising
 * across runs.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Appends one line per call to metrics.log under persistentDataPath:
/// time;session;message;args... where session is "-" outside a session.
/// </summary>
public class Metrics
{
    private const string SessionKey = "MetricsSession";
    private const string FileName = "metrics.log";

    private static Metrics instance;

    public static Metrics Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Metrics();
            }
            return instance;
        }
    }

    private int session;
    private bool inSession;

    public void Write(string message)
    {
        Write(message, new string[0]);
    }

    public void Write(string message, string[] args)
    {
        // Inside session 8, Write("Idle timeout reached") gives "time;8;Idle timeout reached";
        // null or empty args add nothing.
        string line = DateTime.Now.ToString("o") + ";" + (inSession ? session.ToString() : "-") + ";" + message;
        if (args != null && args.Length > 0)
        {
            line += ";" + string.Join(";", args);
        }

        Debug.Log(line);
        try
        {
            // Only IO and access errors are caught and logged, so a failed write does not stop the
            // game; other exceptions propagate.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, FileName), line + Environment.NewLine);
        }
        catch (IOException e)
        {
            Debug.LogWarning("Metrics could not be written: " + e.Message);
        }
        catch (UnauthorizedAccessException e)
        {
            Debug.LogWarning("Metrics could not be written: " + e.Message);
        }
    }

    /// <summary>
    /// Opens a new session; its number follows the last one used, also from earlier runs.
    /// </summary>
    public void StartSession()
    {
        // With 7 stored, this session is 8 and 8 is stored; with no key, the first is 1.
        session = (PlayerPrefs.HasKey(SessionKey) ? PlayerPrefs.GetInt(SessionKey) : 0) + 1;
        PlayerPrefs.SetInt(SessionKey, session);
        inSession = true;
        Write("Session started");
    }

    public void EndSession()
    {
        // Written before the flag clears, so the end line still carries the number.
        Write("Session ended");
        inSession = false;
    }
}
