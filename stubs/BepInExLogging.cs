// Stand-in for BepInEx's logging: log sources write to standard output as BepInEx's console does.
using System;

namespace BepInEx.Logging;

public static class Logger
{
    public static ManualLogSource CreateLogSource(string sourceName) => new(sourceName);
}

public class ManualLogSource(string sourceName)
{
    public void LogInfo(object data) => Console.WriteLine($"[Info   : {sourceName}] {data}");

    public void LogError(object data) => Console.WriteLine($"[Error  : {sourceName}] {data}");
}
