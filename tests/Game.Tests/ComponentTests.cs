/*
 * Exercises components that prefabs add or that code outside a screen calls. Most tests drive them
 * in-process by stepping the static engine loop frame by frame, then assert on scales, labels,
 * animator states, vertex colours, spawned root objects and written files. Each in-process test
 * starts with EngineLoop.Reset so frames queued by an earlier test do not run into it. Tests that
 * need tables build a fresh, inactive Singleton through Hub. One test instead runs a scripted
 * Player session and reads its printed `show` output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The parts that prefabs add or that code other than a screen calls: most run in-process on the
    /// engine frame loop (one collection, since the loop and Singleton.Instance are static).
    /// </summary>
    [Collection("EngineLoop")]
    public class ComponentTests
    {
        /// <summary>
        /// Advances the engine loop by count frames, one Step each; a count of zero or less steps
        /// nothing.
        /// </summary>
        static void Frames(int count) { for (int i = 0; i < count; i++) EngineLoop.Step(); }

        /// <summary>A Singleton whose Awake has not run (its object is inactive), holding the tables.</summary>
        static Singleton Hub()
        {
            GameObject go = new GameObject("Singleton");
            // Deactivating before AddComponent keeps the Singleton's Awake from running, so
            // Instance is assigned by hand and the tables are loaded by the explicit Init call.
            go.SetActive(false);
            // Instance is static, so each call replaces the hub that every later test and
            // component reaches.
            Singleton.Instance = go.AddComponent<Singleton>();
            TableMgr.Instance.Init();
            return Singleton.Instance;
        }

        [Fact]
        public void ButtonScaleShrinksWhilePressedAndReturnsOnRelease()
        {
            EngineLoop.Reset();
            GameObject go = new GameObject("btn_ok");
            go.AddComponent<Button>();
            go.AddComponent<ButtonScale>();
            // Only Button and ButtonScale are added, so the EventTrigger read here comes with
            // ButtonScale; the handlers are called with null event data.
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            trigger.OnPointerDown(null);
            Frames(2);
            // Two frames after the press the scale is only part way down, which shows the shrink
            // is spread over frames rather than applied at once.
            Assert.InRange(go.transform.localScale.x, 0.9f, 0.99f);
            Frames(6);
            // Eight frames in, the shrink has settled at 0.9, compared to three decimals.
            Assert.Equal(0.9f, go.transform.localScale.x, 3);
            trigger.OnPointerUp(null);
            Frames(8);
            // Eight frames after release the scale is back at 1.
            Assert.Equal(1f, go.transform.localScale.x, 3);
        }

        [Fact]
        public void LanguageTextFillsItsLabelOnAwakeAndAgainOnUpdateLanguage()
        {
            EngineLoop.Reset();
            Singleton hub = Hub();
            GameObject go = new GameObject("lbl_Upgrade");
            // The object stays inactive while LanguageText is added so key is set before Awake
            // runs; activating it then runs Awake, which fills the label.
            go.SetActive(false);
            Text text = go.AddComponent<Text>();
            text.text = "?";
            go.AddComponent<LanguageText>().key = 10009;
            go.SetActive(true);
            Assert.Equal("UPGRADE", text.text);
            // Resetting the label to "?" proves that the UpdateLanguage event, and not leftover
            // text, refills it.
            text.text = "?";
            hub.m_EventMgr.DisEvent(EventName.UpdateLanguage);
            Assert.Equal("UPGRADE", text.text);
        }

        [Fact]
        public void AnimationToolsHoldsEachStateForKeepTimeInOrderOrAtRandom()
        {
            EngineLoop.Reset();
            GameObject go = new GameObject("Dog");
            go.SetActive(false);
            Animator animator = go.AddComponent<Animator>();
            AnimationTools tools = go.AddComponent<AnimationTools>();
            tools.listAnimation.Add(new AnimationInfo { aniName = "Idle", keepTime = 30 });
            tools.listAnimation.Add(new AnimationInfo { aniName = "Run", keepTime = 15 });
            tools.listAnimation.Add(new AnimationInfo { aniName = "Eat", keepTime = 60 });
            go.SetActive(true);
            // The first state is not played on activation: Idle's 30 frames run out first, then
            // Run plays for 15 and Eat for 60. Frames 28 show nothing, 31 and 43 show Run, 46 and
            // 103 show Eat, and 106 shows Idle again.
            Frames(28);
            Assert.Null(animator.m_State);
            Frames(3);
            Assert.Equal("Run", animator.m_State);
            Frames(12);
            Assert.Equal("Run", animator.m_State);
            Frames(3);
            Assert.Equal("Eat", animator.m_State);
            Frames(57);
            Assert.Equal("Eat", animator.m_State);
            Frames(3);
            Assert.Equal("Idle", animator.m_State);

            tools.IsRandom = true;
            // Seeding makes the random picks repeat, so the 600-frame sample gives the same set on
            // every run.
            UnityEngine.Random.InitState(3);
            HashSet<string> seen = new HashSet<string>();
            for (int i = 0; i < 600; i++) { Frames(1); seen.Add(animator.m_State); }
            // Random mode must show at least two states, and only names from the list.
            Assert.True(seen.Count > 1);
            Assert.Subset(new HashSet<string> { "Idle", "Run", "Eat" }, seen);
        }

        [Fact]
        public void GradientBlendsVertexColoursFromBottomToTopAboutItsCenter()
        {
            EngineLoop.Reset();
            UnityEngine.UI.Gradient gradient = new GameObject("Title").AddComponent<UnityEngine.UI.Gradient>();
            gradient.bottomColor = new Color32(0, 0, 255, 255);
            gradient.topColor = new Color32(255, 0, 0, 255);
            VertexHelper vh = new VertexHelper();
            // Heights 0, 25, 50 and 100 are fractions 0, 0.25, 0.5 and 1 of the span. At 0.25, 255
            // × 0.25 = 63.75 gives red 63 and 255 × 0.75 = 191.25 gives blue 191, so the expected
            // bytes drop the fraction.
            foreach (float y in new[] { 0f, 25f, 50f, 100f }) vh.AddVert(new UIVertex { position = new Vector3(0, y, 0) });
            gradient.ModifyMesh(vh);
            // Each vertex is read back by index through PopulateUIVertex after ModifyMesh has
            // rewritten the colours.
            Color32[] colours = Enumerable.Range(0, 4).Select(i => { UIVertex v = new UIVertex(); vh.PopulateUIVertex(ref v, i); return v.color; }).ToArray();
            Assert.Equal("RGBA(0, 0, 255, 255)", colours[0].ToString());
            Assert.Equal("RGBA(63, 0, 191, 255)", colours[1].ToString());
            Assert.Equal("RGBA(127, 0, 127, 255)", colours[2].ToString());
            Assert.Equal("RGBA(255, 0, 0, 255)", colours[3].ToString());
        }

        [Fact]
        public void Benchmark03SpawnsItsLabelsAsTextMeshProOrTextMesh()
        {
            EngineLoop.Reset();
            TMPro.Examples.Benchmark03 pro = new GameObject("Benchmark").AddComponent<TMPro.Examples.Benchmark03>();
            pro.NumberOfNPC = 3;
            TMPro.Examples.Benchmark03 legacy = new GameObject("Benchmark").AddComponent<TMPro.Examples.Benchmark03>();
            // SpawnType 1 selects legacy TextMesh labels; the other instance keeps its default and
            // spawns TextMeshPro labels.
            legacy.SpawnType = 1;
            legacy.NumberOfNPC = 2;
            legacy.TheFont = Resources.Load<Font>("Font/mover1");
            // One frame lets both instances spawn, and every label becomes a scene root object.
            Frames(1);
            GameObject[] roots = SceneManager.GetRootObjects();
            Assert.Equal(3, roots.Count(r => r.GetComponent<TMPro.TextMeshPro>()?.text == "@"));
            TextMesh[] meshes = roots.Select(r => r.GetComponent<TextMesh>()).Where(t => t != null).ToArray();
            Assert.Equal(2, meshes.Length);
            // Each legacy label is expected to carry the "@" text, font size 96, the loaded font
            // and a renderer material.
            Assert.All(meshes, t => Assert.True(t.text == "@" && t.fontSize == 96 && t.font == legacy.TheFont && t.GetComponent<MeshRenderer>().sharedMaterial != null));
        }

        [Fact]
        public void UILoopListEzampleLaysOutItsNumbersAndLogsThePickedItem()
        {
            EngineLoop.Reset();
            GameObject go = new GameObject("LoopList");
            // The viewport is 600 by 500. Six items numbered 0 to 5 are expected, with the sixth
            // at y -500, which puts the items 100 units apart going down.
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 500);
            UILoopList list = go.AddComponent<UILoopList>();
            go.AddComponent<UILoopListEzample>().uiList = list;
            Frames(1);
            UILoopItem[] items = go.GetComponentsInChildren<UILoopItem>();
            Assert.Equal(6, items.Length);
            Assert.Equal(new object[] { 0, 1, 2, 3, 4, 5 }, items.Select(i => i.GetData()));
            Assert.Equal(-500f, ((RectTransform)items[5].transform).anchoredPosition.y);

            // Console output is redirected to capture the pick log, and the finally restores it so
            // a throwing Select cannot leave the console redirected for other tests.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            // 500 is far past the six items built; the log line must still report that data value.
            try { list.Select(500); }
            finally { Console.SetOut(console); }
            Assert.Contains("选择的单元数据为:500", log.ToString());
        }

        [Fact]
        public void SmallAdSitsOnTheMainMenuFromLevelTenAndOnTheResultScreenAndNoAdRequestGoesOutAtStart()
        {
            using Player player = new Player();
            string prefs = Path.Combine(player.DataPath, "PlayerPrefs.json");
            // Level 9 with the first guides seen: the menu shows no small ad, but the result
            // screen after clearing L01 does.
            player.Save("\"CurActionLevel\": 9, \"ActionLevel\": 1, \"BuildGuide1\": 1, \"BuildGuide6\": 1");
            // Splitting on the show header gives three parts: text before the first show, the menu
            // show, and the result-screen show.
            string[] level9 = player.Run(new[] { "show SmallAdPos", "click btn_Start", "frames 3" }.Concat(Player.ClearL01)
                .Concat(new[] { "wait 2", "show SmallAdPos", "quit" }).ToArray()).Split("SmallAdPos\n");
            Assert.Equal(3, level9.Length);
            Assert.DoesNotContain("SmallAd [", level9[1]);
            Assert.Contains("  SmallAd [SmallAd]", level9[2]);

            // The prefs file is rewritten directly with only an ints section, so this run starts
            // at level 10.
            File.WriteAllText(prefs, "{\"ints\": {\"CurActionLevel\": 10}}");
            string level10 = player.Run("show SmallAdPos", "show SmallAdMgr", "show btn_Start", "quit");
            Assert.Contains("  SmallAd [SmallAd]", level10);
            Assert.Contains("SmallAdMgr", level10);
            // SmallAdMgr exists but no SmallAdWWW object does, so no ad request is made at start.
            Assert.DoesNotContain("SmallAdWWW", level10);
            Assert.Contains("Text \"PLAY\"", level10);
            // "rror" matches both "Error" and "error".
            Assert.DoesNotContain("rror", level10);
        }

        [Fact]
        public void WriteTextWritesTheOilLogAndTheMapReportsFromTheShippedMaps()
        {
            EngineLoop.Reset();
            // A unique temp root receives both data paths through environment variables; the
            // finally clears them and deletes the folder, so later tests see the defaults again.
            string root = Path.Combine(Path.GetTempPath(), "writetext-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", root);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(root, "Assets"));
            try
            {
                WriteText writeText = Hub().m_WriteText;
                // One line is kept per level, and a later write for a level replaces its value:
                // level 1, written 30, then 40, then 20, ends as "1,20".
                writeText.WriteActionInfo(1, 30);
                writeText.WriteActionInfo(1, 40);
                writeText.WriteActionInfo(2, 25);
                writeText.WriteActionInfo(1, 20);
                Assert.Equal("1,20\n2,25\n", File.ReadAllText(Path.Combine(root, "GameLog.txt")));

                writeText.InitGressCount();
                string gress = File.ReadAllText(Path.Combine(root, "Assets", "gressData.txt"));
                // The report lists a count for each level and ends with an allGress total.
                Assert.StartsWith("1,16\n2,25\n3,29\n", gress);
                Assert.EndsWith("16,235\nallGress,1209", gress);

                writeText.ChangeMapHeightWidth();
                string map = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "ActionAsset", "L16.txt"));
                // The rewritten L16 must equal the shipped map with its trailing newlines trimmed,
                // and all 16 maps are written.
                Assert.Equal(map.TrimEnd('\n'), File.ReadAllText(Path.Combine(root, "NewAction", "L16.txt")));
                Assert.Equal(16, Directory.GetFiles(Path.Combine(root, "NewAction")).Length);

                writeText.GetMapMaxHeightWidth();
                Assert.Equal("Height - 30\nWidth - 12", File.ReadAllText(Path.Combine(root, "NewAction", "MaxHeightWidth.txt")));
                writeText.CheckRepeatMap();
                // An empty report means no two shipped maps repeat.
                Assert.Equal("", File.ReadAllText(Path.Combine(root, "NewAction", "CheckRepeatMap.txt")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
                Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
                Directory.Delete(root, true);
            }
        }
    }
}
