// Stand-in for the game's script host API (ScriptHookVDotNet 2): the player, a world of flat ground
// at height 0, the camera, the screen and the settings file. Each effect prints one line.
using System;
using System.Drawing;
using System.IO;
using GTA.Math;
using IniParser;
using IniParser.Model;

namespace GTA
{
    public enum Control { Attack, Cover }
    public enum WeaponHash : uint { Revolver = 0xC1B3C3D1 }
    public enum IntersectOptions { Everything }

    public static class Game
    {
        // The control typed in this frame.
        internal static Control? pressed;

        public static Player Player { get; } = new Player();
        public static float TimeScale { set => Console.WriteLine("TimeScale " + value); }

        public static void DisableControlThisFrame(int index, Control control) => Console.WriteLine("DisableControlThisFrame " + control);
        /// <summary>
        /// The index is ignored in this stub, which only compares against the one control typed in
        /// the current frame.
        /// </summary>
        public static bool IsControlJustPressed(int index, Control control) => pressed == control;
    }

    public class Player
    {
        public Ped Character { get; } = new Ped();

        public void DisableFiringThisFrame() => Console.WriteLine("DisableFiringThisFrame");
    }

    public class Ped
    {
        public Vector3 Position;
        public WeaponCollection Weapons { get; } = new WeaponCollection();
        public Tasks Task { get; } = new Tasks();
        /// <summary>
        /// Setting Heading only prints in this stub, while in the game it turns the ped.
        /// </summary>
        public float Heading { set => Console.WriteLine("Heading " + value); }
    }

    public class WeaponCollection
    {
        public Weapon Current { get; } = new Weapon();

        public void Give(WeaponHash hash, int ammoCount, bool equipNow, bool isAmmoLoaded)
        {
            Console.WriteLine("Give " + hash + " " + ammoCount + (equipNow ? " equipped" : ""));
            if (equipNow) Current.Hash = hash;
        }
    }

    public class Weapon
    {
        public WeaponHash Hash;
    }

    public class Tasks
    {
        public void ClearAll() => Console.WriteLine("ClearAllTasks");
    }

    public struct RaycastResult
    {
        public Vector3 HitCoords;
        public bool DitHitAnything;
    }

    public static class World
    {
        // Where the ray meets the ground within maxDistance, else the zero vector.
        public static RaycastResult Raycast(Vector3 source, Vector3 direction, float maxDistance, IntersectOptions options, Ped ignoreEntity)
        {
            var distance = -source.Z / direction.Z;
            if (!(distance >= 0 && distance <= maxDistance)) return new RaycastResult();
            return new RaycastResult { HitCoords = new Vector3(source.X + direction.X * distance, source.Y + direction.Y * distance, 0), DitHitAnything = true };
        }

        public static void ShootBullet(Vector3 source, Vector3 target, Ped owner, WeaponHash weapon, int damage) =>
            Console.WriteLine("ShootBullet " + source + " -> " + target + " " + weapon + " " + damage);
    }

    public static class GameplayCamera
    {
        /// <summary>
        /// A fixed position in this stub, unlike the game, where it follows the camera.
        /// </summary>
        public static Vector3 Position => new Vector3(0, 0, 10);
        public static Vector3 Direction { get; internal set; }
    }

    public static class UI
    {
        public static void DrawTexture(string filename, int index, int level, int time, Point pos, Size size)
        {
            File.OpenRead(filename).Dispose();
            Console.WriteLine("DrawTexture " + filename + " " + index + " " + pos);
        }

        // A 90 degree pinhole camera onto a 1280x720 screen; a spot behind it gives (0, 0).
        public static Point WorldToScreen(Vector3 position)
        {
            var f = GameplayCamera.Direction;
            var right = Vector3.Normalize(new Vector3(f.Y, -f.X, 0));
            var up = new Vector3(right.Y * f.Z, -right.X * f.Z, right.X * f.Y - right.Y * f.X);
            var d = position - GameplayCamera.Position;
            var depth = Vector3.Dot(d, f);
            if (depth <= 0) return Point.Empty;
            return new Point((int)(640.5 + 640 * Vector3.Dot(d, right) / depth), (int)(360.5 - 640 * Vector3.Dot(d, up) / depth));
        }
    }

    public class ScriptSettings
    {
        IniData data;

        // Takes a Windows path; a missing file gives every value its default.
        public static ScriptSettings Load(string filename)
        {
            var path = filename.Replace('\\', '/');
            return new ScriptSettings { data = File.Exists(path) ? new FileIniDataParser().ReadFile(path) : null };
        }

        // Enums by name; the default when the entry is missing.
        public T GetValue<T>(string section, string name, T defaultvalue)
        {
            var value = data?[section]?[name];
            return value == null ? defaultvalue : (T)Enum.Parse(typeof(T), value, true);
        }
    }
}

namespace GTA.Math
{
    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3 Normalize(Vector3 v)
        {
            var length = (float)System.Math.Sqrt(Dot(v, v));
            return new Vector3(v.X / length, v.Y / length, v.Z / length);
        }

        public override string ToString() => "(" + X + ", " + Y + ", " + Z + ")";
    }
}
