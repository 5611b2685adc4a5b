using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;
using System;

namespace DotDash
{
    class ZonesScreen : GameScreen
    {
        #region Constants
        private const string DEATH_EFFECT = "Death";
        private const float SCORE_DELAY = 0.0001f;
        private const float LEVEL_DELAY = 10;
        private const float LEVEL_DISPLAY_DELAY = 1;
        private const string PAUSE_EFFECT = "PauseEffect";
        private const string TOP_SCORE_EFFECT = "TopScoreEffect";
        private const float COUNT_DOWN = 4;
        private const float DEATH_DELAY = 0.5f;
        private const float OUT_OF_TIME = 1;
        private const int MORE_TIME = 5;
        #endregion

        #region Member Variables
        ContentManager content = null;

        // Controls the displayed level of the game
        public static int levelIDX;

        // Textures for the background
        Texture2D background;
        Texture2D spotLight;
        Texture2D distantBackground;
        Texture2D middleLayer;
        Texture2D bottomLayer;

        // Level system timers
        float levelTimerNow;

        // Member to track the countdown timer
        float countDownTimerNow;

        // Member to control the start of the game, after the countdown
        bool startGame = false;

        /// <summary>
        /// Current amount to increase game difficulty by
        /// </summary>
        int gameIncreaseAmount;

        // To control on screen display of the level
        bool showLevel;

        // The delay between losing and the game over screen appearing
        float DeathTimeNow;
        DotDashGame tempGame;

        // Particle effect for the player's trail
        ParticleEffect playerTrailEffect;

        // Particle effect renderer
        Renderer effectRenderer;

        // Particle effect for collisions in blue zones
        static ParticleEffect portalEffect;

        // Member to control background music
        private Cue currentCue;
        private bool isPlaying = false;

        public float InTimeTimeNow;

        // Background star effects
        BackgroundEffect[] backgroundEffect1;
        BackgroundEffect[] backgroundEffect2;
        Texture2D texture;

        // Rotating cogs in the background
        Texture2D blankCog;
        float rotation1;
        float rotation2;

        // High score display
        Texture2D HSBox;
        bool highScoreBeat;
        bool showMessage;
        float highScoreTimeNow;

        public static bool IsMoving;

        float gameTimerNow;
        float scoreTimerNow;
        bool GameOver;
        float awardTimeNow;

        private string MUSIC = "GameMusic";
        private string COUNT_DOWN_EFFECT = "CountdownEffect";
        private int THRESHOLD = 1000;
        private int MAX_STAR = 100;
        private int highScore = HighScoreScreen.Zones_TopScore;

        // Remaining time
        private static int min = 1;
        private static int sec = 0;
        #endregion

