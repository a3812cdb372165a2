using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class GMPageTests
    {
        /// <summary>Clears level 1 (L01) so the lottery screen with the hidden GM code shows.</summary>
        static readonly string[] ClearL01 = new[] { "click btn_Start", "frames 3" }.Concat(Player.ClearL01).ToArray();

        static readonly string[] Code = { "click btn_Left", "click btn_Left", "click btn_Left", "click btn_Right", "click btn_Right", "click btn_Right",
            "click btn_Left", "click btn_Left", "click btn_Left", "click btn_Right", "click btn_Right", "click btn_Right" };

        /// <summary>A player whose save has seen the first guides, so nothing stops the mower on level 1.</summary>
        static Player NewPlayer()
        {
            Player p = new Player();
            p.Save("\"BuildGuide1\":1,\"BuildGuide6\":1");
            return p;
        }

        static string Run(Player p, params string[][] parts) => p.Run(parts.SelectMany(x => x).Append("quit").ToArray());

        [Fact]
        public void TheCodeOpensTheGMPageWhoseControlsSetLevelsLightsCropsCoinsBuildingsAndTheDogGuide()
        {
            using Player p = NewPlayer();
            string[] wrongOrder = { "click btn_Left", "click btn_Left", "click btn_Right", "click btn_Right", "click btn_Right", "click btn_Right",
                "click btn_Left", "click btn_Left", "click btn_Left", "click btn_Right", "click btn_Right", "click btn_Right" };
            string output = Run(p, ClearL01, Code.Take(6).ToArray(), new[] { "wait 2" }, Code.Take(6).ToArray(), new[] { "show GMPage", "wait 2" },
                wrongOrder, new[] { "show GMPage", "wait 2" }, Code, new[] {
                "input InputAction 6", "click btn_Change", "show lbl_ActionLevel", "click btn_Next", "show lbl_ActionLevel", "click btn_Clear", "show lbl_ActionLevel",
                "select SceneDropdown Dusk", "show light_Dusk", "select CropsDropdown Carrot", "show GressRoot",
                "select RotateDropdown Angle_Right", "show Player", "select MirrorDropdown UD", "show Player",
                "input InputAddCoin 500", "click btn_AddCoin", "wait 2", "show lbl_Coin", "click btn_ClearCoin",
                "select BuildDropdown House", "input InputBuildLevel 3", "click btn_ChangeBuildLevel", "input InputBuildProduct 10", "click btn_ChangeBuildProduct", "show lbl_Product",
                "input InputActionReward 2", "click btn_ChangeReward", "show lbl_RewardAction", "click btn_NextReward", "show lbl_RewardAction", "show GressRoot",
                "input InputAction 6", "click btn_Change", "toggle toggleDog on", "frames 2", "show DogGuideUi", "show DogControl", "click btn_ok",
                "toggle toggleDog off", "toggle toggleDog on", "frames 2", "show DogGuideUi", "toggle toggleRabbit on",
                "click btn_Close", "show GMPage", "wait 4", "click btn_TapToContinue", "wait 2", "show GamePlayUI" });
            Assert.DoesNotContain("Error", output);
            // Half the code, a 2 s pause and the other half open nothing, nor does a wrong order; the whole code does.
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(output, "error: no active object GMPage").Count);
            Assert.Contains("lbl_ActionLevel \"6\"\nlbl_ActionLevel \"7\"\nlbl_ActionLevel \"1\"", output);
            Assert.Contains("light_Dusk @(", output);
            Assert.Contains("Carrot_0", output);
            // L01's start (-2, -2.5) turned right is at (-2, 1.5); mirrored up-down, then turned, at (2, 1.5).
            Assert.Contains("Player @(-2, 0, 1.5)", output);
            Assert.Contains("Player @(2, 0, 1.5)", output);
            Assert.Contains("lbl_Coin \"516\"", output);
            Assert.Contains("lbl_Product \"10\"", output);
            Assert.Contains("lbl_RewardAction \"RewardAction 2\"\nlbl_RewardAction \"RewardAction 3\"", output);
            Assert.Contains("grass_01_g", output);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "Title_Text \"Watch out for the dog!\""));
            Assert.Contains("A_dog_0", output);
            // The page closes; continue plays the level the GM set instead of the next one.
            Assert.Contains("lbl_ActionLevel \"LEVEL 6\"", output);
            string prefs = p.Prefs;
            Assert.DoesNotContain("BuildGuide6", prefs);
            Assert.Contains("\"DogGuide\": 1", prefs);
            Assert.Contains("\"BuildTypeHouse\": 3", prefs);
            Assert.Contains("\"Coin\": 0", prefs);
            Assert.Contains("\"CurActionLevel\": 6", prefs);
        }

        [Fact]
        public void TheDogMeetingTheMowerFailsTheLevelThenReviveGoesOnRetryReplaysAndMainLeaves()
        {
            // Level 2 with the GM dog (the page left open): it stands on the mower's row, so driving right meets it.
            string[] fail = ClearL01.Concat(Code).Concat(new[] { "wait 4", "click btn_TapToContinue", "wait 2", "toggle toggleDog on", "swipe right", "wait 2", "show" }).ToArray();

            using Player revive = NewPlayer();
            string output = Run(revive, fail, new[] { "click btn_Revive", "frames 5", "show", "swipe right", "wait 2", "show Player" });
            Assert.DoesNotContain("Error", output);
            Assert.Contains("ResultFailUI", output);
            Assert.Contains("lbl_ActionLevel \"LEVEL 2\"", output);
            Assert.Contains("btn_Revive [result_btn_revive] (button)", output);
            Assert.Contains("[ad] Revive", output);
            string after = output.Substring(output.IndexOf("[ad] Revive"));
            Assert.DoesNotContain("ResultFailUI", after);
            Assert.Contains("GamePlayUI", after);
            // The mower stopped at the dog (x 0.4) and drives on to the row's end.
            Assert.Contains("Player @(2, 0, -3)", after);

            // Retry rebuilds level 2; three more GM dogs put one on the mower's row again, and Main leaves.
            using Player retry = NewPlayer();
            output = Run(retry, fail, new[] { "click Retry_btn", "frames 3", "show GamePlayUI", "show Player",
                "toggle toggleDog off", "toggle toggleDog on", "toggle toggleDog off", "toggle toggleDog on", "toggle toggleDog off", "toggle toggleDog on",
                "swipe right", "wait 2", "show ResultFailUI", "click btn_Main", "frames 3", "show" });
            Assert.DoesNotContain("Error", output);
            after = output.Substring(output.IndexOf("ResultFailUI"));
            Assert.Contains("lbl_ActionLevel \"LEVEL 2\"", after.Substring(after.IndexOf("GamePlayUI")));
            Assert.Contains("Player @(-2, 0, -3)", after);
            after = after.Substring(after.IndexOf("Player @(-2, 0, -3)"));
            Assert.Contains("ResultFailUI", after);
            Assert.Contains("btn_Start [home_btn_start] (button)", after);
        }
    }
}
