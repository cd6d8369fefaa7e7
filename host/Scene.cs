// The host's scene: what the Unity editor would have saved, built in code in its plainest form.
// Missing art is blank placeholders: sprites, clips and materials with only a name or a colour.
using System;
using System.Reflection;
using UnityEngine;
using TCar;
using TCar.Menu;

namespace Host {
  /// <summary>
  /// Builds the whole scene from path strings; each helper creates missing objects on the way, so
  /// later lines can reach earlier objects by path, and build returns the GameControl with its
  /// controllers wired in.
  /// </summary>
  public static class Scene {
    // The project's layer table, as its settings would hold it.
    static readonly string[] layers = {
      "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
      "Gui", "Menu", "Gismo", "Structure", "Ground", "Street", "Car", "Woods", "Building", "Toy"
    };

    public static GameControl build() {
      // Clears the roots so a repeated build starts from an empty scene.
      GameObject.roots.Clear();
      // All 32 layer slots are rewritten; slots past the table and the null entries stay unnamed,
      // so "Car" lands at layer 14.
      for (int i = 0; i < 32; i++) LayerMask.names[i] = i < layers.Length ? layers[i] : null;

      GameControl gcon = add<GameControl>("GameControl");

      // cameras and decoration
      CameraControl cam = add<CameraControl>("SceneDynamic/Cameras");
      cam.mainCam = add<Camera>("SceneDynamic/Cameras/Main");
      cam.mainCam.transform.position = new Vector3(0, 3, -8);
      cam.skyCam = add<Camera>("SceneDynamic/Cameras/Sky");
      cam.canCam = add<Camera>("SceneDynamic/Cameras/Can");
      place("SceneDynamic/Cameras/HomePos", new Vector3(0, 10, -10), new Vector3(30, 0, 0));
      place("SceneDynamic/Cameras/MenuPos6", new Vector3(0, 20, -30), new Vector3(30, 0, 0));
      SceneDecorator deco = add<SceneDecorator>("SceneDynamic/Decorator");
      deco.decoration = go("SceneDynamic/Decorator/Ground");
      cam.decorator = deco;

      // GUI
      GuiControl gui = add<GuiControl>("GamePage");
      gui.canvas = add<GuiCanvas>("GamePage/Canvas");
      gui.canvas.mainCam = cam.mainCam;
      gui.canvas.skyCam = cam.skyCam;
      gui.canvas.fadePlane = add<Renderer>("GamePage/Canvas/Fade");
      gui.canvas.shotPlane = add<Renderer>("GamePage/Canvas/Shot");
      gui.guiCam = add<Camera>("GamePage/GuiCam");
      // "Gui" and "Menu" sit at layers 8 and 9, giving the mask 256 + 512 = 768.
      gui.guiCam.cullingMask = LayerMask.GetMask("Gui", "Menu");
      gui.icons.dial.sym1 = add<SpriteRenderer>("GamePage/Dial/Sym1");
      gui.icons.dial.sym2 = add<SpriteRenderer>("GamePage/Dial/Sym2");
      gui.icons.dial.symG1 = go("GamePage/Dial/SymG1");
      gui.icons.dial.symG2 = go("GamePage/Dial/SymG2");
      // Every public field of GuiSprites gets a new Sprite named after the field, however many
      // fields there are.
      foreach (FieldInfo f in typeof(GuiSprites).GetFields()) f.SetValue(gui.sprites, new Sprite { name = f.Name });
      gui.frames.text = add<TextMesh>("GamePage/Frames");
      // One text per GTexPos value, each named by that value under Texter.
      foreach (GTexPos p in Enum.GetValues(typeof(GTexPos))) add<TextMesh>("GamePage/Dialogs/Texter/" + p);
      add<TextMesh>("GamePage/Dialogs/Logger");
      ScoringControl score = add<ScoringControl>("GamePage/Score");
      // Same path as the line before, so the text sits on the ScoringControl's own object.
      score.text = add<TextMesh>("GamePage/Score");
      GuiDialogs dial = add<GuiDialogs>("GamePage/Popups");
      go("GamePage/Popups/Help");
      Menu1 menu = add<Menu1>("MenuPage");
      menu.pages = new[] { go("MenuPage/Start") };

      // town: items first, the cars' stores point at them
      foreach (string n in Enum.GetNames(typeof(ItemType))) add<ItemControl>("Game/Items/" + n);
      add<IconControl>("Game/Icons/None").sprite = new Sprite { name = "IconNone" };
      add<MissionControl>("Game/Missions/None");
      add<PersonControl>("Game/Persons/Anna");
      add<PersonControl>("Game/Persons/Ben");
      ObjectInfo home0 = home(0, "Green House", new Vector3(-10, 0, 20));
      home(1, "Red House", new Vector3(15, 0, -5));
      add<TreeMaster>("Game/Trees");
      add<TreeControl>("Game/Trees/Oak");
      // Adds an ObjectInfo to the Oak object made the line before, found again by its path.
      ObjectInfo tree = info("Game/Trees/Oak", ObjectClass.None, ObjectType.LeafTree, "Old Oak", 1.0f, new Vector3(0, 0, 30));
      info("SceneStatic/ObjectSpool/CarMe", ObjectClass.Cars, ObjectType.CarMe, "My Car", 1.2f, Vector3.zero);
      info("SceneStatic/ObjectSpool/Home00", ObjectClass.Houses, ObjectType.Home, "Home", 3.0f, Vector3.zero);
      info("SceneStatic/ObjectSpool/Tree00", ObjectClass.None, ObjectType.LeafTree, "Tree", 1.0f, Vector3.zero);
      add<ShellMaster>("SceneStatic/Shells");
      // One ShellInfo per ShellType name, each marked dynamic.
      foreach (string n in Enum.GetNames(typeof(ShellType))) add<ShellInfo>("SceneStatic/Shells/" + n).dynamic = true;

      // cars
      CarsControl cars = add<CarsControl>("Game/Cars");
      // Car 0 gets four store slots, two of which are filled below.
      CarControl car0 = car(0, "Red Truck", new Vector3(0, 0, 0), 4);
      car0.store.items[0].icon = GameObject.Find("Game/Items/LightArmour").GetComponent<ItemControl>();
      car0.store.items[0].count = 2;
      car0.store.items[1].icon = GameObject.Find("Game/Items/MagicWand").GetComponent<ItemControl>();
      car0.store.items[1].count = 1;
      CarControl car1 = car(1, "Blue Van", new Vector3(6, 0, 10), 2);

      // aim: gismos on the other car, a home, a tree and car 0
      GuiAiming aim = add<GuiAiming>("GamePage/Aiming");
      aim.lockMark = go("GamePage/Aiming/LockMark");
      aim.aimShell = ShellType.AimLock;
      // Gismo order: the other car, a home, the tree, then car 0.
      add<GismoInfo>("GamePage/Aiming/Gismo0").oi = car1.GetComponent<ObjectInfo>();
      add<GismoInfo>("GamePage/Aiming/Gismo1").oi = home0;
      add<GismoInfo>("GamePage/Aiming/Gismo2").oi = tree;
      add<GismoInfo>("GamePage/Aiming/Gismo3").oi = car0.GetComponent<ObjectInfo>();

      // sound, scene, crowd, smoke, spawner
      SoundControl audio = add<SoundControl>("Game/Audio");
      audio.source = add<AudioSource>("Game/Audio");
      // One blank clip per Sound name, in the order of the enum's values.
      audio.library = Array.ConvertAll(Enum.GetNames(typeof(Sound)), n => new AudioClip { name = n });
      SceneControl scene = add<SceneControl>("Game/Scene");
      CrowdControl crowd = add<CrowdControl>("Game/Crowd");
      SmokesControl smoke = add<SmokesControl>("Game/Smokes");
      BonPopper spawner = add<BonPopper>("Game/Spawner");

      // coins, goods, sparks
      CoinMaster coins = add<CoinMaster>("CoinMaster");
      // Coins farther than 40 from the source car are freed by CoinControl.process.
      coins.pool.rangeSurvive = 40.0f;
      coin("Coin021", new Color(0.8f, 0.5f, 0.2f));
      coin("Coin031", new Color(0.75f, 0.75f, 0.75f));
      coin("Coin051", new Color(1.0f, 0.85f, 0.0f));
      go("CoinMaster/Pool");
      GoodMaster goods = add<GoodMaster>("GoodMaster");
      goods.mainCamera = cam.mainCam;
      // The template lab good has no type, item or label.
      good("Template", GoodType.None, ItemType.None, "");
      string[] labels = { "Light Armour", "Short Sword", "Magic Wand", "Small Axe", "Gold Stone", "Viking Helmet",
        "Magic Scroll", "Heart Stone", "Magic Lamp", "Western Hat", "Knight Shield", "Diamond", "Star" };
      // i = 0 gives GoodType 1, ItemType 1 and "Light Armour"; the last two labels, i = 11 and 12,
      // get ItemType.None. Each lab object is named after its GoodType, not its label.
      for (int i = 0; i < labels.Length; i++) {
        GoodType gt = (GoodType)(i + 1);
        good(gt.ToString(), gt, i < 11 ? (ItemType)(i + 1) : ItemType.None, labels[i]);
      }
      go("GoodMaster/Pool");
      SparkMaster sparks = add<SparkMaster>("SparkMaster");
      sparks.mainCamera = cam.mainCam;
      sparks.sparking = true;
      sparks.switchable = true;
      for (int i = 0; i < 16; i++) {
        // Sixteen sparks, Spark00 to Spark15, each with three sprite children c, x and y.
        foreach (string n in new[] { "c", "x", "y" }) add<SpriteRenderer>("SparkMaster/Spark" + i.ToString("00") + "/" + n);
      }

      // Every controller made above is handed to GameControl here; the returned object is the only
      // handle the host keeps.
      gcon.menuCon = menu; gcon.carsCon = cars; gcon.audioCon = audio; gcon.guiCon = gui;
      gcon.guiDial = dial; gcon.crowdCon = crowd; gcon.decoCon = deco; gcon.camCon = cam;
      gcon.sceneCon = scene; gcon.scoreCon = score; gcon.smokeCon = smoke; gcon.coinMaster = coins;
      gcon.goodMaster = goods; gcon.sparkMaster = sparks; gcon.spawner = spawner;
      return gcon;
    }

