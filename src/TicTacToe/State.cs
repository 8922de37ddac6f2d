/*
 * What a cell holds: nothing yet, the player's cross (Tic) or the computer's circle (Tac).
 */
namespace TicTacToe
{
    public enum State
    {
        Free,
        Tic,
        Tac
    }
}
