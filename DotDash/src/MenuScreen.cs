/*
 * Base class for menu screens. It keeps a list of entries and a selected index, moves the
 * selection with the controlling player's up and down input, and plays a sound bank cue for each
 * action. Select fires the chosen entry and cancel closes the screen. Each frame, Update eases
 * every entry toward its selected or unselected look. Draw first lays the entries out as a centred
 * column that slides sideways during transitions, then draws them and the title inside one sprite
 * batch. Subclasses fill MenuEntries and may override OnSelectEntry, OnCancel or the layout.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DotDash;

namespace DotDash
{
    internal abstract class MenuScreen : GameScreen
    {
        private const string SCROLL_EFFECT = "Menu";
        private const string ACCEPT_EFFECT = "AcceptEffect";
        private const string BACK_EFFECT = "BackEffect";
        /// <summary>
        /// Index into menuEntries. HandleInput keeps it between 0 and the last entry, and both
        /// Update and Draw compare against it to pick the highlighted entry.
        /// </summary>
        int selectedEntry = 0;
        string menuTitle;
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

        }

        List<MenuEntry> menuEntries = new List<MenuEntry>();

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        public override void HandleInput(InputState input)
        {

            if (IsActive)
            {
                PlayerIndex playerIndex;
                // Selection clamps rather than wraps. Pressing up on entry 0 leaves it at 0, but
                // the scroll cue still plays and BackgroundScreen.timeNow is still reset.
                if (input.IsMenuUp(ControllingPlayerOne))
                {
                    
                    selectedEntry--;
                    if (selectedEntry < 0)
                    {
                        selectedEntry = 0;
                    }
                    Microsoft.Xna.Framework.Audio.Cue effect = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                    effect.Play();
                    
                    BackgroundScreen.timeNow = 0.0f;
                }

                if (input.IsMenuDown(ControllingPlayerOne))
                {
                    
                    selectedEntry++;
                    if (selectedEntry >= menuEntries.Count)
                    {
                        selectedEntry = menuEntries.Count - 1;
                    }
                    Microsoft.Xna.Framework.Audio.Cue effect = Audio.ZC2SoundBank.GetCue(SCROLL_EFFECT);
                    effect.Play();
                    
                    BackgroundScreen.timeNow = 0.0f;
                }

                // Select and cancel are exclusive, and select is checked first. The entry's
                // handler runs before the accept cue plays, so the cue sounds even when the
                // handler loads another screen.
                if (input.IsMenuSelect(ControllingPlayerOne, out playerIndex))
                {
                    OnSelectEntry(selectedEntry, playerIndex);
                    BackgroundScreen.timeNow = 0.0f;
                    Microsoft.Xna.Framework.Audio.Cue effect = Audio.ZC2SoundBank.GetCue(ACCEPT_EFFECT);
                    effect.Play();
                }
                else if (input.IsMenuCancel(ControllingPlayerOne, out playerIndex))
                {
                    
                    OnCancel(playerIndex);
                    BackgroundScreen.timeNow = 0.0f;
                    Microsoft.Xna.Framework.Audio.Cue effect = Audio.ZC2SoundBank.GetCue(BACK_EFFECT);
                    effect.Play();
                }
            }
        }

        /// <summary>
        /// Raises the chosen entry's Selected event. entryIndex comes from selectedEntry, so it
        /// must point at an existing entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// The default cancel only closes this screen. GameOverScreen overrides it to return to the
        /// main menu instead.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            
            ExitScreen();
        }

        /// <summary>
        /// Event-handler overload, so OnCancel can be subscribed directly to a MenuEntry's Selected
        /// event. It forwards the pad index to the virtual overload.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        protected virtual void UpdateMenuEntryLocations(Vector2 position)
        {
            
            // Squaring makes the slide ease out. At TransitionPosition 0.5 the offset is 0.25, so
            // during TransitionOn an entry sits 64 px left of centre, and in any other state 128
            // px right. At 0 it sits exactly centred.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // position is a copied struct, so Y can accumulate down the column without touching
            // the caller's vector. X is recomputed for each entry from the viewport width and that
            // entry's own width.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                // each entry is to be centered horizontally
                position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2 -
                             menuEntry.GetWidth(this) / 2;

                if (ScreenState == ScreenState.TransitionOn)
                {
                    position.X -= transitionOffset * 256;
                }
                else
                {
                    position.X += transitionOffset * 512;
                }

                // set the entry's position
                menuEntry.Position = position;

                // move down for the next entry the size of this entry
                position.Y += menuEntry.GetHeight(this);
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // When this screen is not active, no entry counts as selected, so every entry
                // fades toward its unselected state.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime, Vector2 position)
        {
            // Layout runs every frame from the position the caller passes, which becomes the top
            // of the entry column.
            UpdateMenuEntryLocations(position);

            GraphicsDevice device = ScreenManager.GraphicsDevice;
            
            SpriteBatch spriteBatch =ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.GameFont;

            // The batch opened here must stay open while the entries draw, because MenuEntry.Draw
            // calls DrawString without calling Begin itself.
            spriteBatch.Begin();

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, isSelected, gameTime);
                
            }

            // make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Draw the menu title centered on the screen
            Vector2 titlePosition = new Vector2(device.Viewport.Width / 2, 80);
            // Using half the measured text size as the origin centres the title on half the
            // viewport width at y = 80. The title then rises by up to 100 px during transitions.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(192, 192, 192) * TransitionAlpha;
            float titleScale = 1.25f;

            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();

            // base.Draw is called only after End, so its drawing runs outside this batch.
            base.Draw(gameTime);
        }
    }
}
