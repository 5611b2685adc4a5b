/*
 * The pause menu, a popup over the game. Resume closes it; Options opens the in-game options over
 * it, and their B comes back here; Quit asks first, and on yes goes back through the
 * LoadingScreen to the menu background and the main menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace DotDash
{
    class PauseMenuScreen : MenuScreen
    {
        const string PAUSE_EFFECT = "PauseEffect";
        /// <summary>
        /// How far below the top of the screen the entry column starts, under the "Paused" title.
        /// </summary>
        const int MENU_TOP = 175;

        #region Initialization

        public PauseMenuScreen(ScreenManager screenManager)
            : base("Paused")
        {
            IsPopup = true;

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");

            resumeGameMenuEntry.Selected += OnCancel;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        public override void LoadContent()
        {
            Cue pauseCue = Audio.ZC2SoundBank.GetCue(PAUSE_EFFECT);
            pauseCue.Play();
        }

        #endregion

        #region Handle Input

        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new GameplayOptionsScreen(), ControllingPlayerOne);
        }

        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen("Are you sure you want to quit this game?");

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayerOne);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, ControllingPlayerOne, new BackgroundScreen(), new MainMenuScreen());
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime, Vector2 position)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            position = new Vector2(position.X, position.Y + MENU_TOP);
            base.Draw(gameTime, position);
        }

        #endregion
    }
}
