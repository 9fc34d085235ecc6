/*
 * Builds the two scenes Program drives, clearing the previous scene first. The menu has a level
 * picker with 36 numbered, tagged buttons on three panels. The level has two player cars, a
 * traffic car and a HUD whose fields are set one by one. Each scene gets its own configured
 * SoundManager for the singleton lookups to find. Inactive hands back the object it hides so it
 * can be used inline, and Child parents each new object so that its activity follows its parent's.
 */
using EVP;
using UnityEngine;

/// <summary>
/// Lays out the menu and level scenes from the game's classes, as Unity would load them.
/// </summary>
public static class Scenes
{
    /// <summary>The menu scene, showing the level picker: three panels of 12 level buttons.</summary>
    public static LevelSelectionMenuManager Menu()
    {
        // Clearing first destroys the previous scene's SoundManager too, so singleton lookups pick
        // up this scene's one.
        Engine.NewScene();
        SoundManager();
        // The picker is hidden before its components are added, so they get no Awake or OnEnable
        // yet, and GameObject.Find cannot reach its buttons until it is shown.
        GameObject mainMenu = new GameObject("MainMenu"), picker = Inactive(new GameObject("LevelSelection"));
        MenuManager menuManager = new GameObject("MenuManager").AddComponent<MenuManager>();
        // SwitchNextMenu walks this order: 0 main menu, 1 level picker, 2 vehicle selection.
        menuManager.menus = new[] { mainMenu, picker, Inactive(new GameObject("VehicleSelection")) };
        LevelSelectionMenuManager levels = picker.AddComponent<LevelSelectionMenuManager>();
        levels.coinsLabel = Child<UILabel>(picker, "Coins");
        levels.dragPanel = picker.AddComponent<UIScrollView>();
        levels.panels = new GameObject[3];
        for (int panel = 0; panel < levels.panels.Length; panel++)
        {
            levels.panels[panel] = Child(picker, "Panel" + (panel + 1));
            levels.panels[panel].transform.localPosition = new Vector3(0, -47, 0);
            // Panel p holds levels 12p+1 to 12p+12, so panel 0 gets 1 to 12 and panel 2 gets 25 to
            // 36, matching the 36 entries of Constants.timePerLevel.
            for (int level = panel * 12 + 1; level <= panel * 12 + 12; level++)
            {
                // Each button is named by its level number, which is how Program finds it with
                // GameObject.Find("6").
                GameObject button = Child(levels.panels[panel], level.ToString());
                button.tag = "btnLevel";
                LevelSelectionMenuListnerNew listner = button.AddComponent<LevelSelectionMenuListnerNew>();
                listner.lockedSprite = Child(button, "Locked");
                listner.SelectedSprite = Child(button, "Selected");
            }
        }
        // MenuManager starts at index 0, so this hides the main menu and shows the picker, which
        // makes the buttons active in the hierarchy; the picker's scripts get Start on the next
        // frame.
        menuManager.SwitchNextMenu();
        return levels;
    }

