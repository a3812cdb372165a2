/*
 * Plays whole levels through the built player. Each test writes a save, runs one game start with a
 * script of clicks, swipes, waits and show commands, then checks the printed text and the saved
 * PlayerPrefs file. Cmds joins command arrays so that Player.ClearL01's swipes can sit between the
 * opening and closing commands. Some tests run a second time on the same Player, so the second
 * start reads what the first one saved.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class PlayLevelTests
    {
        /// <summary>A save that has seen the farm guide (coins 10 would otherwise stop the mower for it) plus the given ints.</summary>
        static void Save(Player p, string ints) => p.Save("\"BuildGuide6\":1" + ints);

        /// <summary>
        /// Copies before, middle and after into one array, in that order; after is params so
        /// closing commands can be listed inline. For example, 2 opening commands, ClearL01's 10
        /// and 3 closing ones give 15 commands, with ClearL01 at indexes 2 to 11.
        /// </summary>
        static string[] Cmds(string[] before, string[] middle, params string[] after)
        {
            string[] all = new string[before.Length + middle.Length + after.Length];
            before.CopyTo(all, 0);
            middle.CopyTo(all, before.Length);
            after.CopyTo(all, before.Length + middle.Length);
            return all;
        }

        [Fact]
        public void StartOpensTheHudAndTheGuideThenSwipesDriveToTheWallCuttingCropsAndBurningFuel()
        {
            using Player p = new Player();
            // An empty string leaves only the BuildGuide6 member, while every other caller starts
            // its ints with a comma because Save appends them directly.
            Save(p, "");
            string output = p.Run("click btn_Start", "frames 3", "show", "click btn_ok", "frames 2", "show GuideUI",
                "swipe down", "wait 1", "show Player",
                "swipe right", "frames 2", "swipe up", "frames 10", "show CoinAdd", "wait 3", "show Player", "show GamePlayUI", "quit");
            // The check is case-sensitive, so the lowercase "error:" line expected below does not
            // trip it.
            Assert.DoesNotContain("Error", output);
            Assert.Contains("[analytics] PlayAction 1", output);
            Assert.Contains("[vibrate] 30", output);
            Assert.Contains("lbl_ActionLevel \"LEVEL 1\"", output);
            Assert.Contains("Title_Text \"Swipe", output);
            // btn_ok has closed the guide, so the later "show GuideUI" finds no active object and
            // prints this line.
            Assert.Contains("error: no active object GuideUI", output);
            // Down is a wall: the mower stays; right runs to the last free cell, the queued up is taken there.
            Assert.Contains("Player @(-2, 0, -2.5)", output);
            Assert.Contains("lbl_CoinAdd \"1\"", output);
            // The up swipe queued during the right run lands here after the 10 frames and the
            // 3-second wait.
            Assert.Contains("Player @(2, 0, -0.5)", output);
            Assert.Contains("Text_glass \"6\"", output);
            Assert.Contains("lbl_Oil \"6/30\"", output);
        }

        [Fact]
        public void ClearingALevelShowsTheResultTheSpinPaysAndContinueGoesOnToTheNextLevelWhichARestartResumes()
        {
            using Player p = new Player();
            // BuildGuide1 is added to the helper's BuildGuide6 flag.
            Save(p, ",\"BuildGuide1\":1");
            // Start and 3 frames, then ClearL01's swipes, then the spin and continue commands,
            // joined by Cmds.
            string output = p.Run(Cmds(new[] { "click btn_Start", "frames 3" }, Player.ClearL01,
                "show LotteryResultUI", "click btn_Spin", "wait 12", "show Grid", "show LotteryResultUI", "click btn_TapToContinue", "frames 3", "show", "quit"));
            Assert.DoesNotContain("Error", output);
            Assert.Contains("Text_earnNum \"16\"", output);
            Assert.Contains("[ad] Lottery", output);
            Assert.Contains("spr_Select", output);
            Assert.Contains("lbl_Coin \"47\"", output);
            Assert.Contains("A_pass", output);
            Assert.Contains("lbl_ActionLevel \"LEVEL 2\"", output);
            // Prefs reads the file this run saved on quit, so the level reached has been
            // persisted.
            Assert.Contains("\"CurActionLevel\": 2", p.Prefs);

            // Same Player, same DataPath: this second start loads the save written above, so the
            // coins stay at 47, the level stays at 2 and GameTimes counts both starts.
            string again = p.Run("show MainUI", "click btn_Start", "frames 3", "show GamePlayUI", "quit");
            Assert.Contains("lbl_Coin \"47\"", again);
            Assert.Contains("lbl_ActionLevel \"LEVEL 2\"", again);
            Assert.Contains("\"GameTimes\": 2", p.Prefs);
        }

        [Fact]
        public void TheSpinsBuildingPrizeRaisesThatBuildingOneLevelWithItsPopup()
        {
            using Player p = new Player { Seed = "1" };
            // Seed is set to 1 instead of the default 7, because the spin's result in this test
            // depends on UNITY_RANDOM_SEED.
            Save(p, ",\"BuildGuide1\":1");
            string output = p.Run(Cmds(new[] { "click btn_Start", "frames 3" }, Player.ClearL01, "click btn_Spin", "wait 9.5", "show Root", "quit"));
            Assert.Contains("lbl_BuildUpgrade \"Upgraded to Level 1!\"", output);
            Assert.Contains("spr_Build [Car_1]", output);
            // The upgraded building level is saved as an int under its building type.
            Assert.Contains("\"BuildTypeCar\": 1", p.Prefs);
        }

        [Fact]
        public void EveryFifthLevelOffersTheBonusStageWhoseCropsPayFourTimesOrWhoseCloseGoesOn()
        {
            using Player p = new Player();
            // CurActionLevel 5 makes this run the fifth level, with ActionLevel 1, and the same
            // ClearL01 swipes are used to clear it.
            Save(p, ",\"BuildGuide1\":1,\"CurActionLevel\":5,\"ActionLevel\":1");
            string output = p.Run(Cmds(new[] { "click btn_Start", "frames 3" }, Player.ClearL01,
                "wait 4", "click btn_TapToContinue", "frames 3", "show RewardLevelUI", "click btn_watchVideo", "wait 3", "swipe up", "wait 2", "show GamePlayUI", "quit"));
            Assert.DoesNotContain("Error", output);
            Assert.Contains("btn_watchVideo [btn_bg_yellow] (button)", output);
            Assert.Contains("[ad] GoldenMode", output);
            Assert.Contains("lbl_ActionLevel \"bonus\"", output);
            Assert.Contains("Text_glass \"44\"", output);

            using Player closing = new Player();
            // A second Player has its own fresh DataPath, so this run starts from the same save
            // and does not see the first run's result.
            Save(closing, ",\"BuildGuide1\":1,\"CurActionLevel\":5,\"ActionLevel\":1");
            string closed = closing.Run(Cmds(new[] { "click btn_Start", "frames 3" }, Player.ClearL01,
                "wait 4", "click btn_TapToContinue", "frames 3", "click btn_close", "wait 4", "click btn_close", "frames 3", "show GamePlayUI", "quit"));
            // The first btn_close closes the offer; by the second click no active btn_close is
            // left, and the game goes on to level 6.
            Assert.Contains("error: no active Button btn_close", closed);
            Assert.Contains("lbl_ActionLevel \"LEVEL 6\"", closed);
        }

        [Fact]
        public void SkipShowsAfterTwentySecondsAndMainKeepsTheCoinsWithTheGameEndAd()
        {
            using Player p = new Player();
            // Player.Save is called directly here, so BuildGuide6 is not set; the coins go in the
            // floats member.
            p.Save("\"BuildGuide1\":1,\"CurActionLevel\":4,\"ActionLevel\":4,\"GameTimes\":0", "\"Coin\":7");
            // The click after 19 seconds comes before the 20-second mark and fails; after 2 more
            // seconds the second click succeeds.
            string output = p.Run("click btn_Start", "wait 19", "click btn_SkipLevel", "wait 2", "click btn_SkipLevel", "wait 2",
                "show GamePlayUI", "click btn_main", "frames 5", "show MainUI", "quit");
            Assert.DoesNotContain("Error", output);
            // This error comes from the early first click.
            Assert.Contains("error: no active Button btn_SkipLevel", output);
            Assert.Contains("[ad] SkipLevel", output);
            Assert.Contains("lbl_ActionLevel \"LEVEL 5\"", output);
            Assert.Contains("[ad] GameEnd", output);
            // The coins stay at the saved 7 after skipping and going back to the main menu.
            Assert.Contains("lbl_Coin \"7\"", output);
        }
    }
}
