using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

using SilverPuzzle.Manager;
using SilverPuzzle.View;

namespace SilverPuzzle.Model
{
    /// <summary>
    /// Model for the puzzle board; tiles are keyed by their grid column and row.
    /// </summary>
    public class TileGridModel:GameEntity
    {
        public int XTilesMax { get; set; }
        public int YTilesMax { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        Dictionary<Point, TileModel> _tileList;
        public Dictionary<Point, TileModel> TileList
        {
            get {
                if(_tileList == null)
                     _tileList = new Dictionary<Point, TileModel>();

                return _tileList;
            }
        }

        public TileGridModel(int xTiles, int yTiles, int gridWidth, int gridHeight)
            : base()
        {
            _uiElement = new TileGridView(this);
            XTilesMax = xTiles;
            YTilesMax = yTiles;
            this.Width = gridWidth;
            this.Height = gridHeight;
        }

        /// <summary>
        /// Once an image is loaded, the tiles need to be created, and placed in a dictionary.
        /// </summary>
        /// <param name="puzzleImage"></param>
        internal void CreateTiles(Image puzzleImage)
        {
            TileModel tileToAdd = null;
            // Tiles are square and sized from the width only, so Height does not affect layout;
            // integer division drops the remainder, e.g. 500 wide over 3 tiles gives 166-pixel
            // tiles and leaves 2 pixels unused.
            int indivTileWidth = this.Width / this.XTilesMax;
            int indivTileHeight = indivTileWidth;

            for (int x = 0; x < this.XTilesMax; x++)
            {
                for (int y = 0; y < this.YTilesMax; y++)
                {
                    tileToAdd = new TileModel(puzzleImage, new Point(x, y), indivTileWidth, indivTileHeight);
                    // Each tile is jumbled as it is created so the board never starts solved.
                    tileToAdd.Jumble();
                    // Calling CreateTiles twice throws, because Add rejects a GridPos key that
                    // already exists.
                    TileList.Add(tileToAdd.GridPos, tileToAdd);
                    EntityManager.Add(tileToAdd);
                }
            }
        }

        /// <summary>
        /// Returns a Tile based on a row/column identifier, or null if there is no tile at that position.
        /// </summary>
        /// <param name="tileCoordinates"></param>
        /// <returns></returns>
        internal TileModel GetTile(Point tileCoordinates)
        {
            if (this.TileList != null && this.TileList.ContainsKey(tileCoordinates))
                return this.TileList[tileCoordinates];
            else
                return null;
        }

        /// <summary>
        /// Does a check to see if all tiles are solved.
        /// </summary>
        /// <returns></returns>
        internal bool CheckIsPuzzleSolved()
        {
            foreach (TileModel tm in _tileList.Values)
            {
                if (tm.IsSolved == false)
                    return false;
            }   

            return true;
        }

        /// <summary>
        /// Forces every tile into its solved state, then runs the solved check.
        /// </summary>
        internal void SolvePuzzle()
        {
            foreach (TileModel tm in _tileList.Values)
            {
                tm.Solve();
            }

            CheckIsPuzzleSolved();
        }
    }
}