    static CarControl car(int i, string label, Vector3 pos, int slots) {
      string path = "Game/Cars/Car" + i;
      CarControl cc = add<CarControl>(path);
      // Same path, so the ObjectInfo sits on the car's own object, where CarControl.init looks for
      // it.
      ObjectInfo oi = info(path, ObjectClass.Cars, ObjectType.Car, label, 1.2f, pos);
      oi.heights = new Vector3(0, 1.5f, 0);
      // Resolves to 14 through the table set at the start of build.
      cc.gameObject.layer = LayerMask.NameToLayer("Car");
      cc.screenName = label;
      // With pedal 1, CarsControl moves the speed towards 6 by 20 × 0.02 = 0.4 per frame, reaching
      // it in 15 frames; a full steer gives a turn speed of 60.
      cc.motion.fore.limit = new Vector2(20, 6);
      cc.motion.turn.limit = new Vector2(0, 60);
      cc.stats.fuelNow = 30; cc.stats.fuelCapacity = 60; cc.stats.fuelConsumption = 0.04f;
      cc.stats.healthGear = 1; cc.stats.healthBody = 1; cc.stats.healthPower = 1;
      cc.stats.cargoCapacity = slots;
      cc.window.left = add<Renderer>(path + "/WindowLeft");
      cc.window.right = add<Renderer>(path + "/WindowRight");
      cc.window.front = add<Renderer>(path + "/WindowFront");
      cc.window.back = add<Renderer>(path + "/WindowBack");
      cc.window.normal = add<Renderer>(path + "/WindowNormal");
      // Slots are filled one by one, since serialize skips arrays and the new array holds only
      // nulls.
      cc.store.items = new StoreItem[slots];
      for (int j = 0; j < slots; j++) cc.store.items[j] = new StoreItem();
      return cc;
    }

