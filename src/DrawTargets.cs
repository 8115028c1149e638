using GTA;
using GTA.Math;
using GTA.Native;
using System.Drawing;

namespace Deadeye
{
    // Note: This file loops through the targetCoords array in Main (using a public static variable).
    public class DrawTargets : Script
    {
        public DrawTargets()
        {
            Tick += OnTick;
        }

        private void OnTick(object sender, System.EventArgs e)
        {
            var i = 0;
            for (var c = 0; c < Main.targetCoords.Count; c++)
            {
                // Each marker gets its own rising index. The list is read every tick, so a marker
                // vanishes once its target is removed.
                var screen = UI.WorldToScreen(Main.targetCoords[c]);
                if (screen.IsEmpty) continue;
                UI.DrawTexture(@"scripts/Deadeye/UI/dead_eye_x.png", i++, -9999, 50, screen, new Size(20, 20));
            }
        }
    }
}
