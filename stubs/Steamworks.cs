// Stand-in for Steam, a sign-in service: the local user and the lobby members the host adds.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks;

public struct CSteamID(ulong id)
{
    public ulong m_SteamID = id;

    public override string ToString() => m_SteamID.ToString();
}

public static class SteamFriends
{
    // Persona names by Steam id; the first member added is the local user
    private static readonly List<string> members = new();

    public static CSteamID AddLobbyMember(string personaName)
    {
        members.Add(personaName);
        return new CSteamID((ulong)members.Count);
    }

    public static CSteamID GetLobbyMember(string personaName) => new((ulong)(members.IndexOf(personaName) + 1));

    public static string GetFriendPersonaName(CSteamID steamIDFriend) =>
        members.ElementAtOrDefault((int)steamIDFriend.m_SteamID - 1) ?? "[unknown]";
}

public static class SteamUser
{
    public static CSteamID GetSteamID() => new(1);
}
