/*
 * Converts between integer tile coordinates on a 130 by 130 isometric grid and world or screen
 * positions, and gives draw order and overlap for square items. Each grid axis is a world-space
 * vector built from a fixed angle and tile length. Grid to world is a linear combination of those
 * vectors plus WorldToGridOffset, and world to grid inverts it with the law of sines. Both
 * directions read the shared offset, so SetWorldToGridOffset must be called before any conversion.
 * Screen conversions pass through a camera's world projection.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public static class Grid
    {
        public static IntVector Tiles = new IntVector(130, 130);
        private static readonly Vector2 TileLength = new Vector2(85, 106);
        private static readonly Vector2 Angle = new Vector2(48.4f, 159.4f);
        private static readonly Vector2 GridWorldSize = new Vector2(Tiles.X * TileLength.x, Tiles.Y * TileLength.y);
        private static readonly Vector2 GridLogicalSize = new Vector2(Tiles.X, Tiles.Y);
        /// <summary>
        /// These sizes are computed once from Tiles when the type initializes. GridScale works out
        /// to the tile lengths: 130*85/130 = 85 and 130*106/130 = 106.
        /// </summary>
        private static readonly Vector2 GridScale = new Vector2(GridWorldSize.x / GridLogicalSize.x, GridWorldSize.y / GridLogicalSize.y);
        /// <summary>
        /// The axes point at 48.4 and 159.4 degrees with lengths 85 and 106, so one step in grid x
        /// moves about (56.4, 63.6) in world space.
        /// </summary>
        private static readonly Vector2 DirectionX = AngleToVector(Angle.x, GridScale.x);
        private static readonly Vector2 DirectionY = AngleToVector(Angle.y, GridScale.y);
        private static Vector2 WorldToGridOffset = Vector2.zero;
        
        public static void SetWorldToGridOffset(Vector2 offset)
        {
            WorldToGridOffset = offset;
        }
        
        public static Vector3 GridToWorldPosition(IntVector worldPosition)
        {
            return GridToWorldPosition(new Vector2(worldPosition.X, worldPosition.Y));
        }

        public static IntVector WorldToGridPosition(Vector2 worldPosition)
        {
            var directedVector = worldPosition - WorldToGridOffset;
            float distance = directedVector.magnitude;

            // Solves the triangle made by the offset vector and the two axis directions. The angle
            // between the axes encloses the result, and the angle between the vector and the other
            // axis gives each side's length, which is then divided by the tile scale to get tiles.
            float posX = GetSideLength(distance, Angle.x - Angle.y, VectorToAngle(directedVector) - Angle.y) / GridScale.x;
            float posY = GetSideLength(directedVector.magnitude, Angle.x - Angle.y, Angle.x - VectorToAngle(directedVector)) / GridScale.y;

            // Negative coordinates are decreased by one before the IntVector conversion, shifting
            // a value such as -0.3 to -1.3.
            if (posX < 0) posX--;
            if (posY < 0) posY--;

            return new IntVector(posX, posY); 
        }

        public static IntVector ScreenToGridPosition(Vector2 screenPosition, Camera camera)
        {
            var world = camera.ScreenToWorldPoint(screenPosition);
            return WorldToGridPosition(world);
        }

        public static Vector2 GridToScreenPosition(IntVector gridPosition, Camera camera)
        {
            // Adding half a tile gives the tile's center rather than its origin corner.
            var world = GridToWorldPosition(new Vector2(gridPosition.X + 0.5f, gridPosition.Y + 0.5f));
            return camera.WorldToScreenPoint(world);
        }

        public static Vector2 GetScreenDistance(Vector2 gridDistance, Vector2 worldOffset, Camera camera)
        {
            // rect.height cancels between the two factors, leaving pixelHeight / (2 *
            // orthographicSize): an orthographic size of 500 on a 1000-pixel-high camera gives one
            // pixel per world unit.
            float unitToWorld = (camera.orthographicSize * 2 / camera.rect.height);
            float screenToUnit = (camera.pixelHeight / camera.rect.height);

            // Grid distance is expanded along both axes and the world offset added before scaling
            // to pixels.
            var unit = (DirectionX * gridDistance.x) + (DirectionY * gridDistance.y) + worldOffset;
            return unit * screenToUnit / unitToWorld;
        }

        public static IntVector ScreenCenterToGridPosition(Camera camera)
        {
            var screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
            return ScreenToGridPosition(screenCenter, camera);
        }

        public static IntVector ViewPortCenterToGridPosition(Rect viewPort, Camera camera)
        {
            // Viewport center is in normalized coordinates, so it is scaled by the full screen
            // size to get pixels.
            var viewPortCenter = new Vector3(Screen.width * viewPort.center.x, Screen.height * viewPort.center.y, 0.0f);
            return ScreenToGridPosition(viewPortCenter, camera);
        }

        public static IntVector CenteredGridPosition(IntVector position, int size)
        {
            if (size == 1)
                return position;
            // A square of the given size ending at position: for position (10, 10) and size 2, the
            // rect spans (8, 8) to (10, 10) with center (9, 9).
            var previousRect = new Rect(position.X - size, position.Y - size, size, size);
            var newCenter = previousRect.center;
            return newCenter.ToIntVector();
        }

        public static int SortingOrder(IntVector position, int size)
        {
            int yDepth = Tiles.Y - (position.Y + size);
            int xDepth = Tiles.X - position.X;
            // Items nearer the high grid corner get smaller depths and a lower order, and the
            // depth sum outweighs the difference tenfold. For origin (10, 20) and size 2: yDepth =
            // 130 - 22 = 108, xDepth = 120, so the order is 228 * 10 + 12 = 2292.
            return (xDepth + yDepth) * 10 + (xDepth - yDepth);
        }

        public static int SortingOrder(IsoItemState isoItem)
        {
            return SortingOrder(isoItem.Origin, isoItem.Config.Size);
        }

        public static Vector3 WorldPositionUsingAlignment(IntVector origin, int size, Alignment alignment)
        {
            var position = Vector3.zero;
            Vector2 pos = GridToWorldPosition(origin);
            // Width and height are measured to the opposite corner, so yMax equals that corner's
            // y. Width can be negative because the y axis points left, and Rect.center still lands
            // midway. Any other Alignment value returns Vector3.zero.
            Vector2 endPos = GridToWorldPosition(new IntVector(origin.X + size, origin.Y + size));
            var width = endPos.x - pos.x;
            var height = endPos.y - pos.y;
            var rect = new Rect(pos, new Vector2(width, height));
            switch (alignment)
            {
            case Alignment.Center:
                position = rect.center;
                break;
            case Alignment.XCenterYMax:
                position = new Vector3(rect.center.x, rect.yMax, 0);
                break;
            }
            return position;
        }

        public static bool IsOverlapping(IntVector position, int size, IntVector otherPosition, int otherSize)
        {
                // Rect.Overlaps uses strict edges, so (0, 0) size 2 and (2, 0) size 2 only touch
                // and do not overlap.
                var rectA = new Rect(position.X, position.Y, size, size);
                var rectB = new Rect(otherPosition.X, otherPosition.Y, otherSize, otherSize);
                return rectA.Overlaps(rectB);
        }

        public static bool IsInViewPort(IntVector position, Rect viewPort, Camera isoCamera)
        {
            var worldPosition = GridToWorldPosition(position);
            var viewPortPoint = isoCamera.WorldToViewportPoint(worldPosition);
            // Tests the tile's origin corner, not its center, with strict bounds in normalized
            // viewport coordinates.
            return viewPortPoint.x > viewPort.xMin && viewPortPoint.x < viewPort.xMax && viewPortPoint.y > viewPort.yMin && viewPortPoint.y < viewPort.yMax;
        }

        /// <summary>
        /// Calculates the world position of a grid position.
        /// To be used with a custom isometric camera projection. the z position = -1.0f if using a normal camera
        /// </summary>
        /// <returns>The world position.</returns>
        /// <param name="gridPosition">Grid position.</param>
        private static Vector3 GridToWorldPosition(Vector2 gridPosition)
        {
            var position = Vector3.zero;
            position.x = WorldToGridOffset.x + (gridPosition.x * DirectionX.x) + (gridPosition.y * DirectionY.x);
            position.y = WorldToGridOffset.y + (gridPosition.x * DirectionX.y) + (gridPosition.y * DirectionY.y);
            position.z = -1.0f;
            return position;
        }
        
        private static Vector2 AngleToVector(float degrees, float magnitude)
        {
            const float degreesToRadians = 0.017453292f;
            var radians = degreesToRadians * degrees;
            var v = new Vector2(Mathf.Cos(radians), Mathf.Sin(radians));
            return v.normalized * magnitude;
        }
        
        private static float VectorToAngle(Vector2 vector)
        {
            float radians = Mathf.Atan2(vector.y, vector.x);
            const float radiansToDegrees = 57.2957795f;
            return radians * radiansToDegrees;
        }

        private static float GetSideLength(float resultLength, float enclosingAngle, float oppositeAngle)
        {
            const float degreesToRadians = 0.017453292f;
            // Law of sines: side = known side * sin(opposite angle) / sin(enclosing angle), with
            // both angles converted from degrees.
            var exactLength = (resultLength * Mathf.Sin(degreesToRadians * oppositeAngle)) / Mathf.Sin(degreesToRadians * enclosingAngle);
            return exactLength;
        }
    }
}
