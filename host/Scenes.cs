// The host's scenes: MainMenu and MainScene built in code as their scene files would hold them,
// with the serialized fields filled as the inspector would. Art is left blank.
using System.Collections.Generic;
using System.Reflection;
using DialogueEditor;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Objects on this layer are ground. The player's mask is 1 &lt;&lt; 8 = 256, which selects
    /// layer 8 alone.
    /// </summary>
    public const int GroundLayer = 8;

    /// <summary>
    /// Build sets this before building the scene, and Show reads it.
    /// </summary>
    public static string Current;
    /// <summary>
    /// Every object made through Obj, in creation order. Find and Component search it in this
    /// order, so the first match wins.
    /// </summary>
    public static readonly List<GameObject> Objects = new List<GameObject>();
    // Panels, icons, markers and models, which show tells as shown or hidden.
    public static readonly HashSet<GameObject> Screen = new HashSet<GameObject>();
    /// <summary>
    /// Only MainScene sets this. The value stays after a later MainMenu build, but Show reads it
    /// only in MainScene.
    /// </summary>
    public static AudioMixer Mixer;

    /// <summary>
    /// These actions run later, inside Engine.Load at the end of the loading frame. Registering
    /// again replaces them.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("MainMenu", () => Build("MainMenu", MainMenu));
        SceneManager.Register("MainScene", () => Build("MainScene", MainScene));
    }

    /// <summary>
    /// Matches the exact name and gives null when nothing matches.
    /// </summary>
    public static GameObject Find(string name) => Objects.Find(o => o != null && o.name == name);

    /// <summary>The first live component of this type name in the scene.</summary>
    public static Component Component(string typeName)
    {
        // GetComponentsInChildren includes the object itself, so a child's component is also
        // reached through its parent. The first hit returns either way. Only the short type name
        // is compared, and null is returned when nothing matches.
        foreach (var obj in Objects)
            if (obj != null)
                foreach (var component in obj.transform.GetComponentsInChildren<Component>())
                    if (component.GetType().Name == typeName) return component;
        return null;
    }

    /// <summary>
    /// The old scene's objects are cleared before building, so Find, Show and Component see only
    /// the new scene.
    /// </summary>
    private static void Build(string name, System.Action build)
    {
        Current = name;
        Objects.Clear();
        Screen.Clear();
        build();
    }

    private static void MainMenu()
    {
        // The settings panel starts hidden and is handed to the MainMenu component.
        var settings = Ui("Settings");
        settings.SetActive(false);
        Add<MainMenu>(Obj("Menu"), ("Settings", settings));

        var withPlaceholder = Ui("DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        // This dropdown starts at -1, as a dropdown with no option picked would be. The one
        // without a placeholder keeps its default.
        withPlaceholder.value = -1;
        Add<DropdownSample>(Obj("DropdownSample"),
            ("text", Ui("DropdownText").AddComponent<TextMeshProUGUI>()),
            ("dropdownWithoutPlaceholder", Ui("DropdownWithoutPlaceholder").AddComponent<TMP_Dropdown>()),
            ("dropdownWithPlaceholder", withPlaceholder));

        var title = Ui("Title");
        title.AddComponent<TextMeshProUGUI>().text = "Поручение Хальдрика";
        // Both sub meshes start with DefaultFont, and UpdateSubMeshFont holds TitleFont. Show
        // prints each sub mesh's font, so a change shows up there.
        Add<UpdateSubMeshFont>(title, ("newFontAsset", new TMP_FontAsset { name = "TitleFont" }));
        for (int i = 1; i <= 2; i++)
            Obj("TitleSubMesh" + i, parent: title).AddComponent<TMP_SubMeshUI>().fontAsset =
                new TMP_FontAsset { name = "DefaultFont" };
    }

    private static void MainScene()
    {
        var ground = Obj("Ground", new Vector3(0, -1, 0));
        ground.layer = GroundLayer;
        // The box is 2 high, centred on the ground object at y -1, so it spans y -2 to 0. Its top
        // at y 0 is where the player and triggers stand.
        Box(ground, Vector3.zero, new Vector3(400, 2, 400), false);

        var mainCamera = Obj("Main Camera");
        mainCamera.tag = "MainCamera";
        var camera = mainCamera.AddComponent<Camera>();
        // CameraManager's Awake looks up PlayerManager, which is added further down. This works
        // because Engine.Load sends Awake only after the whole build.
        mainCamera.AddComponent<CameraManager>();
        // Each NPC camera sits 4 units in front of its NPC and 2 up: Haldrik is at z 15 with his
        // camera at z 11, and the Wizard is at z 60 with his at z 56.
        var secondaryCamera = Obj("Haldrik Camera", new Vector3(0, 2, 11)).AddComponent<Camera>();
        var thirdCamera = Obj("Wizard Camera", new Vector3(-30, 2, 56)).AddComponent<Camera>();
        // Only the main camera starts enabled.
        secondaryCamera.enabled = thirdCamera.enabled = false;

        var inventoryPanel = Ui("InventoryPanel");
        var noteIcon = Ui("NoteIcon", inventoryPanel).AddComponent<Image>();
        var stoneIcon = Ui("StoneIcon", inventoryPanel).AddComponent<Image>();
        var noteDescription = Ui("NoteDescription").AddComponent<Image>();
        var player = Obj("Player");
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        // The box is 1 by 1 and 2 high, centred 1 up, so it covers the player from the feet at y 0
        // to y 2. It is solid, not a trigger.
        Box(player, new Vector3(0, 1, 0), new Vector3(1, 2, 1), false);
        player.AddComponent<InputManager>();
        player.AddComponent<PlayerManager>();
        player.AddComponent<PlayerLocoMotion>().groundLayer = 1 << GroundLayer;
        player.AddComponent<AnimatorManager>();
        Add<InventoryManager>(player, ("inventoryPanel", inventoryPanel), ("noteIcon", noteIcon),
            ("stoneIcon", stoneIcon), ("mainCamera", camera), ("noteDesc", noteDescription));

        var dialogue = Obj("Dialogue Manager");
        // ConversationManager's Awake takes this AudioSource as its AudioPlayer.
        dialogue.AddComponent<AudioSource>().clip = new AudioClip { name = "Dialogue voice" };
        dialogue.AddComponent<ConversationManager>();

        var questPanel = Ui("QuestPanel");
        var questText = Ui("QuestText", questPanel).AddComponent<TextMeshProUGUI>();
        // Each marker sits 3 units above its target: Haldrik, the Note, the Wizard and the Stone.
        // All four are on Screen, so Show lists whichever ones are active.
        Add<QuestManager>(Obj("QuestManager"),
            ("markerQuest", Ui("MarkerQuest", position: new Vector3(0, 3, 15))),
            ("markerHouse", Ui("MarkerHouse", position: new Vector3(20, 3, 30))),
            ("markerMountain", Ui("MarkerMountain", position: new Vector3(-30, 3, 60))),
            ("markerForest", Ui("MarkerForest", position: new Vector3(40, 3, -40))),
            ("questPanel", questPanel), ("questText", questText));
        var startInfoPanel = Ui("StartInfoPanel");
        Add<TogglePress>(Obj("TogglePress"), ("InfoPanel", Ui("InfoPanel")), ("StartInfoPanel", startInfoPanel));
        Obj("CursorManager").AddComponent<CursorManager>();

        // This Image is shared by StartConversation, and PauseScript gets its GameObject.
        // BlackScreenFade fades a separate FadeScreen image.
        var blackScreen = Ui("BlackScreen").AddComponent<Image>();
        // The trigger is size 6 at the origin, so its box spans x and z from -3 to 3 and y from -1
        // to 3. The player starts at the origin inside it.
        var opening = Trigger("OpeningTrigger", Vector3.zero, 6);
        var startConversation = Add<StartConversation>(opening, ("blackScreen", blackScreen),
            ("startConversation", Conversation("Opening conversation",
                ("Хальдрик", "Проснулся? Долго же ты спал."), ("Хальдрик", "Зайди ко мне, есть дело."))),
            ("TriggerModel", Ui("OpeningModel", opening)));

        // The default size 4 gives a trigger box of ±2 in x and z around each story point.
        var note = Add<Note>(Trigger("Note", new Vector3(20, 0, 30)),
            ("ThirdNoteConversation", Conversation("Note conversation",
                ("Записка", "Ушёл к горам. Скалдрен."), ("Ты", "Надо найти его на горной дороге."))),
            ("NoteModel", Ui("NoteModel", position: new Vector3(20, 0, 30))));
        var haldrik = Add<NPCInteraction>(Trigger("Haldrik", new Vector3(0, 0, 15)),
            ("firstConversation", Conversation("First conversation",
                ("Хальдрик", "Скалдрен пропал."), ("Хальдрик", "Сходи к его дому, может, найдёшь что-нибудь."))),
            ("fifthConversation", Conversation("Fifth conversation",
                ("Хальдрик", "Ты принёс камень!"), ("Хальдрик", "Спасибо, теперь отдохни."))),
            ("mainCamera", camera), ("secondaryCamera", secondaryCamera));
        var wizard = Add<NPCInteractionForWizard>(Trigger("Wizard", new Vector3(-30, 0, 60)),
            ("secondConversation", Conversation("Second conversation",
                ("Скалдрен", "Ты нашёл мою записку."), ("Скалдрен", "Камень спрятан в лесу, у аванпоста."))),
            ("mainCamera", camera), ("thirdCamera", thirdCamera));
        var artefact = Add<Artefact>(Trigger("Stone", new Vector3(40, 0, -40)),
            ("TalkForArtefact", Conversation("Stone conversation",
                ("Ты", "Вот он, магический камень."), ("Ты", "Пора назад к Хальдрику."))),
            ("ArtefactModel", Ui("StoneModel", position: new Vector3(40, 0, -40))));

        var musicZone = Trigger("MusicZone", new Vector3(-20, 0, -20));
        // This source has no clip of its own. PlayMusicOnTrigger holds the forest theme.
        musicZone.AddComponent<AudioSource>();
        Add<PlayMusicOnTrigger>(musicZone, ("musicClip", new AudioClip { name = "Forest theme" }));

        var pauseSettings = Ui("PauseSettings");
        Mixer = new AudioMixer { name = "Mixer" };
        // The three volume Scrollbars sit under PauseSettings, so "set MasterVolume 0.5" changes
        // the master slider. PauseScript also gets the mixer that Show reads.
        Add<PauseScript>(Obj("PauseScript"), ("PauseMenu", Ui("PauseMenu")), ("Settings", pauseSettings),
            ("inventoryPanel", inventoryPanel), ("questPanel", questPanel), ("blackScreen", blackScreen.gameObject),
            ("startConversation", startConversation), ("npcInteraction", haldrik), ("note", note),
            ("interactWizard", wizard), ("artefact", artefact), ("QuestLock", Ui("QuestLock")),
            ("masterVolumeSlider", Ui("MasterVolume", pauseSettings).AddComponent<Scrollbar>()),
            ("musicVolumeSlider", Ui("MusicVolume", pauseSettings).AddComponent<Scrollbar>()),
            ("dialogueVolumeSlider", Ui("DialogueVolume", pauseSettings).AddComponent<Scrollbar>()),
            ("audioMixer", Mixer));
        Add<EndScript>(Obj("EndScript"), ("endScenePanel", Ui("EndPanel")));
        Add<BlackScreenFade>(Obj("BlackScreenFade"), ("blackScreen", Ui("FadeScreen").AddComponent<Image>()));
    }

    private static GameObject Obj(string name, Vector3 position = default, GameObject parent = null)
    {
        // Objects start at the origin unless a position is given, and each one is recorded in
        // Objects.
        var obj = new GameObject(name);
        obj.transform.position = position;
        if (parent != null) obj.transform.parent = parent.transform;
        Objects.Add(obj);
        return obj;
    }

    /// <summary>
    /// Parent comes before position here, unlike in Obj, which is why the calls name position
    /// explicitly.
    /// </summary>
    private static GameObject Ui(string name, GameObject parent = null, Vector3 position = default)
    {
        var obj = Obj(name, position, parent);
        Screen.Add(obj);
        return obj;
    }

    private static GameObject Trigger(string name, Vector3 position, float size = 4)
    {
        var obj = Obj(name, position);
        // The box is size by size in x and z and 4 high, centred 1 up, so it spans y -1 to 3
        // around the object.
        Box(obj, new Vector3(0, 1, 0), new Vector3(size, 4, size), true);
        return obj;
    }

    private static void Box(GameObject obj, Vector3 center, Vector3 size, bool isTrigger)
    {
        var box = obj.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = isTrigger;
    }

    private static NPCConversation Conversation(string name, params (string speaker, string text)[] lines)
    {
        // Each conversation is its own named object, with its lines kept in the given order.
        var conversation = Obj(name).AddComponent<NPCConversation>();
        foreach (var (speaker, text) in lines)
            conversation.lines.Add(new NPCConversation.Line { speaker = speaker, text = text });
        return conversation;
    }

    /// <summary>Adds the component and fills its fields, private [SerializeField] ones too, as Unity's loader does.</summary>
    private static T Add<T>(GameObject obj, params (string field, object value)[] fields) where T : Component, new()
    {
        // The fields are set right after AddComponent and before any Awake, because Awake is sent
        // only when the build ends. A name that matches no field of T makes GetField return null,
        // and the build throws.
        var component = obj.AddComponent<T>();
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, value);
        return component;
    }
}