        #region Initialization
        /// <summary>
        /// Constructor sets transition times
        /// </summary>
        public ZonesScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        /// <summary>
        /// Loads all the screen's content, into temporary RAM space
        /// </summary>
        public override void LoadContent()
        {
            // Initalise the content manager
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            // Initialise all the content in the textures class
            Textures.LoadAllTextures(content);

            // Initialise the player
            Player.InitPlayerList();

            // Initialise the enemies
            Enemy.InitEnemies();

            // Initialise the zones
            Zone.InitZones();

            // Initialise the position of the camera
            Camera2d.Reset(1481, 1477);

            // Initialise the orb list, but don't create any orbs
            Orb.InitOrbList();

            FloatScroreAfterDeath.InitFloatScoreLIst();

            // Set the collision blocks in the game
            CollisionManager.CollisionBlocksCount = 0;

            // Set up player controls
            CollisionManager.playerIndex = (PlayerIndex)ControllingPlayerOne;

            // Initialise AwardsScreen variables
            awardTimeNow = 0;

            // Set up the increase amount
            gameIncreaseAmount = 5;

            levelIDX = 1;

            InTimeTimeNow = 0f;
            sec = 0;
            min = 1;

            // Create the player
            Player player = new Player(new Vector2(0, 0), (PlayerIndex)ControllingPlayerOne);

            // Create enemies to begin with
            for (int i = 0; i < Enemy.MAX_ENEMY; i++)
            {
                // Create seek enemies, as these take to CPU resources to create
                // and can cause lag, i.e. start with a greater number.
                new Enemy();
            }

            //Create zones to begin with
            for (int i = 0; i < Zone.MAX_Zone; i++)
            {
                new Zone();
            }

            Camera2d.UpdateCameraPosition(1481, 1477);

            // Create 8 power ups
            for (int i = 0; i < 8; i++)
            {
                new Orb();
            }

            distantBackground = content.Load<Texture2D>("Backgrounds/Screens/background");

            // Load the background texture
            background = content.Load<Texture2D>("Backgrounds/Screens/playbackground");
            spotLight = content.Load<Texture2D>("Backgrounds/Screens/Spotlight");
            middleLayer = content.Load<Texture2D>("Backgrounds/Screens/middle layer");
            bottomLayer = content.Load<Texture2D>("Backgrounds/Screens/Bottom layer");

            // Create a new effect renderer to render the player trail
            tempGame = (DotDashGame)ScreenManager.Game;
            effectRenderer = new SpriteBatchRenderer()
            {
                GraphicsDeviceService = tempGame.graphics
            };

            // Load the player effect, call load content and then call initialise
            // where the emitters' emission rates are set to their correct values
            playerTrailEffect = content.Load<ParticleEffect>("Effects/PlayerTrail");
            playerTrailEffect.LoadContent(content);
            playerTrailEffect.Initialise();

            // Now do the same as above, but for the blue zone collision effect
            portalEffect = content.Load<ParticleEffect>("Effects/Portal");
            portalEffect.LoadContent(content);
            portalEffect.Initialise();

            // Finally load the effect renderer's content
            effectRenderer.LoadContent(content);

            // Load audio content
            Audio.LoadAudio();

            Cue countdownCue = Audio.ZC2SoundBank.GetCue(COUNT_DOWN_EFFECT);
            countdownCue.Play();
            currentCue = Audio.ZC2SoundBank.GetCue(MUSIC);

            backgroundEffect1 = new BackgroundEffect[MAX_STAR];
            backgroundEffect2 = new BackgroundEffect[MAX_STAR];

            Vector2 position = Vector2.Zero;

            texture = content.Load<Texture2D>("Sprites/MainMenu/Star");

            for (int i = 0; i < MAX_STAR; i++)
            {
                position = new Vector2(UtilitiesClass.random.Next(1280),
                                       UtilitiesClass.random.Next(720));

                backgroundEffect1[i] = new BackgroundEffect(texture, position,
                                                            new Rectangle(0, 0, 1280, 720),
                                                            new Rectangle(0, 0, 32, 32));
            }

            for (int i = 0; i < MAX_STAR; i++)
            {
                position = new Vector2(UtilitiesClass.random.Next(1280),
                                       UtilitiesClass.random.Next(720));

                backgroundEffect2[i] = new BackgroundEffect(texture, position,
                                                            new Rectangle(0, 0, 1280, 720),
                                                            new Rectangle(32, 0, 32, 32));
            }

            blankCog = content.Load<Texture2D>("Sprites/Objects/BlankCog");
            
            HSBox = content.Load<Texture2D>("Sprites/GUI/hsbox");
            highScore = HighScoreScreen.Zones_TopScore;

            ScreenManager.TimerSystem.ResetElapsedTime();
        }

        /// <summary>
        /// Frees the screen's temporary RAM space of all the screen's content
        /// </summary>
        public override void UnloadContent()
        {
            // Clear all the content and free the memory connected to the
            // screen
            content.Unload();
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Updates the current screen, providing game control logic
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);

            // Update the sound engine
            Audio.ZC2AudioEngine.Update();

            // The time elapsed since the last update
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (startGame)
            {
                // Play the first song
                if (!isPlaying)
                {
                    isPlaying = true;
                    currentCue.Play();
                }

                // Check the game is the active screen
                if (IsActive)
                {
                    // Enable the in the zone achievement
                    AwardsScreen.InTheZone(gameTime, ref awardTimeNow);

                    // Check to see if the current cue has been paused
                    if (currentCue != null && currentCue.IsPaused)
                    {
                        currentCue.Resume();
                    }

                    foreach (Player player in Player.PlayerList)
                    {
                        // Update the player
                        player.Update(gameTime);

                        // Calculate movement
                        Vector2 playerMovement = player.MovePlayer(elapsedTime);

                        // Set camera position
                        Camera2d.BoundMovingCamera(playerMovement, player.Center, 1056, 1056);
                    }

                    // Update the enemies
                    for (int i = 0; i < Enemy.EnemyCount; i++)
                    {
                        Enemy.EnemyList[i].Update(gameTime);
                    }

                    // Update the zones
                    for (int i = 0; i < Zone.ZoneCount; i++)
                    {
                        Zone.ZoneList[i].Update(gameTime);
                    }

                    // Upgrade the difficulty of the game
                    IncreaseGameLevel(gameTime, gameIncreaseAmount);

                    // Displays the level, when the level is updated
                    ShowLevel(gameTime);

                    // Check the collisions in the rows and columns
                    CollisionManager.Update(gameTime);

                    // Loop through and update the orbs
                    foreach (Orb orb in Orb.OrbList)
                    {
                        orb.Update(gameTime);
                    }

                    foreach (Player player in Player.PlayerList)
                    {
                        // If the players are hit (i.e. 0 lives) then start the
                        // delay until the over screen is called
                        if (player.IsHit)
                        {
                            DeathDelay(gameTime, player);
                        }

                        IsHighScore(player);
                    }

                    Camera2d.ResetMatrixEffect(gameTime);
                }
                else
                {
                    // Check to see if the game is playing and if so pause
                    // the audio
                    if (currentCue != null && currentCue.IsPlaying)
                    {
                        currentCue.Pause();
                    }

                    // Stop the pad from vibrating
                    for (int i = 0; i < 4; i++)
                        GamePad.SetVibration((PlayerIndex)i, 0f, 0f);
                }

                // Update the particle effect
                playerTrailEffect.Update(elapsedTime);

                portalEffect.Update(elapsedTime);
            }

