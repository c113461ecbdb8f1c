// Stand-in for the game: its players, their handler and the main menu.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Photon.Pun;
using UnityEngine;

public class Player : MonoBehaviour
{
    public class PlayerRefs
    {
        public PhotonView view;
    }

    public PlayerRefs refs = new();

    // The game's death and revival handlers; Harmony postfixes run after them
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RPCA_PlayerDie() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RPCA_PlayerRevive() { }
}

public class PlayerHandler
{
    public static PlayerHandler instance = new();
    public List<Player> players = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddPlayer(Player player) => players.Add(player);
}

public class MainMenuHandler : MonoBehaviour
{
    public static MainMenuHandler Instance;

    private void Awake() => Instance = this;
}
