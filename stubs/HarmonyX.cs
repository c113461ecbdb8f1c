// Stand-in for the HarmonyX fork's PatchAll(Type), handed on to the real Lib.Harmony.
using System;

namespace HarmonyLib;

public static class HarmonyXExtensions
{
    public static void PatchAll(this Harmony harmony, Type type) => harmony.CreateClassProcessor(type).Patch();
}
