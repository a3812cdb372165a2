using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class RewardTests
    {
        static void WritePrefs(Player player, string ints, string floats, string strings) =>
            File.WriteAllText(Path.Combine(player.DataPath, "PlayerPrefs.json"),
                "{\"ints\": {\"IsGdpr\": 1, " + ints + "}, \"floats\": {" + floats + "}, \"strings\": {" + strings + "}}");

        static string BoxTime(int secondsAgo) => "\"OffLineBoxDateTime\": \"" + DateTime.Now.AddSeconds(-secondsAgo) + "\"";

        [Fact]
        public void TheMainMenuBoxCountsDownResumesAfterARestartAndPaysTheBuildingsCoinAdd()
        {
            using Player player = new Player();
            WritePrefs(player, "\"BuildTypeHouse\": 1", "", "");
            string first = player.Run("frames 3", "show Right", "quit");
            Assert.Contains("Image_get [home_img_box] (button, off)", first);
            Assert.Contains("Text_time \"00:00:30\"", first);
            Assert.Contains("\"GetBoxTimes\": 1", player.Prefs);

            WritePrefs(player, "\"BuildTypeHouse\": 1, \"GetBoxTimes\": 1", "", BoxTime(10));
            Assert.Matches("Text_time \"00:00:(1[0-9]|20)\"", player.Run("frames 3", "show Right", "quit"));

            // The fifth box, long ready: it pays House's CoinAdd 1 twice (close and one more ad), then wraps to the first.
            WritePrefs(player, "\"BuildTypeHouse\": 1, \"GetBoxTimes\": 5", "\"Coin\": 5", BoxTime(700));
            string output = player.Run("frames 3", "show Right", "click Image_get", "wait 6", "show RewardBoxUI",
                "click btn_oneMore", "wait 7", "click btn_close", "frames 3", "show Right", "quit");
            Assert.Contains("Text_time \"FREE\"", output);
            Assert.Contains("text_coin \"1\"", output);
            Assert.Contains("[ad] Revive", output);
            Assert.Contains("Text_time \"00:00:30\"", output);
            Assert.Contains("\"Coin\": 7", player.Prefs);
            Assert.Contains("\"GetBoxTimes\": 1", player.Prefs);
            Assert.DoesNotContain("Error:", output);
        }
    }
}
