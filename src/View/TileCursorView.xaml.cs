/*
 * Renders a TileCursorModel: sized once from the model, then each Draw re-reads visibility,
 * transforms and projection and shows the grid position as text. A hidden cursor is Collapsed,
 * taking no layout space.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SilverPuzzle.Model;

namespace SilverPuzzle.View {
    public partial class TileCursorView : UserControl, IView {

        TransformGroup transformGroup = new TransformGroup();
        TranslateTransform translate;
        RotateTransform rotate;

        TileCursorModel _model;

        public TileCursorView(TileCursorModel model) {
            InitializeComponent();
            _model = model;
            Width = _model.Width;
            Height = _model.Height;
            SetVisibility();
        }

        public void Draw(TimeSpan _frameTime) {
            if (_model != null) {
                SetVisibility();
                translate = _model.Translation;
                rotate = _model.Rotation;
                // Rebuilt each frame so the group holds only the model's current two transforms,
                // rotation applied before translation.
                transformGroup.Children.Clear();
                transformGroup.Children.Add(rotate);
                transformGroup.Children.Add(translate);
                RenderTransform = transformGroup;
                PosText.Text = "["+_model.GridPos.X+", "+_model.GridPos.Y+"]";
                // This sets the actual rotation of the piece.
                Projection = _model.Projection;
            }
        }

        private void SetVisibility() {
            if (_model.IsVisible) {
                Visibility = System.Windows.Visibility.Visible;
            } else {
                Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public GameEntity GetModel() {
            return _model;
        }
    }
}
