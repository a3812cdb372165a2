/*
 * Checks the timed rewards: the main menu box, the letter from level 20 and the gold buff. Between
 * runs the tests rewrite PlayerPrefs.json, either with a fresh save or by editing the saved text,
 * to set counters and to move a stored timestamp back and fake elapsed time. The checks read the
 * printed UI dumps, the ad and analytics lines and the saved prefs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class RewardTests
    {
        /// <summary>
        /// Builds a strings member holding the time secondsAgo seconds in the past, written with
        /// DateTime's default ToString in the current culture. For example, BoxTime(20) dates the
        /// box 20 seconds back. It is also reused for CutUpVideoDateTime by renaming the key.
        /// </summary>
        static string BoxTime(int secondsAgo) => "\"OffLineBoxDateTime\": \"" + DateTime.Now.AddSeconds(-secondsAgo) + "\"";

        [Fact]
        public void TheMainMenuBoxCountsDownResumesAfterARestartAndPaysTheBuildingsCoinAdd()
        {
            using Player player = new Player();
            player.Save("\"IsGdpr\": 1, \"BuildTypeHouse\": 1", "", "");
            string first = player.Run("frames 3", "show Right", "quit");
            Assert.Contains("Image_get [home_img_box] (button, off)", first);
            Assert.Contains("Text_time \"00:00:30\"", first);
            // The first run starts the box countdown and saves that one box has been used.
            Assert.Contains("\"GetBoxTimes\": 1", player.Prefs);

            // The box is dated 20 seconds ago against its 30-second countdown, so about 10 seconds
            // are left, and the 12-second wait then runs past zero.
            player.Save("\"IsGdpr\": 1, \"BuildTypeHouse\": 1, \"GetBoxTimes\": 1", "", BoxTime(20));
            string resumed = player.Run("frames 3", "show Right", "wait 12", "show Right", "quit");
            // The range allows 1 to 10 seconds because some time passes between writing the save
            // and the show command.
            Assert.Matches("Text_time \"00:00:(0[1-9]|10)\"", resumed);
            Assert.Contains("Image_get [home_img_box] (button)\n  Text_time \"FREE\"", resumed);

            // The fifth box, long ready: it pays House's CoinAdd 1 twice (close and one more ad), then wraps to the first.
            player.Save("\"IsGdpr\": 1, \"BuildTypeHouse\": 1, \"GetBoxTimes\": 5", "\"Coin\": 5", BoxTime(700));
            // At 700 seconds old the fifth box is long ready, so it shows FREE right away.
            string output = player.Run("frames 3", "show Right", "click Image_get", "wait 6", "show RewardBoxUI",
                "click btn_oneMore", "wait 7", "click btn_close", "frames 3", "show Right", "quit");
            Assert.Contains("Text_time \"FREE\"", output);
            Assert.Contains("text_coin \"1\"", output);
            Assert.Contains("[ad] Revive", output);
            Assert.Contains("Text_time \"00:00:30\"", output);
            // 5 saved coins plus 1 and 1 from the two payouts gives 7.
            Assert.Contains("\"Coin\": 7", player.Prefs);
            // After the fifth box the counter goes back to 1.
            Assert.Contains("\"GetBoxTimes\": 1", player.Prefs);
            Assert.DoesNotContain("Error:", output);
        }

        [Fact]
        public void FromLevelTwentyTheLetterPaysOnClaimThenWaitsFiveLevelsAndNoThanksAlsoWaitsFive()
        {
            using Player player = new Player();
            // CurActionLevel 20 is the first level where the letter is offered.
            player.Save("\"IsGdpr\": 1, \"BuildGuide1\": 1, \"BuildGuide6\": 1, \"CurActionLevel\": 20", "\"Coin\": 5", "");
            string output = player.Run("click btn_Start", "frames 3", "click btn_letter", "wait 2", "click btn_claim", "wait 1", "show RewardLetter", "wait 4", "show Glass",
                "click btn_main", "frames 3", "click btn_Start", "frames 3", "show GamePlayUI", "quit");
            Assert.Contains("[ad] Letter", output);
            // 1.5 times the cheapest next upgrade (House level 1 costs 10).
            Assert.Contains("text_coin \"15\"", output);
            Assert.Contains("Text_glass \"20\"", output);
            // Claiming at level 20 sets the next letter to 20 + 5 = 25.
            Assert.Contains("\"LetterReward\": 25", player.Prefs);
            // Only the dump after the restart is searched, and the letter button is no longer in
            // it.
            Assert.DoesNotContain("btn_letter", output.Substring(output.LastIndexOf("GamePlayUI")));
            Assert.DoesNotContain("Error:", output);

            // Moving the saved level to 25 makes the letter due again on the next start.
            File.WriteAllText(Path.Combine(player.DataPath, "PlayerPrefs.json"), player.Prefs.Replace("\"CurActionLevel\": 20", "\"CurActionLevel\": 25"));
            string again = player.Run("click btn_Start", "frames 3", "click btn_letter", "wait 2", "click btn_no", "frames 3", "quit");
            Assert.DoesNotContain("error:", again);
            // Declining also moves it five levels on: 25 + 5 = 30.
            Assert.Contains("\"LetterReward\": 30", player.Prefs);
            // 5 saved coins plus the 15 from the claim; declining adds nothing.
            Assert.Contains("\"Coin\": 20", player.Prefs);
        }

        [Fact]
        public void TheGoldBuffDoublesEachCropShowsTheMowerEffectSurvivesARestartAndThenWaitsItsCountDown()
        {
            using Player player = new Player();
            player.Save("\"IsGdpr\": 1, \"BuildGuide1\": 1, \"BuildGuide6\": 1", "", "");
            string output = player.Run("click btn_Start", "frames 3", "show Player", "click btn_VideoCut", "frames 2", "click btn_WatchVideo", "frames 5",
                "show btn_VideoCut", "swipe right", "frames 10", "show CoinAdd", "show Player", "quit");
            Assert.Contains("[ad] Buff", output);
            Assert.Contains("text_videoTime \"02:00\"", output);
            Assert.Contains("lbl_CoinAdd \"2\"", output);
            // Exactly one "jinbi" match in the whole output.
            Assert.Single(Regex.Matches(output, "jinbi"));
            Assert.DoesNotContain("Error:", output);

            string again = player.Run("click btn_Start", "frames 3", "show btn_VideoCut", "quit");
            // [^@]* lets other lines sit between the button and its timer, but no text containing
            // @. A remaining time of 01:40 to 01:59 shows the 2-minute buff carried on across the
            // restart.
            Assert.Matches("btn_VideoCut \\[btn_video_cut\\] \\(button, off\\)[^@]*text_videoTime \"01:[45][0-9]\"", again);

            // The buff (2 minutes) is over, its CountDown (10 minutes) is not: the button stays hidden.
            File.WriteAllText(Path.Combine(player.DataPath, "PlayerPrefs.json"),
                Regex.Replace(player.Prefs, "\"CutUpVideoDateTime\": \"[^\"]*\"", BoxTime(300).Replace("OffLineBoxDateTime", "CutUpVideoDateTime")));
            string later = player.Run("click btn_Start", "frames 3", "show GamePlayUI", "quit");
            Assert.Contains("lbl_ActionLevel", later);
            Assert.DoesNotContain("btn_VideoCut", later);
        }
    }
}
