using Assets.Scripts.XocDia.Network;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// Lobby.
    /// </summary>
    public class Lobby: ICheckable
    {
		/// <summary>
		/// lstRoom stays null until assigned, so it must be set before iterating.
		/// </summary>
		public Lobby()
        {
        }

		/// <summary>
		/// Gets or sets the lobby identifier.
		/// </summary>
		public string lobbyId { get; set; }

		/// <summary>
		/// Gets or sets the name of the lobby.
		/// </summary>
		public string lobbyName { get; set; }

		/// <summary>
		/// Gets or sets the game identifier.
		/// </summary>
		public string gameId { get; set; }

		/// <summary>
		/// Gets or sets the rooms.
		/// </summary>
		public List<Room> lstRoom { get; set; }

		/// <summary>
		/// Always true, so every lobby passes the check whatever its fields hold.
		/// </summary>
		public bool valid(){
			return true;
		}
	}
}
