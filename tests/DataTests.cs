/*
 * Writes a copy of the bundled mapfast data into a fresh temporary folder, changes two of its
 * numbers, points DATA_PATH at that folder and starts a quick game. The counts on the game's lower
 * panel then show that the loose file, not the bundled one, was read.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void ALooseMapfastInDataPathReplacesTheBundledMap()
    {
        string earlier = Environment.GetEnvironmentVariable("DATA_PATH");
        string folder = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string map = Resources.Load<TextAsset>("data/mapfast").text;
        // Only sword (6 to 9) and coin (6 to 2) change. Food keeps its bundled 6, so the later
        // food check shows that the rest of the loose file is read as well.
        File.WriteAllText(Path.Combine(folder, "mapfast.json"), map.Replace("\"sword\": 6", "\"sword\": 9").Replace("\"coin\": 6", "\"coin\": 2"));
        try
        {
            Environment.SetEnvironmentVariable("DATA_PATH", folder);
            Play play = new Play();
            play.QuickGame();
            string shown = play.Run("show");
            Assert.Contains("Canvas/down/Canvas/sword: 9", shown);
            Assert.Contains("Canvas/down/Canvas/food: 6", shown);
            Assert.Contains("Canvas/down/Canvas/coin: 2", shown);
            Assert.DoesNotContain("error", play.Log);
        }
        finally
        {
            // The earlier value is put back even if an assertion fails; a null earlier value
            // removes the variable again.
            Environment.SetEnvironmentVariable("DATA_PATH", earlier);
            Directory.Delete(folder, true);
        }
    }
}
