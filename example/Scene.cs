/*
 * Assembles in code the object tree that the game scripts expect from a loaded scene. It builds a
 * camera, the leaderboard, particles, pooler and level manager, and a canvas with pop-up, panels
 * and HUD. It adds two item bunches, a hole, and a hidden Animal prefab registered with Resources.
 * Everything is created under an inactive root and filled in field by field, so no Awake runs
 * until the root is switched on at the end. SetPrivate fills private serialized fields through
 * reflection, and GetPrivate reads them back for Program's display. Build must run before the
 * first Engine.Step.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the game's scene and its Animal prefab would hold, as the engine loads them.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Everything sits under one root, activated last, so that every Awake sees its fields set.
    /// </summary>
    public static GameObject Build()
    {
        // Kept inactive while it is filled: AddComponent sends Awake only to an object active in
        // the hierarchy, so without this the scripts would wake with their fields still unset.
        var root = new GameObject("Scene");
        root.SetActive(false);
        GameObject prefabs = Child(root, "Prefabs");
        // Prefabs stays inactive after the root is switched on, so the templates never wake or
        // update. The Animal under it is itself active, so its copies take that flag and wake when
        // instantiated.
        prefabs.SetActive(false);

        GameObject camera = Child(root, "Main Camera");
        // This is the tag Unity's Camera.main looks for.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CamerFollowPlayer>();

        // The leaderboard comes before the level, so that its Start clears the rows first.
        LeaderBoard board = Child(root, "LeaderBoard").AddComponent<LeaderBoard>();
        // Ten name rows and ten score rows, set by reflection because both fields are private.
        SetPrivate(board, "names", Texts(board.gameObject, "Name", 10));
        SetPrivate(board, "scores", Texts(board.gameObject, "Score", 10));

        Particles particles = Child(root, "Particles").AddComponent<Particles>();
        // Each species gets one effect, in a list of its own.
        particles.mouse = Effects(particles.gameObject, "Mouse");
        particles.rabbit = Effects(particles.gameObject, "Rabbit");
        particles.pig = Effects(particles.gameObject, "Pig");
        particles.fox = Effects(particles.gameObject, "Fox");
        particles.croc = Effects(particles.gameObject, "Crocodile");
        particles.dragon = Effects(particles.gameObject, "Dragon");
        Child(root, "Pooler").AddComponent<Pooler>();

        LevelManager level = Child(root, "LevelManager").AddComponent<LevelManager>();
        level.gridRadius = 15;
        level.aiCount = 8;
        // Registered under the path that Resources.Load finds it by; the prefab itself stays under
        // the inactive Prefabs object.
        Resources.Add("Prefabs/Animal", AnimalPrefab(prefabs));

        GameObject canvas = Child(root, "Canvas");
        PopUp popUp = canvas.AddComponent<PopUp>();
        popUp.PopUpPanel = Child(canvas, "PopUp");
        popUp.ConfirmChild = Child(popUp.PopUpPanel, "Confirm");
        popUp.OkConfirmChild = Child(popUp.PopUpPanel, "OK");
        popUp.PopUpTextLabel = Child(popUp.PopUpPanel, "Label").AddComponent<Text>();
        // The pop-up starts hidden, and GamePlay and GameOver are switched off below, so the menu
        // is the only panel open at start.
        popUp.PopUpPanel.SetActive(false);

        PanelManager panelManager = canvas.AddComponent<PanelManager>();
        // Order matters: the menu and gameplay are taken from indexes 0 and 1 just below, and
        // GameOver from index 2.
        panelManager.panels = new List<GameObject> { Child(canvas, "Menu"), Child(canvas, "GamePlay"), Child(canvas, "GameOver") };
        GameObject menu = panelManager.panels[0], gamePlay = panelManager.panels[1];

        Ui ui = canvas.AddComponent<Ui>();
        ui.waterSlider = Child(gamePlay, "WaterBar").AddComponent<Slider>();
        // Water reads on a 0..100 scale; the XP bar's range is left for the game to set.
        ui.waterSlider.maxValue = 100;
        ui.xpSlider = Child(gamePlay, "XpBar").AddComponent<Slider>();
        ui.waterText = Child(gamePlay, "WaterText").AddComponent<Text>();
        ui.xpText = Child(gamePlay, "XpText").AddComponent<Text>();
        ui.nameInput = Child(menu, "NameInput").AddComponent<InputField>();
        // A template for the per-animal UI, with an empty animalUIs list for the copies.
        ui.animalToUIEtalon = Child(canvas, "AnimalUI").AddComponent<AnimalToUI>();
        ui.animalToUIEtalon.hpSlider = Child(ui.animalToUIEtalon.gameObject, "HpBar").AddComponent<Slider>();
        ui.animalUIs = new List<AnimalToUI>();
        gamePlay.SetActive(false);
        panelManager.panels[2].SetActive(false);

        // Food gives up to 5 XP; on touching water it is swapped for the Wet Food item, a plain
        // Food with no reward set here.
        Eatable food = Item(prefabs, "Food", iType.Food);
        food.XpMaxReward = 5;
        food.changeOnWaterCollide = Item(prefabs, "Wet Food", iType.Food);
        Bunch(root, "Food Bunch", new Vector3(-6, 4, 0), food);
        Eatable water = Item(prefabs, "Water", iType.Water);
        // Water gives no XP but up to 20 water.
        water.XpMaxReward = 0;
        water.WaterMaxReward = 20;
        Bunch(root, "Water Bunch", new Vector3(6, 4, 0), water);

        // A RigidMono of type Hole with no Animal on it.
        GameObject hole = Child(root, "Hole");
        hole.transform.position = new Vector3(0, -6, 0);
        hole.AddComponent<RigidMono>().type = iType.Hole;

        // Switching the root on wakes the whole tree depth-first: each behaviour gets Awake and
        // then OnEnable before the next one does, and Start waits for the first Engine.Step.
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// Builds the Animal template with a label, an outline and, for each species, a normal skin and
    /// an attack skin.
    /// </summary>
    static Animal AnimalPrefab(GameObject prefabs)
    {
        GameObject prefab = Child(prefabs, "Animal");
        Animal animal = prefab.AddComponent<Animal>();
        // No RigidMono is added here: GetComponent finds one only if adding Animal brought it in
        // through a RequireComponent attribute, and otherwise this line throws.
        prefab.GetComponent<RigidMono>().type = iType.Animal;
        animal.textMesh = Child(prefab, "Label").AddComponent<TextMesh>();
        animal.outline = Child(prefab, "Outline").AddComponent<SpriteRenderer>();
        animal.animalSkins = new List<SpriteRenderer>();
        animal.attackSkins = new List<SpriteRenderer>();
        // Enum names come in declared order, so skin index n belongs to AnimalType n: six entries
        // in each list, from Mouse at 0 to Dragon at 5.
        foreach (string species in System.Enum.GetNames(typeof(AnimalType)))
        {
            animal.animalSkins.Add(Child(prefab, species).AddComponent<SpriteRenderer>());
            animal.attackSkins.Add(Child(prefab, species + " Attack").AddComponent<SpriteRenderer>());
        }
        return animal;
    }

    static Eatable Item(GameObject prefabs, string name, iType type)
    {
        Eatable item = Child(prefabs, name).AddComponent<Eatable>();
        item.type = type;
        return item;
    }

    static void Bunch(GameObject root, string name, Vector3 position, Eatable item)
    {
        Bunch bunch = Child(root, name).AddComponent<Bunch>();
        bunch.transform.position = position;
        bunch.itemPrefab = item;
        bunch.Radius = 3;
    }

    static List<ParticleSystem> Effects(GameObject parent, string species)
    {
        return new List<ParticleSystem> { Child(parent, species + " Effect").AddComponent<ParticleSystem>() };
    }

    static Text[] Texts(GameObject parent, string name, int count)
    {
        var texts = new Text[count];
        for (int i = 0; i < count; i++)
            texts[i] = Child(parent, name + " " + (i + 1)).AddComponent<Text>();
        return texts;
    }

    /// <summary>
    /// Fills a private serialized field, as the engine does when it loads the scene.
    /// </summary>
    public static void SetPrivate(object target, string field, object value)
    {
        // With these flags GetField finds only a field declared on the object's own class, not a
        // private field of a base class; a wrong name gives null, and SetValue then throws a
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static T GetPrivate<T>(object target, string field)
    {
        // Uses the same lookup; the cast throws if the field holds another type.
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // SetParent goes through Change, which syncs the child's behaviours; under the inactive
        // root that wakes none of them.
        child.transform.SetParent(parent.transform);
        return child;
    }
}
