/*
 * Runs the timed game mode. LoadContent resets the shared static lists of players, enemies and
 * orbs, builds the layered scene, particle effects and two star layers, and plays a countdown cue;
 * Draw shows the countdown until it sets startGame. From then on, while the screen is active,
 * Update moves the player and enemies, raises the level each time the LEVEL_DELAY timer fires,
 * adds score and checks for a new high score; when the screen loses focus it pauses the music and
 * turns off vibration. The clock lives in static min and sec, starts at 1:00, is ticked down by
 * CountDownTime, which Draw calls, and is topped up by the static AddTime. When it runs out,
 * player one is marked hit, and DeathDelay then adds the game-over screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using ProjectMercury.Renderers;
using ProjectMercury;
using ProjectMercury.Emitters;

namespace DotDash
{
    /// <summary>
    /// The main screen for In Time mode
    /// </summary>
    class InTimeScreen : GameScreen
    {
        #region Init
        ContentManager content;
        Texture2D background;
        Texture2D spotLight;
        Texture2D distantBackground;
        Texture2D middleLayer;
        Texture2D bottomLayer;

        /// <summary>
        /// Static and public, so the static AddTime and other classes can read the current level;
        /// LoadContent sets it back to 1.
        /// </summary>
        public static int levelIDX;

        float levelTimerNow;
        float countDownTimerNow;

        /// <summary>
        /// Stays false until CountdownEvent, called from Draw, finishes; until then Update runs no
        /// game logic and the music does not start.
        /// </summary>
        bool startGame;

        /// <summary>
        /// Passed to Enemy.IncreaseSpeed at every level rise; LoadContent sets it to 5.
        /// </summary>
        int gameIncreaseAmount;

        bool showLevel;

        /// <summary>
        /// Accumulates only while the player is hit, since DeathDelay is called only then.
        /// </summary>
        float DeathTimeNow;

        DotDashGame tempGame;

        //Project Mercury
        ParticleEffect playerTrailEffect;
        Renderer effectRenderer;
        /// <summary>
        /// Static, so the static TriggerCollision can recolour and fire it; it stays null until
        /// LoadContent has run.
        /// </summary>
        static ParticleEffect portalEffect;

        //Sound
        Cue currentCue;
        bool isPlaying;
        const string DEATH_EFFECT = "Death";

        //highscore shit
        const float SCORE_DELAY = 0.0001f;
        const float LEVEL_DELAY = 10f;
        const float LEVEL_DISPLAY_DELAY = 1f;
        const float MESSAGE_DELAY = 3f;

        private readonly string MUSIC = "GameMusic";
        const string PAUSE_EFFECT = "PauseEffect";
        private const string COUNT_DOWN_EFFECT = "CountdownEffect";
        const string TOP_SCORE_EFFECT = "TopScoreEffect";

        public float InTimeTimeNow;

        /// <summary>
        /// Static, so the static AddTime can change the clock; LoadContent resets the pair to 1:00
        /// for each new game.
        /// </summary>
        static int min = 1;
        static int sec = 0;

        const float COUNT_DOWN = 4;

        const float DEATH_DELAY = 0.5f;

        const float OUT_OF_TIME = 1f;

        BackgroundEffect[] backgroundEffect1;
        BackgroundEffect[] backgroundEffect2;
        Texture2D texture;
        Texture2D blankCog;
        private float rotation1;
        private float rotation2;

        readonly int THRESHOLD = 5000;

        const int MORE_TIME = 5;

        /// <summary>
        /// Read once when the screen is constructed and again in LoadContent; a player must pass
        /// this value strictly to trigger the message.
        /// </summary>
        int highScore = HighScoreScreen.TimeExtension_TopScore;

        /// <summary>
        /// Stars in each of the two background layers.
        /// </summary>
        readonly int MAX_STAR = 100;

        Texture2D HSBox;

        bool highScoreBeat;
        bool showMessage;
        float highScoreTimeNow;

        public static bool IsMoving;

        float gameTimerNow;
        float scoreTimerNow;
        /// <summary>
        /// Once set, it stops the score, level and clock timers, which all check it first.
        /// </summary>
        bool GameOver;
        float awardTimeNow;


        public InTimeScreen()
        {


            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);

            

        

            
        }
        #endregion
        /// <summary>
        /// Load graphics content for the game/
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            
            
            // Shared textures are loaded before any game object is created.
            Textures.LoadAllTextures(content);

            // The static lists are initialised here, before the new Player, Enemy and Orb calls
            // below. Those calls keep no reference, so Update and Draw reach the objects only
            // through the lists.
            Player.InitPlayerList();

            Enemy.InitEnemies();
            Camera2d.Reset(1481, 1477);

            Orb.InitOrbList();

            FloatScroreAfterDeath.InitFloatScoreLIst();

            // Cleared so the collision count does not carry over from an earlier game.
            CollisionManager.CollisionBlocksCount = 0;



            // Casts the nullable controlling player without a check, so a controlling player must
            // be set before this screen loads.
            CollisionManager.playerIndex = (PlayerIndex)ControllingPlayerOne;

            awardTimeNow = 0f;

            gameIncreaseAmount = 5;
            // Each game starts at level 1, with the clock reset to 1:00 just below.
            levelIDX = 1;

            InTimeTimeNow = 0;

            sec = 0;
            min = 1;

                new Player(Vector2.Zero, (PlayerIndex)ControllingPlayerOne);

            // Creates Enemy.MAX_ENEMY enemies up front; later Update and Draw loops go only up to
            // Enemy.EnemyCount.
            for (int i = 0; i < Enemy.MAX_ENEMY; i++)
            {
                new Enemy();
            }
            Camera2d.UpdateCameraPosition(1481, 1477);


                // Eight orbs are created at the start of each game.
                for (int i = 0; i < 8; i++)
                {
                    new Orb();
                }

            

            distantBackground = content.Load<Texture2D>("Backgrounds/Screens/background");
            background = content.Load<Texture2D>("Backgrounds/Screens/playbackground");
            spotLight = content.Load<Texture2D>("Backgrounds/Screens/Spotlight");
            middleLayer = content.Load<Texture2D>("Backgrounds/Screens/middle layer");
            bottomLayer = content.Load<Texture2D>("Backgrounds/Screens/Bottom layer");

            // The game is cast to DotDashGame to reach its graphics device service for the
            // particle renderer.
            tempGame = (DotDashGame)ScreenManager.Game;

            effectRenderer = new SpriteBatchRenderer { GraphicsDeviceService = tempGame.graphics };
            //load trail effect
            playerTrailEffect = content.Load<ParticleEffect>("Effects/PlayerTrail");
            // Each particle effect loads its content before Initialise is called on it; the same
            // is done for the portal effect below.
            playerTrailEffect.LoadContent(content);
            playerTrailEffect.Initialise();

            portalEffect = content.Load<ParticleEffect>("Effects/Portal");
            portalEffect.LoadContent(content);
            portalEffect.Initialise();

           
            effectRenderer.LoadContent(content);

            
            Audio.LoadAudio();

            // The countdown cue plays as soon as loading ends. The music cue is only fetched here
            // and is first played in Update once startGame is true.
            Cue countSound = Audio.ZC2SoundBank.GetCue(COUNT_DOWN_EFFECT);
            countSound.Play();

            currentCue = Audio.ZC2SoundBank.GetCue(MUSIC);



            // Two layers of MAX_STAR stars share one texture. The first uses its 32×32 frame at x
            // 0 and the second the frame at x 32; each star gets a random position within the safe
            // area's width and height.
            backgroundEffect1 = new BackgroundEffect[MAX_STAR];
            backgroundEffect2 = new BackgroundEffect[MAX_STAR];


            Vector2 positionEffect = Vector2.Zero;

            texture = content.Load<Texture2D>("Sprites/MainMenu/Star");

            for (int i = 0; i < MAX_STAR; i++)
            {
                positionEffect = new Vector2(UtilitiesClass.random.Next(SafeEdge.SAFE_EDGE_RECT.Width), UtilitiesClass.random.Next(SafeEdge.SAFE_EDGE_RECT.Height));

                backgroundEffect1[i] = new BackgroundEffect(texture,
                    positionEffect,
                    new Rectangle(0, 0, SafeEdge.SAFE_EDGE_RECT.Width, SafeEdge.SAFE_EDGE_RECT.Height),
                    new Rectangle(0, 0, 32, 32)
                    );
            }


            for (int i = 0; i < MAX_STAR; i++)
            {
                positionEffect = new Vector2(UtilitiesClass.random.Next(SafeEdge.SAFE_EDGE_RECT.Width), UtilitiesClass.random.Next(SafeEdge.SAFE_EDGE_RECT.Height));

                backgroundEffect2[i] = new BackgroundEffect(texture,
                    positionEffect,
                    new Rectangle(0, 0, SafeEdge.SAFE_EDGE_RECT.Width, SafeEdge.SAFE_EDGE_RECT.Height),
                    new Rectangle(32, 0, 32, 32)
                    );
            }

            blankCog = content.Load<Texture2D>("Sprites/Objects/BlankCog");

            HSBox = content.Load<Texture2D>("Sprites/GUI/hsbox");

            // Reloads the high score so that it reflects the value at load time, not at
            // construction.
            highScore = HighScoreScreen.TimeExtension_TopScore;

            // Resets the manager's timer after loading.
            ScreenManager.TimerSystem.ResetElapsedTime();
        }

       

        /// <summary>
        /// UnLoad game content
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }
        ///-----------------------------------------------------------------------
        ///Updating the In Time Game
        /// <summary>
        /// Allows the game to run logic such as updating the world
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Always passes false for coveredByOtherScreen, so this screen never moves to Hidden
            // under the pause or game-over screen. IsActive still turns false while another screen
            // has focus.
            base.Update(gameTime, otherScreenHasFocus, false);

            
            Audio.ZC2AudioEngine.Update();

            //Get the elapsed time
            float totalTime = (float)ScreenManager.TimerSystem.TimeStep;

            if (startGame)
            {
                // isPlaying makes the music start only once, on the first update after the
                // countdown ends.
                if (!isPlaying)
                {
                    isPlaying = true;
                    currentCue.Play();
                }

                if (IsActive)
                {
                    AwardsScreen.InTime(gameTime, ref awardTimeNow);

                   
                    
                    // Resumes music that was paused while another screen held focus.
                    if( currentCue!= null && currentCue.IsPaused)
                    {
                        currentCue.Resume();
                    }

                    //update the player logic
                    foreach (Player player in Player.PlayerList)
                    {
                        player.Update(gameTime);
                        // The camera is moved by what MovePlayer returns for this frame's time
                        // step.
                        Camera2d.BoundMovingCamera(player.MovePlayer(totalTime), player.Center, 1056, 1056);
                    }

                    //upate enemy logic
                    for (int i = 0; i < Enemy.EnemyCount; i++)
                    {
                        // Loops up to EnemyCount, not the size of the list, so only the enemies
                        // counted as current are updated.
                        Enemy.EnemyList[i].Update(gameTime);
                    }

                    //update the scoring logic
                    IncreaseGameLevel(gameTime, gameIncreaseAmount);

                    ShowLevel(gameTime);

                    //update the collision logic
                    CollisionManager.Update(gameTime);

                    //update the Orbs to dispawn after a set amount of time
                    foreach (Orb orb in Orb.OrbList)
                    {
                        orb.Update(gameTime);
                    }

                    //update the pointless bit of information aka highscore , death delay and score multiplier
                    foreach (Player player in Player.PlayerList)
                    {

                        // The death delay runs only while the player is hit. Each frame it adds to
                        // one shared timer until the game-over screen is added.
                        if (player.IsHit)
                        {
                            DeathDelay(gameTime, player);
                        }

                        IsHighScore(player);
                    }
                    // Called on every active frame; IncreaseScore itself skips scoring once
                    // GameOver is set.
                    IncreaseScore(gameTime);
                   
                    Camera2d.ResetMatrixEffect(gameTime);

                   
                }
                else
                {
                    //if not active and current cue is playing pause the current cue
                    if (currentCue!= null && currentCue.IsPlaying)
                    {
                        // Runs only after the game has started and while another screen has focus,
                        // for example the pause menu: the music is paused and all four pads stop
                        // vibrating.
                        currentCue.Pause();
                    }
                    
                     for (int i = 0; i < 4; i++)
                        {
                            //if there is game pad made set it's rumble to off
                            GamePad.SetVibration((PlayerIndex)i, 0f, 0f);
                        }
                    
                }

                //Update particle effect
                playerTrailEffect.Update(totalTime);
                // The particle effects keep updating while the game is paused, because these calls
                // lie outside the IsActive check.
                portalEffect.Update(totalTime);
            }



            //update the float scores and clean up the expired ones
            foreach (FloatScroreAfterDeath floatScore in FloatScroreAfterDeath.FloatScoreList)
            {
                // Float scores update even before the countdown ends and while paused. CleanUp
                // runs after the loop, not inside it, so the list is not changed while it is being
                // enumerated.
                floatScore.Update(gameTime);
            }
            FloatScroreAfterDeath.CleanUp();

            
        }
        ///-----------------------------------------------------------------------
        ///Drawing In Time Game

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            DotDashGame.bloom.BeginDraw();


            // FrontToBack sorts by layer depth, so call order does not set the stacking. The
            // distant background (0.1) is lowest, then the bottom layer (0.2), the cogs (0.21),
            // the middle layer (0.22), the play background (0.25), and the spotlight (0.99) on
            // top.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied,
                null, null, null, null,
                Camera2d.GetTransformation(ScreenManager.GraphicsDevice.Viewport));

            // One shared offset, subtracted from the camera origin for the middle, bottom and play
            // layers.
            Vector2 offsetPosition = new Vector2(100, 380);

            spriteBatch.Draw(distantBackground, Camera2d.Position, null, Color.White, 0f, Vector2.Zero,
                 1f, SpriteEffects.None, 0.1f);
            spriteBatch.Draw(middleLayer, Camera2d.CameraZero - offsetPosition, null, Color.White, 0f, Vector2.Zero,
                 1f, SpriteEffects.None, 0.22f);

            //rotate cog slowly
            rotation1 += MathHelper.ToRadians(0.3f);
            // The angles change once per Draw call, so the cogs turn 0.3 degrees per frame, about
            // 18 degrees a second at 60 fps, in opposite directions.
            rotation2 -= MathHelper.ToRadians(0.3f);

            //four cog draws
            spriteBatch.Draw(blankCog, Camera2d.CameraZero + new Vector2(48,952), null, Color.White, rotation1, new Vector2(blankCog.Width / 2, blankCog.Height / 2), 1f, SpriteEffects.None, 0.21f);
            spriteBatch.Draw(blankCog, Camera2d.CameraZero + new Vector2(52, -228), null, Color.White, rotation1, new Vector2(blankCog.Width / 2, blankCog.Height / 2), 1f, SpriteEffects.None, 0.21f);
            spriteBatch.Draw(blankCog, Camera2d.CameraZero + new Vector2(1234, -234), null, Color.White, rotation2, new Vector2(blankCog.Width / 2, blankCog.Height / 2), 1f, SpriteEffects.None, 0.21f);
            spriteBatch.Draw(blankCog, Camera2d.CameraZero + new Vector2(1236, 950), null, Color.White, rotation2, new Vector2(blankCog.Width / 2, blankCog.Height / 2), 1f, SpriteEffects.None, 0.21f);

            spriteBatch.Draw(bottomLayer, Camera2d.CameraZero - offsetPosition, null, Color.White, 0f, Vector2.Zero,
                 1f, SpriteEffects.None, 0.2f);

            spriteBatch.Draw(background, Camera2d.CameraZero - offsetPosition, null, Color.White, 0f, Vector2.Zero,
                 1f, SpriteEffects.None, 0.25f);

            

            // The stars are updated inside Draw, so they move even while the game logic is paused.
            foreach (BackgroundEffect item in backgroundEffect1)
            {
                item.Update(gameTime);
                item.Draw(spriteBatch, Camera2d.Position);
            }

            foreach (BackgroundEffect item in backgroundEffect2)
            {
                item.Update(gameTime);
                item.Draw(spriteBatch, Camera2d.Position);
            }

            spriteBatch.Draw(spotLight, Camera2d.Position, null, Color.White, 0f, Vector2.Zero,
                         1f, SpriteEffects.None, 0.99f);



            spriteBatch.End();

            // The particle batch uses a transformation built from a viewport the size of the
            // background texture, not the device viewport used by the other two batches.
            Matrix matrixRenderBatch = Camera2d.GetTransformation(new Viewport(0, 0, background.Width, background.Height));
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied,
                null, null, null, null,
                matrixRenderBatch);
            //render all effects

            effectRenderer.RenderEffect(playerTrailEffect, ref matrixRenderBatch);
            effectRenderer.RenderEffect(portalEffect, ref matrixRenderBatch);

            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied,
                null, null, null, null,
                Camera2d.GetTransformation(ScreenManager.GraphicsDevice.Viewport));

            // Gameplay is drawn only while active and started. When paused, none of it is drawn,
            // and CountDownTime is not called, so the clock stops too.
            if (IsActive && startGame)
            {
                

                Vector2 playerPosition = Vector2.Zero;

                foreach (Player player in Player.PlayerList)
                {

                    // Each frame, the player's position is overwritten with the camera position
                    // plus a fixed offset. The level text and the trail below use this value.
                    playerPosition = player.Position = new Vector2(Camera2d.Position.X + 640, Camera2d.Position.Y + 360);
                    player.Draw(spriteBatch);

                    player.DrawHud(spriteBatch, ScreenManager.GameFont);

                    // Draw score box at top of screen

                    spriteBatch.Draw(HSBox, new Vector2(Camera2d.Position.X + 640, Camera2d.Position.Y + 20), null,
                     Color.White, 0f, new Vector2(HSBox.Width / 2, HSBox.Height / 2),
                     1f, SpriteEffects.None, 0.99f);

                    //score
                    string score = player.PlayerScore.ToString().PadLeft(15, '0');
                    // Half of the text width at the 0.6 drawing scale, so the score is centred on
                    // the same x as the score box.
                    Vector2 offsetScore = ScreenManager.GameFont.MeasureString("Score: " + score) / 2 * 0.6f;

                    spriteBatch.DrawString(ScreenManager.GameFont, "Score: " + score, new Vector2(Camera2d.Position.X + 640 - offsetScore.X, Camera2d.Position.Y + 20), Color.White, 0f, Vector2.Zero, 0.6f, SpriteEffects.None, 1f);
                    // The message timer runs inside Draw, so the banner stays for MESSAGE_DELAY
                    // seconds of drawn frames and then switches itself off.
                    if (showMessage && highScoreBeat)
                    {
                        if (UtilitiesClass.DelayTimer(gameTime, ref highScoreTimeNow, MESSAGE_DELAY, false))
                        {
                            showMessage = false;
                        }
                        else
                        {
                            spriteBatch.Draw(HSBox, new Vector2(Camera2d.Position.X + 640, Camera2d.Position.Y + SafeEdge.BOTTOM - HSBox.Height / 2), null,
                            Color.White, 0f, new Vector2(HSBox.Width / 2, HSBox.Height / 2),
                            1f, SpriteEffects.FlipVertically, 0.99f);

                            offsetScore = ScreenManager.GameFont.MeasureString("New High Score Achieved") / 2 * 0.5f;
                            spriteBatch.DrawString(ScreenManager.GameFont, "New High Score Achieved", new Vector2(Camera2d.Position.X + 640 - offsetScore.X, Camera2d.Position.Y + SafeEdge.BOTTOM - HSBox.Height / 2), Color.White, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 1f);

                            



                        }
                    }
                    //trigger trail effect
                    if (player.IsMoving && player.IsAlive)
                    {
                        // The trail is emitted only while the player moves and is alive.
                        playerTrailEffect.Trigger(player.Position);
                    }

                    // Called once per player, inside the player loop, so with one player the clock
                    // is checked once per frame.
                    CountDownTime(gameTime, spriteBatch);
                }
                //show level increase
                if (showLevel)
                {
                   
                    // The level text is centred on the player, raised by four half-heights of the
                    // text.
                    Vector2 offsetLevel = ScreenManager.GameFont.MeasureString("Level: " + levelIDX) / 2;
                    spriteBatch.DrawString(ScreenManager.GameFont, "Level: " + levelIDX, new Vector2(playerPosition.X - offsetLevel.X, playerPosition.Y - offsetLevel.Y * 4), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                }
                //draw all enemy's
                for (int i = 0; i < Enemy.EnemyCount; i++)
                {
                    Enemy.EnemyList[i].Draw(spriteBatch);
                }

                //Draw all orbs
                foreach (Orb oOrb in Orb.OrbList)
                {
                    oOrb.Draw(spriteBatch);
                }

                //draw all the float text for score
                foreach (FloatScroreAfterDeath floatScore in FloatScroreAfterDeath.FloatScoreList)
                {
                    floatScore.Draw(spriteBatch, ScreenManager.GameFont);
                }

                AwardsScreen.DrawAcheivement(spriteBatch, gameTime, new Vector2(Camera2d.Position.X+ SafeEdge.SAFE_EDGE_RECT.Width / 2, Camera2d.Position.Y + SafeEdge.BOTTOM - Textures.AwardImage.Height/2));
                
            }
            else if(startGame==false)
            {
                // Until startGame is set, only the countdown is drawn over the scene.
                CountdownEvent(gameTime, spriteBatch);
            }


            
            spriteBatch.End();
        }
        #region Input handling
        /// <summary>
        /// Handles game input
        /// </summary>
        /// <param name="input"></param>
        /// <exception cref="ArgumentNullException">
        /// if input is set to null
        /// </exception>
        public override void HandleInput(InputState input)
        {
            // A null input is rejected before any player state is read.
            if (input == null)
                throw new ArgumentNullException("input");


            // With no controlling player, input is ignored and the game cannot be paused.
            if (ControllingPlayerOne != null)
            {
                HandlePlayerInput(input, (PlayerIndex)ControllingPlayerOne);
            }
        }

        /// <summary>
        /// Handles input for the controlling player only
        /// </summary>
        private bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            // look up inputs for the active player profile(player one)
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];
            //if the player press the back buttn on keyboard or game pad
            //switch to the settings menu
            if (input.IsPauseGame(ControllingPlayerOne))
            {
                // Adding the pause menu takes focus, which makes IsActive false, so Update pauses
                // the music and the game logic.
                ScreenManager.AddScreen(new PauseMenuScreen(ScreenManager), ControllingPlayerOne);
            }
            return true;
        }
        #endregion
        #region Increase Game Score/Increase Difficulty/ DeathDelay


        /// <summary>
        /// Increasing the Score with special equation.
        /// </summary>
        /// <param name="gameTime">Game Timer</param>
        void IncreaseScore(GameTime gameTime)
        {
            // Each time the score timer fires, every player gains 11 points per level; at level 3,
            // for example, that is 33.
            if (!GameOver && UtilitiesClass.DelayTimer(gameTime, ref scoreTimerNow, SCORE_DELAY, true))
            {
                foreach (Player player in Player.PlayerList)
                {
                    player.PlayerScore += 11 * levelIDX;
                }

            }
        }
        /// <summary>
        /// Increasing the Difficulty through getting harder over all time.
        /// </summary>
        /// <param name="gameTime">Display the gameInfo timer</param>
        void IncreaseGameLevel(GameTime gameTime, int increaseAmount)
        {
            // Each level step makes enemies faster by increaseAmount, raises their maximum count,
            // moves to the next level and shows the level banner.
            if (!GameOver && UtilitiesClass.DelayTimer(gameTime, ref gameTimerNow, LEVEL_DELAY, true))
            {
                Enemy.IncreaseSpeed(increaseAmount);
                Enemy.IncreaseMaxEnemy();
                levelIDX++;
                showLevel = true;
            }
        }

        void ShowLevel(GameTime gameTime)
        {
            // Short-circuiting means levelTimerNow advances only while the banner is shown, so
            // each banner lasts LEVEL_DISPLAY_DELAY.
            if (showLevel && UtilitiesClass.DelayTimer(gameTime, ref levelTimerNow, LEVEL_DISPLAY_DELAY, true))
            {
                showLevel = false;
            }
        }
        /// <summary>
        /// Display highscore aspect of the player
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        bool IsHighScore(Player player)
        {
            // Fires at most once per game: highScoreBeat then stays true, so the sound and message
            // are not repeated. An equal score does not count.
            if (!highScoreBeat && highScore < player.PlayerScore)
            {
                // new high score
                //play sound effect

                Cue highScoreSound = Audio.ZC2SoundBank.GetCue(TOP_SCORE_EFFECT);
                highScoreSound.Play();
                highScoreBeat = true;
                showMessage = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        void DeathDelay(GameTime gameTime, Player player)
        {
            // Once the hit player has waited DEATH_DELAY, the music is stopped at once and the
            // game-over screen is added with the player's score, level, multiplier and kill count.
            if (UtilitiesClass.DelayTimer(gameTime, ref DeathTimeNow, DEATH_DELAY, true))
            {


                currentCue.Stop(AudioStopOptions.Immediate);


                //go to next screen
                ScreenManager.AddScreen(new GameOverScreen(ScreenManager, player.PlayerScore, levelIDX, player.Multiplier, player.KillCount2, (PlayerIndex)ControllingPlayerOne), ControllingPlayerOne);
            }
        }
        #endregion
        #region Drawing In Game Count Down
        /// <summary>
        /// Drawing count down before In Time Mode start as well as some infomation about the game mode.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        void CountdownEvent(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Ends the countdown when DelayTimer returns true for COUNT_DOWN, or as soon as
            // countDownTimerNow reaches 3 whole seconds. The number shown is (int)(4 - t), so at
            // 0.5 s it shows 3, and at 2.5 s it shows 1.
            if (UtilitiesClass.DelayTimer(gameTime, ref countDownTimerNow, COUNT_DOWN, true) || (int)countDownTimerNow == 3)
            {

                startGame = true;
                return;


            }

            // The black copy is drawn at depth 0.99; the white copy is moved 2 pixels up and left
            // and drawn at depth 1, so it sits on top.
            Vector2 offset = ScreenManager.GameFont.MeasureString(((int)(COUNT_DOWN - countDownTimerNow)).ToString());
            //shadow
            spriteBatch.DrawString(ScreenManager.GameFont, ((int)(COUNT_DOWN - countDownTimerNow)).ToString(), new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y) - offset, Color.Black, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0.99f);
            //main
            spriteBatch.DrawString(ScreenManager.GameFont, ((int)(COUNT_DOWN - countDownTimerNow)).ToString(), new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y) - offset + Vector2.One * -2, Color.White, 0f, Vector2.Zero, 2f, SpriteEffects.None, 1f);


            // The mode's title is drawn the same way, 100 pixels above the countdown number.
            offset = ScreenManager.GameFont.MeasureString("Time Extension");
            spriteBatch.DrawString(ScreenManager.GameFont, "Time Extension", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y - 100) - offset, Color.Black, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0.99f);
            spriteBatch.DrawString(ScreenManager.GameFont, "Time Extension", new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y - 100) - offset + Vector2.One * -2, Color.White, 0f, Vector2.Zero, 2f, SpriteEffects.None, 1f);
        }


        //in time mode is more top portion of the screen 
        void CountDownTime(GameTime gameTime, SpriteBatch spriteBatch)
        {

            // Each time the one-second timer fires, one second is taken off. From 1:00, the first
            // tick takes sec to -1, so min drops to 0 and sec wraps to 59.
            if (!GameOver && UtilitiesClass.DelayTimer(gameTime, ref InTimeTimeNow, OUT_OF_TIME, true))
            {
                sec--;
                if (sec < 0)
                {
                    min--;
                    // On the tick after 00:00, min goes to -1: the game ends, player one is marked
                    // hit, and a death burst, rumble and sound are played.
                    if (min < 0)
                    {
                        GameOver = true;

                        Player.PlayerList[0].IsHit = true;
                        Player.PlayerList[0].IsAlive = false;
                        TriggerCollision(Player.PlayerList[0].PlayerColour, new Vector2(Player.PlayerList[0].Position.X, Player.PlayerList[0].Position.Y));

                        DotDashGame.gameRumble.AddRumble((PlayerIndex)ControllingPlayerOne, 0.5f, 0.5f, (0.6f / 2));
                        // play sound effect
                        Cue deathCue = Audio.ZC2SoundBank.GetCue(DEATH_EFFECT);
                        deathCue.Play();
                    }
                    // Wraps the seconds for a normal minute change; in the game-over case the
                    // check below replaces it.
                    sec = 59;
                    // After game over, the clock is clamped so that it shows 00:00 instead of
                    // -1:59.
                    if (min < 0)
                    {
                        min = 0;
                        sec = 0;
                        GameOver = true;

                        Player.PlayerList[0].IsHit = true;
                        Player.PlayerList[0].IsAlive = false;
                    }

                }

            }
            



            Color color = Color.Lime;
            // Turns red only in the last minute at 20 seconds or fewer: 0:20 is red, while 0:21
            // and 1:00 are lime.
            if (sec <= 20 && min < 1)
            {
                color = Color.Red;
            }

            // The clock sits 80 pixels right of the camera position and 0.7 text heights down.
            float x = 80;
            float y = ScreenManager.GameFont.MeasureString("Time Left: " + min.ToString("00") + ":" + sec.ToString("00")).Y * 0.7f;


            // The coloured copy lies under the white one, which is shifted 2 pixels up and left,
            // so the colour shows as an edge at the bottom right.
            spriteBatch.DrawString(ScreenManager.GameFont, "Time Left: " + min.ToString("00") + ":" + sec.ToString("00"), new Vector2(Camera2d.Position.X + x, Camera2d.Position.Y + y), color, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.99f);
            spriteBatch.DrawString(ScreenManager.GameFont, "Time Left: " + min.ToString("00") + ":" + sec.ToString("00"), new Vector2(Camera2d.Position.X + x, Camera2d.Position.Y + y) + Vector2.One * -2, Color.White, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1f);

        }
        #endregion

        #region Particle effect and In Time Helper functios


        /// <summary>
        /// Trgger collision particle effect for player based on their colour and the position of the collision
        /// </summary>
        /// <param name="colour">Colour of the player</param>
        /// <param name="position">Position of the collision between an emeny and player</param>
        public static void TriggerCollision(GameColour colour, Vector2 position)
        {
            // Every emitter of the shared portal effect is recoloured to the player's colour
            // before it is fired. A colour not listed keeps the previous release colour.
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
            // Fires the burst at the given position, using the shared effect that LoadContent
            // created.
            portalEffect.Trigger(position);
        }

        /// <summary>
        /// Adding an extra 5 seconds to the timer
        /// </summary>
        public static void AddTime()
        {
            // Rewards only player one, with 50 points per level.
            Player.PlayerList[0].PlayerScore += 50 * levelIDX;
            sec += MORE_TIME;
            // If adding 5 seconds passes 59, the clock rolls to the next minute with seconds set
            // to 0. For example, 0:57 becomes 1:00, not 1:02.
            if (sec > 59)
            {
                min++;
                //make sure the min don't go pass 1 minute
                if (min > 1)
                {
                    min = 1;
                }
                sec = 0;
            }
            //caps the mintues and seconds if it reachs 1 minutes and 1 seconds
            if (min == 1 && sec > 0)
            {
                sec = 0;
            }
        }
        #endregion
    }
}
