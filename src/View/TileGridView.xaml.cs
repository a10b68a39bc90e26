/*
 * View for a tile grid model. It adds each tile's own view into its LayoutRoot panel. Its
 * per-frame Draw is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using SilverPuzzle.Model;

namespace SilverPuzzle.View
{
    public partial class TileGridView : UserControl, IView
    {
        TileGridModel _model;

        public TileGridView(TileGridModel model)
        {
            InitializeComponent(); 

            _model = model;
        }

        /// <summary>
        /// Tiles appear only if the model's TileList was filled before this runs, because it adds
        /// whatever tile views are in the list at that moment.
        /// </summary>
        public void DisplayTiles()
        {
            foreach (TileModel tm in _model.TileList.Values)
            {
                this.LayoutRoot.Children.Add(tm._uiElement as TileView); 
            }
        }

        #region IView
        public void Draw(TimeSpan _frameTime) { }

        public GameEntity GetModel() { return _model; }
        #endregion
    }
}