    static ObjectInfo home(int i, string label, Vector3 pos) {
      string path = "Game/Homes/Home" + i;
      add<HomeControl>(path);
      ObjectInfo oi = info(path, ObjectClass.Houses, ObjectType.Home, label, 3.0f, pos);
      oi.heights = new Vector3(0, 4, 0);
      return oi;
    }

    static ObjectInfo info(string path, ObjectClass oclass, ObjectType otype, string label, float radius, Vector3 pos) {
      ObjectInfo oi = add<ObjectInfo>(path);
      oi.oclass = oclass; oi.otype = otype; oi.label = label; oi.radius = radius;
      oi.transform.position = pos;
      return oi;
    }

    static void coin(string name, Color color) {
      add<CoinControl>("CoinMaster/Lab/" + name);
      // The renderer sits on the coin's own object; CoinControl.import copies this material to
      // coins of the matching type.
      add<Renderer>("CoinMaster/Lab/" + name).material = new Material { name = name, color = color };
    }

    static void good(string name, GoodType type, ItemType item, string label) {
      GoodControl gc = add<GoodControl>("GoodMaster/Lab/" + name);
      gc.type = type;
      // Every GoodType from GemDiamond on counts as a gem, the rest as items.
      gc.group = type >= GoodType.GemDiamond ? GoodGroup.Gems : GoodGroup.Items;
      gc.item = item;
      gc.label = label;
      add<Renderer>("GoodMaster/Lab/" + name).material = new Material { name = name };
    }

