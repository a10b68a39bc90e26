/*
 * Holds a game state that starts as PLAY; Update switches on it but has no cases, so it does
 * nothing.
 */
namespace SilverPuzzle.Manager
{
    public class StateManager
    {
        public GameState CurrentState { get; set; }

        public StateManager()
        {
            CurrentState = GameState.PLAY;
        }

        public void Update()
        {
            switch (CurrentState)
            {
            }
        }
    }
}
