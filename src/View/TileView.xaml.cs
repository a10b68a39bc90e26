/*
 * Draws one puzzle piece: a copy of the whole puzzle image, fixed at 480 by 360, in a canvas the
 * tile's size, clipped to the tile's cell. Each Draw applies the model's rotation then translation
 * and its flip projection, and unloading releases the image source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SilverPuzzle.Model;


namespace SilverPuzzle.View {
    public partial class TileView : UserControl, IView {

        TransformGroup transformGroup = new TransformGroup();
        TranslateTransform translate;
        RotateTransform rotate;

        TileModel _model;
        Image _image;

        public TileView(TileModel tileModel, Image sourceImage) {
            InitializeComponent();
            Unloaded += TileView_Unloaded;
            _model = tileModel;
            ImageCanvas.Width = _model.Width;
            ImageCanvas.Height = _model.Height;
            _image = new Image();
            _image.Source = sourceImage.Source;
            _image.Height = 360;
            _image.Width = 480;
            ImageCanvas.Children.Add(_image);
            var rectGeo = new RectangleGeometry();
            // Example: a 240 by 180 tile at grid (1,0) clips x 240 to 480 and y 0 to 180, the
            // top-right quarter of the image.
            rectGeo.Rect = new Rect(_model.GridPos.X * ImageCanvas.Width,
                                    _model.GridPos.Y * ImageCanvas.Height,
                                    ImageCanvas.Width,
                                    ImageCanvas.Height);
            ImageCanvas.Clip = rectGeo;
        }

        void TileView_Unloaded(object sender, System.Windows.RoutedEventArgs e) {
            // Detached first so the release runs once even if the view loads and unloads again.
            Unloaded -= TileView_Unloaded;
            if (_image != null) {
                _image.Source = null;
            }
        }

        public void Draw(TimeSpan _frameTime) {
            if (_model != null) {
                translate = _model.Translation;
                rotate = _model.Rotation;
                transformGroup.Children.Clear();
                transformGroup.Children.Add(rotate);
                transformGroup.Children.Add(translate);
                RenderTransform = transformGroup;
                // This sets the actual rotation of the piece.
                Projection = _model.Projection;
            }
        }

        public GameEntity GetModel() {
            return _model;
        }
    }
}
