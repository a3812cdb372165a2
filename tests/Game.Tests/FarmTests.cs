/*
 * Plays the farm side of the game end to end. Each test saves a prefs file through Player, runs a
 * scripted session of clicks, taps, swipes, waits and `show` commands, and then checks the printed
 * object tree and the saved prefs. Shows splits that output back into one entry per `show`, so an
 * assertion can target a given moment, such as a timer before and after a tap. Most saves include
 * AllGuidesSeen so no guide step interrupts the script; the guide test leaves it out so that every
 * step shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class FarmTests
    {
        /// <summary>Every farm guide step already seen, so none stops the mower or covers the farm.</summary>
        const string AllGuidesSeen = "\"BuildGuide1\":1,\"BuildGuide2\":1,\"BuildGuide3\":1,\"BuildGuide4\":1,\"BuildGuide5\":1,\"BuildGuide6\":1,\"BuildGuide7\":1,\"BuildGuide8\":1,\"BuildGuide9\":1";

        /// <summary>What each `show name` printed, in order: its lines, or "none" when name was not there.</summary>
        static List<string> Shows(string output, string name)
        {
            List<string> shows = new List<string>();
            // Carriage returns are removed first, so output with either line ending splits the
            // same way.
            foreach (string line in output.Replace("\r", "").Split('\n'))
            {
                // Only a line exactly equal to name starts an entry, and the missing-object error
                // records "none". Every indented line then joins the latest entry unless that
                // entry is "none", including children printed by later shows of other objects.
                // Lines before the first header are ignored. For example, "LowLayer", "
                // spr_Light" and then the LowLayer error give ["LowLayer\n  spr_Light", "none"].
                if (line == name) shows.Add(line);
                else if (line == "error: no active object " + name) shows.Add("none");
                else if (line.StartsWith(" ") && shows.Count > 0 && shows[shows.Count - 1] != "none") shows[shows.Count - 1] += "\n" + line;
            }
            return shows;
        }

        [Fact]
        public void ChangeViewMovesTheCameraOutToTheFarmStopsTheMowerAndComesBack()
        {
            using Player p = new Player();
            // With no coins, nothing on the farm is affordable, so only the view switch is tested.
            p.Save(AllGuidesSeen, "\"Coin\":0");
            string output = p.Run("click btn_Start", "wait 2", "show Main Camera",
                "click btn_ChangeView", "wait 2", "show Main Camera", "show btn_ChangeView", "swipe right", "wait 2", "show Player",
                "click btn_ChangeView", "wait 2", "show Main Camera", "show btn_ChangeView", "swipe right", "wait 2", "show Player", "quit");
            Assert.DoesNotContain("rror", output);
            Assert.Contains("[analytics] IntoFarmModel", output);
            // The farm view puts the camera at (0, 84.5, -60.94), and the btn_ChangeView icon
            // becomes the pasture icon there.
            Assert.Contains("Main Camera @(0, 84.5, -60.94)", output);
            Assert.Contains("btn_ChangeView [icon_pasture] (button)", output);
            // A swipe on the farm view leaves the mower at its start, x -2; the same swipe after
            // returning drives it to x 2.
            Assert.Contains("Player @(-2, 0, -2.5)", output);
            Assert.Contains("[analytics] IntoCutModel", output);
            int cut = output.IndexOf("Main Camera @(0, 17.74, -13.67)");
            // The mowing-view camera position must appear twice: before the switch and after
            // coming back.
            Assert.True(cut >= 0 && output.IndexOf("Main Camera @(0, 17.74, -13.67)", cut + 1) > cut, output);
            Assert.Contains("btn_ChangeView [icon_farm] (button)", output);
            Assert.Contains("Player @(2, 0, -2.5)", output);
        }

        [Fact]
        public void TappingABuildingOpensItsUpgradeWhichPaysRaisesTheLevelAndTheCoinsPerCropOnlyWhenAffordable()
        {
            using Player p = new Player();
            // With 25 coins, the House upgrade costing 10 is paid and leaves 15.
            p.Save(AllGuidesSeen, "\"Coin\":25");
            string output = p.Run("click btn_Start", "frames 3", "click btn_ChangeView", "wait 1",
                "tap Pos_House", "show UpgradeUI", "click btn_upgrade", "show UpgradeUI", "wait 1.5", "click btn_close", "show Pos_House",
                "tap Pos_Windmill", "show btn_upgrade", "click btn_upgrade", "click btn_close",
                "click btn_ChangeView", "wait 1", "swipe right", "wait 3", "show Glass", "quit");
            Assert.Contains("lbl_Level \"LEVEL 0\"", output);
            Assert.Contains("lbl_AttributeTitle \"Coins per Crop\"", output);
            // Before paying, the House cost reads 10 at LEVEL 0; after paying it reads LEVEL 1, +1
            // coin per crop and a next cost of 40.
            Assert.Contains("numtext \"10\"", output);
            Assert.Contains("lbl_Level \"LEVEL 1\"", output);
            Assert.Contains("lbl_Attribute \"+1\"", output);
            Assert.Contains("numtext \"40\"", output);
            // The upgraded House model and its level-up effect both appear at the House position.
            Assert.Contains("House_1 @(0, 0, 10)", output);
            Assert.Contains("E_liveup_build @(0, 0, 10)", output);
            // Windmill costs 20 and 15 are left: the button is off and nothing is paid.
            Assert.Contains("btn_upgrade [btn_bg_yellow] (button, off)", output);
            // The disabled button cannot be clicked, so the click prints this error instead of
            // paying.
            Assert.Contains("error: no active Button btn_upgrade", output);
            // Four crops on the first row now pay 2 each.
            Assert.Contains("Text_glass \"23\"", output);
            // Only the House level is saved; the Windmill has no prefs entry because it was never
            // raised.
            Assert.Contains("\"BuildTypeHouse\": 1", p.Prefs);
            Assert.DoesNotContain("BuildTypeWindmill", p.Prefs);
        }

        [Fact]
        public void ABigMapMovesTheBuildingsClearOfThePlotAndTheirCollidersWithThem()
        {
            using Player p = new Player();
            p.Save(AllGuidesSeen + ",\"ActionLevel\":15,\"CurActionLevel\":15", "\"Coin\":0");
            string output = p.Run("click btn_Start", "frames 3", "show Pos_House", "show Pos_Shed", "show Pos_Pets", "show Pos_Chicken",
                "click btn_ChangeView", "wait 1", "tap Pos_Chicken", "show Image_build", "quit");
            // L15 is 11 wide and 27 tall: past 8 and 13 the sides move out 1.5 and the ends 7.
            Assert.Contains("Pos_House @(0, 0, 17)", output);
            Assert.Contains("Pos_Shed @(-8.5, 0, 9.5)", output);
            Assert.Contains("Pos_Pets @(8.5, 0, 9.5)", output);
            Assert.Contains("Pos_Chicken @(-3, 0, -17)", output);
            // Tapping Pos_Chicken at its moved spot still opens the Chicken upgrade, so its
            // collider moved with it.
            Assert.Contains("Image_build [Chicken_0]", output);
        }

        [Fact]
        public void AnAnimalBuildingWhoseTimerRanOutPaysWithTheAnimalBonusOnATapAndStartsTheNextCycle()
        {
            using Player p = new Player();
            // The Chicken timer started 120 seconds ago, so it has already run out when the level
            // opens.
            long begin = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 120;
            // The begin time is saved as a quoted string in the third group passed to Save.
            p.Save(AllGuidesSeen + ",\"BuildTypeChicken\":1,\"BuildTypePets\":1", "", "\"BuildBeginTimeChicken\":\"" + begin + "\"");
            string output = p.Run("click btn_Start", "frames 3", "show btn_ChangeView", "click btn_ChangeView", "wait 1", "show LowLayer",
                "tap Pos_Chicken", "wait 6", "show LowLayer", "show Glass", "click btn_ChangeView", "show btn_ChangeView", "quit");
            // Only shows of the HUD button with the farm icon count: the first is printed before
            // entering the farm and carries the coin hint, the second is printed after returning.
            List<string> hud = Shows(output, "btn_ChangeView [icon_farm] (button)");
            Assert.Contains("Image_CoinUp", hud[0]);
            Assert.DoesNotContain("Image_CoinUp", hud[1]);
            List<string> timer = Shows(output, "LowLayer");
            Assert.Contains("spr_Light", timer[0]);
            // After the tap the timer shows the paid 11 coins and the loading sprite in place of
            // the light, and the Chicken cycle count is saved as 1.
            Assert.Contains("lbl_Coin \"11\"", timer[1]);
            Assert.Contains("spr_Loading", timer[1]);
            Assert.Contains("\"BuildTimesChicken\": 1", p.Prefs);
            Assert.Contains("Text_glass \"11\"", output);
        }

        [Fact]
        public void AFieldOpensAtItsLevelAndTheWatchedPlantAdRaisesIt()
        {
            using Player p = new Player();
            p.Save(AllGuidesSeen + ",\"ActionLevel\":2,\"CurActionLevel\":2", "\"Coin\":0");
            string output = p.Run("click btn_Start", "frames 3", "click btn_ChangeView", "wait 1", "show Pos_Fields01", "show Pos_Fields02",
                "tap Pos_Fields02", "show PlantPumakinUI", "click btn_CloseNow",
                "tap Pos_Fields01", "show PlantPumakinUI", "click btn_WatchVideo", "frames 5", "show Pos_Fields01", "quit");
            // At level 2 an ad marker sits by Fields01's spot, and Fields02 stays locked until
            // level 4.
            Assert.Contains("Ad @(-11.69, 0.8, 5.5)", output);
            Assert.Contains("lbl_UnLockLevel \"Lv.4\"", output);
            Assert.Contains("Text_lock \"Unlocks at Level 4\"", output);
            Assert.Contains("btn_WatchVideo [btn_bg_yellow] (button)", output);
            Assert.Contains("[ad] Plant", output);
            // Watching the plant ad raises Fields01 to level 1 and saves it.
            Assert.Contains("Fields01_1 @(-12, 0, 6)", output);
            Assert.Contains("\"BuildTypeFields01\": 1", p.Prefs);
        }

        [Fact]
        public void AnAffordableBuildingShowsItsNoticeOnTheFarmAndTheHudShowsTheUpgradeHint()
        {
            using Player p = new Player();
            // 20 coins covers the Car but not Pets.
            p.Save(AllGuidesSeen, "\"Coin\":20");
            string output = p.Run("click btn_Start", "frames 3", "show btn_ChangeView", "show Pos_Car",
                "click btn_ChangeView", "wait 1", "show Pos_Car", "show Pos_Pets", "quit");
            Assert.Contains("Image_BuildUp [icon_build_up]", output);
            int farm = output.IndexOf("[analytics] IntoFarmModel");
            // Before entering the farm only the HUD hint shows; no building notice is printed yet.
            Assert.DoesNotContain("LevelUpNotice", output.Substring(0, farm));
            // Car costs 15 and shows its notice; Pets costs 25 and does not.
            string[] after = output.Substring(farm).Split("Pos_Pets");
            Assert.Contains("LevelUpNotice @(-4.5, 0, 9.5)", after[0]);
            Assert.DoesNotContain("LevelUpNotice", after[1]);
        }

        [Fact]
        public void TheFarmGuidesEachShowOnceFromTheFirstUpgradeToTheWayBack()
        {
            using Player p = new Player();
            // Nothing is saved first, so every guide step is unseen and each one shows as the
            // script reaches it.
            string output = p.Run("click btn_Start", "frames 3", "show GuideUI", "click btn_ok",
                "swipe right", "wait 2", "swipe up", "wait 2", "swipe left", "wait 2", "swipe up", "wait 2", "show GuideUI",
                "click btn_ChangeView", "show GuideUI", "wait 1.5", "show GuideUI",
                "tap Pos_House", "show GuideUI", "click btn_upgrade", "show GuideUI", "wait 1.5", "click btn_close", "show GuideUI",
                "click btn_ok", "show GuideUI", "click btn_ok", "show GuideUI", "click btn_ChangeView", "show GuideUI",
                "click btn_ChangeView", "wait 1.5", "tap Pos_House", "show GuideUI", "quit");
            // By the end all nine guide steps are saved as seen.
            for (int i = 1; i <= 9; i++) Assert.Contains("\"BuildGuide" + i + "\": 1", p.Prefs);
            List<string> shown = Shows(output, "GuideUI");
            // Steps 1, 6, 7, 2, 4, 5, 9, 3, 8, then none: 8 closes on the way back and none shows again.
            Assert.Equal(11, shown.Count);
            Assert.Contains("Title_Text \"Swipe", shown[0]);
            Assert.Contains("Mask_guide3", shown[1]);
            Assert.DoesNotContain("Image_guide3", shown[2]);
            Assert.Contains("Image_guide3", shown[3]);
            Assert.Contains("Mask_guide3", shown[4]);
            Assert.Contains("Mask_guide3", shown[5]);
            Assert.Contains("Title_Text_9", shown[6]);
            Assert.Contains("Title_Text_3", shown[7]);
            Assert.Contains("Mask_guide3", shown[8]);
            // Neither the show after returning nor the later House tap finds a guide.
            Assert.Equal("none", shown[9]);
            Assert.Equal("none", shown[10]);
            Assert.Contains("\"BuildTypeHouse\": 1", p.Prefs);
        }
    }
}
