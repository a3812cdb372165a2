using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    /// <summary>
    /// Runs the built player as a user does: a fresh persistentDataPath, commands on stdin, and what
    /// it prints and saves to read back.
    /// </summary>
    public sealed class Player : IDisposable
    {
        public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));

        /// <summary>UNITY_RANDOM_SEED of the runs.</summary>
        public string Seed { get; set; } = "7";

        public Player() { Directory.CreateDirectory(DataPath); }

        /// <summary>Runs one start of the game with the given command lines; returns its output.</summary>
        public string Run(params string[] commands)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "UnityPlayer.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = DataPath,
            };
            info.Environment["UNITY_PERSISTENT_DATA_PATH"] = DataPath;
            info.Environment["UNITY_DATA_PATH"] = Path.Combine(DataPath, "Assets");
            info.Environment["UNITY_RANDOM_SEED"] = Seed;
            using Process process = Process.Start(info);
            var stderr = process.StandardError.ReadToEndAsync();
            var stdout = process.StandardOutput.ReadToEndAsync();
            foreach (string command in commands) process.StandardInput.WriteLine(command);
            process.StandardInput.Close();
            if (!process.WaitForExit(120000)) { process.Kill(); throw new TimeoutException("player did not quit"); }
            return stdout.Result + stderr.Result;
        }

        /// <summary>The swipes that clear level 1's map (L01), each followed by a wait for the mower to stop.</summary>
        public static readonly string[] ClearL01 = { "swipe right", "wait 2", "swipe up", "wait 2", "swipe left", "wait 2", "swipe up", "wait 2", "swipe right", "wait 2" };

        /// <summary>Writes a save for the next run: JSON members of its ints, floats and strings.</summary>
        public void Save(string ints, string floats = "", string strings = "") =>
            File.WriteAllText(Path.Combine(DataPath, "PlayerPrefs.json"), "{\"ints\": {" + ints + "}, \"floats\": {" + floats + "}, \"strings\": {" + strings + "}}");

        /// <summary>The saved PlayerPrefs file's text.</summary>
        public string Prefs => File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json"));

        public void Dispose()
        {
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