    /// <summary>A level: two player cars (the second waiting), one traffic car and the HUD.</summary>
    public static HUDMenuEventListner Level()
    {
        Engine.NewScene();
        SoundManager();
        VehicleManager vm = new GameObject("VehicleManager").AddComponent<VehicleManager>();
        vm.rainSound = vm.gameObject.AddComponent<AudioSource>();
        // The second car starts inactive. SelectNextVehicle cycles through this array, and index 0
        // is driven first.
        vm.vehicles = new[] { Car("PlayerCar"), Inactive(Car("PlayerCar2")) };
        // A bare controller is enough for ReduceEnemySpeedForTutorial to halve or double its
        // maxSpeedForward.
        vm.trafficCars = new[] { new GameObject("TrafficCar").AddComponent<VehicleController>() };

        GameObject hudObject = new GameObject("HUD");
        hudObject.AddComponent<UIPanel>().alpha = 0;
        // The HUD's Awake and OnEnable run here, before any of the fields below are set; only its
        // Start, on the first frame, sees them all.
        HUDMenuEventListner hud = hudObject.AddComponent<HUDMenuEventListner>();
        hud.vm = vm;
        hud.target = vm.vehicles[0].GetComponent<VehicleController>();
        hud.steeringWheel = Child<SteeringWheel>(hudObject, "SteeringWheel");
        hud.OffscreenPointer = Inactive(Child<UITexture>(hudObject, "OffscreenPointer").gameObject);
        hud.OffscreenPointer1 = Inactive(Child<UITexture>(hudObject, "OffscreenPointer1").gameObject);
        hud.OffscreenPointer2 = Inactive(Child<UITexture>(hudObject, "OffscreenPointer2").gameObject);
        hud.msgPanel = Child<UIWidget>(hudObject, "PackageMsg");
        hud.packageNo = Child<UILabel>(hud.msgPanel.gameObject, "PackageNo");
        // Slides the panel from y = -300 to the tween's default target at the origin, and only
        // while the panel is active.
        TweenPosition slideIn = hud.msgPanel.gameObject.AddComponent<TweenPosition>();
        slideIn.from = new Vector3(0, -300, 0);
        Inactive(hud.msgPanel.gameObject);
        hud.msgPanelAll = Child<UIWidget>(hudObject, "AllPackagesMsg");
        Inactive(hud.msgPanelAll.gameObject);
        hud.healthSprite = Child<UISprite>(hudObject, "Health");
        hud.rmpSprite = Child<UISprite>(hudObject, "Rpm");
        hud.timerLabel = Child<UILabel>(hudObject, "Timer");
        hud.speedLabel = Child<UILabel>(hudObject, "Speed");
        hud.gearLabel = Child<UILabel>(hudObject, "Gear");
        hud.rpmLabel = Child<UILabel>(hudObject, "RpmLabel");
        hud.camH = Child<UILabel>(hudObject, "CamH");
        hud.camD = Child<UILabel>(hudObject, "CamD");
        hud.leftSteerBtn = Child(hudObject, "SteerLeft");
        hud.rightSteerBtn = Child(hudObject, "SteerRight");
        hud.btnFwdDrive = Child(hudObject, "FwdDrive");
        hud.btnRwdDrive = Inactive(Child(hudObject, "RwdDrive"));
        hud.RepairContainer = Inactive(Child(hudObject, "Repair"));
        hud.TutorialContainer = Inactive(Child(hudObject, "Tutorial"));
        hud.TutorialLabels = new UILabel[3];
        // Only the first step is active, and the container itself starts hidden, so no step shows
        // until the container is activated.
        for (int i = 0; i < hud.TutorialLabels.Length; i++)
        {
            hud.TutorialLabels[i] = Child<UILabel>(hud.TutorialContainer, "TutorialStep" + (i + 1));
            hud.TutorialLabels[i].gameObject.SetActive(i == 0);
        }
        hud.ShowTutorialButtons = Child(hud.TutorialContainer, "NextAndSkip");
        hud.CloseTutorialButton = Inactive(Child(hud.TutorialContainer, "Close"));
        hud.speedNeedle = Child(hudObject, "SpeedNeedle").transform;
        hud.rpmNeedle = Child(hudObject, "RpmNeedle").transform;
        return hud;
    }

    static void SoundManager()
    {
        GameObject sound = new GameObject("SoundManager");
        // The AudioSource is added first so that SoundManager's Play can find it. The clips are
        // named so the played sound can be told apart in the log.
        sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.hornClip = new AudioClip { name = "horn" };
        soundManager.buttonClickClip = new AudioClip { name = "click" };
    }

    /// <summary>
    /// VehicleAudio reads the controller's speed from the same object, and
    /// WheelControllerGenericNew records this pose as the respawn point.
    /// </summary>
    static GameObject Car(string name)
    {
        GameObject car = new GameObject(name);
        car.AddComponent<VehicleController>();
        car.AddComponent<AudioSource>();
        car.AddComponent<VehicleAudio>();
        car.AddComponent<WheelControllerGenericNew>();
        return car;
    }

    static GameObject Inactive(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }
}
