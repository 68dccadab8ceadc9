using Rewired;
using VelraVel.Common.Runtime.Utils;

/// <summary>
/// Gives the game's scripts the input player.
/// </summary>
public class GameInputManager : SingletonMonoBehaviour<GameInputManager>
{
    /// <summary>
    /// The one local player, Rewired's player 0.
    /// </summary>
    public Player MainPlayer
    {
        get { return ReInput.players.GetPlayer(0); }
    }
}
