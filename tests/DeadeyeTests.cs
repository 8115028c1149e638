using System;
using System.IO;
using Xunit;

namespace Deadeye.Tests
{
    // Each test runs the stand-in host on the mod's own assembly with typed frames.
    public class DeadeyeTests
    {
        static string Run(string input)
        {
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
    }
}