    static void place(string path, Vector3 pos, Vector3 euler) {
      Transform t = go(path).transform;
      t.position = pos;
      t.eulerAngles = euler;
    }

    // The GameObject at a path, made with its parents where missing.
    static GameObject go(string path) {
      GameObject g = GameObject.Find(path);
      if (g != null) return g;
      int cut = path.LastIndexOf('/');
      g = new GameObject(path.Substring(cut + 1));
      if (cut > 0) g.transform.parent = go(path.Substring(0, cut)).transform;
      return g;
    }

    /// <summary>
    /// Fields are filled right after AddComponent, before the caller sets anything, so callers can
    /// write into nested members such as cc.stats at once.
    /// </summary>
    static T add<T>(string path) where T : Component, new() {
      T c = go(path).AddComponent<T>();
      serialize(c, 0);
      return c;
    }

    // As Unity's serializer does: a null field of a [Serializable] class type gets an instance.
    static void serialize(object o, int depth) {
      // The depth limit stops the recursion for types that contain their own type.
      if (depth > 7) return;
      foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
        Type t = f.FieldType;
        bool shown = f.IsPublic || f.IsDefined(typeof(SerializeField));
        // Only public or [SerializeField] fields of a concrete, non-array class type that is not a
        // Unity object go on.
        if (!shown || !t.IsClass || t.IsArray || t.IsAbstract || typeof(UnityEngine.Object).IsAssignableFrom(t)) continue;
        // The type must itself carry [Serializable] and have a parameterless constructor; string
        // fails the second test.
        if (!t.IsDefined(typeof(SerializableAttribute)) || t.GetConstructor(Type.EmptyTypes) == null) continue;
        object v = f.GetValue(o);
        // An existing instance is kept; only null fields get a new one, and either way the value
        // is walked in turn.
        if (v == null) {
          v = Activator.CreateInstance(t);
          f.SetValue(o, v);
        }
        serialize(v, depth + 1);
      }
    }
  }
}
