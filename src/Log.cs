/*
 * Keeps an error log file in the persistent data path: ResetLog deletes it and AddLog appends a
 * timestamped line.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class Log
{
    public static void ResetLog()
    {
        File.Delete(Application.persistentDataPath + "/errortest");
    }

    public static void AddLog(string information)
    {
        FileStream fileStream = File.Open(Application.persistentDataPath + "/errortest", FileMode.OpenOrCreate);
        // Moving to the end makes OpenOrCreate append instead of overwriting existing bytes.
        fileStream.Position = fileStream.Length;
        information += " ";
        information += DateTime.Now;
        information += "\n";
        byte[] bytes = Encoding.Default.GetBytes(information);
        fileStream.Write(bytes, 0, bytes.Length);
        fileStream.Close();
    }
}
