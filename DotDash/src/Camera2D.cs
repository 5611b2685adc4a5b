/*
 * Holds one global 2D camera as static state. Position, zoom and rotation become a sprite-batch
 * matrix, and a clamped, optionally shaken top-left corner (CameraZero) is kept for the rest of
 * the game. GetTransformation must run before UpdateCameraPosition and the visibility tests,
 * because it copies the viewport size into _CameraCollision, which Reset sets to zero.
 * UpdateCameraPosition centres on the one living player or the midpoint of two, and ShakeCamera
 * then jitters CameraZero. A timed slow-motion flag feeds MatrixSpeed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace DotDash
{
    public static class Camera2d
    {
        
            

        #region Fields

        public static bool CameraShake = false;
        private static Matrix _transform; 
        private static float _zoom = 1f; 
        private static Vector2 _pos = new Vector2(0, 0);
        private static float _rotation = 0; 
        private static float matrixSpeed = 1;
        private static Rectangle _CameraCollision;
        /// <summary>
        /// Extra margin in pixels used by ObjectUpdateInCamera.
        /// </summary>
        private const int DISTANCE = 800;
        public static bool MatrixEffect = false;
        private static float matrixTimeNow = 0;
        private const float MATRIX_DELAY = 5.0f;
        private static Vector2 _CameraZero;
        
        public static float MatrixSpeed
        {
            // The getter also stores the value: 0.25 while MatrixEffect is on, 1 otherwise.
            get
            {
                if (MatrixEffect)
                {
                    matrixSpeed = .25f;
                }
                else
                {
                    matrixSpeed = 1;
                }
                return matrixSpeed;
            }
        }
        public static float Zoom { 
            get { return _zoom; }
            // Values below 0.1, such as 0.05 or −2, become 0.1.
            set { 
                _zoom = value;
                if (_zoom < 0.1f) _zoom = 0.1f; // Negative zoom will flip image
            } 
        }
        public static float MatrixTimeNow
        {
            get 
            {
                return matrixTimeNow;
            }
            set
            {
                matrixTimeNow = value;
            }
        }
        public static float Rotation { 
            get { return _rotation; }
            set { _rotation = value; }
        }
        public static Vector2 Position { 
            get { return _pos; }
            set { _pos = value; }
        }
        public static Rectangle CameraCollision
        {
            get
            {
                return _CameraCollision;
            }
        }
        public static Vector2 CameraZero
        {
            get
            {
                return _CameraZero;
            }
        }
        
        #endregion
    

        #region Method
            public static void Reset(int x, int y)
            {
                CameraShake = false;
                _zoom = 1f;
                _pos = new Vector2(x, y);
                _rotation = 0;
                matrixSpeed = 1;
                MatrixEffect = false;
                _CameraZero = new Vector2(0, 0);
                _CameraCollision = new Rectangle(0, 0, 0, 0);
            }

            /// <summary>
            /// Call each frame. It clears MatrixEffect once UtilitiesClass.DelayTimer returns true
            /// for matrixTimeNow with the 5.0 limit.
            /// </summary>
            public static void ResetMatrixEffect(GameTime gameTime)
            {
                if(MatrixEffect)
                {                        
                    if (UtilitiesClass.DelayTimer(gameTime, ref matrixTimeNow, MATRIX_DELAY, true))
                    {                       
                        MatrixEffect = false;
                        
                    }
                }
            }

            public static void Move(Vector2 amount)
            {
                _pos += amount;
            }


            public static void testthing(Vector2 moveAmount)
            {
               Move(moveAmount);
            }

            /// <summary>
            /// Moves first, then gives UtilitiesClass.Bound the limits centre − size/2 and −centre
            /// + size/2 on each axis.
            /// </summary>
            public static void BoundMovingCamera(Vector2 amount, Vector2 center, int width, int height)
            {
                Move(amount);

                _pos = UtilitiesClass.Bound(_pos,
                    center.X - width / 2, -center.X + width / 2,
                    center.Y - height / 2, -center.Y + height / 2);
            }


            // Gets the matrix based on the Translation, Scale, and Rotation values.
            // Pass this to the spriteBatch Begin method as the last parameter.
            public static Matrix GetTransformation(Viewport Viewport)
            {
                // Side effect: records the viewport bounds for UpdateCameraPosition and the
                // visibility tests.
                _CameraCollision = Viewport.Bounds;
                // Shifts the world so that the point Position + half the viewport sits at the
                // origin, rotates and zooms about that point, then moves it to the screen centre.
                // At zoom 1 with no rotation, the world point Position lands at screen (0, 0).
                _transform =
                    Matrix.CreateTranslation(new Vector3(-_pos.X-Viewport.Width*.5f, -_pos.Y-Viewport.Height*.5f, 0)) *
                        Matrix.CreateRotationZ(Rotation) *
                        Matrix.CreateScale(new Vector3(Zoom, Zoom, 0)) *
                        Matrix.CreateTranslation(new Vector3(Viewport.Width*.5f, Viewport.Height * .5f, 0));
                    


                return _transform;
            }


            public static bool ObjectUpdateInCamera(Rectangle pCollisionBox)
            {
                bool isInCamera = false;

                    // Checks that the box's right and bottom edges reach within 800 pixels of the
                    // camera's left and top, and that the box is no wider or taller than the
                    // viewport plus 800.
                    isInCamera = 
                        pCollisionBox.X + pCollisionBox.Width >= _pos.X - DISTANCE && pCollisionBox.Width <= _CameraCollision.Width + DISTANCE &&
                        pCollisionBox.Y + pCollisionBox.Height >= _pos.Y - DISTANCE && pCollisionBox.Height <= _CameraCollision.Height + DISTANCE;

                return isInCamera;
            }

            public static bool ObjectDrawInCamera(Rectangle pCollisionBox)
            {
                bool isInCamera = false;


                    // Same test as ObjectUpdateInCamera, but without the 800-pixel margin.
                    isInCamera =
                        pCollisionBox.X + pCollisionBox.Width >= _pos.X && pCollisionBox.Width <= _CameraCollision.Width &&
                        pCollisionBox.Y + pCollisionBox.Height >= _pos.Y && pCollisionBox.Height <= _CameraCollision.Height;

                return isInCamera;
            }
            public static void UpdateCameraPosition(int width, int height)
            {
                int TotalAlive = 0,AliveIndex = 0;
                // Counts living players in slots 0 and 1 only, and AliveIndex ends on the last
                // living one. With no one alive, the camera keeps its position.
                if ( Player.PlayerList.Count > 1 )
                {
                    for( int i = 0; i < 2; ++i )
                    {
                        if ( Player.PlayerList[i] != null && Player.PlayerList[i].IsAlive )
                        {
                            ++TotalAlive;
                            AliveIndex = i;
                        }
                    }
                }
                if (Player.PlayerList.Count == 1)
                {
                    // A lone player is followed whether alive or not. The camera's top-left is the
                    // player's position minus half the viewport, bounded with limits 0 and level
                    // size minus viewport size.
                    int X = Player.PlayerList[0].PositionX - (_CameraCollision.Width / 2);
                    int Y = Player.PlayerList[0].PositionY - (_CameraCollision.Height / 2);
                    _pos = new Vector2(X, Y);

                    _pos = UtilitiesClass.Bound(_pos, 0, width - _CameraCollision.Width, 0, height - _CameraCollision.Height);
                    _CameraZero = new Vector2(_pos.X, _pos.Y);
                }
                else if (Player.PlayerList.Count > 1)
                {
                    // One survivor among several players is followed just like a lone player. Two
                    // survivors are handled only when the list has exactly two entries.
                    if (TotalAlive == 1)
                    {
                        int X = Player.PlayerList[AliveIndex].PositionX - (_CameraCollision.Width / 2);
                        int Y = Player.PlayerList[AliveIndex].PositionY - (_CameraCollision.Height / 2);
                        _pos = new Vector2(X, Y);

                        _pos = UtilitiesClass.Bound(_pos, 0, width - _CameraCollision.Width, 0,
                            height - _CameraCollision.Height);
                        _CameraZero = new Vector2(_pos.X, _pos.Y);
                        return;

                    }
                    else if (TotalAlive == 2 && Player.PlayerList.Count == 2)
                    {
                        // Midpoint in integer maths: half the distance added to the smaller
                        // coordinate. For example, X positions 100 and 301 give |−201 / 2| = 100,
                        // plus 100 = 200. With a 1280-wide viewport, x = 200 − 640 = −440 before
                        // bounding.
                        int X = Math.Abs((Player.PlayerList[0].PositionX - Player.PlayerList[1].PositionX) / 2);
                        if (Player.PlayerList[0].PositionX <= Player.PlayerList[1].PositionX)
                            X += Player.PlayerList[0].PositionX;
                        else
                            X += Player.PlayerList[1].PositionX;

                        int Y = Math.Abs((Player.PlayerList[0].PositionY - Player.PlayerList[1].PositionY) / 2);
                        if (Player.PlayerList[0].PositionY <= Player.PlayerList[1].PositionY)
                            Y += Player.PlayerList[0].PositionY;
                        else
                            Y += Player.PlayerList[1].PositionY;

                        int x = X - (_CameraCollision.Width / 2);
                        int y = Y - (_CameraCollision.Height / 2);
                        _pos = new Vector2(x, y);

                        _pos = UtilitiesClass.Bound(_pos, 0, width - _CameraCollision.Width, 0, height - _CameraCollision.Height);
                        _CameraZero = new Vector2(_pos.X, _pos.Y);
                        
                    }
                }
            }
            
            public static void ShakeCamera()
            {
                Vector2 temppos;

                if (CameraShake)
                {
                    // Each shake adds x and y offsets in the range [−1, 4) pixels. For example, a
                    // NextDouble of 0.3 gives 0.3 × 5 − 1 = 0.5.
                    Random realrandom = new Random();
                    temppos = new Vector2(((float)realrandom.NextDouble() * 5 - 1), ((float)realrandom.NextDouble() * 5 - 1));
                }
                else
                {
                    temppos = Vector2.Zero;
                }

                // The offsets add to CameraZero, so they build up across calls until
                // UpdateCameraPosition next overwrites it.
                _CameraZero = _CameraZero + temppos;
            }

#endregion
    }
}
