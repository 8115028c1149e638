// Stand-in for the game's script host (ScriptHookVDotNet 2): the Script base class, and the host
// that loads a mod and runs one frame per typed line.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;

        public void Wait(int ms)
        {
            Thread.Sleep(ms);
        }

        public static void Yield()
        {
        }

        // The host: loads the mod named by args[0] and creates its scripts. Each line of standard
        // input is a frame: "aim X Y Z" points the camera, a Control name presses it, a Keys name
        // raises KeyDown; then every script ticks.
        public static class Host
        {
            public static void Main(string[] args)
            {
                var scripts = Assembly.LoadFrom(args[0]).GetTypes()
                    .Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract)
                    .Select(t => (Script)Activator.CreateInstance(t)).ToList();
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    var words = line.Trim().Split(' ');
                    Control control;
                    Keys key;
                    if (words[0] == "aim" && words.Length == 4)
                    {
                        var at = new Math.Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
                        GameplayCamera.Direction = Math.Vector3.Normalize(at - GameplayCamera.Position);
                    }
                    else if (Enum.TryParse(words[0], true, out control))
                    {
                        Game.pressed = control;
                    }
                    else if (Enum.TryParse(words[0], true, out key))
                    {
                        scripts.ForEach(s => s.KeyDown?.Invoke(s, new KeyEventArgs(key)));
                    }
                    scripts.ForEach(s => s.Tick?.Invoke(s, EventArgs.Empty));
                    Game.pressed = null;
                }
            }
        }
    }
}
