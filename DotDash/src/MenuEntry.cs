/*
 * One selectable line of text in a menu. Each frame the owning screen calls Update to ease
 * selectionFade toward the selected state, sets Position during layout, and calls Draw inside its
 * open sprite batch. GetWidth and GetHeight feed that layout, and OnSelectEntry raises Selected so
 * screens can attach behaviour without subclassing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DotDash
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    internal class MenuEntry
    {
        string text;
        /// <summary>
        /// Ranges from 0 to 1. Update raises it while the entry is selected and lowers it
        /// otherwise.
        /// </summary>
        float selectionFade;
        Vector2 position;
        Color tint;

        /// <summary>
        /// The text rendered for this entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets or sets the position at which to draw this menu entry.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Gets or sets the tint color of this menu entry.
        /// </summary>
        public Color Tint
        {
            get { return tint; }
            set { tint = value; }
        }

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // With no subscriber, selecting the entry does nothing.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }


        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
            // The tint starts as White. Color.DarkGray is the only tint value that Draw actually
            // uses.
            tint = Color.White;
        }

        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected,
                                                      GameTime gameTime)
        {
            // The fade moves 4 units per second, so a full change from 0 to 1 takes a quarter
            // second. At 60 frames per second each frame adds about 0.067, and the clamps keep the
            // value within 0 to 1.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        /// <summary>
        /// Draws the menu entry. This can be overriden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, bool isSelected,
                                                    GameTime gameTime)
        {
            // Draw the selected entry in dark red, otherwise white
            Color color;
            // Any tint other than DarkGray is replaced by dark red when selected and white
            // otherwise. DarkGray keeps the entry gray even while it is selected.
            if (tint != Color.DarkGray)
            {
                color = isSelected ? Color.DarkRed : Color.White;
            }
            else
            {
                color = tint;
            }

            float scale = 1;

            // Modify the alpha to fade text out during transitions
            color *= screen.TransitionAlpha;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.GameFont;

            // Draw text, centered on the middle of each line
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            // The origin puts Position at the entry's left edge and the middle of its line. This
            // matches the screen centring the entry with GetWidth and stacking entries GetHeight
            // apart.
            spriteBatch.DrawString(font, text, position, color, 0,
                                   origin, scale, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // One line spacing per entry, so a column of entries has no extra gap between lines.
            return screen.ScreenManager.GameFont.LineSpacing;
        }

        /// <summary>
        /// Queries how wide the entry is, used for centering on the screen.
        /// </summary>
        public virtual int GetWidth(MenuScreen screen)
        {
            // Measured width truncated to whole pixels, used to centre the entry horizontally.
            return (int)screen.ScreenManager.GameFont.MeasureString(Text).X;
        }
    }
}
