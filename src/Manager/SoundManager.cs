using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SilverPuzzle.Model;
using SilverPuzzle.View;

namespace SilverPuzzle.Manager {
    public static class SoundManager {

        public static Dictionary<Uri, MediaElement> OpenMedia {
            get {
                if (_openMedia == null) {
                    _openMedia = new Dictionary<Uri, MediaElement>();
                }
                return _openMedia;
            }
            set {
                _openMedia = value;
            }
        }
        public static Canvas SoundCanvas {
            get {
                if (_soundCanvas == null) {
                    _soundCanvas = new Canvas();
                    _soundCanvas.Width = 100;
                    _soundCanvas.Height = 50;
                }
                return _soundCanvas;
            }
            set {
                _soundCanvas = value;
            }
        }
        public static Queue<KeyValuePair<Uri, bool>> PlayQueue{
            get {
                if (_playQueue == null) {
                    _playQueue = new Queue<KeyValuePair<Uri, bool>>();
                }
                return _playQueue;
            }
            set {
                _playQueue = value;
            }
        }

        private static Dictionary<Uri, MediaElement> _openMedia;
        private static Canvas _soundCanvas;
        private static Queue<KeyValuePair<Uri, bool>> _playQueue;

        internal static bool Add(MediaElement me) {
            // Rejects a MediaElement with no source, or a source or element already registered.
            // Returns false so the caller knows it was not added.
            if (me.Source != null && !OpenMedia.ContainsKey(me.Source) &&
                !SoundCanvas.Children.Contains(me)) {
                me.MediaOpened += me_MediaOpened;
                me.AutoPlay = false;
                // The element has to be in the visual tree, here the shared canvas, for it to open
                // and play media.
                SoundCanvas.Children.Add(me);
            } else {
                return false;
            }
            return true;
        }

        // This allow the MediaElements to load before being able to play
        // any sound from them.
        private static void me_MediaOpened(object sender, RoutedEventArgs e) {
            var me = (sender as MediaElement);
            // Unhooks itself so the handler runs only once for each element.
            me.MediaOpened -= me_MediaOpened;
            if (!OpenMedia.ContainsKey(me.Source) &&
                SoundCanvas.Children.Contains(me)) {
                OpenMedia.Add(me.Source, me);
            }
            // Queued sounds play in turn: a sound waits for the media of those ahead of it, and
            // plays with the repeat value first requested.
            while (PlayQueue.Count > 0 && PlayQueue.Peek().Key != null &&
                OpenMedia.ContainsKey(PlayQueue.Peek().Key)) {
                var queued = PlayQueue.Dequeue();
                Play(queued.Key, queued.Value);
            }
        }

        internal static void Play(Uri meUri, bool repeat) {
            if (meUri != null && OpenMedia.ContainsKey(meUri)) {
                OpenMedia[meUri].Position = TimeSpan.Zero;
                OpenMedia[meUri].Play();
                // Detached first, so a source loops through one handler at most and a single play
                // does not loop.
                OpenMedia[meUri].MediaEnded -= SoundManager_MediaEnded;
                if (repeat) {
                    OpenMedia[meUri].MediaEnded += SoundManager_MediaEnded;
                }
            }
            // If the MediaElement isn't loaded and ready to play something,
            // adding it to the PlayQueue allows it to wait until it's loaded
            // before having to play something.
            else {
                // A null Uri is queued too. It is never dequeued, because no opened source equals
                // null.
                PlayQueue.Enqueue(new KeyValuePair<Uri, bool>(meUri, repeat));
            }
        }

        private static void SoundManager_MediaEnded(object sender, RoutedEventArgs e) {
            var me = sender as MediaElement;
            me.MediaEnded -= SoundManager_MediaEnded;
            // Looping is done by restarting at position 0 and re-subscribing through Play.
            Play(me.Source, true);
        }

        internal static void Stop(Uri meUri) {
            if (meUri != null && OpenMedia.ContainsKey(meUri)) {
                // Stop does not detach MediaEnded, but a stopped element does not raise
                // MediaEnded, so the loop stops.
                OpenMedia[meUri].Stop();
            }
        }
    }
}
