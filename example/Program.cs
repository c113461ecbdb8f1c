// The host: does BepInEx's and the game's part around the plugin, then takes typed commands on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ContentWarningCustomFaces;
using Microsoft.Win32.SafeHandles;
using MyceliumNetworking;
using Photon.Pun;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.PropertyVariants;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The plugin's Mycelium mod id, under which other clients' copies of it send
const uint modId = 926482371;

// BepInEx puts the plugin on a GameObject
new GameObject("BepInEx_Manager").AddComponent<ContentWarningCustomFacesMod>();

// The game's main menu
var canvas = new GameObject("MainMenuCanvas");
canvas.AddComponent<MainMenuHandler>();
var buttons = Child(Child(canvas, "MainPage"), "Buttons");
foreach (var name in new[] { "Play", "Settings", "Quit" })
{
    var button = Child(buttons, name);
    button.AddComponent<Button>();
    Child(button, "Icon");
    var label = Child(button, "Text");
    label.AddComponent<TextMeshProUGUI>().text = name;
    label.AddComponent<GameObjectLocalizer>();
}
SceneManager.LoadScene("NewMainMenu");

// Unbuffered, so the file dialog reads the line after a command from the same stream
var input = new FileStream(new SafeFileHandle(0, false), FileAccess.Read, 1);
while (ReadLine() is { } line)
{
    try
    {
        switch (line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries))
        {
            case ["click", var name]:
                if (GameObject.Find(name)?.GetComponent<Button>() is { } button) button.onClick.Invoke();
                else Console.WriteLine("No active button " + name);
                break;
            case ["scene", var name]:
                SceneManager.LoadScene(name);
                break;
            case ["look"]:
                foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Look(root, 0);
                break;
            case ["join", var name]:
                Join(name);
                break;
            case ["send", var name, var file]:
                // Player name's client shares its face
                MyceliumNetwork.Receive(SteamFriends.GetLobbyMember(name), modId, "receiveCustomFace", File.ReadAllBytes(file));
                break;
            case ["die", var name]:
                FindPlayer(name)?.RPCA_PlayerDie();
                break;
            case ["revive", var name]:
                FindPlayer(name)?.RPCA_PlayerRevive();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }
    catch (Exception e)
    {
        // Logged as Unity logs an exception, and the host goes on
        Console.WriteLine("[Error  : Unity Log] " + (e is TargetInvocationException ? e.InnerException : e));
    }
}

string ReadLine()
{
    var bytes = new List<byte>();
    int next;
    while ((next = input.ReadByte()) >= 0 && next != '\n') bytes.Add((byte)next);
    return next < 0 && bytes.Count == 0 ? null : Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
}

// The game spawns a player: a model holding its Photon view and Player, child 0 holding the FACE
void Join(string name)
{
    var model = new GameObject(name);
    Child(Child(model, "Head"), "FACE");
    var view = model.AddComponent<PhotonView>();
    var isLocal = SteamFriends.AddLobbyMember(name).Equals(SteamUser.GetSteamID());
    view.Owner = new Photon.Realtime.Player { NickName = name, IsLocal = isLocal };
    var player = model.AddComponent<Player>();
    player.refs.view = view;
    PlayerHandler.instance.AddPlayer(player);
}

Player FindPlayer(string name)
{
    var player = PlayerHandler.instance.players.FirstOrDefault(p => p.refs.view.Owner.NickName == name);
    if (player == null) Console.WriteLine("No player " + name);
    return player;
}

// Prints what the screen would show: names, hidden objects, labels and sprites
void Look(GameObject gameObject, int depth)
{
    var text = new StringBuilder(new string(' ', 2 * depth) + gameObject.name);
    if (!gameObject.activeSelf) text.Append(" (inactive)");
    if (gameObject.GetComponent<TextMeshProUGUI>() is { } label) text.Append($" \"{label.text}\"");
    if (gameObject.GetComponent<Image>() is { } image) text.Append(" image " + Size(image.sprite));
    if (gameObject.GetComponent<SpriteRenderer>() is { } renderer)
        text.Append($" sprite {Size(renderer.sprite)} layer {gameObject.layer} at {gameObject.transform.localPosition}");
    Console.WriteLine(text);
    foreach (Transform child in gameObject.transform) Look(child.gameObject, depth + 1);
}

static string Size(Sprite sprite) => sprite == null ? "none" : $"{sprite.rect.width}x{sprite.rect.height}";

static GameObject Child(GameObject parent, string name)
{
    var child = new GameObject(name);
    child.transform.SetParent(parent.transform);
    return child;
}
