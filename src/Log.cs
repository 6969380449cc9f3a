using System;
using System.IO;
using System.Text;
using UnityEngine;

public class Log
{
    public static void ResetLog()
    {
        // A missing file does not throw.
        File.Delete(Application.persistentDataPath + "/errortest");
    }

    public static void AddLog(string infomation)
    {
        FileStream fileStream = File.Open(Application.persistentDataPath + "/errortest", FileMode.OpenOrCreate);
        // Moving to the end makes each write append; OpenOrCreate alone would overwrite from the
        // first byte.
        fileStream.Position = fileStream.Length;
        infomation += " ";
        infomation += DateTime.Now;
        infomation += "\n";
        byte[] bytes = Encoding.Default.GetBytes(infomation);
        fileStream.Write(bytes, 0, bytes.Length);
        fileStream.Close();
    }
}
