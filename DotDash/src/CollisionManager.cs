/*
 * Runs the per-frame collision checks between players and enemies, orbs and zones, and applies
 * each hit's outcome: score, death, colour change, sounds, rumble and calls into the current
 * mode's screen class. Update runs the enemy check first, then the orb check, and the zone check
 * only in ZONES mode. Each check walks Player.PlayerList against one object list and resets the
 * player's position from Camera2d.Position before testing. It then compares rectangles built from
 * collision boxes offset by their centres. Two pieces of static state are shared: playerIndex,
 * which receives every rumble, and CollisionBlocksCount, which grows across calls and feeds the
 * award checks.
 */
#region

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace DotDash
{
    /// <summary>
    /// CollisionManager class has static methods that manage all collisions in the game. 
    /// Class are invoked in every update.
    /// </summary>
    public static class CollisionManager
    {
        /// <summary>
        /// Cue names passed straight to Audio.ZC2SoundBank.GetCue, so each must match a cue name in
        /// that sound bank.
        /// </summary>
        private const string PORTALEFFECT = "PortalEffect";
        private const string ELEMENT_EFFECT = "ElementEffect";
        private const string BOOST_EFFECT = "BoostEffect";
        private const string DEATH_EFFECT = "Death";
        private const string MATRIX_EFFECT = "MatrixEffect";
        private const string ZONE_EFFECT = "ZoneEffect";        

        /// <summary>
        /// Multiplier on enemy scale in the same-colour score formula; it is a mutable static
        /// field, not a constant.
        /// </summary>
        private static int SCORE_BOOST = 25;
        /// <summary>
        /// Running total of enemy hits in MARATHON_HUNT, counting both killing and scoring hits.
        /// Nothing here resets it, so it carries across levels until set from outside.
        /// </summary>
        public static int CollisionBlocksCount = 0;
        /// <summary>
        /// Controller that gets every rumble raised here, whichever player in PlayerList collided;
        /// it is assigned outside this class.
        /// </summary>
        public static PlayerIndex playerIndex;
        
        /// <summary>
        /// Update colision by game mode.
        /// </summary>
        /// <param name="gameTime"></param>
        public static void Update(GameTime gameTime)
        {
            // The enemy check runs first and can set IsAlive to false. The orb and zone checks
            // skip players that are not alive, so a player killed here gets no pickups or zone
            // points in the same frame.
            PlayerVSEnemy();
            PlayerVSOrb();
            if (Globals.Mode == Globals.GameMode.ZONES)
            {
                PlayerVSZones();
            }
        }

        /// <summary>
        /// Check collision between all players and enemies.
        /// </summary>
       private static void PlayerVSEnemy()
        {
            // The player loop does not stop after a hit. Every live enemy is tested against every
            // live player.
            foreach (Player player in Player.PlayerList)
            {
                if (player != null && player.IsAlive)
                {
                    // IsHit is cleared before the enemy loop, so it is true only for a frame in
                    // which this check found a differing-colour enemy.
                    player.IsHit = false;
                    foreach (Enemy _enemy in Enemy.EnemyList)
                    {
                        if (_enemy != null && _enemy.IsAlive)
                        {
                            // The player's position is rebuilt from the camera position offset by
                            // (640, 360) before its collision box is read, inside the enemy loop.
                            player.Position = new Vector2(
                                Camera2d.Position.X + 640f,
                                Camera2d.Position.Y + 360f);

                            // The player's rectangle shifts the box up-left by Center at unscaled
                            // size. The enemy rectangle scales both offset and size by Scale.
                            // Example: box (100,100) 32x32, Center (16,16), Scale 2 gives (100-32,
                            // 100-32) = (68,68) and size 64x64. Casts to int truncate.
                            Rectangle playerCollision = new Rectangle((int)(player.CollisionBox.X - player.Center.X),
                                                                      (int)(player.CollisionBox.Y - player.Center.Y),
                                                                      player.CollisionBox.Width,
                                                                      player.CollisionBox.Height);
                            Rectangle enemyCollision = new Rectangle((int)(_enemy.CollisionBox.X - _enemy.Center.X * _enemy.Scale),
                                     (int)(_enemy.CollisionBox.Y - _enemy.Center.Y * _enemy.Scale),
                                     (int)(_enemy.CollisionBox.Width * _enemy.Scale),
                                     (int)(_enemy.CollisionBox.Height * _enemy.Scale));

                            // XNA's Rectangle.Intersects needs a positive overlap; rectangles that
                            // only share an edge do not collide.
                            if (playerCollision.Intersects(enemyCollision))
                            {
                                // A differing colour kills the player. A matching colour destroys
                                // the enemy for points instead.
                                if (player.PlayerColour != _enemy.EnemyColour)
                                {
                                    // Add controller rumble
                                    DotDashGame.gameRumble.AddRumble(
                                        playerIndex, 
                                        0.5f, 
                                        0.5f, 0.3f);

                                    // The player is marked hit and dead together. Death stops all
                                    // later checks for this player from the next Update on, and
                                    // also from the orb and zone checks in this one.
                                    player.IsHit = true;
                                    player.IsAlive = false;
                                    Cue death = Audio.ZC2SoundBank.GetCue(DEATH_EFFECT);
                                    death.Play();
                                }
                                else
                                {
                                    // Add controller rumble
                                    DotDashGame.gameRumble.AddRumble(playerIndex, 0.3f, 0.3f, 0.2f);
                                    // Shake screen
                                    Camera2d.CameraShake = true;
                                    Cue collision = Audio.ZC2SoundBank.GetCue(PORTALEFFECT);
                                    collision.Play();
                                    // Both kill counters advance by one. MultiplierTimeNow is
                                    // zeroed on each scoring hit.
                                    player.KillCount += 1;
                                    player.KillCount2 += 1;
                                    player.MultiplierTimeNow = 0.0f;
                                    // The (int) cast applies before levelIDX. Example: Scale 0.5
                                    // gives 50 * (0.5 * 25) = 625. At levelIDX 3 that is 1875, and
                                    // with Multiplier 2 the player gains 3750, the same value
                                    // shown as floating text.
                                    int tempScore = (int)(50 * (_enemy.Scale * SCORE_BOOST)) * 
                                        MarathonHuntScreen.levelIDX;
                                    player.PlayerScore += tempScore * player.Multiplier;
                                    // The floating text appears at the enemy rectangle's top-left
                                    // corner, moved by half the player's Center.
                                    new FloatScroreAfterDeath(new Vector2(enemyCollision.X,
                                        enemyCollision.Y) + player.Center / 2, 
                                        (tempScore * player.Multiplier).ToString(), player.Height);
                                    _enemy.Reset();
                                }
                                // Only one mode branch runs. Each passes the player's colour and
                                // the enemy rectangle's top-left corner, for either colour
                                // outcome.
                                if (Globals.Mode == Globals.GameMode.IN_TIME)
                                {
                                    InTimeScreen.TriggerCollision(player.PlayerColour, 
                                        new Vector2(enemyCollision.X, enemyCollision.Y));
                                }
                                // Add score for level
                                else if (Globals.Mode == Globals.GameMode.MARATHON_HUNT)
                                {
                                    MarathonHuntScreen.TriggerCollision(player.PlayerColour,
                                        new Vector2(enemyCollision.X, enemyCollision.Y));
                                    // Every hit in MARATHON_HUNT raises the count, and both award
                                    // checks see the new total.
                                    CollisionBlocksCount++;
                                    AwardsScreen.BlocksWithCollision1(CollisionBlocksCount);
                                    AwardsScreen.BlocksWithCollision2(CollisionBlocksCount);
                                }
                                else if (Globals.Mode == Globals.GameMode.ZONES)
                                {
                                    ZonesScreen.TriggerCollision(player.PlayerColour,
                                        new Vector2(enemyCollision.X, enemyCollision.Y));
                                }
                                // This reset runs for both colour outcomes, so an enemy that
                                // touched a player is recycled whether it died or killed.
                                _enemy.Reset();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check collision between all players and orbs.
        /// </summary>
        private static void PlayerVSOrb()
        {
            // At most one orb pickup is handled per call. The return after a pickup ends the whole
            // method, so later orbs and later players wait until the next Update.
            foreach (Player player in Player.PlayerList)
            {
                if (player != null && player.IsAlive)
                {
                    foreach (Orb _orb in Orb.OrbList)
                    {
                        if (_orb != null && _orb.IsAvalaible)
                        {
                            // As in the enemy check, the position comes from the camera offset
                            // before the player rectangle is built.
                            player.Position = new Vector2(
                                Camera2d.Position.X + 640f,
                                Camera2d.Position.Y + 360f);

                            Rectangle playerCollision = new Rectangle((int)(player.CollisionBox.X - player.Center.X),
                                                                      (int)(player.CollisionBox.Y - player.Center.Y),
                                                                      player.CollisionBox.Width,
                                                                      player.CollisionBox.Height);

                            // The orb rectangle is scaled the same way as the enemy rectangle,
                            // with offset and size multiplied by Scale.
                            Rectangle orbCollision = new Rectangle((int)(_orb.CollisionBox.X - _orb.Center.X * _orb.Scale),
                                    (int)(_orb.CollisionBox.Y - _orb.Center.Y * _orb.Scale),
                                    (int)(_orb.CollisionBox.Width * _orb.Scale),
                                    (int)(_orb.CollisionBox.Height * _orb.Scale));

                            if (playerCollision.Intersects(orbCollision))
                            {
                                // WHITE boosts speed. BLACK triggers the matrix effect, or in
                                // IN_TIME mode adds time instead. Any other colour recolours the
                                // player.
                                if (_orb.OrbColour == GameColour.WHITE)
                                {
                                    player.BoostSpeed();
                                    Cue boostEffect = Audio.ZC2SoundBank.GetCue(BOOST_EFFECT);
                                    boostEffect.Play();
                                }
                                else if (_orb.OrbColour == GameColour.BLACK)
                                {
                                    if (Globals.Mode != Globals.GameMode.IN_TIME)
                                    {
                                        // The flag and MatrixTimeNow are both set on each black
                                        // pickup, even if the effect is already on.
                                        Camera2d.MatrixEffect = true;
                                        Camera2d.MatrixTimeNow = 0.0f;
                                        Cue matrixEffect = Audio.ZC2SoundBank.GetCue(MATRIX_EFFECT);
                                        matrixEffect.Play();
                                    }
                                    else
                                    {
                                        InTimeScreen.AddTime();
                                        Cue inTime = Audio.ZC2SoundBank.GetCue(ELEMENT_EFFECT);
                                        inTime.Play();
                                    }
                                }
                                else
                                {
                                    Cue elementEffect = Audio.ZC2SoundBank.GetCue(ELEMENT_EFFECT);
                                    elementEffect.Play();
                                    // The player takes the orb's colour, which changes which
                                    // enemies PlayerVSEnemy treats as safe to hit. ChangeBackTimer
                                    // is zeroed on each colour pickup.
                                    player.PlayerColour = _orb.OrbColour;
                                    player.ChangeColour();
                                    player.ChangeBackTimer = 0.0f;
                                }
                                // Reset and rumble run for every orb colour before the method
                                // returns.
                                _orb.Reset();
                                DotDashGame.gameRumble.AddRumble(playerIndex, 0.2f, 0.2f, 0.2f);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check collision between all players and zones.
        /// </summary>
        private static void PlayerVSZones()
        {
            // Scores a player whose extent lies wholly inside a live zone.
            foreach (Player player in Player.PlayerList)
            {
                if (player != null && player.IsAlive)
                {
                    // Like the enemy check, IsHit is cleared for each live player.
                    player.IsHit = false;
                    foreach (Zone _zone in Zone.ZoneList)
                    {
                        if (_zone != null && _zone.IsAlive)
                        {
                            player.Position = new Vector2(
                                Camera2d.Position.X + 640f,
                                Camera2d.Position.Y + 360f);

                            Rectangle playerCollision = new Rectangle((int)(player.CollisionBox.X - player.Center.X),
                                                                      (int)(player.CollisionBox.Y - player.Center.Y),
                                                                      player.CollisionBox.Width,
                                                                      player.CollisionBox.Height);

                            Rectangle zoneCollision = new Rectangle((int)(_zone.CollisionBox.X - _zone.Center.X * _zone.Scale),
                                     (int)(_zone.CollisionBox.Y - _zone.Center.Y * _zone.Scale),
                                     (int)(_zone.CollisionBox.Width * _zone.Scale),
                                     (int)(_zone.CollisionBox.Height * _zone.Scale));

                            if (playerCollision.Intersects(zoneCollision))
                            {
                                // Intersection is not enough: the square Position ± Center must
                                // fit inside the zone rectangle, or this zone is skipped. Example:
                                // zone (100,100) 200x200, Center (16,16). Position (150,150) spans
                                // 134..166 on both axes and scores. Position (110,150) gives a
                                // left edge of 94 < 100 and is skipped.
                                if (player.Position.X - player.Center.X < zoneCollision.X ||
                                    player.Position.X + player.Center.X > zoneCollision.X + zoneCollision.Width ||
                                    player.Position.Y - player.Center.Y < zoneCollision.Y ||
                                    player.Position.Y + player.Center.Y > zoneCollision.Y + zoneCollision.Height)
                                {
                                    continue;
                                }

                                // Add score for level
                                int tempScore = 51 * ZonesScreen.levelIDX;
                                // Points are added on every Update while the player stays inside,
                                // because the zone is not reset. Example: levelIDX 4 adds 204 per
                                // call.
                                player.PlayerScore += tempScore;
                                // Add controller rumble
                                DotDashGame.gameRumble.AddRumble(playerIndex, 0.2f, 0.2f, 0.2f);
                                Cue zoneEffect = Audio.ZC2SoundBank.GetCue(ZONE_EFFECT);
                                zoneEffect.Play();                                                                
                                // The break ends the zone loop for this player, so overlapping
                                // zones score only once per player per call.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
