/*
 * Extension helpers over native calls: hashing a string, turning a ped toward a point, and playing
 * an animation once its dictionary has loaded.
 */
using System;
using GTA;
using GTA.Math;
using GTA.Native;

namespace Deadeye
{
    public static class Utils
    {
        public static int GetHashKey(this string text)
        {
            return Function.Call<int>(Hash.GET_HASH_KEY, text);
        }

        public static void FaceCoords(this Ped ped, Vector3 coords)
        {
            // Only the X and Y differences are used, so the target's height has no effect on the
            // heading.
            ped.Heading = Function.Call<float>(Hash.GET_HEADING_FROM_VECTOR_2D, (coords.X - ped.Position.X), (coords.Y - ped.Position.Y));
        }

        public static void PlayAnimation(this Ped ped, string animDict, string animFile, int animFlag, int duration)
        {
            Function.Call(Hash.REQUEST_ANIM_DICT, animDict);

            var now = DateTime.Now;
            var timeout = new TimeSpan(0, 0, 0, 0, 1000);

            // Yields a frame on each check; if the dictionary has not loaded after one second, the
            // method returns without playing anything.
            while (!Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, animDict))
            {
                Script.Yield();

                if (DateTime.Now >= now + timeout)
                {
                    return;
                }
            }

            Function.Call(Hash.TASK_PLAY_ANIM, ped, animDict, animFile, 8F, -4F, duration, animFlag, 0F, false, false, false); 
        }
    }
}
