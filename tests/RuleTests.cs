/*
 * Checks the model rules that the jobs rest on, mostly on fresh model objects built outside any
 * screen. They cover when a piece counts as solved, how the grid bounds the cursor, when the
 * scoreboard clock runs and how SoundManager holds play requests until their media is added. The
 * sound check drives Plugin frames against the static SoundManager, so these tests also start from
 * the menu.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Silverlight;
using SilverPuzzle.Manager;
using SilverPuzzle.Model;
using Xunit;

namespace SilverPuzzle.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Returns to the menu first, so a level left open by an earlier test does not play sounds
        /// or take frames during these checks.
        /// </summary>
        public RuleTests() { Game.AtMenu(); }

        [Fact]
        public void APieceIsRightOnlyAtAWholeNumberOfTurnsAndUnflipped()
        {
            // RIGHT then LEFT comes back to right. Three LEFT turns leave it off by three
            // quarters, and a fourth makes a whole turn. A flip alone makes it wrong. RIGHT and
            // then a second flip undo the flip but leave one turn, which LEFT removes. Solve puts
            // a turned piece right again.
            var tile = new TileModel(new Image(), new Point(1, 0), 60, 60);
            tile.Rotate(TileModel.RotateAction.RIGHT);
            Assert.False(tile.IsSolved);
            tile.Rotate(TileModel.RotateAction.LEFT);
            Assert.True(tile.IsSolved);
            for (int i = 0; i < 3; i++) tile.Rotate(TileModel.RotateAction.LEFT);
            Assert.False(tile.IsSolved);
            tile.Rotate(TileModel.RotateAction.LEFT);
            Assert.True(tile.IsSolved);
            tile.Flip();
            Assert.False(tile.IsSolved);
            tile.Rotate(TileModel.RotateAction.RIGHT);
            tile.Flip();
            Assert.False(tile.IsSolved);
            tile.Rotate(TileModel.RotateAction.LEFT);
            Assert.True(tile.IsSolved);
            tile.Rotate(TileModel.RotateAction.LEFT);
            tile.Solve();
            Assert.True(tile.IsSolved);
        }

        [Fact]
        public void TheCursorStaysInsideTheGrid()
        {
            // A 3 by 2 grid of 60-pixel cells, 180 by 120. At [0, 0] UP and LEFT are refused.
            // After DOWN, RIGHT and RIGHT the cursor is at [2, 1], translated 2×60 = 120 and 1×60
            // = 60, and there DOWN and RIGHT are refused.
            var grid = new TileGridModel(3, 2, 180, 120);
            var cursor = new TileCursorModel(60);
            Assert.False(cursor.CheckNewMoveAction(TileCursorModel.MoveAction.UP, grid));
            Assert.False(cursor.CheckNewMoveAction(TileCursorModel.MoveAction.LEFT, grid));
            Assert.True(cursor.CheckNewMoveAction(TileCursorModel.MoveAction.DOWN, grid));
            Assert.True(cursor.CheckNewMoveAction(TileCursorModel.MoveAction.RIGHT, grid));
            cursor.Move(TileCursorModel.MoveAction.DOWN);
            cursor.Move(TileCursorModel.MoveAction.RIGHT);
            cursor.Move(TileCursorModel.MoveAction.RIGHT);
            Assert.Equal(new Point(2, 1), cursor.GridPos);
            Assert.Equal(120, cursor.Translation.X);
            Assert.Equal(60, cursor.Translation.Y);
            Assert.False(cursor.CheckNewMoveAction(TileCursorModel.MoveAction.DOWN, grid));
            Assert.False(cursor.CheckNewMoveAction(TileCursorModel.MoveAction.RIGHT, grid));
            Assert.True(cursor.CheckNewMoveAction(TileCursorModel.MoveAction.UP, grid));
            Assert.True(cursor.CheckNewMoveAction(TileCursorModel.MoveAction.LEFT, grid));
        }

        [Fact]
        public void TheClockRunsOnlyWhileOnAndNotStopped()
        {
            // Of four one-second updates (off, on but stopped, running, stopped again), only the
            // third counts. A new board therefore starts stopped, and the total is exactly one
            // second. Reset zeroes time and moves and turns the board off.
            var board = new ScoreboardModel();
            var second = TimeSpan.FromSeconds(1);
            board.Update(second);
            board.IsOn = true;
            board.Update(second);
            board.IsStopped = false;
            board.Update(second);
            board.IsStopped = true;
            board.Update(second);
            Assert.Equal(second, board.TimePlayed);
            board.Moves = 3;
            board.Reset();
            Assert.Equal(TimeSpan.Zero, board.TimePlayed);
            Assert.Equal(0, board.Moves);
            Assert.False(board.IsOn);
        }

        [Fact]
        public void SoundsAskedForBeforeTheirMediaOpenPlayOnceInTurnAsTheyOpen()
        {
            // A MediaElement with no Source is refused. Both requests are queued before any media
            // exists. Adding the second media and running a frame does not start it while the
            // first request is still waiting. Adding the first media works once, and a second Add
            // of it returns false. The next frame plays both and empties the queue.
            Assert.False(SoundManager.Add(new MediaElement()));
            var first = new Uri("/Music/DST-Azum.mp3", UriKind.Relative);
            var second = new Uri("/Music/DST-BlueChill.mp3", UriKind.Relative);
            SoundManager.Play(first, false);
            SoundManager.Play(second, false);

            var secondMedia = new MediaElement { Source = second };
            Assert.True(SoundManager.Add(secondMedia));
            Plugin.Frame();
            Assert.False(Plugin.IsPlaying(secondMedia));
            var firstMedia = new MediaElement { Source = first };
            Assert.True(SoundManager.Add(firstMedia));
            Assert.False(SoundManager.Add(firstMedia));
            Plugin.Frame();
            Assert.Empty(SoundManager.PlayQueue);
            Assert.True(Plugin.IsPlaying(firstMedia));
            Assert.True(Plugin.IsPlaying(secondMedia));

            // A loop that was stopped does not carry over to a later single play.
            SoundManager.Play(second, true);
            // Stop halts the looping sound. The single play that follows is over by the frame
            // after the sleep, so it has not looped.
            SoundManager.Stop(second);
            Assert.False(Plugin.IsPlaying(secondMedia));
            SoundManager.Play(second, false);
            // The placeholder sounds last about a second.
            Thread.Sleep(1100);
            Plugin.Frame();
            Assert.False(Plugin.IsPlaying(firstMedia));
            Assert.False(Plugin.IsPlaying(secondMedia));
        }
    }
}
