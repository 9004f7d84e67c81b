/*
 * Checks the network settings loaded at start, then shows that Resource.ReadConfig throws
 * KeyNotFoundException when a config.txt in the storage folder lacks game_server_port. The finally
 * block deletes that file and puts both folder paths back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ConfigTests
{
    [Fact]
    public void ConfigSetsTheServersAndNeedsEveryKey()
    {
        // Both folder paths are saved so the finally block can restore them whatever the test
        // does.
        string s = Resource.S_DIR, r = Resource.R_DIR;
        try
        {
            Assert.Equal("127.0.0.1", NetworkConfig.GAME_SERVER_IP);
            Assert.Equal(new[] { "127.0.0.1" }, NetworkConfig.LOGIN_SERVER_LIST);
            Assert.True(NetworkConfig.GAME_SERVER_PORT > 0);

            // A config.txt in the storage folder overrides the built-in one; without game_server_port it fails.
            string text = ((TextAsset)Resources.Load("config", typeof(TextAsset))).text;
            Directory.CreateDirectory(s);
            // Renaming the key to "port" removes only game_server_port and leaves every other key
            // in place.
            File.WriteAllText(s + "config.txt", text.Replace("\"game_server_port\"", "\"port\""));
            Assert.Throws<KeyNotFoundException>(() => Resource.ReadConfig());
        }
        finally
        {
            File.Delete(s + "config.txt");
            Resource.S_DIR = s;
            Resource.R_DIR = r;
        }
    }
}
