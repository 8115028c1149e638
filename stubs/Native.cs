// Stand-in for the game's script host API (ScriptHookVDotNet 2): native calls by name. Call prints
// the call; Call<T> answers the queries that the mod makes.
using System;
using System.Collections.Generic;

namespace GTA.Native
{
    public enum Hash
    {
        _START_SCREEN_EFFECT, _STOP_SCREEN_EFFECT, _GET_SCREEN_EFFECT_IS_ACTIVE, SET_TIMECYCLE_MODIFIER, CLEAR_TIMECYCLE_MODIFIER,
        SET_PLAYER_INVINCIBLE, REQUEST_ANIM_DICT, HAS_ANIM_DICT_LOADED, TASK_PLAY_ANIM, GET_HEADING_FROM_VECTOR_2D, GET_HASH_KEY
    }

    public static class Function
    {
        static readonly HashSet<string> screenEffects = new HashSet<string>(), animDicts = new HashSet<string>();

        public static void Call(Hash hash, params object[] arguments)
        {
            Console.WriteLine((hash + " " + string.Join(" ", arguments)).TrimEnd());
            if (hash == Hash._START_SCREEN_EFFECT) screenEffects.Add((string)arguments[0]);
            if (hash == Hash._STOP_SCREEN_EFFECT) screenEffects.Remove((string)arguments[0]);
            if (hash == Hash.REQUEST_ANIM_DICT) animDicts.Add((string)arguments[0]);
        }

        public static T Call<T>(Hash hash, params object[] arguments)
        {
            if (hash == Hash.GET_HEADING_FROM_VECTOR_2D)
            {
                // 0 towards +Y, counter-clockwise.
                var degrees = System.Math.Atan2(-(float)arguments[0], (float)arguments[1]) * 180 / System.Math.PI;
                return (T)(object)(float)((degrees + 360) % 360);
            }
            if (hash == Hash.GET_HASH_KEY)
            {
                // Jenkins one-at-a-time over the lower-cased text.
                uint h = 0;
                foreach (var c in ((string)arguments[0]).ToLowerInvariant())
                {
                    h += c;
                    h += h << 10;
                    h ^= h >> 6;
                }
                h += h << 3;
                h ^= h >> 11;
                return (T)(object)unchecked((int)(h + (h << 15)));
            }
            // Every other hash is answered here as a set lookup on its first argument, unlike the
            // game, which runs the native itself.
            var names = hash == Hash.HAS_ANIM_DICT_LOADED ? animDicts : screenEffects;
            return (T)(object)names.Contains((string)arguments[0]);
        }
    }
}
