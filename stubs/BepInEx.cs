// Stand-in for BepInEx, the mod loader: the plugin attribute and base class.
using System;
using UnityEngine;

namespace BepInEx;

[AttributeUsage(AttributeTargets.Class)]
public class BepInPlugin(string GUID, string Name, string Version) : Attribute;

public class BaseUnityPlugin : MonoBehaviour;
