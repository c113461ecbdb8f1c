/*
 * A Harmony postfix runs after PlayerHandler.AddPlayer and passes the added player to the mod
 * instance, which must already be set.
 */
using HarmonyLib;

namespace ContentWarningCustomFaces.Patches;

[HarmonyPatch]
public class PlayerHandlerPatch
{
    [HarmonyPostfix]
    [HarmonyPatch(typeof(PlayerHandler), "AddPlayer")]
    public static void AddPlayerPostfix(Player player)
    {
        ContentWarningCustomFacesMod.Instance.onPlayerAdded(player);
    }
}
