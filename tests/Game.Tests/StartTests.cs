/*
 * Starts the game with no save, checks that the main menu and the first level's items are printed,
 * then edits the written save and checks that a second start shows the edited coins.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensTheMainMenuWithTheFirstLevelBuiltAndASecondStartReadsTheSave()
        {
            using Player player = new Player();
            // The fresh DataPath has no PlayerPrefs.json, so this is a first start.
            string output = player.Run("show", "show ActionMgr", "quit");
            Assert.Contains("[analytics]", output);
            Assert.Contains("IntoGame", output);
            Assert.Contains("btn_Start [home_btn_start] (button)", output);
            Assert.Contains("lbl_Coin \"0\"", output);
            Assert.Contains("WallItem", output);
            Assert.Contains("CropsItem", output);
            Assert.Contains("btn_Setting", output);
            Assert.DoesNotContain("Error:", output);

            // Relies on the first run having saved an empty "floats": {} member; the coin count is
            // set to 37 in it.
            System.IO.File.WriteAllText(System.IO.Path.Combine(player.DataPath, "PlayerPrefs.json"),
                player.Prefs.Replace("\"floats\": {}", "\"floats\": { \"Coin\": 37 }"));
            string again = player.Run("show", "quit");
            Assert.Contains("lbl_Coin \"37\"", again);
            Assert.Contains("btn_Start [home_btn_start] (button)", again);
            Assert.DoesNotContain("Error:", again);
        }
    }
}
