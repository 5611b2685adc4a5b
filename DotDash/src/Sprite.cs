/*
 * Gives each game object a texture, a position, a look (tint, alpha, scale, rotation, layer),
 * health, alive and visible flags, and a set of named frame animations, one of which is current.
 * Each position change records the previous position, so that, with AutoRotate on, the rotation
 * turns to face the direction of the last move. Update advances the current animation and, once it
 * has played, can chain it into the animation it names as next. The Draw overloads draw the
 * current animation's frame rectangle, and only while the sprite is both alive and visible. MoveBy
 * slows or speeds movement by Camera2d.MatrixSpeed while Camera2d.MatrixEffect is on.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using DORDEVEX;
using ProjectMercury.Renderers;

namespace DotDash
{
    //Sprite class is the base for all game objects in the game
    public class Sprite
    {
        // 2d image for the player
        protected Texture2D spriteTexture;

        // Current animation playinh
        public string DEFAULT_ANIMATION = "Default";
        /// <summary>
        /// Starts as NON_PASSABLE; MoveBy reads it, and MOVEMENT_NOT_AFFECTED exempts the sprite
        /// from the camera's speed scaling.
        /// </summary>
        protected ObjectTagType spriteTag;
        protected int spriteWidth;
        protected int spriteHeight;
        protected Vector2 spriteCenter;
        protected Vector2 spriteStartPosition;
        protected Vector2 spritePosition;
        /// <summary>
        /// The position before the latest move; UpdateRotation takes its heading from the
        /// difference between this and spritePosition.
        /// </summary>
        protected Vector2 spriteLastPosition = new Vector2(0f, 0f);
        protected Rectangle spriteCollisionBox;
        protected Color spriteTint;
        protected float spriteLayer;
        /// <summary>
        /// Used as an alpha from 0 to 1, the W of the Vector4 draw colour; the constructors set it
        /// to 1, fully opaque.
        /// </summary>
        protected float spriteAlphaByte;
        protected float spriteScale;
        protected float spriteRotation;
        protected float spriteHealth;
        protected bool spriteIsAlive;
        protected bool spriteIsVisible;
        private string spriteCurrentAnimation;
        private bool spriteRotateByPosition;
        /// <summary>
        /// Keyed by animation name; Dictionary.Add throws on a duplicate key, so each name can be
        /// added only once unless it is removed first, as ResetSprite does.
        /// </summary>
        private Dictionary<string, FrameAnimation> spriteFrameAnimations = new Dictionary<string, FrameAnimation>();
        public Texture2D Texture
        {
            get { return spriteTexture; }
            set { spriteTexture = value; }
        }

        public Vector2 Center
        {
            get { return spriteCenter; }
            set { spriteCenter = value; }
        }

        public Vector2 StartPosition
        {
            get { return spriteStartPosition; }
        }

        public Vector2 Position
        {
            get { return spritePosition; }
            // The old position is saved before the new one is stored, so UpdateRotation sees the
            // step just taken.
            set
            {
                spriteLastPosition = spritePosition;
                spritePosition = value;
                UpdateRotation();
            }
        }

        public virtual Rectangle CollisionBox
        {
            // Built again on each read from the whole-pixel position and the size of the most
            // recently added animation, so (10.7, 4.2) with a 32x32 frame gives (10, 4, 32, 32).
            get
            {
                return new Rectangle((int)PositionX, (int)PositionY, spriteWidth, spriteHeight);
            }
            set
            {
                spriteCollisionBox = value;
            }
        }

        public Color Tint
        {
            get { return spriteTint; }
            set { spriteTint = value; }
        }

        public float Layer
        {
            get { return spriteLayer; }
            set { spriteLayer = value; }
        }

        public float AlphaByte
        {
            get { return spriteAlphaByte; }
            set { spriteAlphaByte = value; }
        }

        public float Scale
        {
            get { return spriteScale; }
            set { spriteScale = value; }
        }

        public float Rotation
        {
            get { return spriteRotation; }
            set
            {
                spriteRotation = value;
                UpdateRotation();
            }
        }

      

        public float Health
        {
            get { return spriteHealth; }
            set { spriteHealth = value; }
        }

        public bool IsAlive
        {
            get { return spriteIsAlive; }
            set { spriteIsAlive = value; }
        }


        public bool IsVisible
        {
            get { return spriteIsVisible; }
            set { spriteIsVisible = value; }
        }


        public int PositionX
        {
            get { return (int)spritePosition.X; }
            // Only the X of the last position is updated here, so the heading UpdateRotation
            // computes comes from the X change plus whatever Y step was last recorded.
            set
            {
                spriteLastPosition.X = spritePosition.X;
                spritePosition.X = value;
                UpdateRotation();
            }
        }

        public ObjectTagType Tag
        {
            get { return spriteTag; }
            set { spriteTag = value; }
        }

        public int PositionY
        {
            get { return (int)spritePosition.Y; }
            set
            {
                spriteLastPosition.Y = spritePosition.Y;
                spritePosition.Y = value;
                UpdateRotation();
            }
        }

        public int Width
        {
            get { return spriteWidth; }
        }

        public int Height
        {
            get { return spriteHeight; }
        }

        
        public bool AutoRotate
        {
            get { return spriteRotateByPosition; }
            set { spriteRotateByPosition = value; }
        }

        public FrameAnimation CurrentFrameAnimation
        {
            // Null when no animation name has been set; otherwise the named entry, which the
            // setter below only ever sets to an existing key.
            get
            {
                if (!string.IsNullOrEmpty(spriteCurrentAnimation))
                {
                    return spriteFrameAnimations[spriteCurrentAnimation];
                }
                else
                {
                    return null;
                }
            }
        }

        public string CurrentAnimation
        {
            get { return spriteCurrentAnimation; }
            // A name with no animation is ignored and the current one keeps playing; a known name,
            // even the current one, restarts from frame 0 with its play count cleared.
            set
            {
                if (spriteFrameAnimations.ContainsKey(value))
                {
                    spriteCurrentAnimation = value;
                    spriteFrameAnimations[spriteCurrentAnimation].CurrentFrame = 0;
                    spriteFrameAnimations[spriteCurrentAnimation].PlayCount = 0;
                }
            }
        }

        #region Contructor

        /// <summary>
        /// The centre is first set from the whole texture, then AddAnimation replaces it with the
        /// frame size halved in integers, so a 33x33 texture ends with (16, 16), not (16.5, 16.5).
        /// </summary>
        public Sprite(Texture2D pTexture, Vector2 pStartPosition)
        {
            spriteTexture = pTexture;
            spriteCenter = new Vector2(spriteTexture.Width * .5f, spriteTexture.Height * .5f);
            spritePosition = spriteStartPosition = pStartPosition;
            spriteCollisionBox = new Rectangle((int)spritePosition.X, (int)spritePosition.Y, spriteTexture.Width, spriteTexture.Height);
            spriteTint = Color.White;
            spriteLayer = 0.5f;
            spriteAlphaByte = 1f;
            spriteScale = 1f;
            spriteRotation = 0f;
            spriteHealth = 1f;
            spriteIsAlive = true;
            spriteIsVisible = true;
            AutoRotate = false;
            spriteTag = ObjectTagType.NON_PASSABLE;
            // The default animation is one frame covering the whole texture, so a plain image
            // still has a frame rectangle to draw.
            this.AddAnimation(DEFAULT_ANIMATION, 0, 0, spriteTexture.Width, spriteTexture.Height, 1, 1.0f);
            this.CurrentAnimation = DEFAULT_ANIMATION;
        }

        /// <summary>
        /// Like the first constructor, but with a caller-given animation and layer 0 instead of
        /// 0.5.
        /// </summary>
        public Sprite(Texture2D pTexture, Vector2 pStartPosition, string pAnimationName, int pFrameX, int pFrameY, int pFrameWidth, int pFrameHeight, int pFrames, float pFrameLegth)
        {
            spriteTexture = pTexture;
            spriteCenter = new Vector2(spriteTexture.Width * .5f, spriteTexture.Height * .5f);
            spritePosition = spriteStartPosition = pStartPosition;
            spriteCollisionBox = new Rectangle((int)spritePosition.X, (int)spritePosition.Y, spriteTexture.Width, spriteTexture.Height);
            spriteTint = Color.White;
            spriteLayer = 0;
            spriteAlphaByte = 1f;
            spriteScale = 1f;
            spriteRotation = 0f;
            spriteHealth = 1f;
            spriteIsAlive = true;
            spriteIsVisible = true;
            spriteTag = ObjectTagType.NON_PASSABLE;
            this.AddAnimation(pAnimationName, pFrameX, pFrameY, pFrameWidth, pFrameHeight, pFrames, pFrameLegth);
            this.CurrentAnimation = pAnimationName;
        }

        #endregion

        #region Update

        public virtual void Update(GameTime gameTime)
        {
            // A dead sprite does not advance its animation.
            if (this.IsAlive)
            {
                if (this.CurrentFrameAnimation == null)
                {

                    // With no current animation, the first key the dictionary enumerates becomes
                    // current; with none at all, Update does nothing.
                    if (spriteFrameAnimations.Count > 0)
                    {
                        string[] temp = new string[spriteFrameAnimations.Count];
                        spriteFrameAnimations.Keys.CopyTo(temp, 0);
                        this.CurrentAnimation = temp[0];
                    }
                    else
                    {
                        return;
                    }
                }

                this.CurrentFrameAnimation.Update(gameTime);

                // Once the animation reports a play count above zero and names a next animation,
                // that one becomes current, starting from frame 0 through the CurrentAnimation
                // setter.
                if (!string.IsNullOrEmpty(this.CurrentFrameAnimation.NextAnimation) && this.CurrentFrameAnimation.PlayCount > 0)
                {
                    this.CurrentAnimation = this.CurrentFrameAnimation.NextAnimation;
                }
            }
        }
        #endregion

        #region Draw

        public virtual void Draw(SpriteBatch pSpriteBatch)
        {

            Vector2 shakeoffset;
            if (Camera2d.CameraShake == true)
            {

                Random rand = new Random();
                shakeoffset = new Vector2((float)(rand.NextDouble() * 5 - 1.0), (float)(rand.NextDouble() * 5 - 1));
            }
            else
            {
                shakeoffset = Vector2.Zero;
            }

            // Drawn at the position truncated to whole pixels and rotated and scaled about
            // spriteCenter; a white tint with alpha 0.5 gives the colour (1, 1, 1, 0.5).
            if(IsAlive && IsVisible)
            {


            pSpriteBatch.Draw(spriteTexture, new Vector2((int)spritePosition.X, (int)spritePosition.Y), CurrentFrameAnimation.FrameRectangle, new Color(new Vector4(spriteTint.ToVector3(), spriteAlphaByte)), spriteRotation, spriteCenter, spriteScale, SpriteEffects.None, spriteLayer);
            }
        }

        /// <summary>
        /// Draws at the exact, unrounded position with the given rotation, leaving the sprite's own
        /// Rotation unchanged.
        /// </summary>
        public virtual void Draw(SpriteBatch pSpriteBatch, float pRotation)
        {
            if (this.IsAlive && this.IsVisible)
            {
                pSpriteBatch.Draw(spriteTexture, spritePosition, this.CurrentFrameAnimation.FrameRectangle, new Color(new Vector4(spriteTint.ToVector3(), spriteAlphaByte)), pRotation, spriteCenter, spriteScale, SpriteEffects.None, spriteLayer);
            }
        }

        /// <summary>
        /// The offset is added to the position only for this draw, so the stored position stays as
        /// it was.
        /// </summary>
        public virtual void Draw(SpriteBatch pSpriteBatch, Vector2 pOffSet)
        {
            if (this.IsAlive && this.IsVisible)
            {
                pSpriteBatch.Draw(spriteTexture, new Vector2(spritePosition.X + pOffSet.X, spritePosition.Y + pOffSet.Y), this.CurrentFrameAnimation.FrameRectangle, new Color(new Vector4(spriteTint.ToVector3(), spriteAlphaByte)), spriteRotation, spriteCenter, spriteScale, SpriteEffects.None, spriteLayer);
            }
        }

        /// <summary>
        /// Combines both: the offset moves the drawn position and the given rotation replaces
        /// spriteRotation for this draw.
        /// </summary>
        public virtual void Draw(SpriteBatch pSpriteBatch, Vector2 pOffSet, float pRotation)
        {
            if (this.IsAlive && this.IsVisible)
            {
                pSpriteBatch.Draw(spriteTexture, new Vector2(spritePosition.X + pOffSet.X, spritePosition.Y + pOffSet.Y), this.CurrentFrameAnimation.FrameRectangle, new Color(new Vector4(spriteTint.ToVector3(), spriteAlphaByte)), pRotation, spriteCenter, spriteScale, SpriteEffects.None, spriteLayer);
            }
        }

        #endregion

        #region Properties & Methods

        /// <summary>
        /// Math.Atan2 returns the angle of the last step in radians: moving from (0, 0) to (3, 3)
        /// gives π/4, and a step of zero length gives 0.
        /// </summary>
        private void UpdateRotation()
        {
            if (spriteRotateByPosition)
                spriteRotation = (float)Math.Atan2(spritePosition.Y - spriteLastPosition.Y, spritePosition.X - spriteLastPosition.X);
        }

        /// <summary>
        /// Width, height and centre follow the animation added last, so adding a 64x32 animation
        /// afterwards makes the sprite 64x32 with centre (32, 16).
        /// </summary>
        public void AddAnimation(string Name, int X, int Y, int Width, int Height, int Frames, float FrameLength)
        {
            spriteFrameAnimations.Add(Name, new FrameAnimation(X, Y, Width, Height, Frames, FrameLength));
            this.spriteWidth = Width;
            this.spriteHeight = Height;
            spriteCenter = new Vector2(spriteWidth / 2, spriteHeight / 2);
        }

        /// <summary>
        /// The NextAnimation name is what Update switches to after this animation has played.
        /// </summary>
        public void AddAnimation(string Name, int X, int Y, int Width, int Height, int Frames, float FrameLength, string NextAnimation)
        {
            spriteFrameAnimations.Add(Name, new FrameAnimation(X, Y, Width, Height, Frames, FrameLength, NextAnimation));
            this.spriteWidth = Width;
            this.spriteHeight = Height;
            spriteCenter = new Vector2(spriteWidth / 2, spriteHeight / 2);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        public FrameAnimation GetAnimationByName(string Name)
        {
            if (spriteFrameAnimations.ContainsKey(Name))
            {
                return spriteFrameAnimations[Name];
            }
            return null;
        }

        /// <summary>
        /// A move of (4, 2) with MatrixSpeed 0.5 while MatrixEffect is on becomes (2, 1); a sprite
        /// tagged MOVEMENT_NOT_AFFECTED moves the full (4, 2).
        /// </summary>
        public virtual void MoveBy(float x, float y)
        {
            spriteLastPosition = spritePosition;
            if (this.spriteTag != ObjectTagType.MOVEMENT_NOT_AFFECTED)
            {
                if (Camera2d.MatrixEffect == true)
                {
                    x *= Camera2d.MatrixSpeed;
                    y *= Camera2d.MatrixSpeed;
                }
            }
            spritePosition.X += x;
            spritePosition.Y += y;
            UpdateRotation();
        }

        #endregion

        /// <summary>
        /// Returns a sprite to its starting state for reuse: it takes the constructor's values and
        /// layer 0, while other animations it already has, AutoRotate and the last position are
        /// kept.
        /// </summary>
        public void ResetSprite(Texture2D pTexture, Vector2 pStartPosition, string pAnimationName, int pFrameX, int pFrameY, int pFrameWidth, int pFrameHeight, int pFrames, float pFrameLegth)
        {
            spriteTexture = pTexture;
            spriteCenter = new Vector2(spriteTexture.Width * .5f, spriteTexture.Height * .5f);
            spritePosition = spriteStartPosition = pStartPosition;
            spriteCollisionBox = new Rectangle((int)spritePosition.X, (int)spritePosition.Y, spriteTexture.Width, spriteTexture.Height);
            spriteTint = Color.White;
            spriteLayer = 0;
            spriteAlphaByte = 1f;
            spriteScale = 1f;
            spriteRotation = 0f;
            spriteHealth = 1f;
            spriteIsAlive = true;
            spriteIsVisible = true;
            spriteTag = ObjectTagType.NON_PASSABLE;
            // A reset may name an animation the sprite already has: it is built again.
            spriteFrameAnimations.Remove(pAnimationName);
            this.AddAnimation(pAnimationName, pFrameX, pFrameY, pFrameWidth, pFrameHeight, pFrames, pFrameLegth);
            this.CurrentAnimation = pAnimationName;
 
      
 
        }



    }
}
