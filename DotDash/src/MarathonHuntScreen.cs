/*
 * Runs a single-player endless mode. LoadContent resets the shared static game state (player,
 * enemy, orb and floating-score lists, camera, collision counters), then loads textures, particle
 * effects and audio, builds two star fields and plays the countdown cue. Draw shows the countdown
 * through CountdownEvent until that method sets startGame. After that, Update starts the music
 * and, while the screen is active, moves players, enemies and orbs, runs collisions, raises the
 * level as the average score passes a doubling threshold, and hands off to GameOverScreen once a
 * hit player's death delay runs out. TriggerCollision is static, so other code can recolour and
 * fire the shared portal effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System;
using ProjectMercury;
using ProjectMercury.Renderers;
using ProjectMercury.Emitters;

namespace DotDash
{
    class MarathonHuntScreen : GameScreen
    {
        const float LEVEL_DELAY = 10f;
        /// <summary>
        /// Seconds the "Level: n" text stays up after a level-up; ShowLevel uses it.
        /// </summary>
        const float LEVEL_DISPLAY_DELAY = 1f;

        const string PAUSE_EFFECT = "PauseEffect";
        const string TOP_SCORE_EFFECT = "TopScoreEffect";
        /// <summary>
        /// Cue names looked up in Audio.ZC2SoundBank.
        /// </summary>
        string MUSIC = "GameMusic";
        string COUNT_DOWN_EFFECT = "CountdownEffect";

        /// <summary>
        /// Countdown length in seconds. CountdownEvent shows (int)(COUNT_DOWN - elapsed), so the
        /// digits 3, 2 and 1 appear before play starts.
        /// </summary>
        const float COUNT_DOWN = 4;
        /// <summary>
        /// Seconds between a player being hit and the game over screen being added.
        /// </summary>
        const float DEATH_DELAY = 0.5f;

        //Objects
        ContentManager content;
        Texture2D background;
        Texture2D distantBackground;
        Texture2D middleLayer;
        Texture2D bottomLayer;

        /// <summary>
        /// Current level, reset to 1 in LoadContent. It scales the level-up threshold and is passed
        /// to GameOverScreen.
        /// </summary>
        public static int levelIDX;
        /// <summary>
        /// Accumulators passed by ref to UtilitiesClass.DelayTimer, one per timed event.
        /// </summary>
        float levelTimerNow = 0;
        float countDownTimerNow = 0;

        /// <summary>
        /// Stays false until the countdown finishes. It gates the gameplay block in Update and the
        /// gameplay drawing in Draw.
        /// </summary>
        bool startGame;

        /// <summary>
        /// Amount passed to Enemy.IncreaseSpeed on each level-up.
        /// </summary>
        int gameIncreaseAmount; //increases speed after a threshold is reached

        bool showLevel = false;

        /// <summary>
        /// Death-delay accumulator, advanced each frame in which a player is hit.
        /// </summary>
        float DeathTimeNow = 0;

        /// <summary>
        /// The game cast to DotDashGame so its graphics device manager can be given to the particle
        /// renderer.
        /// </summary>
        DotDashGame tempGame;

        ParticleEffect playerTrailEffect;
        Renderer effectRenderer;
        /// <summary>
        /// Static so the static TriggerCollision can reach it; each LoadContent replaces it.
        /// </summary>
        static ParticleEffect portalEffect;

        /// <summary>
        /// Music cue. isPlaying ensures Play is called on it only once; later stops and starts go
        /// through Pause and Resume.
        /// </summary>
        Cue currentCue;
        bool isPlaying;

        /// <summary>
        /// Highest multiplier and combo seen across frames, passed to GameOverScreen.
        /// </summary>
        int maxMultiplier;
        int maxCombo;

        /// <summary>
        /// Two star layers that share one texture but use different 32x32 cells of it.
        /// </summary>
        BackgroundEffect[] backgroundEffect1;
        BackgroundEffect[] backgroundEffect2;
        Texture2D texture;

        /// <summary>
        /// Doubles on each level-up and is multiplied by levelIDX. The needed average score is over
        /// 5000 for level 2, over 20000 (10000×2) for level 3 and over 60000 (20000×3) for level 4.
        /// </summary>
        int THRESHOLD = 5000;

        /// <summary>
        /// Number of stars in each layer.
        /// </summary>
        int MAX_STAR = 100;

        Texture2D blankCog;
        Texture2D spotLight;

        /// <summary>
        /// Cog angles, advanced by 0.3 degrees per Draw call in opposite directions, so their spin
        /// speed follows the frame rate.
        /// </summary>
        float rotation1 = 0;
        float rotation2 = 0;

        Texture2D HSBox;
        /// <summary>
        /// Top score to beat, read again in LoadContent.
        /// </summary>
        int highScore = HighScoreScreen.MarathonHunt_TopScore;
        /// <summary>
        /// Set once, so the top-score sound and message fire only the first time the score passes
        /// highScore. showMessage is cleared by Draw after 3 seconds, timed by highScoreTimeNow.
        /// </summary>
        bool highScoreBeat;
        bool showHighScore;
        bool showMessage;
        float highScoreTimeNow = 0;

        public static bool IsMoving;
        
        /// <summary>
        /// Accumulator passed by ref to AwardsScreen.Hunter.
        /// </summary>
        float awardTimeNow = 0;

        //Constructor
        public MarathonHuntScreen()
        {
            // Zero transition times make the screen appear and disappear at once.
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        //Load Assets
        public override void LoadContent()
        {
            // The content manager is created only once, so a second LoadContent call reuses it.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            //Textures
            Textures.LoadAllTextures(content);

            //Initialising Player and Enemy Lists
            Player.InitPlayerList();
            // These lists and counters are static and outlive a screen, so they are cleared before
            // this game's objects are created.
            Enemy.InitEnemies();
            Camera2d.Reset(1481, 1477);

            Orb.InitOrbList();
            FloatScroreAfterDeath.InitFloatScoreLIst();
            CollisionManager.CollisionBlocksCount = 0;

            // Casting the nullable ControllingPlayerOne throws if it is null, so the screen must
            // be added with a controlling player.
            CollisionManager.playerIndex = (PlayerIndex)ControllingPlayerOne;

            awardTimeNow = 0;

            maxMultiplier = 0;
            maxCombo = 0;

            //Array Stuff
            gameIncreaseAmount = 10;

            // Reset because levelIDX is static and would otherwise carry over from the previous
            // game.
            levelIDX = 1;

            // The new Player, Enemy and Orb instances are not stored here; Update and Draw reach
            // them only through Player.PlayerList, Enemy.EnemyList and Orb.OrbList.
            new Player(new Vector2(0, 0), (PlayerIndex)ControllingPlayerOne);
            
            // Creates Enemy.MAX_ENEMY enemies, but Update and Draw only walk the first
            // Enemy.EnemyCount entries.
            for (int i = 0; i < Enemy.MAX_ENEMY; i++)
            {
                new Enemy();
            }

            //Update camera position
            Camera2d.UpdateCameraPosition(1481, 1477);

            for (int i = 0; i < 8; i++)
                new Orb();

            //loadImages
            {
                distantBackground = content.Load<Texture2D>("Backgrounds/Screens/background");
                background = content.Load<Texture2D>("Backgrounds/Screens/playbackground");
                spotLight = content.Load<Texture2D>("Backgrounds/Screens/Spotlight");
                middleLayer = content.Load<Texture2D>("Backgrounds/Screens/middle layer");
                bottomLayer = content.Load<Texture2D>("Backgrounds/Screens/Bottom layer");
            }

            //Background Effects
            tempGame = (DotDashGame)ScreenManager.Game;
            // SpriteBatchRenderer draws both particle effects in Draw.
            effectRenderer = new SpriteBatchRenderer { GraphicsDeviceService = tempGame.graphics };

            playerTrailEffect = content.Load<ParticleEffect>("Effects/PlayerTrail");
            // Each effect loads its textures and is initialised before it is updated or triggered.
            playerTrailEffect.LoadContent(content);
            playerTrailEffect.Initialise();

            portalEffect = content.Load<ParticleEffect>("Effects/Portal");
            portalEffect.LoadContent(content);
            portalEffect.Initialise();

            effectRenderer.LoadContent(content);

            //Audio
            Audio.LoadAudio();

            // This local shadows the field. The countdown sound plays now, while the music cue is
            // only fetched here and is played in Update once startGame is true.
            Cue currentCue = Audio.ZC2SoundBank.GetCue(COUNT_DOWN_EFFECT);
            currentCue.Play();
            this.currentCue = Audio.ZC2SoundBank.GetCue(MUSIC);

            backgroundEffect1 = new BackgroundEffect[MAX_STAR];
            backgroundEffect2 = new BackgroundEffect[MAX_STAR];
            Vector2 BGpos = Vector2.Zero;

            texture = content.Load<Texture2D>("Sprites/MainMenu/Star");

            // Stars get random positions inside a 1280x720 area. The first layer uses the source
            // cell at x 0 and the second the cell at x 32.
            for (int i = 0; i < MAX_STAR; i++)
            {
                BGpos = new Vector2(UtilitiesClass.random.Next(1280), UtilitiesClass.random.Next(720));
                backgroundEffect1[i] = new BackgroundEffect(texture, BGpos, new Rectangle(0, 0, 1280, 720), new Rectangle(0, 0, 32, 32));
            }

            for (int i = 0; i < MAX_STAR; i++)
            {
                BGpos = new Vector2(UtilitiesClass.random.Next(1280), UtilitiesClass.random.Next(720));
                backgroundEffect2[i] = new BackgroundEffect(texture, BGpos, new Rectangle(0, 0, 1280, 720), new Rectangle(32, 0, 32, 32));
            }


            blankCog = content.Load<Texture2D>("Sprites/Objects/BlankCog");
            HSBox = content.Load<Texture2D>("Sprites/GUI/hsbox");

            // Reads the current top score again, since the field initialiser ran when the screen
            // was constructed.
            highScore = HighScoreScreen.MarathonHunt_TopScore;

            ScreenManager.TimerSystem.ResetElapsedTime();

        }

        //Unload Assets
        public override void UnloadContent()
        {
            // Stops the music at once, then releases everything loaded through this content
            // manager.
            currentCue.Stop(AudioStopOptions.Immediate);
            content.Unload();
        }

        //Update Game Logic
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            //pass to Update (GameScreen)
            base.Update(gameTime, otherScreenHasFocus, false);

            //Update Audio
            Audio.ZC2AudioEngine.Update();

            //Timing 
            float timeStep = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //Update Game
            if (startGame)
            {
                // The first Update after the countdown starts the music.
                if (!isPlaying)
                {
                    isPlaying = true;
                    currentCue.Play();
                }
                if (IsActive)
                {
                    //awards stuff
                    AwardsScreen.Hunter(gameTime, ref awardTimeNow);
                    
                    // Resumes music that the inactive branch below paused.
                    if (currentCue != null && currentCue.IsPaused)
                    {
                        currentCue.Resume();
                    }

                    foreach (var player in Player.PlayerList)
                    {
                        player.Update(gameTime);
                        // Each player is updated, and the camera follows the player's movement,
                        // bounded by 1056 by 1056.
                        Camera2d.BoundMovingCamera(player.MovePlayer(timeStep), player.Center, 1056, 1056);
                    }
                    for (int i = 0; i < Enemy.EnemyCount; i++)
                    {
                        Enemy.EnemyList[i].Update(gameTime);
                    }

                    // The level check runs before ShowLevel, so a level-up starts its display
                    // timer in the same frame.
                    IncreaseGameLevel(gameTime, gameIncreaseAmount);
                    ShowLevel(gameTime);
                    // Collisions are resolved after players and enemies have moved this frame.
                    CollisionManager.Update(gameTime);
                    

                    foreach (var orb in Orb.OrbList)
                    {
                        orb.Update(gameTime);
                    }
                    foreach (var player in Player.PlayerList)
                    {
                        if (player.IsHit)
                        {
                            // Called every frame while IsHit holds, so DeathTimeNow builds up
                            // until DEATH_DELAY is reached.
                            DeathDelay(gameTime, player);
                        }
                        if (player.Multiplier > maxMultiplier)
                            maxMultiplier = player.Multiplier;
                        if (player.KillCount2 > maxCombo)
                            maxCombo = player.KillCount2;

                        IsHighScore(player);
                    }

                    //updates position of set of effects
                    Camera2d.ResetMatrixEffect(gameTime);
                    
                }
                else
                {
                    // While inactive, the music is paused and vibration is stopped on all four
                    // controllers.
                    if (currentCue != null && currentCue.IsPlaying)
                    {
                        currentCue.Pause();
                    }

                    for (int i = 0; i < 4; i++)
                        GamePad.SetVibration((PlayerIndex)i, 0, 0);
                }

                //background effect
                playerTrailEffect.Update(timeStep);

                // These are outside the IsActive check, so the particles keep animating while the
                // screen is inactive.
                portalEffect.Update(timeStep);
            }

            //Floating Score
            foreach (var floatScore in FloatScroreAfterDeath.FloatScoreList)
            {
                // Floating scores update even before the countdown ends; CleanUp runs after the
                // loop so the list is not changed during it.
                floatScore.Update(gameTime);
            }

            FloatScroreAfterDeath.CleanUp();
        }

        //Draw 
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            DotDashGame.bloom.BeginDraw();
            //Draw Background
            {
                // FrontToBack sorting orders by layerDepth: distant background 0.1, bottom layer
                // 0.2, cogs 0.21, middle layer 0.22, background 0.25 and spotlight 0.99 on top.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, null, null, null, null, Camera2d.GetTransformation(ScreenManager.GraphicsDevice.Viewport));
                Vector2 correction = new Vector2(100, 380);
                // Drawn at Camera2d.Position, while the other layers are placed from
                // Camera2d.CameraZero minus the same correction.
                spriteBatch.Draw(distantBackground, Camera2d.Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.1f);
                spriteBatch.Draw(middleLayer, (Camera2d.CameraZero - correction), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.22f);
                rotation1 += MathHelper.ToRadians(0.3f);
                rotation2 -= MathHelper.ToRadians(0.3f);
                spriteBatch.Draw(blankCog, Camera2d.CameraZero + new Vector2(48, 952), null, Color.White, rotation1, new Vector2(blankCog.Width / 2, blankCog.Height / 2), 1f, SpriteEffects.None, 0.21f);
                spriteBatch.Draw(blankCog, Camera2d.CameraZero + new Vector2(52, -228), null, Color.White, rotation1, new Vector2(blankCog.Width / 2, blankCog.Height / 2), 1f, SpriteEffects.None, 0.21f);
                spriteBatch.Draw(blankCog, Camera2d.CameraZero + new Vector2(1234, -234), null, Color.White, rotation2, new Vector2(blankCog.Width / 2, blankCog.Height / 2), 1f, SpriteEffects.None, 0.21f);
                spriteBatch.Draw(blankCog, Camera2d.CameraZero + new Vector2(1236, 950), null, Color.White, rotation2, new Vector2(blankCog.Width / 2, blankCog.Height / 2), 1f, SpriteEffects.None, 0.21f);
                spriteBatch.Draw(bottomLayer, (Camera2d.CameraZero - correction), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.2f);
                spriteBatch.Draw(background, Camera2d.CameraZero - correction, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.25f);

                // Stars are updated here inside Draw, so they advance once per frame drawn.
                foreach (var item in backgroundEffect1)
                {
                    item.Update(gameTime);
                    item.Draw(spriteBatch, Camera2d.Position);
                }

                foreach (var item in backgroundEffect2)
                {
                    item.Update(gameTime);
                    item.Draw(spriteBatch, Camera2d.Position);
                }
                spriteBatch.Draw(spotLight, Camera2d.Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.99f);
                spriteBatch.End();
            }
            //Game elements
            {
                // The particle matrix is built from a viewport the size of the background texture,
                // not the device viewport.
                Matrix matrix = Camera2d.GetTransformation(new Viewport(0, 0, background.Width, background.Height));
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, null, null, null, null, matrix);
                effectRenderer.RenderEffect(playerTrailEffect, ref matrix);

                effectRenderer.RenderEffect(portalEffect, ref matrix);
                
                spriteBatch.End();


                // Gameplay is drawn in this batch only while the screen is active and started.
                // Before the start, CountdownEvent draws here instead and sets startGame when it
                // finishes, so the game actually begins from Draw. While started but inactive,
                // only the backgrounds are drawn.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, null, null, null, null, Camera2d.GetTransformation(ScreenManager.GraphicsDevice.Viewport));

                //Player texts
                if (IsActive && startGame)
                {
                    Vector2 center = Vector2.Zero;
                    foreach (var player in Player.PlayerList)
                    {
                        // Player position is pinned to the camera position plus (640, 360), the
                        // middle of a 1280x720 view. That point is kept for the level text.
                        center = player.Position = new Vector2(Camera2d.Position.X + 640, Camera2d.Position.Y + 360);
                        player.Draw(spriteBatch);
                        player.DrawHud(spriteBatch, ScreenManager.GameFont);

                        spriteBatch.Draw(HSBox, new Vector2(Camera2d.Position.X + 640, Camera2d.Position.Y + 20), null, Color.White, 0, new Vector2(HSBox.Width / 2, HSBox.Height / 2), 1f, SpriteEffects.None, .99f);

                        //Score text
                        string tempScore = (player.PlayerScore).ToString().PadLeft(15, '0');

                        // Half the measured width times the 0.6 draw scale, so the text is centred
                        // on x + 640.
                        Vector2 size = ScreenManager.GameFont.MeasureString("Score: " + tempScore) / 2 * 0.6f;
                        spriteBatch.DrawString(ScreenManager.GameFont, "Score: " + tempScore, new Vector2(Camera2d.Position.X + 640 - size.X, Camera2d.Position.Y + 20), Color.White, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 1);

                        //Trial mode notice
                        try
                        {
                            // Any exception from the trial check is swallowed, so drawing goes on.
                            // The red copy at depth 1, offset by 2 pixels, sits over the black one
                            // at 0.99 as a shadow.
                            if (Guide.IsTrialMode)
                            {
                                size = ScreenManager.GameFont.MeasureString("Demo");
                                spriteBatch.DrawString(ScreenManager.GameFont, "Demo", new Vector2(Camera2d.Position.X + size.X, Camera2d.Position.Y + size.Y), Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0.99f);
                                spriteBatch.DrawString(ScreenManager.GameFont, "Demo", new Vector2(Camera2d.Position.X + size.X, Camera2d.Position.Y + size.Y) + Vector2.One * 2, Color.Red, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
                            }
                        }
                        catch
                        {
                        }

                        //High score message
                        if (showMessage && highScoreBeat)
                        {
                            // The message stays for 3 seconds after the score is beaten, then
                            // showMessage is cleared.
                            if (UtilitiesClass.DelayTimer(gameTime, ref highScoreTimeNow, 3f, false))
                                showMessage = false;
                            else
                            {
                                spriteBatch.Draw(HSBox, new Vector2(Camera2d.Position.X + 640, Camera2d.Position.Y + SafeEdge.BOTTOM - HSBox.Height / 2), null, Color.White, 0, new Vector2(HSBox.Width / 2, HSBox.Height / 2), 1, SpriteEffects.FlipVertically, 0.99f);
                                size = ScreenManager.GameFont.MeasureString("New High Score Achieved") / 2 * 0.5f;
                                spriteBatch.DrawString(ScreenManager.GameFont, "New High Score Achieved", new Vector2(Camera2d.Position.X + 640 - size.X, Camera2d.Position.Y + SafeEdge.BOTTOM - HSBox.Height / 2), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 1);
                            }
                        }
                    
                        // The trail is triggered from Draw at the pinned player position, only
                        // while the player is moving and alive.
                        if(player.IsMoving && player.IsAlive == true)
                            playerTrailEffect.Trigger(player.Position);
                    }

                    //Show level
                    if (showLevel)
                    {
                        // Centred horizontally on the player and raised by four half-heights of
                        // the text.
                        Vector2 size_lvl = ScreenManager.GameFont.MeasureString("Level: " + levelIDX) / 2;
                        spriteBatch.DrawString(ScreenManager.GameFont, "Level: " + levelIDX, new Vector2(center.X - size_lvl.X, center.Y - size_lvl.Y * 4), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
                    }

                    for (int i = 0; i < Enemy.EnemyCount; i++)
                    {
                        Enemy.EnemyList[i].Draw(spriteBatch);
                    }

                    foreach (var orb in Orb.OrbList)
                        orb.Draw(spriteBatch);

                    foreach (var floatScore in FloatScroreAfterDeath.FloatScoreList)
                        floatScore.Draw(spriteBatch, ScreenManager.GameFont);
                    
                    //awards achievement
                    AwardsScreen.DrawAcheivement(spriteBatch, gameTime, (new Vector2(Camera2d.Position.X + SafeEdge.SAFE_EDGE_RECT.Width / 2, Camera2d.Position.Y + SafeEdge.BOTTOM - Textures.AwardImage.Height / 2)));
                }
                else if (!startGame)
                    CountdownEvent(gameTime, spriteBatch);

                spriteBatch.End();
            }
        }

        //Input
        public override void HandleInput(InputState input)
        {
            // A null input is rejected, and input is handled only when a controlling player is
            // set.
            if (input == null)
                throw new ArgumentNullException("input");

            if (ControllingPlayerOne != null)
                HandlePlayerInput(input, (PlayerIndex)ControllingPlayerOne);
        }

        //Handles input for one of the players.
        bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            // Handle pausing.
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];

            // Look up inputs for the active player profile.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[(int)playerIndex];

            // The pause menu is added when pause is pressed, the pad has been disconnected, or the
            // screen is not active.
            if (input.IsPauseGame((PlayerIndex)ControllingPlayerOne) || gamePadDisconnected || !IsActive)
            {
                //If it is player one, add screen.
                ScreenManager.AddScreen(new PauseMenuScreen(ScreenManager), (PlayerIndex)ControllingPlayerOne);
            }

            return true;
        }

        //Increase enemy speed
        void IncreaseGameLevel(GameTime gameTime, int increaseAmount)
        {
            int score = 0;
            foreach (var player in Player.PlayerList)
                score += player.PlayerScore;

            // Compares the average score across players with THRESHOLD × levelIDX; see THRESHOLD
            // for the sequence.
            if ((score) / Player.PlayerList.Count > THRESHOLD * levelIDX)
            {
                Enemy.IncreaseSpeed(increaseAmount);
                // Each level-up speeds enemies by increaseAmount, allows more enemies, shows the
                // new level and doubles THRESHOLD.
                Enemy.IncreaseMaxEnemy();
                levelIDX++;
                showLevel = true;
                THRESHOLD = THRESHOLD * 2;
            }
        }

        //Update current level display
        void ShowLevel(GameTime gameTime)
        {
            if (showLevel == true)
            {
                // showLevel is cleared once LEVEL_DISPLAY_DELAY seconds have built up in
                // levelTimerNow.
                if (UtilitiesClass.DelayTimer(gameTime, ref levelTimerNow, LEVEL_DISPLAY_DELAY, true) == true)
                {
                    showLevel = false;
                }
            }
        }

        //Update Highscore
        bool IsHighScore(Player player)
        {
            // Only the first score above highScore plays the sound and raises the message;
            // highScoreBeat blocks later calls.
            if ((highScoreBeat == false) && (highScore < player.PlayerScore))
            {
                Cue cueBling = Audio.ZC2SoundBank.GetCue(TOP_SCORE_EFFECT);
                cueBling.Play();
               
                highScoreBeat = true;

                showMessage = true;
                return true;
            }
            else
                return false;
        }

        //After death, wait half a second then load game over
        void DeathDelay(GameTime gameTime, Player player)
        {
            if (UtilitiesClass.DelayTimer(gameTime, ref DeathTimeNow, DEATH_DELAY, true) == true)
            {
                // The music is stopped before GameOverScreen is added, which receives the score,
                // reached level, best multiplier and best combo.
                currentCue.Stop(AudioStopOptions.Immediate);
                ScreenManager.AddScreen(new GameOverScreen(ScreenManager, player.PlayerScore, levelIDX, maxMultiplier, maxCombo, (PlayerIndex)ControllingPlayerOne), ControllingPlayerOne);
            }
        }

        void CountdownEvent(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Play starts when DelayTimer reports COUNT_DOWN seconds, or as soon as the
            // whole-second part of the elapsed time reaches 3, whichever comes first. For example,
            // at 1.2 seconds elapsed the digit shown is (int)2.8 = 2.
            if (UtilitiesClass.DelayTimer(gameTime, ref countDownTimerNow, COUNT_DOWN, true) || (int)countDownTimerNow == 3)
                startGame = true;
            else
            {
                Vector2 Size = ScreenManager.GameFont.MeasureString(((int)(COUNT_DOWN - countDownTimerNow)).ToString());
                // Black at depth 0.99 with a white copy shifted by (-2, -2) at depth 1 gives the
                // drop shadow; the same pattern is used for the title.
                spriteBatch.DrawString(ScreenManager.GameFont, ((int)(COUNT_DOWN - countDownTimerNow)).ToString(), new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y) - Size, Color.Black, 0, Vector2.Zero, 2, SpriteEffects.None, 0.99f);
                spriteBatch.DrawString(ScreenManager.GameFont, ((int)(COUNT_DOWN - countDownTimerNow)).ToString(), new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y) - Size + Vector2.One * -2, Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 1);
                Size = ScreenManager.GameFont.MeasureString("Marathon Hunt");
                // Title placed 100 pixels above the digits, at twice the font size.
                spriteBatch.DrawString(ScreenManager.GameFont, "Marathon Hunt", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y - 100) - Size, Color.Black, 0, Vector2.Zero, 2, SpriteEffects.None, 0.99f);
                spriteBatch.DrawString(ScreenManager.GameFont, "Marathon Hunt", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y - 100) - Size + Vector2.One * -2, Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 1);
            }
        }

        //Effects
        public static void TriggerCollision(GameColour colour, Vector2 position)
        {
            // Sets the release colour on every emitter of the portal effect for the given colour.
            // Any other colour value keeps the colour from the previous call.
            if (colour == GameColour.BLUE)
            {
                foreach (var emitter in portalEffect)
                    emitter.ReleaseColour = Color.Blue.ToVector3();
            }
            else if (colour == GameColour.YELLOW)
            {
                foreach (var emitter in portalEffect)
                    emitter.ReleaseColour = Color.Yellow.ToVector3();
            }
            else if (colour == GameColour.RED)
            {
                foreach (var emitter in portalEffect)
                    emitter.ReleaseColour = Color.Red.ToVector3();
            }
            else if (colour == GameColour.GREEN)
            {
                foreach (var emitter in portalEffect)
                    emitter.ReleaseColour = Color.Lime.ToVector3();
            }
            else if (colour == GameColour.WHITE)
            {
                foreach (var emitter in portalEffect)
                    emitter.ReleaseColour = Color.Silver.ToVector3();
            }

            // Fires the recoloured portal effect at the given position; it is updated in Update
            // and drawn in Draw.
            portalEffect.Trigger(position);
            
        }
    }
}
