/*
 * Harmony postfixes pass the player from RPCA_PlayerDie and RPCA_PlayerRevive to the mod instance,
 * which hides or shows that player's custom face; __instance is Harmony's name for the patched
 * object.
 */
using HarmonyLib;

namespace ContentWarningCustomFaces.Patches;

[HarmonyPatch]
public class PlayerPatch
{
    [HarmonyPostfix]
    [HarmonyPatch(typeof(Player), "RPCA_PlayerDie")]
    public static void onPlayerDie(Player __instance)
    {
        ContentWarningCustomFacesMod.Instance.onPlayerDie(__instance);
    }

    [HarmonyPostfix]
    [HarmonyPatch(typeof(Player), "RPCA_PlayerRevive")]
    public static void onPlayerRevive(Player __instance)
    {
        ContentWarningCustomFacesMod.Instance.onPlayerRevive(__instance);
    }
}
