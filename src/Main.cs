/*
 * Toggles a slow-motion targeting mode with the configured key. While the mode is on, each cover
 * press raycasts from the gameplay camera and stores the hit point in the shared static
 * targetCoords list. An attack press then fires one bullet at each stored point in order, emptying
 * the list, and ends the mode. StartDeadeye and StopDeadeye each check isDeadeye first, so a
 * repeated call does nothing. OnTick does its per-frame work only while that flag is set.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Media;
using Control = GTA.Control;

namespace Deadeye
{
    public class Main : Script
    {
        // Deadeye is off by default.
        private bool isDeadeye = false;
        // Sound player
        SoundPlayer soundPlayer = new SoundPlayer();
        
        public Main()
        {
            Tick += OnTick;
            KeyDown += OnKeyDown;
        }
        
        // List of target's coords.
        public static List<Vector3> targetCoords = new List<Vector3>();

        private void OnTick(object sender, EventArgs e)
        {
            // Cover and firing are suppressed only during the mode, so outside it both controls
            // behave normally.
            if (isDeadeye)
            {
                // Disable cover button.
                Game.DisableControlThisFrame(0, Control.Cover);
                
                // Disable player firing.
                Game.Player.DisableFiringThisFrame();
                
                // Check if the player has pressed cover.
                if (Game.IsControlJustPressed(0, Control.Cover))
                {
                    // Play "lock on" sound.
                    soundPlayer.Dispose();
                    // The old player is disposed and a new one created on every lock-on, so the
                    // sound restarts with each press.
                    soundPlayer = new SoundPlayer("scripts/Deadeye/Sound/deadeye_target.wav");
                    soundPlayer.Play();

                    // The ray runs up to 1000 units along the camera direction and ignores the
                    // player character; a miss adds no target.
                    var raycastResult = World.Raycast(GameplayCamera.Position, GameplayCamera.Direction, 1000, IntersectOptions.Everything, Game.Player.Character);
                    if (raycastResult.DitHitAnything) targetCoords.Add(raycastResult.HitCoords);
                }

                // Check if the player has pressed attack (eg. left click).
                if (Game.IsControlJustPressed(0, Control.Attack))
                {
                    // Shoot at each target.
                    for (var i = 0; i < targetCoords.Count; i++)
                    {
                        // Time runs at half speed for each shot and drops back to 0.1 after the
                        // wait, so shots play faster than target picking.
                        Game.TimeScale = 0.5f;
                        Game.Player.Character.PlayAnimation("combat@fire_variations@1h@hillbilly", "fire_variation_c", 9, -1);

                        // Face towards the target.
                        Game.Player.Character.FaceCoords(targetCoords[i]);
                        World.ShootBullet(GameplayCamera.Position, targetCoords[i], Game.Player.Character, Game.Player.Character.Weapons.Current.Hash, 100);
                        // Wait pauses this script for 250 ms so the bullet and animation advance
                        // before the next target.
                        Wait(250);

                        Game.TimeScale = 0.1f;

                        // Clear the target from the array
                        targetCoords.RemoveAt(i);
                        // Removing at i and then decrementing keeps i at 0, so each pass takes the
                        // first remaining target; with three targets the loop runs three times and
                        // leaves the list empty.
                        i--;

                        // We're done if we ran out of targets.
                        if (targetCoords.Count < 1) {
                            // A 500 ms pause lets the final shot play out before the ped's tasks
                            // are cleared and the mode ends.
                            Wait(500);
                            Game.Player.Character.Task.ClearAll();
                            StopDeadeye();
                        }
                    }
                }
            }
        }

        private void StartDeadeye()
        {
            if (isDeadeye) return;

            Function.Call(Hash._START_SCREEN_EFFECT, "SwitchShortTrevorIn", 1000, false);
            Function.Call(Hash.SET_TIMECYCLE_MODIFIER, "TrevorColorCodeBasic");

            Function.Call(Hash.SET_PLAYER_INVINCIBLE, Game.Player, true);

            // Gives a revolver with 6 rounds and equips it for the targeting phase.
            Game.Player.Character.Weapons.Give(WeaponHash.Revolver, 6, true, true);

            // A scale of 0.1 runs the world at a tenth of normal speed while targets are picked.
            Game.TimeScale = 0.1f;

            isDeadeye = true;
        }

        private void StopDeadeye()
        {
            if (!isDeadeye) return;

            // Clear the target array
            for (var i = 0; i < targetCoords.Count; i++)
            {
                // Same pattern as the attack loop: the index stays at 0, so the list is emptied
                // from the front.
                targetCoords.RemoveAt(i);
                i--;
            }

            // A still-running entry effect is stopped before the same effect restarts with a 500
            // ms duration as the exit effect.
            if (Function.Call<bool>(Hash._GET_SCREEN_EFFECT_IS_ACTIVE, "SwitchShortTrevorIn"))
            {
                Function.Call(Hash._STOP_SCREEN_EFFECT, "SwitchShortTrevorIn");
            }
            Function.Call(Hash._START_SCREEN_EFFECT, "SwitchShortTrevorIn", 500, false);
            Function.Call(Hash.CLEAR_TIMECYCLE_MODIFIER);

            Function.Call(Hash.SET_PLAYER_INVINCIBLE, Game.Player, false);

            Game.TimeScale = 1;

            isDeadeye = false;
        }

        // Handle key presses
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Settings.toggleKey)
            {
                if (isDeadeye)
                {
                    StopDeadeye();
                }
                else
                {
                    StartDeadeye();
                }
            }
        }
    }
}
