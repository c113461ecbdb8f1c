/*
 * Lets a player pick an image as a custom face, keeps it between sessions and shows each received
 * face on the sender's in-game model. On the main menu, OnSceneWasLoaded builds a settings panel
 * from the embedded asset bundle and adds a cloned menu button to open it. Its select button opens
 * a native file dialog, and LoadImage reads the file, shrinks it with Resize, previews it and
 * stores it as a base64 PNG in PlayerPrefs under faceKey. When the game adds a player, a Harmony
 * postfix calls onPlayerAdded, which later sends the stored bytes by Mycelium RPC;
 * receiveCustomFace checks the PNG header size, finds the sender's player by nickname and shows
 * the image on a CustomFace sprite in place of the model's FACE object. onPlayerDie and
 * onPlayerRevive hide and show that sprite, and every patch relies on Instance being set in Awake
 * first.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using BepInEx;
using BepInEx.Logging;
using ContentWarningCustomFaces.Logger;
using ContentWarningCustomFaces.Patches;
using ContentWarningCustomFaces.Utils;
using HarmonyLib;
using MyceliumNetworking;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Application = UnityEngine.Application;
using Debug = UnityEngine.Debug;
using LayerMask = UnityEngine.LayerMask;
using Object = UnityEngine.Object;

namespace ContentWarningCustomFaces;

public static class Assets
{
    /// <summary>
    /// Stays null until PopulateAssets runs; OnSceneWasLoaded reads the settings prefab from it.
    /// </summary>
    public static AssetBundle MainAssetBundle;

    public static void PopulateAssets(string streamName)
    {
        // Only the first call loads anything, so later calls with another stream name do nothing.
        if( MainAssetBundle == null )
            using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(streamName))
            {
                MainAssetBundle = AssetBundle.LoadFromStream(assetStream);    
            }
    }
}

// Here are your mod's main class and metadata
[BepInPlugin(modGUID, modName, modVersion)]
public class ContentWarningCustomFacesMod : BaseUnityPlugin
{
    /// <summary>
    /// Awake registers this object under this id, and shareCustomFace sends under the same id, so
    /// both must match for receiveCustomFace to be reached.
    /// </summary>
    private const uint modId = 926482371;

    // Faces are stored and shared at no more than this many pixels per side
    private const int maxFaceSize = 200;

    /// <summary>
    /// HasFaceDimensions compares these eight values against the first eight bytes of a received
    /// face.
    /// </summary>
    private static readonly byte[] pngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

    // -------- MOD DATA --------
    private const string modGUID = "tv.bellanex.contentWarning.customFaces";
    private const string modName = "ContentWarningCustomFaces";
    private const string modVersion = "1.0.0";

    // Create a new Harmony instance (you can create more than one to patch different parts of the game)
    private readonly Harmony harmony = new(modGUID);

    /// <summary>
    /// Holds the first plugin object to run Awake; the Harmony postfixes reach the mod only through
    /// it.
    /// </summary>
    public static ContentWarningCustomFacesMod Instance;

    private bool initialized;
    /// <summary>
    /// PlayerPrefs key whose value is the base64 text of the resized face PNG, not a file path.
    /// </summary>
    private string faceKey = "BELLANEX_CWCF_face_path";

    // MonoBehaviour Awake() method (run on mod load)
    public void Awake()
    {
        if (Instance == null) Instance = this;
        ModLogger.Log("Loaded ContentWarningCustomFaces");
        // Each PatchAll call applies the Harmony attributes found on that one type, so a new patch
        // class needs its own call here.
        harmony.PatchAll(typeof(ContentWarningCustomFacesMod));
        harmony.PatchAll(typeof(PlayerHandlerPatch));
        harmony.PatchAll(typeof(PlayerPatch));

        SceneManager.sceneLoaded += OnSceneWasLoaded;
        // Makes the [CustomRPC] method receiveCustomFace callable from other clients.
        MyceliumNetwork.RegisterNetworkObject(this, modId);

        Assets.PopulateAssets("ContentWarningCustomFaces.customfacesprefab");
    }


    /// <summary>
    /// Called after every PlayerHandler.AddPlayer, so the local face is sent again each time anyone
    /// joins.
    /// </summary>
    public void onPlayerAdded(Player player)
    {
        ModLogger.Log("Player added: " + player.refs.view.Owner.NickName);
        // share my custom face with the other players
        StartCoroutine(shareCustomFaceCoroutine());
    }

    private IEnumerator shareCustomFaceCoroutine()
    {
        // Waits two seconds before sending instead of sending at once.
        yield return new WaitForSeconds(2);
        shareCustomFace();
    }

    public void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        ModLogger.Log("Scene loaded: " + scene.name);
        // The game scenes only log; all menu wiring runs for NewMainMenu, and it is built again
        // each time that scene loads.
        if (scene.name == "SurfaceScene" || scene.name == "FactoryScene")
        {
            ModLogger.Log("ContentWarning scene loaded");
        }
        else if (scene.name == "NewMainMenu")
        {
            ModLogger.Log("Main Menu loaded");
            var prefab =
                (GameObject)Assets.MainAssetBundle.LoadAsset("CustomFacesSettings");
            ModLogger.Log("Added Prefab");

            // get canvas
            var canvas = MainMenuHandler.Instance.gameObject;

            // print the canvas name
            Debug.Log("Canvas found: " + canvas.name);
            // print the canvas parent name
            if (canvas.transform.parent != null)
                Debug.Log("Canvas found: " + canvas.transform.parent.name);
            else
                Debug.Log("Canvas parent is null");
            // The panel is a child of the menu handler's object so it sits under the same canvas
            // as the main page.
            var settingsMenu = Instantiate(prefab, canvas.transform);
            // Scales a point on a 1920x1080 layout to the current screen, e.g. a 2560-wide screen
            // gives x = 2560 / 1920 * 960 = 1280.
            var x = Screen.width / 1920f * 960f;
            var y = Screen.height / 1080f * 540f;
            settingsMenu.transform.position = new Vector3(x, y, 0);
            // find the main menu
            var mainPage = GameObject.Find("MainPage");
            // The prefab's child order is relied on: child 1 selects, child 2 clears and child 3
            // goes back, so reordering the prefab swaps these buttons.
            var clearImageButton = settingsMenu.transform.GetChild(2).gameObject;
            var backButton = settingsMenu.transform.GetChild(3).gameObject;
            var selectImageButton = settingsMenu.transform.GetChild(1).gameObject;
            settingsMenu.name = "CustomFacesSettings";
            // Stays hidden until the open button is clicked.
            settingsMenu.SetActive(false);

            var menu = GameObject.Find("Buttons");

            // The existing Buttons container is cloned so the new button keeps the menu's layout
            // and style; its copied buttons are then destroyed.
            var newMenu = Instantiate(menu, menu.transform.parent);
            // position the new menu to where the quit button is
            var newX = Screen.width / 1920f * 1500f;
            // log the new x position
            ModLogger.Log("X: " + newX);
            // Only x changes; e.g. a 2560-wide screen gives 2560 / 1920 * 1500 = 2000, and y and z
            // stay those of the original menu.
            newMenu.transform.position = new Vector3(newX, menu.transform.position.y, menu.transform.position.z);

            newMenu.name = "CustomFacesMenu";

            // remove all buttons from the new menu
            foreach (Transform child in newMenu.transform) Destroy(child.gameObject);

            // get quit button
            var quit = GameObject.Find("Quit");
            // duplicate quit button and set name to CustomFacesButtonOpenMenu
            var button = Instantiate(quit, newMenu.transform);
            // The clone is made after the destroy loop, so it survives; the original Quit is moved
            // to the end of its own parent's children.
            quit.transform.SetAsLastSibling();
            button.name = "CustomFacesButtonOpenMenu";
            // The label is the second child of the cloned Quit button.
            var text = button.transform.GetChild(1).gameObject;
            var textComponent = text.GetComponent<TextMeshProUGUI>();

            // The localizer is removed so it no longer controls the label text that is set just
            // below.
            Destroy(text.GetComponent<UnityEngine.Localization.PropertyVariants.GameObjectLocalizer>());

            if (text == null)
                ModLogger.Log("Text component is null");
            else
                ModLogger.Log("Text component is not null");
            // change the button text
            textComponent.SetText("Custom Faces");
            textComponent.text = "Custom Faces";

            var buttonComponent = button.GetComponent<Button>();

            var clearImageButtonComponent = clearImageButton.GetComponent<Button>();
            var backButtonComponent = backButton.GetComponent<Button>();
            var selectImageButtonComponent = selectImageButton.GetComponent<Button>();

            if (buttonComponent == null)
                ModLogger.Log("Button component is null");
            else
                ModLogger.Log("Button component is not null");

            // Each button gets a fresh click event assigned over onClick, which discards the
            // handlers copied from the Quit button and the prefab.
            var buttonClickedEvent = new Button.ButtonClickedEvent();
            buttonClickedEvent.AddListener(() =>
            {
                ModLogger.Log("PARENT :" + settingsMenu.transform.parent.name);
                ModLogger.Log("Button clicked");
                // The panel must be active before onOpenSettingsMenu runs, because that method
                // finds it and PreviewImage with GameObject.Find, which skips inactive objects.
                settingsMenu.SetActive(true);
                mainPage.SetActive(false);
                onOpenSettingsMenu();
            });

            var backButtonClickedEvent = new Button.ButtonClickedEvent();
            backButtonClickedEvent.AddListener(() =>
            {
                ModLogger.Log("Button clicked");
                settingsMenu.SetActive(false);
                mainPage.SetActive(true);
            });

            var clearImageButtonClickedEvent = new Button.ButtonClickedEvent();
            clearImageButtonClickedEvent.AddListener(() =>
            {
                clearPlayerFace();
            });

            var selectImageButtonClickedEvent = new Button.ButtonClickedEvent();
            selectImageButtonClickedEvent.AddListener(() =>
            {
                // Fills the native dialog structure; structSize tells the native side which layout
                // it receives.
                var ofn=new OpenFileName();
                
                ofn.structSize = Marshal.SizeOf(ofn);
                // Filter entries are separated by a null character: the display name, then the
                // patterns.
                ofn.filter ="Image Files\0*.png;*.jpg;*.jpeg";
                // The 256-character buffer receives the chosen path, so maxFile caps the length of
                // path the dialog can return.
                ofn.file = new string(new char[256]);
                ofn.maxFile = ofn.file.Length;
                ofn.fileTitle = new string(new char[64]);
                ofn.maxFileTitle = ofn.fileTitle.Length;
                ofn.initialDir = Application.dataPath;
                ofn.title = "Select Custom Face";
                ofn.defExt = "PNG";
                ofn.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;
                // Blocks until the dialog closes and returns true only when a file was chosen,
                // leaving the full path in ofn.file.
                if(FileDialogApi.GetOpenFileName(ofn))
                {
                    ModLogger.Log("Selected file with full path: " + ofn.file);
                    // load the image
                    StartCoroutine(LoadImage(ofn.file));
                }
                else
                {
                    ModLogger.Log("Selected file with full path: " + ofn.file);
                }
            });
            
            // Assigning the events here, after all four are built, is what connects the buttons;
            // until then they keep their copied handlers.
            clearImageButtonComponent.onClick = clearImageButtonClickedEvent;
            buttonComponent.onClick = buttonClickedEvent;
            selectImageButtonComponent.onClick = selectImageButtonClickedEvent;
            backButtonComponent.onClick = backButtonClickedEvent;
        }
    }

    public static Texture2D LoadPNG(string filePath)
    {
        Texture2D tex = null;

        if (File.Exists(filePath))
        {
            tex = Resources.Load("Textures/texture01") as Texture2D;
        }

        return tex;
    }

    /// <summary>
    /// Reads the chosen file through UnityWebRequestTexture, scales it down to fit maxFaceSize,
    /// shows it in the open panel and saves it; onOpenSettingsMenu and shareCustomFace later read
    /// what it saves.
    /// </summary>
    private IEnumerator LoadImage(string path)
    {
        using var www = UnityWebRequestTexture.GetTexture(path);
        yield return www.SendWebRequest();

        // On failure only the error is logged, and the stored face stays as it was.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("heyyyyy");
            var texture = DownloadHandlerTexture.GetContent(www);

            var newWidth = texture.width;
            var newHeight = texture.height;
            // Check if resizing is needed
            if (texture.width > maxFaceSize || texture.height > maxFaceSize)
            {
                // Calculate the new width and height while maintaining aspect ratio
                var max = texture.width > texture.height ? texture.width : texture.height;
                // Scales the longer side to maxFaceSize, e.g. 800x400 becomes 200x100; int truncation
                // can round a side down to 0 for very thin images.
                var scale = (float)maxFaceSize / max;
                newWidth = (int)(texture.width * scale);
                newHeight = (int)(texture.height * scale);
            }

            // Runs even when no shrinking is needed, in which case it redraws the texture at its
            // own size.
            Resize(texture, newWidth, newHeight);

            ModLogger.Log("Texture loaded: " + texture.height + " : " + texture.width + " : " + texture.format);
            // get preview image component
            var previewImage = GameObject.Find("PreviewImage");
            var imagePreview = previewImage.GetComponent<Image>();

            // create sprite from texture
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2());

            imagePreview.sprite = sprite;

            // PlayerPrefs stores strings, so the resized PNG bytes are kept as base64 text.
            var bytes = texture.EncodeToPNG();
            var base64String = Convert.ToBase64String(bytes);
            saveFilePath(base64String);

            Debug.Log("heyyyyy");
        }
    }

    public void saveFilePath(string base64Face)
    {
        PlayerPrefs.SetString(faceKey, base64Face);
    }

    /// <summary>
    /// Shows the saved face in the preview and shows the clear button only when that face decodes;
    /// a missing key or a decode error hides the clear button.
    /// </summary>
    private void onOpenSettingsMenu()
    {
        // get ClearImageButton
        var clearImageButton = GameObject.Find("CustomFacesSettings").transform.Find("ClearImageButton").gameObject;
        var imagePreview = GameObject.Find("PreviewImage");

        ModLogger.Log("Open Settings Menu");

        // No stored key means no face was saved or it was cleared by clearPlayerFace.
        if (PlayerPrefs.HasKey(faceKey))
        {
            // get the stored image content
            var storedFace = PlayerPrefs.GetString(faceKey);
            ModLogger.Log("File Path: " + faceKey);

            if (storedFace != null)
            {
                // load the image from the stored content and set it as the preview image
                try
                {
                    ModLogger.Log("Loading image");
                    var imageBytes = Convert.FromBase64String(storedFace);
                    ModLogger.Log("Bytes loaded from base 64");
                    // save image bytes as a new texture2d
                    var texture = new Texture2D(1, 1);
                    // LoadImage replaces the 1x1 placeholder with the decoded image's own size.
                    texture.LoadImage(imageBytes);


                    imagePreview.GetComponent<Image>().sprite = Sprite.Create(texture,
                        new Rect(0, 0, texture.width, texture.height), new Vector2());
                    clearImageButton.SetActive(true);
                }
                catch (Exception e)
                {
                    // Invalid base64 throws here, and the panel then shows without a clear button.
                    ModLogger.Log("Error loading image: " + e.Message);

                    clearImageButton.SetActive(false);
                }
            }
            else
            {
                ModLogger.Log("No file content stored");
                clearImageButton.SetActive(false);
            }
        }
        else
        {
            ModLogger.Log("No file path stored");
            clearImageButton.SetActive(false);
        }
    }

    /// <summary>
    /// Deleting the key stops later calls to shareCustomFace from sending anything and empties the
    /// preview, which must be active for Find to reach it.
    /// </summary>
    public void clearPlayerFace()
    {
        PlayerPrefs.DeleteKey(faceKey);
        Debug.Log("File Path Cleared");
        var imagePreview = GameObject.Find("PreviewImage");
        // get the preview image component and remove the image
        
        var imagePreviewComponent = imagePreview.GetComponent<Image>();
        imagePreviewComponent.sprite = null;

    }
    
    
    /// <summary>
    /// Sends the saved face as raw PNG bytes, which is the format receiveCustomFace checks; nothing
    /// is sent when the key is missing.
    /// </summary>
    public void shareCustomFace()
    {
        ModLogger.Log("Sharing custom face");
        if (PlayerPrefs.HasKey(faceKey))
        {
            // get the stored image content
            var storedFace = PlayerPrefs.GetString(faceKey);
            ModLogger.Log("File Path: " + faceKey);
            if (storedFace != null)
            {
                var fileContent = Convert.FromBase64String(storedFace);
                ModLogger.Log("Sending custom face");
                // Reliable delivery is requested, and the method name must match the receiving
                // method for Mycelium to route it.
                MyceliumNetwork.RPC(modId, nameof(receiveCustomFace), ReliableType.Reliable, fileContent);
            }
            else
            {
                ModLogger.Log("No customFace stored");
            }
        }
        else
        {
            ModLogger.Log("No customFace Stored");
        }
    }

    /// <summary>
    /// Runs for each received face: it rejects data that fails HasFaceDimensions, matches the
    /// sender to a player and creates or updates that player's CustomFace sprite.
    /// </summary>
    [CustomRPC]
    private void receiveCustomFace(byte[] fileContent, RPCInfo info)
    {
        ModLogger.Log("Received custom face: " + fileContent);
        // Rejection happens before any texture is made, so oversized or non-PNG data never reaches
        // LoadImage.
        if (!HasFaceDimensions(fileContent))
        {
            ModLogger.Log("Received face is not a PNG within " + maxFaceSize + "x" + maxFaceSize);
            return;
        }
        // get the steam ID from the RPC sender
        var senderSteamID = info.SenderSteamID;
        // get the player name from the steam ID
        var username = SteamFriends.GetFriendPersonaName(senderSteamID);
        // The sender's Steam persona name is what the player lookup compares against.
        ModLogger.Log("Received Face from " + username);

        ModLogger.Log("Finding player with steam id: " + senderSteamID);

        // log all players
        ModLogger.Log("Players: " + PlayerHandler.instance.players.Count);
        // Takes the first player whose network nickname equals the Steam persona name, so two
        // players with the same name both match the first one.
        var player = PlayerHandler.instance.players.FirstOrDefault(player =>
        {
            ModLogger.Log("Player: " + player.refs.view.Owner.NickName);
            return player.refs.view.Owner.NickName == username;
        });
        // print the player name
        if (player != null)
        {
            // logger the player name
            ModLogger.Log("Player found: " + player.refs.view.Owner.NickName);
            var model = player.refs.view.gameObject;
            ModLogger.Log("Player model found: " + model.name);
            // The face objects live under the model's first child, which must exist or GetChild
            // throws.
            var parent = model.transform.GetChild(0).gameObject;

            // print the parent name
            ModLogger.Log("Parent found: " + parent.name);

            // get gameobject from child by name CustomFace
            if (parent.transform.Find("CustomFace") != null)
            {
                ModLogger.Log("Custom face already exists");

                // A player who already has a face gets only a new sprite; position, scale and
                // layer stay as set when the object was first created.
                var customFace = parent.transform.Find("CustomFace").gameObject;
                customFace.SetActive(true);
                // change image with fileContent bytes
                
                var customFaceTexture = new Texture2D(1, 1);
                customFaceTexture.LoadImage(fileContent);
                // create a new sprite
                var newSprite = Sprite.Create(customFaceTexture, new Rect(0, 0, customFaceTexture.width, customFaceTexture.height), new Vector2());
                
                
                var spriteRenderer = customFace.GetComponent<SpriteRenderer>();
                // The replaced sprite and its texture are destroyed, as Unity frees neither by itself
                Destroy(spriteRenderer.sprite.texture);
                Destroy(spriteRenderer.sprite);
                spriteRenderer.sprite = newSprite;
                customFace.SetActive(true);
            }
            else
            {
                // First face for this player: a new child object is created, placed in front of
                // the head and given a SpriteRenderer.
                var customFace = new GameObject("CustomFace");
                customFace.transform.SetParent(parent.transform);

                customFace.transform.localRotation = Quaternion.Euler(0, 0, 0);
                // The same 0.11 factor is used in the offsets below, so changing one requires
                // changing the other.
                customFace.transform.localScale = new Vector3(.11f, .11f, .11f);

                // log the player name
                Debug.Log(player.refs.view.Owner.NickName + " : " + player.refs.view.Owner.IsLocal);

                // check if the player is local
                if (player.refs.view.Owner.IsLocal)
                    // set cant see from local layer
                    customFace.layer = LayerMask.NameToLayer("LocalDontSee");
                // The name must stay CustomFace, because the lookups above and in onPlayerDie and
                // onPlayerRevive find the object by it.
                customFace.name = "CustomFace";

                var customFaceTexture = new Texture2D(1, 1);
                ModLogger.Log("Texture created");
                customFaceTexture.LoadImage(fileContent);
                ModLogger.Log("Texture loaded: " + customFaceTexture.height + " : " + customFaceTexture.width + " : " +
                              customFaceTexture.format);
                // create new sprite from texture
                var newSprite = Sprite.Create(customFaceTexture,
                    new Rect(0, 0, customFaceTexture.width, customFaceTexture.height), new Vector2());

                ModLogger.Log("Sprite created");

                // The offset depends on the image size relative to maxFaceSize: a width of 200
                // gives -0.11 - 0 = -0.11, and a width of 100 gives -0.11 - (0.11 - 0.22) / 2 =
                // -0.055.
                var offsetX = -0.11f - (.11f - .11f * ((float)maxFaceSize / customFaceTexture.width)) / 2;
                var offsetY = -0.11f - (.11f - .11f * ((float)maxFaceSize / customFaceTexture.height)) / 2;
                var offsetZ = .295f;
                customFace.transform.localPosition = new Vector3(offsetX, offsetY, offsetZ);

                // add a sprite renderer to the new GameObject
                var spriteRenderer = customFace.AddComponent<SpriteRenderer>();

                spriteRenderer.sprite = newSprite;
                ModLogger.Log("Image added");
                ModLogger.Log("Sprit size: " + newSprite.bounds.size);
                customFace.SetActive(true);

                // The model's own FACE object is hidden only when the custom face is first created
                // and is never shown again by this code.
                var face = parent.transform.Find("FACE").gameObject;
                // disable the face
                face.SetActive(false);
            }
        }
        else
        {
            ModLogger.Log("Player not found");
        }
    }
    
    /// <summary>
    /// Reads the PNG header without decoding the image: the first chunk type and the big-endian
    /// width and height at bytes 16 to 23.
    /// </summary>
    private static bool HasFaceDimensions(byte[] data)
    {
        // The 24-byte minimum covers every byte read below, so short data fails here instead of
        // going out of range.
        if (data == null || data.Length < 24) return false;
        for (var i = 0; i < pngSignature.Length; i++)
            if (data[i] != pngSignature[i]) return false;
        // Bytes 12 to 15 must spell IHDR, the first chunk of a PNG, for bytes 16 to 23 to hold the
        // size.
        if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
        // Big-endian, so bytes 0,0,0,200 give 200, which passes, while 0,0,1,0 give 256, which is
        // rejected.
        var width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
        var height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
        // A top byte of 128 or more makes the int negative, and the greater-than-zero test rejects
        // it.
        return width > 0 && height > 0 && width <= maxFaceSize && height <= maxFaceSize;
    }

    /// <summary>
    /// Changes the passed texture in place rather than returning a new one: it draws the texture
    /// into a temporary render target of the new size, which scales it, then resizes the texture
    /// and copies the pixels back.
    /// </summary>
    void Resize(Texture2D texture, int newWidth, int newHeight)
    {
        RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
        // ReadPixels copies from the active render target, so rt must be active before that call.
        RenderTexture.active = rt;
        Graphics.Blit(texture, rt);

        // No mipmaps are kept, and the pixel data is replaced by the ReadPixels call that follows.
        texture.Resize(newWidth, newHeight, texture.format, false);
        texture.filterMode = FilterMode.Bilinear;
        texture.ReadPixels(new Rect(Vector2.zero, new Vector2(newWidth, newHeight)), 0, 0);
        texture.Apply();

        // The temporary target goes back to Unity's pool after its pixels have been copied.
        RenderTexture.ReleaseTemporary(rt);

        
    }

    /// <summary>
    /// Hides the player's custom face when they die and does nothing if they have none.
    /// </summary>
    public void onPlayerDie(Player player)
    {
        ModLogger.Log("Player died: " + player.refs.view.Owner.NickName);
        var model = player.refs.view.gameObject;

        var parent = model.transform.GetChild(0).gameObject;

        // get gameobject from child by name CustomFace
        if (parent != null && parent.transform.Find("CustomFace") != null)
        {
            var customFace = parent.transform.Find("CustomFace").gameObject;
            customFace.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the first child named CustomFace again and returns; the log below runs only when the
    /// player has no custom face.
    /// </summary>
    public void onPlayerRevive(Player player)
    {
        var model = player.refs.view.gameObject;

        var parent = model.transform.GetChild(0).gameObject;

        if (parent == null) return;
        // get gameobject from child index

        for (var i = 0; i < parent.transform.childCount; i++)
        {
            var child = parent.transform.GetChild(i);
            if (child.name == "CustomFace")
            {
                var customFace = child.gameObject;
                customFace.SetActive(true);
                return;
            }
        }


        ModLogger.Log("Player revived: " + player.refs.view.Owner.NickName);
    }
}
