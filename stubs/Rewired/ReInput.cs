// Stand-in for the Rewired input manager: plain; its players read action values that the host or
// a test sets, instead of devices.
using System.Collections.Generic;

namespace Rewired
{
    /// <summary>
    /// The input manager.
    /// </summary>
    public static class ReInput
    {
        private static readonly PlayerHelper Players = new PlayerHelper();

        /// <summary>
        /// The players.
        /// </summary>
        public static PlayerHelper players
        {
            get { return Players; }
        }

        /// <summary>
        /// Finds players by id.
        /// </summary>
        public sealed class PlayerHelper
        {
            private readonly Dictionary<int, Player> _players = new Dictionary<int, Player>();

            /// <summary>
            /// The player with this id, made on first use.
            /// </summary>
            public Player GetPlayer(int playerId)
            {
                Player player;
                if (!_players.TryGetValue(playerId, out player))
                {
                    player = new Player();
                    _players.Add(playerId, player);
                }
                return player;
            }

            internal void Clear()
            {
                foreach (var player in _players.Values)
                {
                    player.Clear();
                }
            }
        }
    }
}
