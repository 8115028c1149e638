using System;
using System.IO;
using GTA.Math;
using Xunit;

namespace Deadeye.Tests
{
    // Each test runs the stand-in host on the mod's own assembly with typed frames, beside the
    // shipped scripts/.
    public class DeadeyeTests
    {
        /// <summary>
        /// Starts deadeye and marks two spots: from the camera at (0, 0, 10), aiming at (0, 10, 0)
        /// and (5, 5, 0) meets the flat ground exactly there.
        /// </summary>
        const string Mark2 = "j\naim 0 10 0\ncover\naim 5 5 0\ncover\n";

        static string Run(string input)
        {
            // targetCoords is static and outlives a run, so it is emptied first.
            Main.targetCoords.Clear();
            var output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            GTA.Script.Host.Main(new[] { typeof(Main).Assembly.Location });
            return output.ToString();
        }

        [Fact]
        public void ToggleKeyStartsAndStopsDeadeye()
        {
            var output = Run("j\nj\n");
            var start = "_START_SCREEN_EFFECT SwitchShortTrevorIn 1000 False\nSET_TIMECYCLE_MODIFIER TrevorColorCodeBasic\n"
                + "SET_PLAYER_INVINCIBLE GTA.Player True\nGive Revolver 6 equipped\nTimeScale 0.1\n";
            var stop = "_STOP_SCREEN_EFFECT SwitchShortTrevorIn\n_START_SCREEN_EFFECT SwitchShortTrevorIn 500 False\n"
                + "CLEAR_TIMECYCLE_MODIFIER\nSET_PLAYER_INVINCIBLE GTA.Player False\nTimeScale 1\n";
            Assert.StartsWith(start, output);
            Assert.EndsWith(stop, output);
        }

        [Theory]
        [InlineData("[keys]\ntoggle_key = K", "k")]
        [InlineData("[keys]", "j")]
        public void ToggleKeyIsReadFromTheIniElseJ(string ini, string key)
        {
            var path = "scripts/Deadeye.ini";
            var shipped = File.ReadAllText(path);
            try
            {
                File.WriteAllText(path, ini);
                // The toggle key's line is cut from "j\nk\n", so only the other key is typed, and
                // it must print nothing.
                Assert.Empty(Run("j\nk\n".Replace(key + "\n", "")));
                Assert.Contains("SwitchShortTrevorIn 1000", Run(key + "\n"));
            }
            finally
            {
                // Restored because the other tests type j and expect it to toggle.
                File.WriteAllText(path, shipped);
            }
        }

        [Fact]
        public void CoverMarksTheAimedSpot()
        {
            // Aiming at (0, 10, 20) points the ray upward, so the raycast distance is negative and
            // no third mark is added.
            Run(Mark2 + "aim 0 10 20\ncover\n");
            Assert.Equal(new[] { new Vector3(0, 10, 0), new Vector3(5, 5, 0) }, Main.targetCoords);
        }

        [Fact]
        public void EveryMarkIsDrawn()
        {
            // The camera is left aimed at (5, 5, 0), so that mark lands at the centre (640, 360);
            // (0, 10, 0) gives x = 640.5 - 640 * 0.577, about 270, on the same row.
            Assert.Contains("DrawTexture scripts/Deadeye/UI/dead_eye_x.png 0 {X=270,Y=360}\n"
                + "DrawTexture scripts/Deadeye/UI/dead_eye_x.png 1 {X=640,Y=360}\n", Run(Mark2 + "\n"));
        }

        [Fact]
        public void AttackFiresAtEachMarkInTurnThenStops()
        {
            var output = Run(Mark2 + "attack\n\n");
            var shot = "TimeScale 0.5\nREQUEST_ANIM_DICT combat@fire_variations@1h@hillbilly\n"
                + "TASK_PLAY_ANIM GTA.Ped combat@fire_variations@1h@hillbilly fire_variation_c 8 -4 -1 9 0 False False False\n";
            // Headings are taken from the player at the origin: towards (0, 10) atan2(0, 10) gives
            // 0, and towards (5, 5) atan2(-5, 5) gives -45, which wraps to 315.
            Assert.Contains(shot + "Heading 0\nShootBullet (0, 0, 10) -> (0, 10, 0) Revolver 100\nTimeScale 0.1\n"
                + shot + "Heading 315\nShootBullet (0, 0, 10) -> (5, 5, 0) Revolver 100\nTimeScale 0.1\nClearAllTasks\n", output);
            // The last frame draws nothing: the fired marks are gone.
            Assert.EndsWith("TimeScale 1\n", output);
            Assert.Empty(Main.targetCoords);
        }

        [Fact]
        public void CoverOutsideDeadeyeAndAttackWithoutMarksDoNothing()
        {
            Run("aim 0 10 0\ncover\n");
            Assert.Empty(Main.targetCoords);
            var output = Run("j\nattack\n");
            Assert.DoesNotContain("ShootBullet", output);
            Assert.EndsWith("DisableFiringThisFrame\n", output);
        }

        [Fact]
        public void GetHashKeyGivesTheGamesHash()
        {
            // The expected number is the one WeaponHash.Revolver holds, so the mod's hash of the
            // name matches that enum value.
            Assert.Equal(unchecked((int)0xC1B3C3D1), "WEAPON_REVOLVER".GetHashKey());
        }
    }
}
