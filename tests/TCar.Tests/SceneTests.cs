/*
 * Checks that the static registries and lookups filled at start point at the objects found by path
 * in the scene, and that ShellMaster.init can be run again after the scene changes. Other tests
 * cover a start with the homes root renamed, the shuffled walk of ThreeLiners and the layer masks
 * built from layer names. The helper at finds an object by its full path and returns its component
 * of type T.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TCar.Tests {
  public class SceneTests {
    static T at<T>(string path) => GameObject.Find(path).GetComponent<T>();

    [Fact]
    public void registriesHoldTheScenesObjects() {
      Play p = new Play().run("frames 10");
      // The homes are registered in the order Home0, Home1 with indexes 0 and 1, and the
      // ObjectInfo on each home points back to its control.
      Assert.Equal(new[] { at<HomeControl>("Game/Homes/Home0"), at<HomeControl>("Game/Homes/Home1") }, HomeMaster.hcons);
      Assert.Equal(new[] { 0, 1 }, HomeMaster.hcons.Select(h => h.index));
      Assert.Same(HomeMaster.hcons[1], at<ObjectInfo>("Game/Homes/Home1").ocon);
      Assert.Equal("Home Protection", HomeMaster.protect.titleText);
      Assert.Equal("Home Maintenance", HomeMaster.maintain.titleText);
      Assert.Equal("amount of protection", HomeMaster.getLevel(2).protect.get[1]);
      Assert.Equal(4, HomeMaster.getLevel(3).maintain.got.Count);
      Assert.Same(at<IconControl>("Game/Icons/None").sprite, IconMaster.getSpriteOf(IconType.None));
      Assert.Same(at<ItemControl>("Game/Items/KnightShield"), ItemMaster.itemControl(ItemType.KnightShield));
      Assert.Equal(ItemType.KnightShield, ItemMaster.itemControl(ItemType.KnightShield).type);
      Assert.Same(at<ItemControl>("Game/Items/None"), ItemMaster.itemNone);
      Assert.Same(at<MissionControl>("Game/Missions/None"), MissionMaster.missionNone);
      Assert.Equal(new[] { at<PersonControl>("Game/Persons/Anna"), at<PersonControl>("Game/Persons/Ben") }, PersonMaster.pcons);
      Assert.Same(at<TreeControl>("Game/Trees/Oak"), TreeMaster.getTree(BloomType.None));
      Assert.Equal(TreeMaster.trees, at<TreeMaster>("Game/Trees").treeCons);
      Assert.Same(at<ShellInfo>("SceneStatic/Shells/AimLock"), ShellMaster.getShell(ShellType.AimLock));
      // A clean start logs nothing from ShellMaster, and after the rename a second init logs the
      // mismatch with the object's name first and the enum name second.
      Assert.DoesNotContain(p.log, l => l.StartsWith("ShellMaster"));

      GameObject.Find("SceneStatic/Shells/AimLock").name = "Lock";
      ShellMaster.init();
      Assert.Contains("ShellMaster: Differing Names (shell, shellType): Lock, AimLock", p.log);

      // a child without a ShellInfo keeps its place: a later shell is found by its own index
      Transform shells = GameObject.Find("SceneStatic/Shells").transform;
      new GameObject("Spare").transform.parent = shells;
      ShellInfo extra = new GameObject("Extra").AddComponent<ShellInfo>();
      extra.transform.parent = shells;
      ShellMaster.init();
      // Casting the index to ShellType works even for a value with no named member.
      Assert.Same(extra, ShellMaster.getShell((ShellType)extra.index));
      p.run("click play", "frames 10", "click aim", "frames 2");
      // The aim marker still goes to the renamed AimLock object, so the lookup follows the object
      // and not its name.
      Assert.Equal(ObjectMaster.getMyAimInfo().gob.transform.position, at<ShellInfo>("SceneStatic/Shells/Lock").transform.position);
    }

    [Fact]
    public void gameStartsWithoutHomes() {
      // Renaming the root means the homes cannot be found, yet the game still starts, logs the
      // miss, keeps an empty registry and stays paused.
      Play p = new Play(edit: () => GameObject.Find("Game/Homes").name = "Houses").run("frames 10");
      Assert.Contains("initHomeControllers() Root-GO not found", p.log);
      Assert.Empty(HomeMaster.hcons);
      Assert.Equal(SimState.isPaused, Sim.state);
    }

    [Fact]
    public void threeLinersWalkTheShuffledListAndWrap() {
      ThreeLiners tl = new ThreeLiners();
      tl.createList();
      // items is a two-dimensional array with one row per item and three columns.
      int count = tl.items.GetLength(0);
      var rows = Enumerable.Range(0, count).Select(i => (tl.items[i, 0], tl.items[i, 1], tl.items[i, 2])).ToList();
      var seen = new List<(string, string, string)>();
      for (int i = 0; i < count; i++) {
        ThreeLiner t = tl.getItem(1);
        seen.Add((t.row1, t.row2, t.row3));
      }
      // Calling getItem once per row and comparing both lists sorted checks that each row came
      // back exactly once.
      Assert.Equal(rows.OrderBy(r => r.ToString()), seen.OrderBy(r => r.ToString()));
      // The next call wraps round to the first item seen, and tl.item holds the item that was
      // returned last.
      Assert.Equal(seen[0], (tl.getItem(1).row1, tl.item.row2, tl.item.row3));
    }

    [Fact]
    public void layerMasksHoldTheProjectsLayers() {
      // Play is created only so that the engine is running when the layer names are resolved.
      new Play();
      int bits = 0;
      foreach (string n in new[] { "Structure", "Ground", "Street", "Car", "Woods", "Building", "Toy" }) {
        bits |= 1 << LayerMask.NameToLayer(n);
      }
      Assert.Equal(bits, LayerMasks.anyStructure);
      // anyStructureNotCar is the same mask with the Car bit cleared.
      Assert.Equal(bits & ~(1 << LayerMask.NameToLayer("Car")), LayerMasks.anyStructureNotCar);
      // onlyGismo is the bit of layer 10, which is 1024, while isGround is a layer number, 12, and
      // not a mask.
      Assert.Equal(1 << 10, LayerMasks.onlyGismo);
      Assert.Equal(12, LayerVals.isGround);
    }
  }
}
