/*
 * Reads the toggle key from scripts\Deadeye.ini into a static field, using J when the setting is
 * absent.
 */
using GTA;
using System.Windows.Forms;

namespace Deadeye
{
    public class Settings : Script
    {
        // Load the Deadeye.ini file.
        private ScriptSettings iniFile;
        
        public static Keys toggleKey;
        
        public Settings()
		{
            iniFile = ScriptSettings.Load(@"scripts\Deadeye.ini");
            toggleKey = iniFile.GetValue<Keys>("keys", "toggle_key", Keys.J);
		}
	}
}
