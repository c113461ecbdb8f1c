// Stand-in for MyceliumNetworking, the network over Steam lobbies: one process holds this one client.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Steamworks;

namespace MyceliumNetworking;

public enum ReliableType { Reliable }

[AttributeUsage(AttributeTargets.Method)]
public class CustomRPC : Attribute;

public struct RPCInfo
{
    public CSteamID SenderSteamID;
}

public static class MyceliumNetwork
{
    private static readonly List<(uint modId, object obj)> networkObjects = new();

    public static void RegisterNetworkObject(object obj, uint modId) => networkObjects.Add((modId, obj));

    // A broadcast reaches every client, this one included, sent by the local user
    public static void RPC(uint modId, string methodName, ReliableType reliable, params object[] parameters) =>
        Receive(SteamUser.GetSteamID(), modId, methodName, parameters);

    // An RPC arriving from sender: calls the [CustomRPC] method on each object kept under modId
    public static void Receive(CSteamID sender, uint modId, string methodName, params object[] parameters)
    {
        foreach (var (_, obj) in networkObjects.Where(entry => entry.modId == modId).ToList())
        {
            var method = obj.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method?.GetCustomAttribute<CustomRPC>() == null) continue;
            var withInfo = method.GetParameters().LastOrDefault()?.ParameterType == typeof(RPCInfo);
            method.Invoke(obj, withInfo ? [..parameters, new RPCInfo { SenderSteamID = sender }] : parameters);
        }
    }
}