            // Update the floating score after death
            foreach (FloatScroreAfterDeath floatingScore in FloatScroreAfterDeath.FloatScoreList)
            {
                floatingScore.Update(gameTime);
            }

            // Remove floating scores
            FloatScroreAfterDeath.CleanUp();
        }

        /// <summary>
        /// Draws the screen, displaying the game world and sprites
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            DotDashGame.bloom.BeginDraw();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, null, null, null, null, Camera2d.GetTransformation(ScreenManager.GraphicsDevice.Viewport));

            Vector2 centralisation = new Vector2(100f, 380f);

            spriteBatch.Draw(distantBackground, Camera2d.Position, null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, .1f);
            spriteBatch.Draw(middleLayer, Camera2d.CameraZero - centralisation, null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, .22f);

            rotation1 += MathHelper.ToRadians(.3f);
            rotation2 -= MathHelper.ToRadians(.3f);

            spriteBatch.Draw(blankCog,Camera2d.CameraZero + new Vector2(48f,952f),null,Color.White,rotation1,new Vector2(blankCog.Width / 2,blankCog.Height / 2), 1f,SpriteEffects.None, .21f);
            spriteBatch.Draw(blankCog,Camera2d.CameraZero + new Vector2(52f,-228f),null,Color.White,rotation1,new Vector2(blankCog.Width / 2,blankCog.Height / 2),1f,SpriteEffects.None,.21f);
            spriteBatch.Draw(blankCog,Camera2d.CameraZero + new Vector2(1234f,-234f),null,Color.White,rotation2,new Vector2(blankCog.Width / 2,blankCog.Height / 2),1f,SpriteEffects.None,.21f);
            spriteBatch.Draw(blankCog,Camera2d.CameraZero + new Vector2(1236f,950f),null,Color.White,rotation2,new Vector2(blankCog.Width/ 2,blankCog.Height / 2),1f,SpriteEffects.None,.21f);

            spriteBatch.Draw(bottomLayer, Camera2d.CameraZero - centralisation, null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, .2f);

            spriteBatch.Draw(background, Camera2d.CameraZero - centralisation, null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, .25f);

            foreach (BackgroundEffect bgEffect in backgroundEffect1)
            {
                bgEffect.Update(gameTime);
                bgEffect.Draw(spriteBatch, Camera2d.Position);
            }

            foreach (BackgroundEffect bgEffect in backgroundEffect2)
            {
                bgEffect.Update(gameTime);
                bgEffect.Draw(spriteBatch, Camera2d.Position);
            }

            spriteBatch.Draw(spotLight, Camera2d.Position, null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.99f);

            // Make sure all calls to draw are before this End() statement!
            spriteBatch.End();

            // Create a view matrix for the particle renderer
            Matrix viewMatrix = Camera2d.GetTransformation(new Viewport(0, 0, background.Width, background.Height));

            // Begin the sprite batch, and call render effect with the view matrix
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, null, null, null, null, viewMatrix);
            effectRenderer.RenderEffect(playerTrailEffect, ref viewMatrix);
            effectRenderer.RenderEffect(portalEffect, ref viewMatrix);
            
            // End the sprite batch and recall the Begin()
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, null, null, null, null, Camera2d.GetTransformation(ScreenManager.GraphicsDevice.Viewport));

            if (IsActive && startGame)
            {
                // Set the player's position
                Vector2 _playerPosition = Vector2.Zero;
                foreach (Player player in Player.PlayerList)
                {
                    // Player Position
                    _playerPosition = player.Position = 
                        new Vector2(Camera2d.Position.X + 640f, Camera2d.Position.Y + 360f);

                    // Call player draw
                    player.Draw(spriteBatch);

                    // GUI
                    player.DrawHud(spriteBatch, ScreenManager.GameFont);

                    spriteBatch.Draw(HSBox, new Vector2(Camera2d.Position.X + 640f, Camera2d.Position.Y + 20),null,Color.White,0,new Vector2(HSBox.Width / 2,HSBox.Height / 2),1f,SpriteEffects.None,.99f);

                    string score = player.PlayerScore.ToString().PadLeft(15, '0');
                    Vector2 stringSize = ScreenManager.GameFont.MeasureString("Score: " + score)/2 * .6f;
                    spriteBatch.DrawString(ScreenManager.GameFont, "Score: " + score,new Vector2(Camera2d.Position.X + 640f - stringSize.X, Camera2d.Position.Y + 20), Color.White, 0, Vector2.Zero, .6f, SpriteEffects.None, 1f);
                    if (showMessage && highScoreBeat)
                    {
                        if (UtilitiesClass.DelayTimer(gameTime, ref highScoreTimeNow, 3, false))
                        {
                            showMessage = false;
                        }
                        else
                        {
                            spriteBatch.Draw(HSBox, new Vector2(Camera2d.Position.X + 640f, Camera2d.Position.Y + SafeEdge.BOTTOM - HSBox.Height / 2),
                                null, Color.White, 0, new Vector2(HSBox.Width / 2, HSBox.Height / 2), 1f, SpriteEffects.FlipHorizontally, 0.99f);

                            stringSize = ScreenManager.GameFont.MeasureString("New High Score Achieved") / 2 * .5f;
                            spriteBatch.DrawString(ScreenManager.GameFont, "New High Score Achieved", new Vector2(Camera2d.Position.X + 640f - stringSize.X, Camera2d.Position.Y + SafeEdge.BOTTOM - HSBox.Height / 2), Color.White, 0, Vector2.Zero, .5f, SpriteEffects.None, 1f);
                        }
                    }

                    if (player.IsMoving && player.IsAlive)
                    {
                        // Update the player effect
                        playerTrailEffect.Trigger(player.Position);
                    }
                }

                if (showLevel)
                {
                    // The level to display on the game
                    Vector2 levelSize = ScreenManager.GameFont.MeasureString("Level: " + levelIDX) / 2;
                    spriteBatch.DrawString(ScreenManager.GameFont, "Level: " + levelIDX, 
                       new Vector2(_playerPosition.X - levelSize.X, _playerPosition.Y - levelSize.Y * 4), Color.White, 0,
                       Vector2.Zero, 1f, SpriteEffects.None, 1f);
                }

                // Draw the enemies
                for (int i = 0; i < Enemy.EnemyCount; i++)
                {
                    Enemy.EnemyList[i].Draw(spriteBatch);
                }

                // Draw the zones
                for (int i = 0; i < Zone.ZoneCount; i++)
                {
                    Zone.ZoneList[i].Draw(spriteBatch);
                }

                // Draw the orbs
                foreach (Orb orb in Orb.OrbList)
                {
                    orb.Draw(spriteBatch);
                }

                // Draw the floating scores
                foreach (FloatScroreAfterDeath floatingScore in FloatScroreAfterDeath.FloatScoreList)
                {
                    floatingScore.Draw(spriteBatch, ScreenManager.GameFont);
                }

                AwardsScreen.DrawAcheivement(spriteBatch, gameTime, new Vector2(Camera2d.Position.X + SafeEdge.SAFE_EDGE_RECT.Width / 2, Camera2d.Position.Y + SafeEdge.BOTTOM - Textures.AwardImage.Height / 2));



            }
            else if (!startGame)
            {
                // Call count down before the game begins
                CountdownEvent(gameTime, spriteBatch);
            }

            spriteBatch.End();
        }
        #endregion

        #region Update Methods
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            if (ControllingPlayerOne != null)
            {
                HandlePlayerInput(input, (PlayerIndex)ControllingPlayerOne);
            }
        }

        private bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            KeyboardState keyState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];

            if (input.IsPauseGame(ControllingPlayerOne))
            {
                ScreenManager.AddScreen(new PauseMenuScreen(ScreenManager), ControllingPlayerOne);
            }
            return true;
        }
        #endregion

        #region Update methods
        private void IncreaseGameLevel(GameTime gameTime, int increaseAmount)
        {
            if (!GameOver)
                if (UtilitiesClass.DelayTimer(gameTime, ref gameTimerNow, LEVEL_DELAY, true))
                {
                    // Call the enemy incrementer, to increase the speed
                    Enemy.IncreaseSpeed(increaseAmount);

                    // Call the increase enmey, to increase the max number of
                    // enemies on screen
                    Enemy.IncreaseMaxEnemy();

                    // Increment the level index
                    ZonesScreen.levelIDX += 1;

                    // Dispay the new level
                    showLevel = true;
                }
        }

        private void ShowLevel(GameTime gameTime)
        {
            if (showLevel)
            {
                if (UtilitiesClass.DelayTimer(gameTime, ref levelTimerNow, LEVEL_DISPLAY_DELAY, true))
                {
                    showLevel = false;
                }
            }
        }

        private bool IsHighScore(Player player)
        {
            if (!highScoreBeat && highScore < player.PlayerScore)
            {
                Cue highScoreCue = Audio.ZC2SoundBank.GetCue(TOP_SCORE_EFFECT);
                highScoreCue.Play();
                highScoreBeat = true;
                showMessage = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        private void DeathDelay(GameTime gameTime, Player player)
        {
            if (UtilitiesClass.DelayTimer(gameTime, ref DeathTimeNow, DEATH_DELAY, true))
            {
                currentCue.Stop(AudioStopOptions.Immediate);
                ScreenManager.AddScreen(new GameOverScreen
                    (ScreenManager, player.PlayerScore,
                    levelIDX, player.Multiplier, player.KillCount2,(PlayerIndex)ControllingPlayerOne), ControllingPlayerOne);
            }
        }

        private void CountdownEvent(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (UtilitiesClass.DelayTimer(gameTime, ref countDownTimerNow, COUNT_DOWN, true) || (int)countDownTimerNow == (int)COUNT_DOWN - 1)
            {
                startGame = true;
            }
            else
            {
                Vector2 textWidth = ScreenManager.GameFont.MeasureString(((int)(COUNT_DOWN - countDownTimerNow)).ToString());
                spriteBatch.DrawString(ScreenManager.GameFont, ((int)(COUNT_DOWN - countDownTimerNow)).ToString(), new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y) - textWidth, Color.Black, 0, Vector2.Zero, 2f, SpriteEffects.None, .99f);
                spriteBatch.DrawString(ScreenManager.GameFont, ((int)(COUNT_DOWN - countDownTimerNow)).ToString(), new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y) - textWidth + Vector2.One * -2, Color.White, 0, Vector2.Zero, 2f, SpriteEffects.None, 1f);

                textWidth = ScreenManager.GameFont.MeasureString("Zones");
                spriteBatch.DrawString(ScreenManager.GameFont, "Zones", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y - 100) - textWidth, Color.Black, 0, Vector2.Zero, 2f, SpriteEffects.None, .99f);
                spriteBatch.DrawString(ScreenManager.GameFont, "Zones", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y - 100) - textWidth + Vector2.One * -2, Color.White, 0, Vector2.Zero, 2f, SpriteEffects.None, 1f);
 
            }

        }
        #endregion

        #region Collision
        public static void TriggerCollision(GameColour colour, Vector2 position)
        {
            if (colour == GameColour.BLUE)
            {
                foreach (Emitter emitter in portalEffect)
                {
                    emitter.ReleaseColour = Color.Blue.ToVector3();
                }
            }
            else if (colour == GameColour.YELLOW)
            {
                foreach (Emitter emitter in portalEffect)
                {
                    emitter.ReleaseColour = Color.Yellow.ToVector3();
                }
            }
            else if (colour == GameColour.RED)
            {
                foreach (Emitter emitter in portalEffect)
                {
                    emitter.ReleaseColour = Color.Red.ToVector3();
                }
            }
            else if (colour == GameColour.GREEN)
            {
                foreach (Emitter emitter in portalEffect)
                {
                    emitter.ReleaseColour = Color.Lime.ToVector3();
                }
            }
            else if (colour == GameColour.WHITE)
            {
                foreach (Emitter emitter in portalEffect)
                {
                    emitter.ReleaseColour = Color.Silver.ToVector3();
                }
            }

            portalEffect.Trigger(position);
        }

        public static void AddTime()
        {
            Player.PlayerList[0].PlayerScore += 50 * ZonesScreen.levelIDX;
            ZonesScreen.sec += MORE_TIME;
            if (ZonesScreen.sec > 59)
            {
                ZonesScreen.min++;
                if (ZonesScreen.min > 1)
                {
                    ZonesScreen.min = 1;
                }
                ZonesScreen.sec = 0;
            }
            if (ZonesScreen.min == 1 && ZonesScreen.sec > 0)
            {
                ZonesScreen.sec = 0;
            }
        }
        #endregion
    }
}
