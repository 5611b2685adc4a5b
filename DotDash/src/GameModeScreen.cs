/*
 * A mode-selection menu screen: the player steers a glowing dot with the left thumbstick over
 * three portal tabs, and releasing A while the dot overlaps a tab picks a game mode. LoadContent
 * builds the portal sprites, their hit rectangles in optionTabsEnter and two particle effects.
 * Each active Update moves the dot, lights the circle-field effect on the tab under it and records
 * a choice in option; the following Update turns that choice into the Globals mode and speed and
 * hands off to LoadingScreen. Draw renders portals, button hints and trial text in one sprite
 * batch, then the star trail, dot and circle field in a second. The Back button returns to the
 * main menu.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Xb = Microsoft.Xna.Framework.Input.Buttons;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using ProjectMercury.Emitters;
using ProjectMercury;
using Microsoft.Xna.Framework;
using ProjectMercury.Renderers;
using ProjectMercury.Modifiers;

#endregion

namespace DotDash
{
    /// <summary>
    /// Menu screen that owns its own ContentManager, so everything it loads is released together in
    /// UnloadContent.
    /// </summary>
    class GameModeScreen : GameScreen
    {
        #region Fields
        /// <summary>
        /// Created lazily in LoadContent and kept if LoadContent runs again, so earlier loads stay
        /// tracked by the same manager.
        /// </summary>
        ContentManager content;

        Texture2D backgroundTexture;

        /// <summary>
        /// Gamepad state from the previous Update; paired with currentGamePad, it lets APressed
        /// detect an A press that has just been released.
        /// </summary>
        GamePadState previousGamePad;
        /// <summary>
        /// Read once per active Update, before the selector moves and before ChooseOption consults
        /// APressed.
        /// </summary>
        GamePadState currentGamePad;

        Texture2D buttonA, buttonB;

        public static bool QuitGame;
        /// <summary>
        /// Set true by GlowPortals when the dot overlaps a tab and false when a tab is missed, so
        /// after a frame it reflects the last tab tested.
        /// </summary>
        bool acceptShow;

        /// <summary>
        /// Rotation in radians of the drawn dot; it grows by a fixed step each active Update and is
        /// never wrapped.
        /// </summary>
        float dotRotation;

        Rectangle[] optionSource;
        /// <summary>
        /// Hit rectangles for the portal tabs, indexed like portals; it holds four slots but
        /// LoadContent fills only the first MAX_PORTALS, so slot 3 keeps the default all-zero
        /// rectangle.
        /// </summary>
        Rectangle[] optionTabsEnter;

        public static Texture2D unlockTexture;

        /// <summary>
        /// Texture of the steerable dot; its width and height also size the hit rectangle tested
        /// against each tab.
        /// </summary>
        Texture2D optionSelector;
        /// <summary>
        /// Multiplied into the thumbstick vector to flip Y, because the stick reports up as
        /// positive while screen Y grows downward.
        /// </summary>
        Vector2 INVERSE = new Vector2(1, -1);
        /// <summary>
        /// Centre of the steerable dot in screen pixels; the star trail is triggered here each
        /// frame.
        /// </summary>
        Vector2 selectorBox;

        /// <summary>
        /// Gates selector movement, tab glowing and drawing of the dot, star trail and circle
        /// field; nothing in this class sets it false.
        /// </summary>
        bool controlActive = true;
        /// <summary>
        /// Cleared once a mode is chosen, after which Draw renders nothing for this screen.
        /// </summary>
        bool show = true;

        /// <summary>
        /// Chosen mode: 0 means none yet, and 1, 2 and 3 select Marathon Hunt, In Time and Zones in
        /// Update.
        /// </summary>
        int option;

        /// <summary>
        /// Cue name looked up in the sound bank when a mode is accepted.
        /// </summary>
        const string ACCEPT_EFFECT = "AcceptEffect";
        const string BACK_EFFECT = "BackEffect";

        const int TAB_WIDTH = 64;
        const int TAB_HEIGHT = 64;

        /// <summary>
        /// Number of portals built, updated, drawn and tested; optionTabsEnter and portals depend
        /// on it.
        /// </summary>
        const int MAX_PORTALS = 3;

        const int SPACEX = 130;
        const int SPACEY = 50;
        /// <summary>
        /// Pixels above the safe-area centre at which the dot starts.
        /// </summary>
        const int MINUS_SPACE = 200;

        const float SPEED_Y = 25;
        const float SPEED_X = 50;
        /// <summary>
        /// Pixels per second the dot moves at full thumbstick deflection.
        /// </summary>
        const float SELECTOR_SPEED = 600;

        float inertia;

        /// <summary>
        /// The running game cast to DotDashGame, kept so the particle renderer can reach its
        /// graphics device service.
        /// </summary>
        DotDashGame tempGame;
        /// <summary>
        /// One sprite per selectable mode, all cut from the same "modes" sheet.
        /// </summary>
        Sprite[] portals;
        /// <summary>
        /// Effect triggered at the dot every active frame, producing the trail that follows it.
        /// </summary>
        ParticleEffect starTrailEffect;
        public Renderer effectRenderer;
        /// <summary>
        /// Ring effect triggered around whichever tab the dot overlaps; GlowPortals replaces its
        /// modifiers at indexes 1 and 3 to recolour and re-centre it.
        /// </summary>
        ParticleEffect circleFieldEffect;

        Texture2D loadingTexture;
        #endregion

        /// <summary>
        /// Both transition times are zero, so the screen appears and leaves in a single frame with
        /// no fade.
        /// </summary>
        public GameModeScreen()
            : base()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }

        #region Loading Content

        /// <summary>
        /// Loads textures, builds and loads the two particle effects, creates the renderer and lays
        /// out the portals; must run before Update or Draw since those dereference every field set
        /// here.
        /// </summary>
        public override void LoadContent()
        {
            // Only creates a manager the first time, so a repeated LoadContent reuses the existing
            // one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            backgroundTexture = content.Load<Texture2D>("Backgrounds/SplashScreens/background2");

            buttonA = content.Load<Texture2D>("Sprites/GUI/ButtonA");
            buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");

            #region Star Trail Particle Effect
            // Three emitters all triggered at the same point: a few large stars, a stream of small
            // stars pulled downward by gravity, and bursts of five sparkles per trigger.
            starTrailEffect = new ParticleEffect()
            {
                Emitters = new List<Emitter>{
            new Emitter{            
					// Budget 15 with a 0.75 second term, and MinimumTriggerPeriod 0.05 allows at
					// most one release every 0.05 seconds however often Trigger is called.
					Name = "Big Stars",
					ParticleTextureAssetName = "Effects/Star",
					Budget = 15,
                    Term = 0.75f,
                    BlendMode = EmitterBlendMode.Alpha,
                    TriggerOffset = Vector2.Zero,
                    MinimumTriggerPeriod = 0.05f,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = new VariableFloat(){ Value = 1f,Variation = 0f},
                    ReleaseQuantity = 1,
                    ReleaseRotation = new VariableFloat(){ Value = 0f, Variation = 0f},
                    ReleaseSpeed = new VariableFloat(){ Value =96f, Variation = 64f},
                    ReleaseScale = new VariableFloat(){ Value = 48f, Variation = 24f},					
                    Modifiers = new ModifierCollection()
					{
						new OpacityModifier{ Initial = 1.0f, Ultimate = 0.0f },
                        new ColourModifier
                        {
                            InitialColour = Color.White.ToVector3(),
                            UltimateColour = Color.Silver.ToVector3(),
                        },
                        new ScaleInterpolatorModifier { InitialScale = 48.0f, MiddleScale = 64.0f,
														MiddlePosition = 0.4f, FinalScale = 16.0f },
						new DampingModifier{ DampingCoefficient = 5.0f },
					},
				},
                new Emitter{            
					Name = "Small Stars",
					ParticleTextureAssetName = "Effects/Star",
					Budget = 400,
                    Term = 1.0f,
                    BlendMode = EmitterBlendMode.Alpha,
                    TriggerOffset = Vector2.Zero,
                    MinimumTriggerPeriod = 0.0f,
                    ReleaseColour = Color.Silver.ToVector3(),
                    ReleaseOpacity = new VariableFloat(){ Value = 1f,Variation = 0f},
                    ReleaseQuantity = 1,
                    ReleaseRotation = new VariableFloat(){ Value = 0f, Variation = 3.14f},
                    ReleaseSpeed = new VariableFloat(){ Value =96f, Variation = 64f},
                    ReleaseScale = new VariableFloat(){ Value = 16f, Variation = 0f},				
                    Modifiers = new ModifierCollection()
					{
						new OpacityInterpolatorModifier()
                        {
                            // Small stars fade in to full opacity at 75% of their life and back
                            // out, while the linear gravity below pulls them down at 150 units per
                            // second squared.
                            InitialOpacity = 0f,
                            MiddleOpacity = 1f,
                            MiddlePosition = 0.75f,
                            FinalOpacity = 0f
                        },
						new OpacityModifier{ Initial = 1.0f, Ultimate = 0.0f },
                        new DampingModifier{ DampingCoefficient = 3.0f },
                        new ColourModifier
                        {
                             InitialColour = Color.White.ToVector3(),
                             UltimateColour = Color.White.ToVector3()
                        },
                        new LinearGravityModifier{  Gravity = new Vector2(0.0f, 150f) },
					},
				},
                new Emitter{            
					Name = "Sparkles",
					ParticleTextureAssetName = "Effects/Star",
					Budget = 700,
                    Term = 1.0f,
                    BlendMode = EmitterBlendMode.Alpha,
                    TriggerOffset = Vector2.Zero,
                    MinimumTriggerPeriod = 0f,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = new VariableFloat(){ Value = 1f,Variation = 0},
                    ReleaseQuantity = 5,
                    ReleaseRotation = new VariableFloat(){ Value = 0f, Variation = 0},
                    ReleaseSpeed = new VariableFloat(){ Value =0f, Variation = 48},
                    ReleaseScale = new VariableFloat(){ Value = 16f, Variation = 0f},					
                    Modifiers = new ModifierCollection()
					{
						new OpacityModifier{ Initial = 1.0f, Ultimate = 0.0f },
                        new ColourModifier
                        {
                             InitialColour = Color.White.ToVector3(),
                             UltimateColour = Color.Silver.ToVector3()
                        },
					},
				},
            }
            };
            #endregion

            #region Circle Field Particle Effect
            // Single ring emitter; modifier order matters here because GlowPortals overwrites
            // index 1 (the colour interpolator) and index 3 (the radial gravity) by position.
            circleFieldEffect = new ParticleEffect()
            {
                Emitters = new List<Emitter>{
                    new CircleEmitter {
                        // Ring and Radiate release particles on a 150-unit circle, moving outward
                        // from its centre.
                        Radius = 150f,
                        Ring = true,
                        Radiate = true,
                        Name = "Circle Star Field",
                        ParticleTextureAssetName = "Effects/Star",
                        Budget = 200,
                        Term = 0.75f,
                        BlendMode = EmitterBlendMode.Alpha,
                        TriggerOffset = Vector2.Zero,
                        MinimumTriggerPeriod = 0.0f,
                        ReleaseColour = Color.White.ToVector3(),
                        ReleaseOpacity = new VariableFloat(){ Value = 1f,Variation = 0},
                        ReleaseQuantity = 1,
                        ReleaseRotation = new VariableFloat(){ Value = 0f, Variation = 0},
                        ReleaseSpeed = new VariableFloat(){ Value =0f, Variation = 25},
                        ReleaseScale = new VariableFloat(){ Value = 24f, Variation = (0) +  36f},					
                        Modifiers = new ModifierCollection()
					    {
                            new OpacityInterpolatorModifier{ InitialOpacity = 0f, MiddleOpacity = 1f,MiddlePosition = 0.5f,FinalOpacity = 0.0f},
						    new ColourInterpolatorModifier{
                                InitialColour = Color.White.ToVector3(),
                                MiddleColour = Color.Navy.ToVector3(),
                                MiddlePosition = 0.5f,
                                FinalColour = Color.Silver.ToVector3()
                            },
                            new ScaleInterpolatorModifier{  InitialScale = 0f, MiddleScale = 36f, MiddlePosition = 0.5f, FinalScale = 0f },
                            new RadialGravityModifier{ Position = new Vector2(50, 400f), Radius = 500f, InnerRadius = 50f, Strength = 80f },
					    },
                        },
                    }
                };
            #endregion

            // Effects are initialised before their textures are loaded at the end of this method.
            starTrailEffect.Initialise();
            circleFieldEffect.Initialise();

            // Casting assumes the hosting game is a DotDashGame; any other game type throws here.
            tempGame = (DotDashGame)ScreenManager.Game;

            // The renderer draws particle effects through the game's graphics device service and
            // needs its own LoadContent call below.
            effectRenderer = new SpriteBatchRenderer
            {
                GraphicsDeviceService = tempGame.graphics,
            };

            // Reset so a reload starts with no mode chosen and the dot enabled.
            option = 0;
            inertia = 300f;

            acceptShow = true;
            controlActive = true;

            optionSelector = content.Load<Texture2D>("Sprites/MainMenu/Dot");
            // Starts the dot centred horizontally and MINUS_SPACE pixels above the safe-area
            // centre.
            selectorBox = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y - MINUS_SPACE);

            #region Load Tabs

            // One sheet holding every portal frame side by side, 245 pixels wide each.
            Texture2D tab2 = content.Load<Texture2D>("Sprites/MainMenu/modes");

            portals = new Sprite[MAX_PORTALS];

            // Sized four while only MAX_PORTALS entries are filled by the loop below.
            optionTabsEnter = new Rectangle[4];

            // Builds each portal sprite, places it and derives its hit rectangle from the placed
            // sprite.
            for (int i = 0; i < MAX_PORTALS; i++)
            {
                portals[i] = new Sprite(tab2, Vector2.Zero);
                // Portal i shows the frame starting at x = i * 245 on the sheet, so each mode has
                // its own picture.
                portals[i].AddAnimation("not active", i * 245, 0, 245, 244, 1, 0.12f);
                // The active animation always uses the first frame on the sheet, whichever portal
                // it belongs to.
                portals[i].AddAnimation("active", 0, 0, 245, 244, 1, 0.12f);
                portals[i].CurrentAnimation = "not active";
                portals[i].AutoRotate = false; 
                // With W the first portal's width and centre X cx, the three X positions are cx -
                // 1.5W, cx and cx + 1.5W; for W = 200 and cx = 640 that is 340, 640 and 940, all
                // SPACEY pixels below the centre.
                if (i == 0)
                    portals[i].Position = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X - portals[0].Width * 1 + portals[0].Width * i - portals[0].Width / 2, SafeEdge.SAFE_EDGE_RECT.Center.Y + SPACEY);
                else if (i == 2)
                    portals[i].Position = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X - portals[0].Width * 1 + portals[0].Width * i + portals[0].Width / 2, SafeEdge.SAFE_EDGE_RECT.Center.Y + SPACEY);
                else
                    portals[i].Position = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X - portals[0].Width * 1 + portals[0].Width * i, SafeEdge.SAFE_EDGE_RECT.Center.Y + SPACEY);
                // The hit rectangle has the sprite's full size, moved up and left from Position by
                // the sprite's Center divided by 3.5 on each axis.
                optionTabsEnter[i] = new Rectangle((int)(portals[i].Position.X - portals[i].Center.X / 3.5f),
                                                   (int)(portals[i].Position.Y - portals[i].Center.Y / 3.5f),
                                                   portals[i].Width, portals[i].Height);
            }
            #endregion

            starTrailEffect.LoadContent(content);
            effectRenderer.LoadContent(content);
            circleFieldEffect.LoadContent(content);

            // Resets the screen manager's timer after all loading so later Updates start from a
            // fresh elapsed time.
            this.ScreenManager.TimerSystem.ResetElapsedTime();
        }

        /// <summary>
        /// Unloads every asset loaded through this screen's ContentManager at once.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the mode selection. This overload forces the
        /// coveredByOtherScreen parameter to false in order to stop the base
        /// Update method wanting to transition off.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // IsActive after this call decides whether any of this screen's per-frame work runs.
            base.Update(gameTime, otherScreenHasFocus, false);

            if (IsActive)
            {
                // Any exception thrown below is caught and discarded, so the rest of that frame's
                // update steps are skipped.
                try
                {
                    // Frame time in seconds, used to scale dot movement and particle updates.
                    float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // Fixed 0.3 degree step per frame, not scaled by time, so at 60 frames per
                    // second the dot turns 18 degrees a second.
                    dotRotation += MathHelper.ToRadians(0.3f);

                    // Uses ControllingPlayerOne.Value, so this screen expects a controlling player
                    // to be set.
                    this.currentGamePad = GamePad.GetState(this.ControllingPlayerOne.Value);
                    if (controlActive)
                    {
                        MoveSelector(deltaTime);
                    }
                    // Acts on a choice made by ChooseOption on an earlier frame, since
                    // ChooseOption runs after this switch; option 0 does nothing.
                    switch (option)
                    {
                        case 1:
                            {
                                // Sets the global mode and game speed before the gameplay screen
                                // is created by the loading screen.
                                Globals.Mode = Globals.GameMode.MARATHON_HUNT;
                                Globals.GameSpeed = 150;

                                // Passes true as the loading flag and the controlling player to
                                // the loading screen along with a new Marathon Hunt screen.
                                LoadingScreen.Load(ScreenManager, true, this.ControllingPlayerOne,
                                    new MarathonHuntScreen());
                            }
                            break;
                        case 2:
                            {
                                Globals.Mode = Globals.GameMode.IN_TIME;
                                Globals.GameSpeed = 200;
                                LoadingScreen.Load(ScreenManager, true, ControllingPlayerOne,
                                    new InTimeScreen());
                            }
                            break;
                        case 3:
                            {
                                Globals.Mode = Globals.GameMode.ZONES;
                                Globals.GameSpeed = 250;

                                LoadingScreen.Load(ScreenManager, true, ControllingPlayerOne,
                                    new ZonesScreen());
                            }
                            break;
                    }
                    // Each portal advances its animation and turns a fixed 0.1 degrees per frame.
                    for (int n = 0; n < MAX_PORTALS; n++)
                    {
                        portals[n].Update(gameTime);
                        portals[n].Rotation += MathHelper.ToRadians(0.1f);
                    }

                    // Both branches make the same two calls with MAX_PORTALS; trial restrictions
                    // are applied inside ChooseOption instead.
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                    {
                        // Glow must run before ChooseOption so the circle field reflects the tab
                        // under the dot this frame.
                        GlowPortals(MAX_PORTALS, deltaTime);
                        ChooseOption(MAX_PORTALS);

                    }
                    else
                    {
                        GlowPortals(MAX_PORTALS, deltaTime);
                        ChooseOption(MAX_PORTALS);

                    }

                    // Triggering every frame at the dot's centre gives the trail; emitters with a
                    // minimum trigger period release less often.
                    starTrailEffect.Trigger(new Vector2(selectorBox.X, selectorBox.Y));
                    starTrailEffect.Update(deltaTime);

                    // Stored last so the next frame's APressed compares against this frame's
                    // buttons.
                    previousGamePad = currentGamePad;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Draws in two sprite batches, and draws nothing at all once show has been cleared by a
        /// selection.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;

            if (show == true)
            {
                // Starts the game's bloom pass around this screen's drawing.
                DotDashGame.bloom.BeginDraw();

                BloomSettings settings = BloomSettings.PresetSettings[5];
                
                // First batch: portals, button hints and trial text; an exception here is caught
                // and the remaining draws in this batch are skipped.
                spriteBatch.Begin();

                try
                {
                    // Both branches draw all MAX_PORTALS portals in index order.
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                    {
                        for (int n = 0; n < MAX_PORTALS; n++)
                        {
                            portals[n].Draw(spriteBatch);
                        }
                    }
                    else
                    {
                        for (int n = 0; n < MAX_PORTALS; n++)
                        {
                            portals[n].Draw(spriteBatch);
                        }
                    }
                    // A-button hint sits 20 pixels in from the safe left edge, resting on the safe
                    // bottom edge.
                    spriteBatch.Draw(buttonA, new Vector2(SafeEdge.LEFT + 20, SafeEdge.BOTTOM - buttonA.Height), Color.White);

                    // B-button hint is right-aligned 10 pixels inside the safe right edge, also
                    // resting on the safe bottom edge.
                    spriteBatch.Draw(buttonB, new Vector2(SafeEdge.RIGHT-10 - buttonB.Width, SafeEdge.BOTTOM - buttonB.Height), Color.White);

                    #region Demo Drawing
                    try
                    {
                        // In trial mode the word "Demo" appears in the safe top-left corner.
                        if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                        {


                            // Black copy drawn first, then a red copy 2 pixels right and down on
                            // top of it, giving a two-tone shadowed label.
                            spriteBatch.DrawString(ScreenManager.GameFont, "Demo", new Vector2(SafeEdge.LEFT + 10, SafeEdge.TOP + 10),
                            Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);

                            spriteBatch.DrawString(ScreenManager.GameFont, "Demo", new Vector2(SafeEdge.LEFT + 10, SafeEdge.TOP + 10) + Vector2.One * 2,
                             Color.Red, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                        }
                    }
                    catch
                    {
                    }
                    #endregion

                    spriteBatch.End();
                }
                catch
                {
                }

                // Second batch draws after the first ends, so the trail, dot and ring appear over
                // the portals.
                try
                {
                    spriteBatch.Begin();
                    if (controlActive)
                    {
                        // Star trail is drawn before the dot so the dot sits on top of its trail.
                        effectRenderer.RenderEffect(starTrailEffect);
                    }
                    #region Draw Dot
                    if (controlActive)
                    {
                        // The dot is drawn centred on selectorBox, rotated by dotRotation and
                        // tinted grey by the screen's TransitionAlpha.
                        spriteBatch.Draw(optionSelector, selectorBox,
                            new Rectangle(0, 0, optionSelector.Width, optionSelector.Height),
                            new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha),
                            dotRotation, new Vector2(optionSelector.Width / 2, optionSelector.Height / 2), 1f, SpriteEffects.None, 0);
                        // Circle field is drawn last, over the dot, and only while the dot is
                        // enabled.
                        effectRenderer.RenderEffect(circleFieldEffect);
                    }

                    #endregion
                    spriteBatch.End();
                }
                catch
                {
                }

            }
        }
        #endregion
        #region Input Handlers
        /// <summary>
        /// Throws on null input; otherwise handles input only when a controlling player is set.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            if (ControllingPlayerOne != null)
            {
                this.HandlePlayerInput(input, this.ControllingPlayerOne.Value);
            }
        }

        /// <summary>
        /// Only the Back button is acted on; the method always returns true.
        /// </summary>
        bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            // Look up inputs for the active player profile.
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];


            // Back returns to the main menu.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayerOne, out playerIndex))
            {
                // Back exits this screen and adds a fresh main menu for the player that pressed
                // it, which the out parameter writes into playerIndex.
                this.ExitScreen();
                this.ScreenManager.AddScreen(new MainMenuScreen(), playerIndex);
            }
            return true;
        }
        /// <summary>
        /// Moves the dot by the left thumbstick scaled by SELECTOR_SPEED and frame time; at 1/60
        /// second, a stick fully right moves it 10 pixels right and fully up moves it 10 pixels up.
        /// </summary>
        void MoveSelector(float elasped)
        {
            // Reads the gamepad directly rather than using currentGamePad; INVERSE turns stick-up
            // into a negative screen Y step.
            this.selectorBox += GamePad.GetState(this.ControllingPlayerOne.Value).ThumbSticks.Left * SELECTOR_SPEED * elasped * INVERSE;

            // Each axis is passed to UtilitiesClass.Bound with the safe rectangle's matching low
            // and high edges.
            this.selectorBox.X = UtilitiesClass.Bound(this.selectorBox.X,
                 SafeEdge.SAFE_EDGE_RECT.X, SafeEdge.SAFE_EDGE_RECT.X + SafeEdge.SAFE_EDGE_RECT.Width);
            this.selectorBox.Y = UtilitiesClass.Bound(this.selectorBox.Y,
                SafeEdge.SAFE_EDGE_RECT.Y, SafeEdge.SAFE_EDGE_RECT.Y + SafeEdge.SAFE_EDGE_RECT.Height);
        }
        /// <summary>
        /// Finds the first tab whose hit rectangle overlaps the dot's rectangle, re-centres and
        /// recolours the circle field on it, then updates and triggers the field there and returns;
        /// tabs tested before the hit count as misses.
        /// </summary>
        void GlowPortals(int count, float deltaTime)
        {
            // Counts down once per missed tab; it reaches zero only when all three tabs are
            // missed, since a hit returns early.
            int portalCount = 3;
            if (controlActive == true)
            {
                for (int i = 0; i < count; i++)
                {
                    // The dot's hit rectangle uses selectorBox as its top-left corner, while Draw
                    // centres the dot on selectorBox.
                    if (optionTabsEnter[i].Intersects(new Rectangle((int)selectorBox.X, (int)selectorBox.Y, optionSelector.Width, optionSelector.Height)))
                    {
                        acceptShow = true;
                        // With four tabs each tab gets its own middle colour: navy, red, green and
                        // yellow.
                        if (count == 4)
                        {
                            switch (i)
                            {
                                case 0:
                                    {
                                        // Index 3 must be the RadialGravityModifier set up in
                                        // LoadContent; the new one pulls particles toward a point
                                        // 32 pixels right and down from the tab's corner.
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[3] = new RadialGravityModifier
                                            {
                                                Position = new Vector2(optionTabsEnter[0].X + 32, optionTabsEnter[0].Y + 32),
                                                Radius = 500f,
                                                InnerRadius = 50f,
                                                Strength = 50
                                            };
                                        }
                                        // Index 1 must be the ColourInterpolatorModifier; only its
                                        // middle colour changes between tabs.
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[1] = new ColourInterpolatorModifier
                                            {
                                                InitialColour = Color.White.ToVector3(),
                                                MiddleColour = Color.Navy.ToVector3(),
                                                MiddlePosition = 0.5f,
                                                FinalColour = Color.Silver.ToVector3()
                                            };
                                        }
                                        // Existing particles are advanced before new ones are
                                        // released, so freshly triggered particles are not aged in
                                        // the same frame.
                                        circleFieldEffect.Update(deltaTime);
                                        circleFieldEffect.Trigger(new Vector2(optionTabsEnter[0].X + 32, optionTabsEnter[0].Y + 32));
                                    }
                                    return;
                                case 1:
                                    {
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[3] = new RadialGravityModifier
                                            {
                                                Position = new Vector2(optionTabsEnter[1].X + 32, optionTabsEnter[1].Y + 32),
                                                Radius = 500f,
                                                InnerRadius = 50f,
                                                Strength = 50
                                            };
                                        }
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[1] = new ColourInterpolatorModifier
                                            {
                                                InitialColour = Color.White.ToVector3(),
                                                MiddleColour = Color.Red.ToVector3(),
                                                MiddlePosition = 0.5f,
                                                FinalColour = Color.Silver.ToVector3()
                                            };
                                        }
                                        circleFieldEffect.Update(deltaTime);
                                        circleFieldEffect.Trigger(new Vector2(optionTabsEnter[1].X + 32, optionTabsEnter[1].Y + 32));
                                    }
                                    return;
                                case 2:
                                    {
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[3] = new RadialGravityModifier
                                            {
                                                Position = new Vector2(optionTabsEnter[2].X + 32, optionTabsEnter[2].Y + 32),
                                                Radius = 500f,
                                                InnerRadius = 50f,
                                                Strength = 50
                                            };
                                        }
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[1] = new ColourInterpolatorModifier
                                            {
                                                InitialColour = Color.White.ToVector3(),
                                                MiddleColour = Color.Green.ToVector3(),
                                                MiddlePosition = 0.5f,
                                                FinalColour = Color.Silver.ToVector3()
                                            };
                                        }
                                        circleFieldEffect.Update(deltaTime);
                                        circleFieldEffect.Trigger(new Vector2(optionTabsEnter[2].X + 32, optionTabsEnter[2].Y + 32));
                                    }
                                    return;
                                case 3:
                                    {
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[3] = new RadialGravityModifier
                                            {
                                                Position = new Vector2(optionTabsEnter[3].X + 32, optionTabsEnter[3].Y + 32),
                                                Radius = 500f,
                                                InnerRadius = 50f,
                                                Strength = 50
                                            };
                                        }
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[1] = new ColourInterpolatorModifier
                                            {
                                                InitialColour = Color.White.ToVector3(),
                                                MiddleColour = Color.Yellow.ToVector3(),
                                                MiddlePosition = 0.5f,
                                                FinalColour = Color.Silver.ToVector3()
                                            };
                                        }
                                        circleFieldEffect.Update(deltaTime);
                                        circleFieldEffect.Trigger(new Vector2(optionTabsEnter[3].X + 32, optionTabsEnter[3].Y + 32));
                                    }
                                    return;
                            }
                        }
                        // With three tabs, every tab uses grey as its middle colour, so only the
                        // gravity point and trigger position move between tabs.
                        if (count == 3)
                        {
                            switch (i)
                            {
                                // Example: dot over tab 0 re-centres gravity and triggers the ring
                                // at optionTabsEnter[0] plus 32 pixels on each axis, then returns
                                // without testing tabs 1 and 2.
                                case 0:
                                    {
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[3] = new RadialGravityModifier
                                            {
                                                Position = new Vector2(optionTabsEnter[0].X + 32, optionTabsEnter[0].Y + 32),
                                                Radius = 500f,
                                                InnerRadius = 50f,
                                                Strength = 50
                                            };
                                        }
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[1] = new ColourInterpolatorModifier
                                            {
                                                InitialColour = Color.White.ToVector3(),
                                                MiddleColour = Color.Gray.ToVector3(),
                                                MiddlePosition = 0.5f,
                                                FinalColour = Color.Silver.ToVector3()
                                            };
                                        }
                                        // Update comes before Trigger here as in every other case.
                                        circleFieldEffect.Update(deltaTime);
                                        circleFieldEffect.Trigger(new Vector2(optionTabsEnter[0].X + 32, optionTabsEnter[0].Y + 32));
                                    }
                                    return;
                                case 1:
                                    {
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[3] = new RadialGravityModifier
                                            {
                                                Position = new Vector2(optionTabsEnter[1].X + 32, optionTabsEnter[1].Y + 32),
                                                Radius = 500f,
                                                InnerRadius = 50f,
                                                Strength = 50
                                            };
                                        }
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[1] = new ColourInterpolatorModifier
                                            {
                                                InitialColour = Color.White.ToVector3(),
                                                MiddleColour = Color.Gray.ToVector3(),
                                                MiddlePosition = 0.5f,
                                                FinalColour = Color.Silver.ToVector3()
                                            };
                                        }
                                        circleFieldEffect.Update(deltaTime);
                                        circleFieldEffect.Trigger(new Vector2(optionTabsEnter[1].X + 32, optionTabsEnter[1].Y + 32));
                                    }
                                    return;
                                case 2:
                                    {
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[3] = new RadialGravityModifier
                                            {
                                                Position = new Vector2(optionTabsEnter[2].X + 32, optionTabsEnter[2].Y + 32),
                                                Radius = 500f,
                                                InnerRadius = 50f,
                                                Strength = 50
                                            };
                                        }
                                        foreach (Emitter e in circleFieldEffect)
                                        {
                                            e.Modifiers[1] = new ColourInterpolatorModifier
                                            {
                                                InitialColour = Color.White.ToVector3(),
                                                MiddleColour = Color.Gray.ToVector3(),
                                                MiddlePosition = 0.5f,
                                                FinalColour = Color.Silver.ToVector3()
                                            };
                                        }
                                        circleFieldEffect.Update(deltaTime);
                                        circleFieldEffect.Trigger(new Vector2(optionTabsEnter[2].X + 32, optionTabsEnter[2].Y + 32));
                                    }
                                    return;
                            }   
                        }

                    }
                    else if (optionTabsEnter[i].Intersects(new Rectangle((int)selectorBox.X, (int)selectorBox.Y, optionSelector.Width, optionSelector.Height)) == false)
                    {
                        // A miss clears acceptShow even if an earlier frame set it.
                        acceptShow = false;
                        // After three misses in one call portalCount is 0, which lets the field
                        // keep animating its leftover particles without triggering new ones.
                        portalCount--;
                        // An exception while updating the field is caught and dropped, so the loop
                        // carries on to the next tab.
                        try
                        {
                            // Both the trial and full-game branches update the field under the
                            // same condition.
                            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                            {
                                if (circleFieldEffect.ActiveParticlesCount > 0 && portalCount == 0)
                                {
                                    circleFieldEffect.Update(deltaTime);
                                }
                            }
                            else if (circleFieldEffect.ActiveParticlesCount > 0 && portalCount == 0)
                            {
                                circleFieldEffect.Update(deltaTime);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Sets option when A is released while the dot overlaps a tab; in trial mode only the
        /// first tab can be chosen, otherwise tab i maps to option i + 1.
        /// </summary>
        void ChooseOption(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // APressed is evaluated only for tabs the dot overlaps, and the same release can
                // match every overlapped tab in one call.
                if (optionTabsEnter[i].Intersects(new Rectangle((int)selectorBox.X, (int)selectorBox.Y,
                    optionSelector.Width, optionSelector.Height)) == true && APressed())
                {
                    try
                    {
                        if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                        {
                            // In trial mode tabs 1 and 2 are ignored, so only option 1 can be set.
                            if (i == 0)
                            {
                                // Hiding happens at once, and the loading screen is requested on
                                // the next Update once option is nonzero.
                                show = false;
                                // Plays the accept cue fetched from the sound bank each time a
                                // choice is made.
                                Cue cue = Audio.ZC2SoundBank.GetCue(ACCEPT_EFFECT);
                                cue.Play();
                                if (i == 0)
                                {
                                    option = 1;
                                }
                                else if (i == 1)
                                {
                                    option = 2;
                                }
                                else if (i == 2)
                                {
                                    option = 3;
                                }
                            }

                        }
                        else
                        {
                            // Outside trial mode show is cleared for any matched tab before the i
                            // != 3 check.
                            show = false;
                            // Tab index 3 never sets option; with MAX_PORTALS tabs the loop only
                            // reaches indexes 0 to 2.
                            if (i != 3)
                            {
                                Cue cue = Audio.ZC2SoundBank.GetCue(ACCEPT_EFFECT);
                                cue.Play();
                                // Maps tab 0, 1 and 2 to option 1, 2 and 3, picked up by the
                                // switch in Update.
                                if (i == 0)
                                {
                                    option = 1;
                                }
                                else if (i == 1)
                                {
                                    option = 2;
                                }
                                else if (i == 2)
                                {
                                    option = 3;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Detects the release edge: true only when A was down in the previous frame and is up in
        /// this one, so holding A does nothing until it is let go.
        /// </summary>
        bool APressed()
        {
            // previousGamePad is the default state on the first frame, which reads as released, so
            // the first frame never reports a press.
            if (previousGamePad.Buttons.A == ButtonState.Pressed)
            {
                if (currentGamePad.Buttons.A == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
