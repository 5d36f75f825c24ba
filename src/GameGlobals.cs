/*
 * Holds static settings and scores shared across scenes, plus three triple contest result slots
 * per player, one slot per shot. BeginTripleContestGame and EndTripleContest both clear every
 * slot. PlayerResult stores a shot's outcome in the current point's slot of whichever player
 * isPlayerOneTurn names.
 */
using UnityEngine;

public static class GameGlobals
{
    public static float jumpForce = 100000;
    public static int maxJumps = 2;
    public static int massValue = 10;
    public static int gameTypeNumber = 0;
    public static int p1Points = 0;
    public static int p2Points = 0;
    public static int carModelSelectedNumber = 0;
    public static int teamSelectedNumber = 0;
    public static int ballTypeNumber = 0;
    public static int aiAccuracy = 40;
    public static int currentTime = 0;

    #region Parameters for Triple Contest

    public static bool isTripleContestRunning = false;
    public static int currentTriplePoint = -1;
    public static int currentTriggerPoint = -1;
    public static bool isPlayerOneTurn = true;
    public static int carModelSelectedNumberPlayer2 = 0;
    public static int teamSelectedNumberPlayer2 = 0;
    public static bool[] tripleContestPlayer1 = new bool[3];
    public static bool[] tripleContestPlayer2 = new bool[3];

    public static void BeginTripleContestGame ()
    {
        for (int i = 0; i < 3; i++) {
            tripleContestPlayer1 [i] = false;
            tripleContestPlayer2 [i] = false;
        }
    }

    /// <summary>
    /// currentTriplePoint must be 0, 1 or 2 before this is called, because it indexes the
    /// three-slot arrays directly; its starting value of -1 is not a slot.
    /// </summary>
    public static void PlayerResult (bool scored)
    {
        if (isPlayerOneTurn) {
            tripleContestPlayer1 [currentTriplePoint] = scored;
        } else {
            tripleContestPlayer2 [currentTriplePoint] = scored;
        }
    }

    public static void EndTripleContest ()
    {
        BeginTripleContestGame ();
    }
    #endregion
}
