/*
 * Holds one puzzle piece's state: grid cell, size, a rotation transform centred on that cell, and
 * a plane projection whose 180-degree Y turn is the flip. Rotate and Flip each recompute IsSolved,
 * true only with no flip and an angle that is a multiple of 360. Jumble scrambles the piece, Solve
 * undoes both, and the constructor builds the matching TileView.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SilverPuzzle.Manager;
using SilverPuzzle.Utils;
using SilverPuzzle.View;

namespace SilverPuzzle.Model {
    public class TileModel : GameEntity {

        public enum RotateAction {
            LEFT,
            RIGHT
        }

        public Point GridPos { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public TranslateTransform Translation { get; set; }
        public RotateTransform Rotation { get; set; }
        public PlaneProjection Projection { get; set; }
        public bool IsSolved { get; set; }

        private BitmapImage puzzleImage;
        private Point point;
        private int XTilesMax;
        private int YTilesMax;

        public TileModel(Image puzzleImage, Point gridPos, int width, int height) {

            // Starts solved with no rotation or flip.
            IsSolved = true;

            GridPos = gridPos;
            Width = width;
            Height = height;
            Translation = new TranslateTransform();
            Rotation = new RotateTransform();
            Projection = new PlaneProjection();

            // Centre of the tile's own cell in the full image: grid (1,0) with Width 240 gives
            // CenterX 360; Width / 2 is integer division.
            Rotation.CenterX = (GridPos.X * Width) +
                (Width / 2);
            Rotation.CenterY = (GridPos.Y * Height) +
                (Height / 2);

            // Column 0 gives 0.5, column 1 gives 1.5; Y stays 0.5 for every row.
            Projection.CenterOfRotationX = GridPos.X + 0.5;
            Projection.CenterOfRotationY = 0.5;

            _uiElement = new TileView(this, puzzleImage);
        }

        internal void Rotate(RotateAction rotateAction) {
            switch (rotateAction) {
                case RotateAction.LEFT:
                    // The angle is never wrapped: five RIGHT turns give 450, and CheckIsSolved
                    // reduces it with % 360, where -360 also gives 0.
                    Rotation.Angle -= 90;
                    break;
                case RotateAction.RIGHT:
                    Rotation.Angle += 90;
                    break;
            }
            CheckIsSolved();
        }

        internal void Flip() {
            // Toggles RotationY between 0 and 180.
            if (Projection.RotationY != 0) {
                Projection.RotationY = 0;
            } else {
                Projection.RotationY += 180;
            }
            CheckIsSolved();
        }

        private void CheckIsSolved() {
            if (Projection.RotationY == 0 &&
                Rotation.Angle % 360 == 0) {
                IsSolved = true;
                return;
            }
            else {
                IsSolved = false;
            }
        }

        internal void Jumble() {
            // Upper bound exclusive, so 0 to 3 right turns; GetRandomInt(1) returns 0 or 1,
            // flipping half the time.
            var rotateRand = RandomUtil.GetRandomInt(0,4);
            for (int i = 0; i < rotateRand; i++) {
                Rotate(RotateAction.RIGHT);
            }
            var flipRand = RandomUtil.GetRandomInt(1);
            if (flipRand == 1) {
                Flip();
            }
        }

        internal void Solve() {
            if (Rotation.Angle != 0) {
                // The remainder is taken into 0 to 359, so a negative angle such as -90 is undone
                // as 270. A multiple of 360 reaches default.
                switch ((int)((Rotation.Angle % 360 + 360) % 360) / 90) {
                case 1:
                    Rotate(RotateAction.LEFT);
                    break;
                case 2:
                    Rotate(RotateAction.LEFT);
                    Rotate(RotateAction.LEFT);
                    break;
                case 3:
                    Rotate(RotateAction.RIGHT);
                    break;
                default:
                    break;
                }
            }
            // Undone after the rotation; each step re-runs CheckIsSolved, so IsSolved is true once
            // both are back at rest.
            if (Projection.RotationY != 0) {
                Flip();
            }
        }
    }
}
