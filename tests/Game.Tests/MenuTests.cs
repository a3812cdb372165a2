/*
 * Checks the main-menu screens, mostly through scripted Player sessions whose printed output and
 * saved prefs are asserted on. A second Run on the same Player reuses its prefs, which is how
 * settings are shown to survive a restart. The in-process test uses RunInProcess instead: it
 * points the engine data paths at the player's folder, feeds Program.Main a ScriptReader in place
 * of standard input and captures standard output. Action items in that script run between
 * commands, so the test can set the store to pay and read the music volumes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// In the EngineLoop collection because RunInProcess resets the static engine loop and runs
    /// Program.Main in this process.
    /// </summary>
    [Collection("EngineLoop")]
    public class MenuTests
    {
        [Fact]
        public void SettingSlidesInAndOutAndGdprOpensThePrivacyPage()
        {
            using Player player = new Player();
            string output = player.Run("show SettingRoot", "click btn_Setting", "frames 15", "show SettingRoot", "click btn_Gdpr",
                "click btn_Setting", "show SettingRoot", "frames 15", "show SettingRoot", "quit");
            // The split gives five parts: the preamble, then the shows before opening, while open,
            // right after the close click, and 15 frames later.
            string[] shows = output.Split("SettingRoot\n");
            Assert.Equal(5, shows.Length);
            Assert.DoesNotContain("btn_Sound", shows[1]);
            Assert.Contains("btn_Sound [home_page_icon_sound_on] (button)", shows[2]);
            // The Gdpr click falls after the open show, so its OpenURL line lands in that part.
            Assert.Contains("OpenURL https://games.example/privacy", shows[2]);
            // Right after the close click the panel is still on screen; 15 frames later it is
            // gone.
            Assert.Contains("btn_Language", shows[3]);
            Assert.DoesNotContain("btn_Sound", shows[4]);
        }

        [Fact]
        public void SoundAndVibrationTurnOffAndStayOffAfterARestart()
        {
            using Player player = new Player();
            player.Save("\"BuildGuide1\": 1, \"BuildGuide6\": 1");
            string output = player.Run("click btn_Setting", "frames 15", "click btn_Sound", "click btn_MobleShake", "wait 2",
                "click btn_Setting", "show AudioSource", "show Setting", "quit");
            Assert.Contains("[analytics] Setting SoundOff", output);
            Assert.Contains("[analytics] Setting shakeOff", output);
            // With sound off, the music object is inactive after reopening settings.
            Assert.Contains("error: no active object AudioSource", output);
            Assert.Contains("btn_Sound [home_page_icon_sound_off]", output);
            Assert.Contains("btn_MobleShake [home_page_icon_vibration_off]", output);
            Assert.Contains("\"Sound\": 0", player.Prefs);
            Assert.Contains("\"Music\": 0", player.Prefs);
            Assert.Contains("\"MobelShake\": 0", player.Prefs);

            // The second Run on the same prefs acts as a restart: the icons must still read off
            // before Sound is turned back on.
            string again = player.Run("click btn_Setting", "frames 15", "show Setting", "click btn_Sound", "click btn_Setting",
                "show AudioSource", "click btn_Start", "frames 3", "swipe right", "wait 2", "quit");
            // Vibration stays off, so driving the mower prints no vibrate line.
            Assert.DoesNotContain("[vibrate]", again);
            Assert.Contains("btn_Sound [home_page_icon_sound_off]", again);
            Assert.Contains("btn_MobleShake [home_page_icon_vibration_off]", again);
            Assert.Contains("[analytics] Setting SoundOn", again);
            Assert.Contains("AudioSource @", again);
            Assert.Contains("\"Sound\": 1", player.Prefs);
        }

        [Fact]
        public void LanguagePreviewsTheChoiceAndOkSavesItAndReturnsToTheMainMenu()
        {
            using Player player = new Player();
            string output = player.Run("click btn_Setting", "frames 15", "click btn_Language", "show LanguageUI",
                "toggle toggle_Cn on", "show LanguageUI", "click btn_Ok", "show", "quit");
            // The toggle previews Chinese at once, before OK saves language 2.
            Assert.Contains("toggle_En (on)", output);
            Assert.Contains("lbl_Title \"Language\"", output);
            Assert.Contains("toggle_En (off)", output);
            Assert.Contains("lbl_Title \"语言\"", output);
            Assert.Contains("lbl_Ok \"确定\"", output);
            Assert.Contains("\"language\": 2", player.Prefs);
            // The last Canvas dump is the screen after OK: the main menu, with no language screen.
            string menu = output.Substring(output.LastIndexOf("Canvas", StringComparison.Ordinal));
            Assert.Contains("btn_Start", menu);
            Assert.DoesNotContain("LanguageUI", menu);
            Assert.DoesNotContain("Error:", output);
        }

        [Fact]
        public void UnpaidNoAdsLeavesTheViewAndAdsAndTheBannerShowsEvery20Seconds()
        {
            using Player player = new Player();
            // The store is not set to pay, so the purchase fails and leaves no IsNoAds in the
            // prefs.
            string output = player.Run("click btn_NoAds", "click btn_buy", "frames 2", "show BuyAdUI", "click btn_Cancel",
                "wait 30", "show", "quit");
            Assert.Contains("OnPurchaseFailed: mm_noads", output);
            Assert.Contains("btn_buy", output);
            // Three parts means exactly two banner shows during the session.
            Assert.Equal(3, output.Split("[ad] Banner").Length);
            Assert.Contains("btn_NoAds", output.Substring(output.LastIndexOf("Canvas", StringComparison.Ordinal)));
            Assert.DoesNotContain("BuyAdUI", output.Substring(output.LastIndexOf("Canvas", StringComparison.Ordinal)));
            Assert.DoesNotContain("IsNoAds", player.Prefs);
        }

        [Fact]
        public void RateUsShowsAfterTheResultOfLevel30UntilRated()
        {
            using Player player = new Player();
            player.Save("\"BuildGuide1\": 1, \"BuildGuide6\": 1, \"CurActionLevel\": 30, \"ActionLevel\": 1");
            // Clears L01 while it counts as level 30, then waits for the result screen.
            string[] level30 = new[] { "click btn_Start", "frames 3" }.Concat(Player.ClearL01).Append("wait 2").ToArray();
            string output = player.Run(level30.Concat(new[] { "show RateUsUI", "click mask", "show RateUsUI", "quit" }).ToArray());
            Assert.Contains("btn_Click [rate_btn_rate] (button)", output);
            Assert.Contains("error: no active object RateUsUI", output);
            Assert.DoesNotContain("RateUs", player.Prefs);

            // Level 30 is saved again so the rated run reaches the same screen.
            player.Save("\"BuildGuide1\": 1, \"BuildGuide6\": 1, \"CurActionLevel\": 30, \"ActionLevel\": 1");
            string rated = player.Run(level30.Concat(new[] { "click btn_Click", "show RateUsUI", "quit" }).ToArray());
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app", rated);
            Assert.Contains("error: no active object RateUsUI", rated);
            Assert.Contains("\"RateUs\": 1", player.Prefs);

            // This run keeps the rated prefs, so the screen no longer shows.
            string again = player.Run(level30.Concat(new[] { "show RateUsUI", "quit" }).ToArray());
            Assert.Contains("error: no active object RateUsUI", again);
        }

        /// <summary>
        /// Only a test may make the store pay, so the player runs in this process here, with hooks
        /// between its commands.
        /// </summary>
        [Fact]
        public void InProcess_MusicVolumesAndAPaidNoAdsThatEndsTheAds()
        {
            using Player player = new Player();
            // Returns a hook that checks both music sources' volumes when the script reaches it.
            Action volumes(float music1, float music2) => () =>
            {
                Assert.Equal(music1, Singleton.Instance.m_MusicMgr.m_AudioSource.volume);
                Assert.Equal(music2, Singleton.Instance.m_MusicMgr.m_AudioSource2.volume);
            };
            string output = RunInProcess(player.DataPath, new List<object>
            {
                "click btn_Setting", "frames 15", volumes(0.35f, 1f), "click btn_Sound", volumes(0f, 0f), "click btn_Sound", volumes(0.35f, 1f),
                "click btn_NoAds",
                (Action)(() => StandInStore.PayNextPurchase = true),
                "click btn_buy", "frames 2", "show", "quit",
            });
            Assert.Contains("[ad] hide Banner", output);
            Assert.DoesNotContain("OnPurchaseFailed", output);
            Assert.DoesNotContain("BuyAdUI", output);
            Assert.Contains("\"IsNoAds\": 1", player.Prefs);

            // A paid save at level 4: for 25 seconds on the menu and through a level and back, no
            // banner or game-end ad runs and the NoAds button is gone.
            player.Save("\"IsNoAds\": 1, \"BuildGuide1\": 1, \"CurActionLevel\": 4, \"ActionLevel\": 4, \"GameTimes\": 1");
            string again = player.Run("wait 25", "show", "click btn_Start", "frames 3", "click btn_main", "frames 5", "quit");
            Assert.DoesNotContain("[ad] Banner", again);
            Assert.DoesNotContain("[ad] GameEnd", again);
            Assert.DoesNotContain("btn_NoAds", again);
            Assert.Contains("btn_Start", again);
        }

        /// <summary>Runs the player's Main here; an Action item runs between commands, on the game's thread.</summary>
        static string RunInProcess(string dataPath, List<object> script)
        {
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(dataPath, "Assets"));
            // Reset drops any frames left by earlier in-process tests before Main starts.
            UnityEngine.EngineLoop.Reset();
            try
            {
                Console.SetIn(new ScriptReader(script, output));
                Console.SetOut(output);
                // Main runs on this thread, so every hook has run before the finally restores the
                // console.
                Program.Main();
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }
            return output.ToString();
        }

        /// <summary>
        /// Serves the script as standard input: a string is echoed to the captured output and
        /// returned as a command line, and an Action is run and a "#" line is returned in its
        /// place.
        /// </summary>
        sealed class ScriptReader : TextReader
        {
            private readonly Queue<object> m_Script;
            private readonly TextWriter m_Echo;

            public ScriptReader(IEnumerable<object> script, TextWriter echo)
            {
                m_Script = new Queue<object>(script);
                m_Echo = echo;
            }

            public override string ReadLine()
            {
                // An empty queue returns null, which ends the input.
                if (m_Script.Count == 0) return null;
                object item = m_Script.Dequeue();
                if (item is Action hook)
                {
                    hook();
                    return "#";
                }
                // Each command is echoed ahead of whatever it prints, so an assertion can find the
                // output that follows a command.
                m_Echo.WriteLine(item);
                // An item that is neither an Action nor a string fails this cast with
                // InvalidCastException.
                return (string)item;
            }
        }
    }
}
