/*
 * Draws one frame of a texture, chosen by the current FrameAnimation, at a position with tint,
 * scale, rotation and layer, and carries health and alive/visible flags for game code. Animations
 * are stored by name. Setting CurrentAnimation restarts the named one, and Update advances it and
 * follows its NextAnimation after one full play. Every change of position remembers the previous
 * one, so that AutoRotate can turn the sprite to face the way it last moved.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace DORDEVEX
{
    public class Sprite
    {
        // The texture object used when drawing the sprite
        protected Texture2D spriteTexture;

        protected String spriteTag;



        #region Properties

        public Texture2D Texture
        {
          get {return spriteTexture; }
          set { spriteTexture = value;    } 
        }

        protected int spriteWidth;
        protected int spriteHeight;

        protected Vector2 spriteCenter;
        public Vector2 Center
        {
            get { return spriteCenter; }
            set { spriteCenter = value; }
        }


        /// <summary>
        /// The simpler constructor registers its whole-texture animation under this name, so
        /// changing the field later does not rename that entry.
        /// </summary>
        public String DEFAULT_ANIMATION = "Default";
        /// <summary>
        /// Read only by UpdateRotation; each position change writes it before moving.
        /// </summary>
        protected Vector2 spriteLastPosition = new Vector2(0, 0);

        protected Vector2 spriteStartPosition;
        public Vector2 StartPosition
        {
            get { return spriteStartPosition; }
        }


        protected Vector2 spritePosition;
        public Vector2 Position
        {
            get { return spritePosition; }
            // The old position is stored before the new one, because UpdateRotation works from the
            // difference between them.
            set
            {
                spriteLastPosition = spritePosition;
                spritePosition = value;

                UpdateRotation();
            }
        }



        protected Rectangle spriteCollisionBox;
        /// <summary>
        /// Built afresh on each call from the truncated position and the frame size of the last
        /// AddAnimation; scale and rotation do not change it.
        /// </summary>
        public Rectangle CollisionBox
        {
            get { return new Rectangle(PositionX, PositionY, spriteWidth, spriteHeight); }
        }



        protected Color spriteTint;
        public Color Tint
        {
            get { return spriteTint; }
            set { spriteTint = value; }
        }



        protected int spriteLayer;
        public int Layer
        {
            get { return spriteLayer; }
            set { spriteLayer = value; }
        }



        protected float spriteAlphaByte;
        public float AlphaByte
        {
            get { return spriteAlphaByte; }
            set { spriteAlphaByte = value; }
        }



        protected float spriteScale;
        public float Scale
        {
            get { return spriteScale; }
            set { spriteScale = value; }
        }



        protected float spriteRotation;
        public float Rotation
        {
            get { return spriteRotation; }
            set { spriteRotation = value; }
        }



        protected float spriteHealth;

        public float Health
        {
            get { return spriteHealth; }
            set { spriteHealth = value; }
        }

        protected bool spriteIsAlive;

        public bool IsAlive
        {
            get { return spriteIsAlive; }
            set { spriteIsAlive = value; }
        }
        protected bool spriteIsVisible;

        public bool IsVisible
        {
            get { return spriteIsVisible; }
            set { spriteIsVisible = value; }
        }


        /// <summary>
        /// Records only the old X; the last Y keeps whatever an earlier move left there, and
        /// UpdateRotation uses both.
        /// </summary>
        public int PositionX
        {
            get { return (int)spritePosition.X; }
            set
            {
                spriteLastPosition.X = spritePosition.X;
                spritePosition.X = value;
                UpdateRotation();
            }
        }

        public String Tag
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



        /// <summary>
        /// Width and Height are those of the most recently added animation, not of the current one.
        /// </summary>
        public int Width
        {
            get { return spriteWidth; }
        }



        public int Height
        {
            get { return spriteHeight; }
        }



        /// <summary>
        /// Keyed by animation name; Dictionary.Add throws on a name that is already present.
        /// </summary>
        private Dictionary<String, FrameAnimation> spriteFrameAnimations = new Dictionary<String, FrameAnimation>();



        private Boolean spriteRotateByPosition = false;



        public Boolean AutoRotate
        {
            get { return spriteRotateByPosition; }
            set { spriteRotateByPosition = value; }
        }



        /// <summary>
        /// The CurrentAnimation setter stores only names in the dictionary, so the lookup finds an
        /// entry whenever the name is set.
        /// </summary>
        public FrameAnimation CurrentFrameAnimation
        {
            get
            {
                if (!String.IsNullOrEmpty(spriteCurrentAnimation))
                    return spriteFrameAnimations[spriteCurrentAnimation];
                else
                    return null;
            }
        }



        private String spriteCurrentAnimation;



        public String CurrentAnimation
        {
            get { return spriteCurrentAnimation; }
            // An unknown name is ignored and the old animation keeps playing. Setting the current
            // name again restarts it from frame 0.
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
        #endregion

        #region Constructors
        public Sprite(Texture2D pTexture, Vector2 pStartPosition)
        {
            spriteTexture = pTexture;
            // Only provisional: the AddAnimation call below replaces the centre with half the
            // frame size.
            spriteCenter = new Vector2(spriteTexture.Width * 0.5f, spriteTexture.Height * 0.5f); 

            spritePosition = spriteStartPosition = pStartPosition;
            spriteCollisionBox = new Rectangle((int)spritePosition.X, (int)spritePosition.Y, spriteTexture.Width, spriteTexture.Height);
            spriteTint = Color.White;
            spriteLayer = 0;
            spriteAlphaByte = 1.0f;
            spriteScale = 1f;
            spriteRotation = 0f;
            spriteHealth = 1f;
            spriteIsAlive = true;
            spriteIsVisible = true;

            // A single frame covering the whole texture, one second long; it wraps, and counts a
            // play, every second.
            AddAnimation(DEFAULT_ANIMATION, 0, 0, spriteTexture.Width, spriteTexture.Height, 1, 1f);
            CurrentAnimation = DEFAULT_ANIMATION;
        }

        public Sprite(Texture2D pTexture, Vector2 pStartPosition, String pAnimationName, int pFrameX, int pFrameY, int pFrameWidth, int pFrameHeight, int pFrames, float pFrameLegth)
        {
            spriteTexture = pTexture;
            spriteCenter = new Vector2(spriteTexture.Width * 0.5f, spriteTexture.Height * 0.5f);

            spritePosition = spriteStartPosition = pStartPosition;
            spriteCollisionBox = new Rectangle((int)spritePosition.X, (int)spritePosition.Y, spriteTexture.Width, spriteTexture.Height);
            spriteTint = Color.White;
            spriteLayer = 0;
            spriteAlphaByte = 1.0f;
            spriteScale = 1f;
            spriteRotation = 0f;
            spriteHealth = 1f;
            spriteIsAlive = true;
            spriteIsVisible = true;


            AddAnimation(pAnimationName, pFrameX, pFrameY, pFrameWidth, pFrameHeight, pFrames, pFrameLegth);
            CurrentAnimation = pAnimationName;
        }
        #endregion

        /// <summary>
        /// A dead sprite's animation is frozen on its frame. If no animation is current, the first
        /// key the dictionary enumerates is chosen.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if (spriteIsAlive)
            {
                if (CurrentFrameAnimation == null)
                {
                    if (spriteFrameAnimations.Count > 0)
                    {
                        String[] Keys = new String[spriteFrameAnimations.Count];
                        spriteFrameAnimations.Keys.CopyTo(Keys, 0);
                        CurrentAnimation = Keys[0];
                    }
                    else
                        return;
                }

                CurrentFrameAnimation.Update(gameTime);

                // After one full play the sprite switches, and the setter resets the new
                // animation's PlayCount. If NextAnimation names no stored animation, the setter
                // ignores it and the current one keeps looping.
                if (!String.IsNullOrEmpty(CurrentFrameAnimation.NextAnimation))
                {
                    if (CurrentFrameAnimation.PlayCount > 0)
                    {
                        CurrentAnimation = CurrentFrameAnimation.NextAnimation;
                    }
                }
            }
        }

        public virtual void Draw(SpriteBatch pSpriteBatch)
        {
            if (IsAlive && IsVisible)
            {
                // spriteCenter is the origin, so the frame is drawn centred on spritePosition and
                // scaled and rotated about that point.
                pSpriteBatch.Draw(spriteTexture, spritePosition, CurrentFrameAnimation.FrameRectangle, spriteTint, spriteRotation, spriteCenter, spriteScale, SpriteEffects.None, spriteLayer);
            }
        }

        public virtual void Draw(SpriteBatch pSpriteBatch, Vector2 pOffSet)
        {
            if (IsAlive && IsVisible)
            {
                // Same as Draw, with pOffSet added to the position only for this call.
                pSpriteBatch.Draw(spriteTexture, new Vector2(spritePosition.X+pOffSet.X, spritePosition.Y + pOffSet.Y), CurrentFrameAnimation.FrameRectangle, spriteTint, spriteRotation, spriteCenter, spriteScale, SpriteEffects.None, spriteLayer);
            }
        }

         /// <summary>
         /// Math.Atan2 gives radians, with 0 pointing right. Since screen Y grows downward, a move
         /// of (3, 3) gives π/4, facing down-right. A move of zero gives Atan2(0, 0) = 0, which
         /// turns the sprite back to 0.
         /// </summary>
         private void UpdateRotation()
         {
            if (spriteRotateByPosition)
            {
                spriteRotation = (float)Math.Atan2(spritePosition.Y - spriteLastPosition.Y, spritePosition.X - spriteLastPosition.X);
            }
        }

        //Add an animation to the spries animation dictionary
        public void AddAnimation(String Name, int X, int Y, int Width, int Height, int Frames, float FrameLength)
        {
            spriteFrameAnimations.Add(Name, new FrameAnimation(X, Y, Width, Height, Frames, FrameLength));
            // Every added animation overwrites the size and the origin for all animations. The
            // centre uses integer division, so a 33-pixel frame gets 16.
            spriteWidth = Width;
            spriteHeight = Height;
            spriteCenter = new Vector2(spriteWidth / 2, spriteHeight / 2);
        }

        //Add an animation to the spries animation dictionary
        //Allows you send in a string for the next animation to auto trigger
        public void AddAnimation(String Name, int X, int Y, int Width, int Height, int Frames, float FrameLength, String NextAnimation)
        {
            spriteFrameAnimations.Add(Name, new FrameAnimation(X, Y, Width, Height, Frames, FrameLength, NextAnimation));
            spriteWidth = Width;
            spriteHeight = Height;
            spriteCenter = new Vector2(spriteWidth / 2, spriteHeight / 2);
        }

        //Use this function to call a FrameAnimation that is stored in the SpriteObjects Dictionary
        public FrameAnimation GetAnimationByName(String Name)
        {
            // Returns null for an unknown name, where the indexer would throw.
            if (spriteFrameAnimations.ContainsKey(Name))
            {
                return spriteFrameAnimations[Name];
            }
            else
            {
                return null;
            }
        }

        public virtual void MoveBy(int x, int y)
        {
            // Both axes change together, so AutoRotate faces along (x, y), e.g. MoveBy(0, -2)
            // gives -π/2, pointing up.
            spriteLastPosition = spritePosition;
            spritePosition.X += x;
            spritePosition.Y += y;
            UpdateRotation();
        }
    }
}
