/*
 * Runs the main menu: four portal tabs slide in from beyond the screen edges, the player steers a
 * spinning dot with the left stick or arrow keys, and confirming over a portal slides the tabs
 * back out before the matching screen replaces this one. LoadContent builds the rectangles, portal
 * sprites and two particle effects and resets the per-visit flags. HandleInput only sets flags and
 * nudges the selector, and Update acts on them: it animates the tabs, moves the selector,
 * retargets the glow and reads the confirm. In trial mode the fourth portal opens the marketplace,
 * after which each update checks for a completed purchase.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using Microsoft.Xna.Framework.Audio;

namespace DotDash
{
  /// <summary>
  /// The main menu screen lets the player pick one of the portals with the selector.
  /// </summary>
  class MainMenuScreen : GameScreen
  {
    #region Fields

    /// <summary>
    /// Cue names are looked up in Audio.ZC2SoundBank. Accept plays on load and on every confirm;
    /// back plays on keyboard B or Escape.
    /// </summary>
    private const string ACCEPT_EFFECT = "AcceptEffect";
    private const string BACK_EFFECT = "BackEffect";
    private const string TOP_SCORE_EFFECT = "AwardEffect";
    /// <summary>
    /// Tabs are 64 by 64, and every rectangle subtracts 32 (half a tab) so that the computed point
    /// becomes the tab's centre. The portal sprites add the 32 back in Update.
    /// </summary>
    private const int TAB_WIDTH = 64;
    private const int TAB_HEIGHT = 64;
    /// <summary>
    /// Distance in pixels beyond the safe edge at which each tab starts, and to which it returns
    /// when the menu closes.
    /// </summary>
    private const int MINUS_SPACE = 200;
    /// <summary>
    /// Horizontal inset of the left and right targets from the safe rectangle's sides. It is reset
    /// to 130 in LoadContent, so a change made here between visits does not survive a reload.
    /// </summary>
    private int SPACEX = 130;
    /// <summary>
    /// Vertical inset of the top and bottom targets. At 0, their centres sit exactly on the edges
    /// used in optionTargets.
    /// </summary>
    private int SPACEY = 0;
    private const float SPEED_Y = 25f;	// * 2 = 50
    /// <summary>
    /// Base pixels per frame for horizontal tab movement. The inertia term is added on top, so the
    /// step size depends on the frame rate.
    /// </summary>
    private const float SPEED_X = 50f;
    /// <summary>
    /// Selector speed in pixels per second. It is applied to the stick in MoveSelector, and to one
    /// frame's time for each arrow key press.
    /// </summary>
    private const float SELECTOR_SPEED = 600.0f;

    /// <summary>
    /// Flips the stick's Y axis, because stick up is positive while screen Y grows downward.
    /// </summary>
    private Vector2 INVERSE = new Vector2(1.0f, -1.0f);

    private ContentManager content;
    private Texture2D backgroundTexture;

    //The Xbox Controller
    private GamePadState previousGamePad;
    /// <summary>
    /// Read once per active Update and copied into previousGamePad at its end, so APressed compares
    /// the two most recent frames.
    /// </summary>
    private GamePadState currentGamePad;
    /// <summary>
    /// Last frame's duration, stored for HandlePlayerInput, which has no GameTime of its own.
    /// </summary>
    private float elapsedd = 0.0f;
    private Texture2D buttonA, buttonB;
    public static bool QuitGame;
    private bool acceptShow = false;
    /// <summary>
    /// Rotation of the selector dot in radians. It grows by 0.30 degrees each active frame,
    /// regardless of frame length.
    /// </summary>
    private float dotRotation = 0.0f;

    #region Options Arrays

    //main menu tabs
    private Rectangle[] optionTabsEnter;
    private Rectangle[] optionSource;
    /// <summary>
    /// Resting positions the tabs slide to. optionTabsEnter holds each tab's current rectangle and
    /// is the only array that changes after LoadContent.
    /// </summary>
    private Rectangle[] optionTargets;
    /// <summary>
    /// Off-screen start of each tab, which is also where the tab returns during the slide-out.
    /// </summary>
    private Rectangle[] optionTabsExit;
    public static Texture2D unlockTexture;

    //Selector
    private Texture2D optionSelector;
    /// <summary>
    /// Selector position. The dot is drawn centred on it, but the hit rectangle in GlowPortals and
    /// ChooseOption uses it as the top-left corner, so portals react to the area below and right of
    /// the drawn dot.
    /// </summary>
    private Vector2 selectorBox;



    #endregion

    /// <summary>
    /// exitMenu and exitToOption are the two ways out. The first returns to the splash screen and
    /// the second goes to the screen chosen in option. Either one starts the slide-out in Update.
    /// </summary>
    bool exitMenu = false;
    bool exitToOption = false;
    /// <summary>
    /// 0 until a portal is chosen, then 1 to 4 for tabs 0 to 3. Update maps these to the credits,
    /// options, game mode and high score screens.
    /// </summary>
    int option = 0;
    private DotDashGame tempGame;

    /// <summary>
    /// Extra speed in pixels per second added to each tab step. It starts at 300 and drops by 1 per
    /// frame while the tabs enter; at 60 frames per second the first horizontal step is 50 + 300/60
    /// = 55 pixels.
    /// </summary>
    private float inertia = 300.0f;
    /// <summary>
    /// False while the tabs slide in. It is set once tab 0 reaches its target, after which the
    /// selector moves and portals can be chosen.
    /// </summary>
    private bool controlActive = false;
    /// <summary>
    /// One rotating sprite per tab, placed on the tab's centre every Update.
    /// </summary>
    private Sprite[] portals;


    /// <summary>
    /// Three emitters triggered at the selector every frame, leaving a star trail behind it.
    /// </summary>
    private ParticleEffect starTrailEffect;
    public Renderer effectRenderer;
    /// <summary>
    /// A ring of particles that GlowPortals retargets onto whichever portal the selector covers.
    /// </summary>
    private ParticleEffect circleFieldEffect;
    /// <summary>
    /// Set by an Enter or A key press in HandlePlayerInput, read by ChooseOption, and cleared near
    /// the end of each active Update.
    /// </summary>
    private bool optionSelected = false;

    /// <summary>
    /// Set when the store portal is chosen in trial mode. While true, each Update calls
    /// f_GameBought to see whether the purchase completed.
    /// </summary>
    private bool checkPurchase = false;

    #endregion

    #region Initialization

    /// <summary>
    /// Constructor.
    /// </summary>
    public MainMenuScreen()
    {
      // Zero transition times make the screen appear and leave at once; the sliding tabs take the
      // place of the transition.
      TransitionOnTime = TimeSpan.FromSeconds(0.0);
      TransitionOffTime = TimeSpan.FromSeconds(0.0);
    }


    /// <summary>
    /// Load graphics content for the game.
    /// </summary>
    public override void LoadContent()
    {
      // The content manager is kept across reloads and created only the first time.
      if (content == null)
        content = new ContentManager(ScreenManager.Game.Services, "Content");

      backgroundTexture = content.Load<Texture2D>("Backgrounds/SplashScreens/background2");
      // The insets here, and the flags and inertia further down, are reset so that every visit to
      // the menu starts with the tabs entering afresh.
      SPACEX = 130;
      SPACEY = 0;

      checkPurchase = false;

      //load the controller input
      buttonA = content.Load<Texture2D>("Sprites/GUI/ButtonA");
      buttonB = content.Load<Texture2D>("Sprites/GUI/ButtonB");


      //Arrow selector
      optionSelector = content.Load<Texture2D>("Sprites/MainMenu/Dot");
      // The selector starts on the centre of the safe rectangle.
      selectorBox = new Vector2(SafeEdge.SAFE_EDGE_RECT.Center.X, SafeEdge.SAFE_EDGE_RECT.Center.Y);

      #region Optionsarrays

      // One entry per tab. Indices 0 to 3 match the portals, the glow colours and option values 1
      // to 4.
      optionTabsEnter = new Rectangle[4];
      optionTabsExit = new Rectangle[4];
      optionSource = new Rectangle[4];
      optionTargets = new Rectangle[4];

      //calculate your tabs to be on the outside of the screen (start-exit)
      optionTabsExit[1] = optionTabsEnter[1] = new Rectangle(SafeEdge.LEFT - MINUS_SPACE - 32, SafeEdge.SAFE_EDGE_RECT.Center.Y - 32, TAB_WIDTH, TAB_HEIGHT);
      optionSource[0] = new Rectangle(0, 0, TAB_WIDTH, TAB_HEIGHT);
      // Tab 0 starts MINUS_SPACE to the right of the safe area and tab 1 the same distance to its
      // left; tab 2 starts above the top and tab 3 below. Each tab crosses the screen to the
      // opposite side. Rectangle is a struct, so the enter copies move without changing the exit
      // rectangles.
      optionTabsExit[0] = optionTabsEnter[0] = new Rectangle(SafeEdge.LEFT + SafeEdge.SAFE_EDGE_RECT.Width + MINUS_SPACE - 32, SafeEdge.SAFE_EDGE_RECT.Center.Y - 32, TAB_WIDTH, TAB_HEIGHT);
      // Source rectangles pick a 64-pixel column from a strip: tab 0 uses x 0, tab 1 x 128, tab 2
      // x 64 and tab 3 x 192.
      optionSource[1] = new Rectangle(128, 0, TAB_WIDTH, TAB_HEIGHT);


      optionTabsExit[2] = optionTabsEnter[2] = new Rectangle(SafeEdge.SAFE_EDGE_RECT.Center.X - 32, SafeEdge.TOP - MINUS_SPACE - 32, TAB_WIDTH, TAB_HEIGHT);
      optionSource[2] = new Rectangle(64, 0, TAB_WIDTH, TAB_HEIGHT);


      optionTabsExit[3] = optionTabsEnter[3] = new Rectangle(SafeEdge.SAFE_EDGE_RECT.Center.X - 32, SafeEdge.TOP + SafeEdge.BOTTOM + MINUS_SPACE - 32, TAB_WIDTH, TAB_HEIGHT);
      optionSource[3] = new Rectangle(192, 0, TAB_WIDTH, TAB_HEIGHT);

      //Calculate the target position for the tabs
      optionTargets[0] = new Rectangle(SafeEdge.SAFE_EDGE_RECT.X + SPACEX - 32, SafeEdge.SAFE_EDGE_RECT.Center.Y - 32, TAB_WIDTH, TAB_HEIGHT);
      // Tab 0 rests SPACEX inside the left side and tab 1 SPACEX inside the right side, e.g. tab
      // 0's centre ends 130 pixels right of the safe rectangle's X. Tabs 2 and 3 rest at
      // SafeEdge.TOP + BOTTOM and at TOP, each moved inward by SPACEY.
      optionTargets[1] = new Rectangle(SafeEdge.LEFT + SafeEdge.SAFE_EDGE_RECT.Width - SPACEX - 32, SafeEdge.SAFE_EDGE_RECT.Center.Y - 32, TAB_WIDTH, TAB_HEIGHT);
      optionTargets[2] = new Rectangle(SafeEdge.SAFE_EDGE_RECT.Center.X - 32, SafeEdge.TOP + SafeEdge.BOTTOM - SPACEY - 32, TAB_WIDTH, TAB_HEIGHT);
      optionTargets[3] = new Rectangle(SafeEdge.SAFE_EDGE_RECT.Center.X - 32, SafeEdge.TOP + SPACEY - 32, TAB_WIDTH, TAB_HEIGHT);

      #endregion


      //the portals
      Texture2D portalTexture = content.Load<Texture2D>("Sprites/MainMenu/Portals");

      // Portal frames in the strip are 245 by 244. Frame 0 serves as the active animation of every
      // portal.
      portals = new Sprite[4];
      for (int i = 0; i < 4; i++)
      {
        portals[i] = new Sprite(portalTexture, Vector2.Zero);

        // The idle frame's x is 245 times the index, e.g. 735 for portal 3 in trial mode. The full
        // game uses 980 for portal 3 instead.
        if (i == 3 && !Guide.IsTrialMode)
        {
          //full game, the 4th portal uses the last frame
          portals[i].AddAnimation("not active", 980, 0, 245, 244, 1, 0.12f);
        }
        else
        {
          //trial mode, the 4th portal is the storepage
          portals[i].AddAnimation("not active", 245 * (i), 0, 245, 244, 1, 0.12f);
        } // else

        portals[i].AddAnimation("active", 0, 0, 245, 244, 1, 0.12f);

        portals[i].CurrentAnimation = "not active";
        // Rotation is driven from Update, so automatic rotation is turned off.
        portals[i].AutoRotate = false;

        // This first position is the tab's top-left corner; Update moves the sprite onto the tab's
        // centre on the first active frame.
        portals[i].Position = new Vector2(optionTabsEnter[i].X, optionTabsEnter[i].Y);

      } // for


      #region Effect Trail

      {
        #region Star Effect Trail

        // Budget is each emitter's particle pool and Term each particle's lifetime in seconds. One
        // Trigger per frame releases one small star and five sparkles, plus one big star at most
        // every 0.05 seconds.
        starTrailEffect = new ParticleEffect()
        {
          new Emitter()
          {
            Name = "Big Stars",
            ParticleTextureAssetName = "Effects/Star",
            Budget = 15,
            Term = 0.75f,
            BlendMode = EmitterBlendMode.Additive,
            TriggerOffset = Vector2.Zero,
            MinimumTriggerPeriod = 0.05f,
            ReleaseColour = Color.White.ToVector3(),
            ReleaseOpacity = new VariableFloat() { Value = 1.0f, Variation = 0.0f },
            ReleaseQuantity = 1,
            ReleaseRotation = new VariableFloat() { Value = 0.0f, Variation = 0.0f },
            ReleaseSpeed = new VariableFloat() { Value = 96.0f, Variation = 64.0f },
            ReleaseScale = new VariableFloat() { Value = 48.0f, Variation = 24.0f },
            Modifiers = new ModifierCollection()
            {
              new OpacityModifier()
              {
                Initial = 1.0f,
                Ultimate = 0.0f
              },
              new ColourModifier()
              {
                InitialColour = Color.White.ToVector3(),
                UltimateColour = Color.Silver.ToVector3()
              },
              new ScaleInterpolatorModifier()
              {
                InitialScale = 48.0f,
                MiddleScale = 64.0f,
                MiddlePosition = 0.400f,
                FinalScale = 16.0f
              },
              new DampingModifier()
              {
                DampingCoefficient = 5.0f
              }
            }
          },
          new Emitter()
          {
            Name = "Small Stars",
            ParticleTextureAssetName = "Effects/Star",
            Budget = 400,
            Term = 1.0f,
            BlendMode = EmitterBlendMode.Additive,
            TriggerOffset = Vector2.Zero,
            MinimumTriggerPeriod = 0.0f,
            ReleaseColour = Color.Silver.ToVector3(),
            ReleaseOpacity = new VariableFloat() { Value = 1.0f, Variation = 0.0f },
            ReleaseQuantity = 1,
            ReleaseRotation = new VariableFloat() { Value = 0.0f, Variation = 3.14f },
            ReleaseSpeed = new VariableFloat() { Value = 96.0f, Variation = 64.0f },
            ReleaseScale = new VariableFloat() { Value = 16.0f, Variation = 0.0f, },
            Modifiers = new ModifierCollection()
            {
              new OpacityInterpolatorModifier()
              {
                // Small stars fade in to full opacity at three quarters of their life, then fade
                // out, and drift downward under a gravity of 150.
                InitialOpacity = 0.0f,
                MiddleOpacity = 1.0f,
                MiddlePosition = 0.75f,
                FinalOpacity = 0.0f
              },
              new OpacityModifier()
              {
                Initial = 1.0f,
                Ultimate = 0.0f
              },
              new ColourModifier()
              {
                InitialColour = Color.White.ToVector3(),
                UltimateColour = Color.White.ToVector3()
              },
              new DampingModifier()
              {
                DampingCoefficient = 3.0f
              },
              new LinearGravityModifier()
              {
                Gravity = new Vector2(0.0f, 150.0f)
              }
            }
          },
          new Emitter()
          {
            Name = "Sparkles",
            ParticleTextureAssetName = "Effects/Star",
            Budget = 700,
            Term = 1.0f,
            BlendMode = EmitterBlendMode.Additive,
            TriggerOffset = Vector2.Zero,
            MinimumTriggerPeriod = 0.0f,
            ReleaseColour = Color.White.ToVector3(),
            ReleaseOpacity = new VariableFloat() { Value = 1.0f, Variation = 0.0f },
            ReleaseQuantity = 5,
            ReleaseRotation = new VariableFloat() { Value = 0.0f, Variation = 0.0f },
            ReleaseSpeed = new VariableFloat() { Value = 0.0f, Variation = 48.0f },
            ReleaseScale = new VariableFloat() { Value = 16.0f, Variation = 0.0f, },
            Modifiers = new ModifierCollection()
            {
              new OpacityModifier()
              {
                Initial = 1.0f,
                Ultimate = 0.0f
              },
              new ColourModifier()
              {
                InitialColour = Color.White.ToVector3(),
                UltimateColour = Color.Silver.ToVector3()
              }
            }
          }
        };


        #endregion

        #region Planet Trail Effect

        // Modifier order matters here. GlowPortals overwrites index 1 (the colour interpolator)
        // and index 3 (the radial gravity) by position, so inserting or reordering modifiers
        // changes what it replaces.
        circleFieldEffect = new ParticleEffect()
        {
          new CircleEmitter()
          {
            // Particles are released on a ring of radius 150 around the trigger point and move
            // outward from it.
            Radius = 150.0f,
            Ring = true,
            Radiate = true,
            Name = "Circle Star Field",
            ParticleTextureAssetName = "Effects/Star",
            Budget = 200,
            Term = 0.75f,
            BlendMode = EmitterBlendMode.Additive,
            TriggerOffset = Vector2.Zero,
            MinimumTriggerPeriod = 0.0f,
            ReleaseColour = Color.White.ToVector3(),
            ReleaseOpacity = new VariableFloat() { Value = 1.0f, Variation = 0.0f },
            ReleaseQuantity = 1,
            ReleaseRotation = new VariableFloat() { Value = 0.0f, Variation = 0.0f },
            ReleaseSpeed = new VariableFloat() { Value = 0.0f, Variation = SPEED_Y },// increase this number.. make the tails longer
            ReleaseScale = new VariableFloat() { Value = 24.0f, Variation = 36.0f, },
            Modifiers = new ModifierCollection()
            {
              new OpacityInterpolatorModifier()
              {
                InitialOpacity = 0.0f,
                MiddleOpacity = 1.0f,
                MiddlePosition = 0.5f,
                FinalOpacity = 0.0f
              },
              new ColourInterpolatorModifier()
              {
                InitialColour = Color.White.ToVector3(),
                MiddleColour = Color.Navy.ToVector3(),
                MiddlePosition = 0.5f,
                FinalColour = Color.Silver.ToVector3()
              },
              new ScaleInterpolatorModifier()
              {
                InitialScale = 0.0f,
                MiddleScale = 36.0f,
                MiddlePosition = 0.5f,
                FinalScale = 0.0f
              },
               new RadialGravityModifier()
              {
                Position = new Vector2(50.0f, 400.0f),
                Radius = 500.0f,
                InnerRadius = 50.0f,
                Strength = 80.0f
              }
            }
          }
        }; // effect

        #endregion
      }

      #endregion

      // Both effects are initialised before their LoadContent calls load the star textures.
      starTrailEffect.Initialise();
      circleFieldEffect.Initialise();


      // The cast supplies the graphics device service the renderer draws with. It fails if the
      // running game is not a DotDashGame.
      tempGame = (DotDashGame)ScreenManager.Game;

      effectRenderer = new SpriteBatchRenderer
      {
        GraphicsDeviceService = tempGame.graphics,
      };

      ///end of the particle
      exitMenu = false;
      exitToOption = false;
      option = 0;
      inertia = 300.0f;
      acceptShow = false;

      controlActive = false;

      // All three load through this screen's content manager, so UnloadContent releases their
      // textures too.
      starTrailEffect.LoadContent(content);
      effectRenderer.LoadContent(content);
      circleFieldEffect.LoadContent(content);

      Cue ce = Audio.ZC2SoundBank.GetCue(ACCEPT_EFFECT);
      ce.Play();

      ScreenManager.TimerSystem.ResetElapsedTime();

    } // Load Content

    public override void UnloadContent()
    {
      // Releases every asset loaded through this screen's content manager, including the portal,
      // button and particle textures.
      content.Unload();
    } //Unload


    #endregion

    #region Update and Draw

    /// <summary>
    /// Updates the menu.
    /// </summary>
    public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      // Update the menu.
      base.Update(gameTime, otherScreenHasFocus, false);
      // Stored for HandlePlayerInput, so the input handler sees the duration of the most recently
      // updated frame.
      elapsedd = (float)gameTime.ElapsedGameTime.TotalSeconds;

      // Nothing moves, animates or reacts while the screen is not active.
      if (IsActive)
      {
        // Any exception in the frame's work is caught and ignored. A throwing call therefore skips
        // the rest of that frame's update.
        try
        {
          float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

          dotRotation += MathHelper.ToRadians(0.30f);

          // Read before ChooseOption, so APressed compares this frame with the state stored at the
          // end of the last one.
          currentGamePad = GamePad.GetState(ControllingPlayerOne.Value);

          // Entry phase: each tab steps toward its target until it reaches or passes it, then
          // snaps onto it. Trial and full modes run the same steps.
          if (!controlActive)
          {
            if (Guide.IsTrialMode)
            {
              #region Bring the Buttons In Trial Mode
              // Only tab 0's arrival sets controlActive, and this branch stops running from then
              // on. Any tab still short of its target stays where it is.
              if (optionTabsEnter[0].X > optionTargets[0].X)
              {
                optionTabsEnter[0].X -= (int)(SPEED_X + inertia * deltaTime); //

              } // if
              else
              {
                optionTabsEnter[0].X = optionTargets[0].X;
                controlActive = true;
              } // else

              if (optionTabsEnter[1].X < optionTargets[1].X)
              {
                optionTabsEnter[1].X += (int)(SPEED_X + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[1].X = optionTargets[1].X;
              } // else

              // Vertical tabs step by SPEED_Y plus the same inertia term, e.g. 25 + 300/60 = 30
              // pixels on the first frame at 60 fps.
              if (optionTabsEnter[2].Y < optionTargets[2].Y)
              {
                optionTabsEnter[2].Y += (int)(SPEED_Y + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[2].Y = optionTargets[2].Y;
              } // else

              if (optionTabsEnter[3].Y > optionTargets[3].Y)
              {
                optionTabsEnter[3].Y -= (int)(SPEED_Y + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[3].Y = optionTargets[3].Y;
              } // else
              #endregion
            } // Trial
            else
            {
              #region Bring the Buttons In Not Trial
              if (optionTabsEnter[0].X > optionTargets[0].X)
              {
                optionTabsEnter[0].X -= (int)(SPEED_X + inertia * deltaTime); //

              } // if
              else
              {
                optionTabsEnter[0].X = optionTargets[0].X;
                controlActive = true;
              } // else

              if (optionTabsEnter[1].X < optionTargets[1].X)
              {
                optionTabsEnter[1].X += (int)(SPEED_X + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[1].X = optionTargets[1].X;
              } // else

              if (optionTabsEnter[2].Y < optionTargets[2].Y)
              {
                optionTabsEnter[2].Y += (int)(SPEED_Y + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[2].Y = optionTargets[2].Y;
              } // else

              if (optionTabsEnter[3].Y > optionTargets[3].Y)
              {
                optionTabsEnter[3].Y -= (int)(SPEED_Y + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[3].Y = optionTargets[3].Y;
              } // else
              #endregion
            } // Not A trial

            // Inertia falls by one per frame, not per second, and stops at zero, leaving only the
            // base speed.
            if (inertia > 0.0f)
            {
              inertia--;
            } // if
            else
            {
              inertia = 0.0f;
            } // else
          }//control
          else if ((controlActive && (exitMenu || exitToOption)))
          {
            // Exit phase: runs once either exit flag is set, moving each tab back toward its start
            // rectangle and snapping it there. Inertia is no longer reduced here, so it keeps the
            // value it had when control started.
            if (Guide.IsTrialMode)
            {
              #region Kill the Buttons in Trial Mode
              // Tab 0 moves back right. The screen switch below waits for exactly this tab to
              // reach its exit X.
              if (optionTabsEnter[0].X < optionTabsExit[0].X)
              {
                optionTabsEnter[0].X += (int)(SPEED_X + inertia * deltaTime); //

              } // if
              else
              {
                optionTabsEnter[0].X = optionTabsExit[0].X;
              }

              if (optionTabsEnter[1].X > optionTabsExit[1].X)
              {
                optionTabsEnter[1].X -= (int)(SPEED_X + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[1].X = optionTabsExit[1].X;
              } // else

              if (optionTabsEnter[2].Y > optionTabsExit[2].Y)
              {
                optionTabsEnter[2].Y -= (int)(SPEED_Y + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[2].Y = optionTabsExit[2].Y;
              } // else

              if (optionTabsEnter[3].Y < optionTabsExit[3].Y)
              {
                optionTabsEnter[3].Y += (int)(SPEED_Y + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[3].Y = optionTabsExit[3].Y;
              } // else
              #endregion
            } // Trial
            else
            {
              #region Kill the Buttons in Not Trial Mode
              if (optionTabsEnter[0].X < optionTabsExit[0].X)
              {
                optionTabsEnter[0].X += (int)(SPEED_X + inertia * deltaTime); //

              } // if
              else
              {
                optionTabsEnter[0].X = optionTabsExit[0].X;
              }

              if (optionTabsEnter[1].X > optionTabsExit[1].X)
              {
                optionTabsEnter[1].X -= (int)(SPEED_X + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[1].X = optionTabsExit[1].X;
              } // else

              if (optionTabsEnter[2].Y > optionTabsExit[2].Y)
              {
                optionTabsEnter[2].Y -= (int)(SPEED_Y + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[2].Y = optionTabsExit[2].Y;
              } // else

              if (optionTabsEnter[3].Y < optionTabsExit[3].Y)
              {
                optionTabsEnter[3].Y += (int)(SPEED_Y + inertia * deltaTime);

              } // if
              else
              {
                optionTabsEnter[3].Y = optionTabsExit[3].Y;
              } // else
              #endregion
            } // else
          } //else

          // The selector keeps following the stick during the slide-out, though it is no longer
          // drawn.
          if (controlActive)
          {
            MoveSelector(deltaTime);
          } // if

          //tabs then exit
          if (exitMenu && !exitToOption && optionTabsEnter[0].X == optionTabsExit[0].X)
          {
            // Reached once tab 0 is back on its exit X after a back press: the menu leaves and the
            // splash screen is added.
            ExitScreen();
            ScreenManager.AddScreen(new SplashScreen(), ControllingPlayerOne);

          } // if
          else if (!exitMenu && exitToOption && optionTabsEnter[0].X == optionTabsExit[0].X)
          {
            // option was set by ChooseOption to the tab index plus one. Any other value adds no
            // screen, and the tabs simply rest at their exit positions.
            switch (option)
            {
              case 1:
                {

                  ExitScreen();
                  

                  ScreenManager.AddScreen(new CreditsScreen(), ControllingPlayerOne);

                  break;
                } // case
              case 2:
                {
               
                  ExitScreen();
               
                  ScreenManager.AddScreen(new OptionsScreen(), ControllingPlayerOne);
                  break;
                } // case
              case 3:
                {
             
                  ExitScreen();

                  ScreenManager.AddScreen(new GameModeScreen(), ControllingPlayerOne);
                  break;
                } // case
              case 4:
                {
         
                  ExitScreen();
                  ScreenManager.AddScreen(new HighScoreScreen(), ControllingPlayerOne);
                  break;
                } // case
              default:
                break;
            } // switch
          } // else

          // Portals follow their tabs' centres (top-left plus 32) and turn 0.10 degrees per frame.
          for (int i = 0; i < 4; i++)
          {
            portals[i].Position = new Vector2(optionTabsEnter[i].X + 32, optionTabsEnter[i].Y + 32);

            portals[i].Update(gameTime);
            portals[i].Rotation += MathHelper.ToRadians(0.10f);
          } // for

          //glow the portals 
          //choose them
          if (Guide.IsTrialMode)
          {
            // Both modes pass all four tabs, so the trial store portal glows and can be chosen
            // like the others.
            GlowPortals(4, deltaTime);
            ChooseOption(4);
          }
          else
          {
            GlowPortals(4, deltaTime);
            ChooseOption(4);
          }
          // Enter/A is a press, like APressed(): it chooses only in the frame after it.
          optionSelected = false;

          // Triggering every frame at the selector keeps the trail coming. The effect is then
          // advanced by the frame's seconds.
          starTrailEffect.Trigger(new Vector2(selectorBox.X, selectorBox.Y));
          starTrailEffect.Update(deltaTime);

       
          // Saved after ChooseOption, so the next frame's APressed sees this frame as the previous
          // one.
          previousGamePad = currentGamePad;

          try
          {
            // Runs every active frame after a store attempt. It has its own catch, so a throw here
            // is ignored on its own.
            if(checkPurchase == true)
            f_GameBought();           
          }
          catch
          {
          }
        } // try
        catch
        {
        } // catch
      }//isActive
    } // Update

    /// <summary>
    /// Draws the portals, the buttons and the selector.
    /// </summary>
    public override void Draw(GameTime gameTime)
    {
      SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

      // Bloom's BeginDraw is called before either sprite batch is drawn.
      DotDashGame.bloom.BeginDraw();

      spriteBatch.Begin();
      try
      {
        // Both modes use the same loop. The trial store look comes from the frame chosen in
        // LoadContent.
        if (Guide.IsTrialMode)
        {
          #region Draw Portals In Trail Mode
          for (int i = 0; i < 4; i++)
          {

            portals[i].Draw(spriteBatch);
          } // for
          #endregion
        } // if
        else
        {
          #region Draw Portals In Not Trail Mode
          for (int i = 0; i < 4; i++)
          {
            portals[i].Draw(spriteBatch);
          } // for
          #endregion
        } // else

        #region DrawTheQuit&selectText
        // The button A icon sits at the bottom left and the button B icon at the bottom right of
        // the safe area, both resting on SafeEdge.BOTTOM.
        spriteBatch.Draw(buttonA, new Vector2(SafeEdge.LEFT + 20, SafeEdge.BOTTOM - buttonA.Height), Color.White);

        spriteBatch.Draw(buttonB, new Vector2(SafeEdge.RIGHT - 10 - buttonB.Width, SafeEdge.BOTTOM - buttonB.Height), Color.White);
        #endregion

        try
        {
          if (Guide.IsTrialMode)
          {
            // "Demo" is drawn twice, first in black and then in red 2 pixels down and right, so
            // the red label has a dark edge.
            spriteBatch.DrawString(ScreenManager.GameFont, "Demo", new Vector2(SafeEdge.LEFT + 10, SafeEdge.TOP + 10), Color.Black, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.DrawString(ScreenManager.GameFont, "Demo", new Vector2(SafeEdge.LEFT + 10, SafeEdge.TOP + 10) + Vector2.One * 2, Color.Red, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
          }
        }
        catch
        {
        }

        spriteBatch.End();

      } // try
      catch
      {
      } // catch

      try
      {
        spriteBatch.Begin();
        // The trail and the selector show only while the player can steer: after tab 0 arrives and
        // before any exit starts.
        if (!exitMenu && controlActive && !exitToOption)
        {
          effectRenderer.RenderEffect(starTrailEffect);
        }
        #region Draw Selector
        if (controlActive && !exitMenu && !exitToOption)
        {
          //draw the text
          Color borderColor = new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha);

          // The dot is tinted by the screen's transition alpha, spun by dotRotation about its own
          // centre, and drawn at full scale. The glow ring is drawn in the same block, so it is
          // hidden whenever the selector is.
          spriteBatch.Draw(optionSelector, selectorBox, new Rectangle(0, 0, optionSelector.Width, optionSelector.Height), borderColor,
                           dotRotation,
                           new Vector2(optionSelector.Width/2, optionSelector.Height/2),
                           1.0f, SpriteEffects.None, 0.0f);

          //effect
          effectRenderer.RenderEffect(circleFieldEffect);


        } // if

        #endregion

        spriteBatch.End();
      } // try
      catch
      {
      } // catch

      BloomSettings preset = BloomSettings.PresetSettings[5];
      DotDashGame.bloom.BeginDraw();

    }//end draw
    #endregion

    #region Methods

    public override void HandleInput(InputState input)
    {
      // Null input is rejected before any player lookup.
      if (input == null)
        throw new ArgumentNullException("input");

      // Look up inputs for the active player profile.
      PlayerIndex? controllingPlayer = ControllingPlayerOne;

      // Without a controlling player, no key or button press is read here.
      if (controllingPlayer.HasValue)
      {
        HandlePlayerInput(input, ControllingPlayerOne.Value);
      }
    } // HandleInput

    /// <summary>
    /// Handles user input for the particular player.
    /// </summary>
    private bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
    {
      // Back is ignored once a portal has been chosen or a selection press is pending.
      if (!optionSelected && !exitToOption)
      {
        // The gamepad B press sets exitMenu without playing a sound, unlike the keyboard B and
        // Escape below.
        if (input.IsNewButtonPress(Buttons.B, ControllingPlayerOne, out playerIndex))
        {
          exitMenu = true;
        } // if
      }
      // Enter or the A key only flags a selection, which ChooseOption acts on if the selector is
      // over a portal. The accept cue plays even when it is not.
      if (input.IsNewKeyPress(Keys.Enter, ControllingPlayerOne, out playerIndex) || input.IsNewKeyPress(Keys.A, ControllingPlayerOne, out playerIndex))
      {
        optionSelected = true;
        Cue ce = Audio.ZC2SoundBank.GetCue(ACCEPT_EFFECT);
        ce.Play();
      } // if

      //change the selector
      if (input.IsNewKeyPress(Keys.Left, ControllingPlayerOne, out playerIndex))
      {
        // Each arrow press moves the selector by one frame's worth of SELECTOR_SPEED, e.g. 600 ×
        // 1/60 = 10 pixels. MoveSelector bounds the position afterwards once control is active.
        selectorBox.X -= SELECTOR_SPEED * elapsedd;
      } // if
      else if (input.IsNewKeyPress(Keys.Right, ControllingPlayerOne, out playerIndex))
      {
        selectorBox.X += SELECTOR_SPEED * elapsedd;
      } // else

      //change the selector
      if (input.IsNewKeyPress(Keys.Up, ControllingPlayerOne, out playerIndex))
      {
        // Left/Right and Up/Down are each either-or, so one call moves at most one step on each
        // axis.
        selectorBox.Y -= SELECTOR_SPEED * elapsedd;
      } // if
      else if (input.IsNewKeyPress(Keys.Down, ControllingPlayerOne, out playerIndex))
      {
        selectorBox.Y += SELECTOR_SPEED * elapsedd;
      } // else

      if (!optionSelected && !exitToOption)
      {
        if (input.IsNewKeyPress(Keys.B, ControllingPlayerOne, out playerIndex) || input.IsNewKeyPress(Keys.Escape, ControllingPlayerOne, out playerIndex))
        {
          Cue ce = Audio.ZC2SoundBank.GetCue(BACK_EFFECT);
          ce.Play();
          exitMenu = true;
        }
      }
      // Always returns true; HandleInput does not use the result.
      return true;
    } // Input


    /// <summary>
    /// it moves the selecto with the left stick
    /// </summary>
    private void MoveSelector(float elasped)
    {
      // A full left stick over a 1/60-second frame moves the selector 600 / 60 = 10 pixels.
      // INVERSE turns stick up into a smaller screen Y.
      selectorBox += GamePad.GetState(ControllingPlayerOne.Value).ThumbSticks.Left * SELECTOR_SPEED * elasped * INVERSE;
      // Each coordinate goes through UtilitiesClass.Bound, with the safe rectangle's edges as the
      // limits.
      selectorBox.X = UtilitiesClass.Bound(selectorBox.X, SafeEdge.SAFE_EDGE_RECT.X, SafeEdge.SAFE_EDGE_RECT.X + SafeEdge.SAFE_EDGE_RECT.Width);
      selectorBox.Y = UtilitiesClass.Bound(selectorBox.Y, SafeEdge.SAFE_EDGE_RECT.Y, SafeEdge.SAFE_EDGE_RECT.Y + SafeEdge.SAFE_EDGE_RECT.Height);

    } // MoveSelector

    /// <summary>
    /// For the first tab, in index order, whose rectangle overlaps the selector's hit rectangle,
    /// this points the circle field's gravity and colour at that tab, updates the effect, triggers
    /// it on the tab's centre and returns. When no tab overlaps, leftover particles keep updating
    /// so the ring drains. Nothing runs while the tabs enter or leave, and Draw hides the ring
    /// then.
    /// </summary>
    void GlowPortals(int count, float deltaTime)
    {
      int cCount = 4;
      if (!exitMenu && !exitToOption && controlActive)
      {
        for (int j = 0; j < count; j++)
        {
          // The hit rectangle has the dot texture's size, with selectorBox as its top-left corner.
          if (optionTabsEnter[j].Intersects(new Rectangle((int)selectorBox.X, (int)selectorBox.Y, optionSelector.Width, optionSelector.Height)) == true)
          {
            acceptShow = true;

            if (count == 4)
            {
              //stop the update
              switch (j)
              {
                case 0:
                  {
                    // Replaces modifier 3 (the radial gravity) with one centred on tab 0 at
                    // strength 50, lower than the 80 set in LoadContent. The radius stays 500 and
                    // the inner radius 50.
                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[3] = new RadialGravityModifier()
                      {
                        Position = new Vector2(optionTabsEnter[0].X + 32, optionTabsEnter[0].Y + 32),
                        Radius = 500.0f,
                        InnerRadius = 50.0f,
                        Strength = 50.0f
                      };
                    }

                    foreach (Emitter em in circleFieldEffect)
                    {
                      // Tab 0's ring passes through navy, and tabs 1, 2 and 3 use red, green and
                      // yellow. All start white and end silver.
                      em.Modifiers[1] = new ColourInterpolatorModifier()
                                        {
                                          InitialColour = Color.White.ToVector3(),
                                          MiddleColour = Color.Navy.ToVector3(),
                                          MiddlePosition = 0.5f,
                                          FinalColour = Color.Silver.ToVector3()
                                        };
                    }

                    // Update runs before Trigger, so newly released particles first move on the
                    // next frame. The return means at most one tab glows per frame.
                    circleFieldEffect.Update(deltaTime);
                    circleFieldEffect.Trigger(new Vector2(optionTabsEnter[0].X + 32, optionTabsEnter[0].Y + 32));
                    return;
                  } // case
                case 1:
                  {
                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[3] = new RadialGravityModifier()
                      {
                        Position = new Vector2(optionTabsEnter[1].X + 32, optionTabsEnter[1].Y + 32),
                        Radius = 500.0f,
                        InnerRadius = 50.0f,
                        Strength = 50.0f
                      };
                    }

                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[1] = new ColourInterpolatorModifier()
                      {
                        InitialColour = Color.White.ToVector3(),
                        MiddleColour = Color.Red.ToVector3(),
                        MiddlePosition = 0.5f,
                        FinalColour = Color.Silver.ToVector3()
                      };

                    }
                    circleFieldEffect.Update(deltaTime);
                    circleFieldEffect.Trigger(new Vector2(optionTabsEnter[1].X + 32, optionTabsEnter[1].Y + 32));
                    return;
                  } // case
                case 2:
                  {
                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[3] = new RadialGravityModifier()
                      {
                        Position = new Vector2(optionTabsEnter[2].X + 32, optionTabsEnter[2].Y + 32),
                        Radius = 500.0f,
                        InnerRadius = 50.0f,
                        Strength = 50.0f
                      };
                    }

                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[1] = new ColourInterpolatorModifier()
                      {
                        InitialColour = Color.White.ToVector3(),
                        MiddleColour = Color.Green.ToVector3(),
                        MiddlePosition = 0.5f,
                        FinalColour = Color.Silver.ToVector3()
                      };
                    }
                    circleFieldEffect.Update(deltaTime);
                    circleFieldEffect.Trigger(new Vector2(optionTabsEnter[2].X + 32, optionTabsEnter[2].Y + 32));
                    return;
                  } // case
                case 3:
                  {
                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[3] = new RadialGravityModifier()
                      {
                        Position = new Vector2(optionTabsEnter[3].X + 32, optionTabsEnter[3].Y + 32),
                        Radius = 500.0f,
                        InnerRadius = 50.0f,
                        Strength = 50.0f
                      };
                    }

                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[1] = new ColourInterpolatorModifier()
                      {
                        InitialColour = Color.White.ToVector3(),
                        MiddleColour = Color.Yellow.ToVector3(),
                        MiddlePosition = 0.5f,
                        FinalColour = Color.Silver.ToVector3()
                      };
                    }
                    circleFieldEffect.Update(deltaTime);
                    circleFieldEffect.Trigger(new Vector2(optionTabsEnter[3].X + 32, optionTabsEnter[3].Y + 32));
                    return;
                  } // case
                default:
                  return;
              }
            } // if- game portals
            else if (count == 3)
            {
              //stop the update
              switch (j)
              {
                // With a count of three, only tabs 0 to 2 can glow, in the same colours as above.
                case 0:
                  {
                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[3] = new RadialGravityModifier()
                      {
                        Position = new Vector2(optionTabsEnter[0].X + 32, optionTabsEnter[0].Y + 32),
                        Radius = 500.0f,
                        InnerRadius = 50.0f,
                        Strength = 50.0f
                      };
                    }

                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[1] = new ColourInterpolatorModifier()
                      {
                        InitialColour = Color.White.ToVector3(),
                        MiddleColour = Color.Navy.ToVector3(),
                        MiddlePosition = 0.5f,
                        FinalColour = Color.Silver.ToVector3()
                      };
                    }

                    circleFieldEffect.Update(deltaTime);
                    circleFieldEffect.Trigger(new Vector2(optionTabsEnter[0].X + 32, optionTabsEnter[0].Y + 32));
                    return;
                  } // case
                case 1:
                  {
                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[3] = new RadialGravityModifier()
                      {
                        Position = new Vector2(optionTabsEnter[1].X + 32, optionTabsEnter[1].Y + 32),
                        Radius = 500.0f,
                        InnerRadius = 50.0f,
                        Strength = 50.0f
                      };
                    }

                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[1] = new ColourInterpolatorModifier()
                      {
                        InitialColour = Color.White.ToVector3(),
                        MiddleColour = Color.Red.ToVector3(),
                        MiddlePosition = 0.5f,
                        FinalColour = Color.Silver.ToVector3()
                      };

                    }
                    circleFieldEffect.Update(deltaTime);
                    circleFieldEffect.Trigger(new Vector2(optionTabsEnter[1].X + 32, optionTabsEnter[1].Y + 32));
                    return;
                  } // case
                case 2:
                  {
                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[3] = new RadialGravityModifier()
                      {
                        Position = new Vector2(optionTabsEnter[2].X + 32, optionTabsEnter[2].Y + 32),
                        Radius = 500.0f,
                        InnerRadius = 50.0f,
                        Strength = 50.0f
                      };
                    }

                    foreach (Emitter em in circleFieldEffect)
                    {
                      em.Modifiers[1] = new ColourInterpolatorModifier()
                      {
                        InitialColour = Color.White.ToVector3(),
                        MiddleColour = Color.Green.ToVector3(),
                        MiddlePosition = 0.5f,
                        FinalColour = Color.Silver.ToVector3()
                      };
                    }
                    circleFieldEffect.Update(deltaTime);
                    circleFieldEffect.Trigger(new Vector2(optionTabsEnter[2].X + 32, optionTabsEnter[2].Y + 32));
                    return;
                  } // case
                default:
                  return;
              }
            } // if game portals
          } //if
          else if (optionTabsEnter[j].Intersects(new Rectangle((int)selectorBox.X, (int)selectorBox.Y, optionSelector.Width, optionSelector.Height)) == false)
          {
            acceptShow = false;
            // cCount starts at 4 and drops by one per missed tab. With count 4 it reaches 0 only
            // when none of the tabs overlaps the selector.
            cCount--;

            if (Guide.IsTrialMode)
            {
              // Both modes make the same check. When particles remain and no tab was hit, the
              // effect updates without triggering, so the ring drains.
              if (circleFieldEffect.ActiveParticlesCount > 0 && cCount == 0)
              {
                circleFieldEffect.Update(deltaTime);
                return;
              }
            }
            else
            {
              if (circleFieldEffect.ActiveParticlesCount > 0 && cCount == 0)
              {
                circleFieldEffect.Update(deltaTime);
                return;
              }
            }
          }
        } // for
      }
    }//end a

    /// <summary>
    /// Confirms a portal. For each tab the selector's hit rectangle overlaps, while no exit has
    /// started, an A release or a pending Enter/A key selection chooses it. In the full game this
    /// sets exitToOption and option to the index plus one; in trial mode tabs 0 to 2 do the same
    /// and tab 3 opens the store.
    /// </summary>
    void ChooseOption(int count)
    {
      for (int j = 0; j < count; j++)
      {
        if (optionTabsEnter[j].Intersects(new Rectangle((int)selectorBox.X, (int)selectorBox.Y, optionSelector.Width, optionSelector.Height)) && !(exitMenu) && !(exitToOption))
        {
          // APressed is true on the frame where A goes from pressed to released, so a gamepad
          // choice happens on release.
          if (APressed() || optionSelected)
          {
            // Exceptions from cues, the Guide or the marketplace are ignored, and the flags stay
            // as far as they were set.
            try
            {
              Cue ce;
              if (Guide.IsTrialMode)
              {
                // In trial mode tab 3 is the store and never sets exitToOption, so the menu stays
                // open.
                if (j != 3)
                {
                  // Setting exitToOption stops later tabs in the loop from also being chosen, and
                  // starts the slide-out in Update.
                  exitToOption = true;
                  ce = Audio.ZC2SoundBank.GetCue(ACCEPT_EFFECT);
                  ce.Play();

                  if (j == 0)
                  {
                    option = 1;
                  } // if
                  else if (j == 1)
                  {
                    option = 2;
                  } // else
                  else if (j == 2)
                  {
                    option = 3;
                  } // else
                  else if (j == 3)
                  {
                    option = 4;
                  } // else
                } // if
                else//store 
                {
                    // Set before the store opens, so Update polls f_GameBought from the next frame
                    // whatever the outcome here.
                    checkPurchase = true;
                    // A profile that cannot buy gets a message box instead of the marketplace.
                    if (PlayerIndexExtensions.CanBuyGame(ControllingPlayerOne.Value))
                    {
                      Guide.ShowMarketplace(ControllingPlayerOne.Value);
                    } // if
                    else
                    {
                      // The player index is passed as an int and cast back to PlayerIndex inside.
                      f_NoRightsToBuy((int)ControllingPlayerOne.Value);
                    } // else
                }
              } // if
              else
              {
                // In the full game every tab, including tab 3, maps to a screen. With j = 2,
                // option becomes 3 and Update later adds GameModeScreen.
                exitToOption = true;
                ce = Audio.ZC2SoundBank.GetCue(ACCEPT_EFFECT);
                ce.Play();

                if (j == 0)
                {
                  option = 1;
                } // if
                else if (j == 1)
                {
                  option = 2;
                } // else
                else if (j == 2)
                {
                  option = 3;
                } // else
                else if (j == 3)
                {
                  option = 4;
                } // else
              } // else
            } // try
            catch
            {
            } // catch
          } // if
        }// IF
      } // for

    }//end ChooseOption


    /// <summary>
    /// Detects a release: true only when A was pressed in the previous frame's state and is not
    /// pressed in this one. Before the first active Update both states are defaults with A
    /// released, so it returns false.
    /// </summary>
    bool APressed()
    {
      GamePadButtons x = previousGamePad.Buttons;

      if (x.A == ButtonState.Pressed)
      {
        if (currentGamePad.Buttons.A != ButtonState.Pressed)
        {
          return true;
        }
      }
      return false;
    }//endA

    /// this code shows up if the player tries to buy the game when it's logged on as a guest
    public static void f_NoRightsToBuy(int idx)
    {
      try
      {
        // The message box is skipped while the Guide is already visible. Any exception from
        // showing it is ignored.
        if (!Guide.IsVisible)
        {
          // Shows the player as idx + 1, e.g. PlayerIndex.One (0) reads "Player 1". There is a
          // single Ok button, and confirmwarning is called when the box closes.
          Guide.BeginShowMessageBox((PlayerIndex)idx, "Non valid account", "Player " + (idx + 1) + " the current profile you are using is not a valid profile to make this purchase. \n\nPlease sign in to a valid XBOX Live profile and try again!", new string[] { "Ok" }, 0, MessageBoxIcon.Error, confirmwarning, null);
        }
      }
      catch
      {
      }

    }

    /// <summary>
    /// Completes the asynchronous message box started in f_NoRightsToBuy. Its result is not used,
    /// and errors are ignored.
    /// </summary>
    static void confirmwarning(IAsyncResult result)
    {
      try
      {
        Guide.EndShowMessageBox(result);

      }
      catch
      {
      }

    }

    //Game Bought 
    public void f_GameBought()
    {
      //if full game
      if (!(Guide.IsTrialMode))
      {
        // Acts only once the trial has ended, returning to the splash screen with no controlling
        // player. While still in trial, each call does nothing.
        ExitScreen();
        ScreenManager.AddScreen(new SplashScreen(), null);
      } // if
    } // f_GameBought




    #endregion
  } // MMS
} // DDEP1
