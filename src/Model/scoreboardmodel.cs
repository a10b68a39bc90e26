/*
 * Tracks a move count and accumulated play time for the scoreboard, and creates its view in the
 * constructor. Time grows in Update only while IsOn is true and IsStopped is false. The scoreboard
 * starts off and stopped, and Reset returns it to that state with zero moves and zero time.
 */
using System;

using SilverPuzzle.Model;
using SilverPuzzle.View;

namespace SilverPuzzle.Model
{
    public class ScoreboardModel : GameEntity
    {
        private int _moves;
        public int Moves { get { return _moves; } set { _moves = value; } }

        private TimeSpan _timePlayed;
        public TimeSpan TimePlayed { get { return _timePlayed; } set { _timePlayed = value; } }

        private bool isOn;
        public bool IsOn { get { return this.isOn; } set { this.isOn = value; } }

        private bool isStopped;
        public bool IsStopped { get { return this.isStopped; } set { this.isStopped = value; } }

        public ScoreboardModel()
        {
            _uiElement = new ScoreboardView(this);

            this.IsOn = false;
            this.IsStopped = true;

            TimePlayed = TimeSpan.Zero;
        }

        internal override void Update(TimeSpan _frameTime)
        {
            base.Update(_frameTime);

            if (this.IsOn == true && isStopped == false)
            {
                // Adds each frame's elapsed time, so three frames of 16 ms add 48 ms.
                this.TimePlayed += _frameTime;
            }
        }

        internal void Reset()
        {
            this.Moves = 0;
            this.TimePlayed = TimeSpan.Zero;

            this.IsOn = false;
            this.IsStopped = true;
        }
    }
}
