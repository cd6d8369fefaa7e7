/*
 * Checks goods: unloading items from the store, their flight and landing, and collecting them with
 * the car. Goods come from the GoodPool's goods, either by the unload command or by the drop
 * helper. Tests then read their states, their positions relative to car zero, the store's item
 * counts and the head message.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace TCar.Tests {
  public class GoodsTests {
    static Bons<GoodControl> goods => GoodPool.o.goods;

    // A good of that type dropped at the car.
    static GoodControl drop(Play p, GoodType type) {
      // Takes one good from the pool, gives it the look of that type and launches it 1 unit above
      // car zero with no velocity.
      GoodControl gc = goods.useOne();
      gc.setLook(GoodMaster.gm.lab.getGood(type));
      gc.launch(p.car(0).transform.position + Vector3.up, Vector3.zero);
      return gc;
    }

    [Fact]
    public void unloadPopsAWaveThatLands() {
      Play p = new Play().playing().run("click unload LightArmour", "click unload MagicWand", "frames 1");
      StoreControl store = p.car(0).store;
      // The armour count ends at 1 and the wand slot at 0; collecting the armour later brings it
      // back to 2.
      Assert.Equal(new[] { 1, 0 }, new[] { store.items[0].count, store.items[1].count });
      Assert.Equal(new[] { GoodType.ItemArmor, GoodType.ItemWand }, goods.used.Select(g => g.type));
      // The wave starts 1.8 above the car, and each good must be within 0.3 of that point.
      Vector3 from = p.car(0).transform.position + Vector3.up * 1.8f;
      foreach (GoodControl g in goods.used) {
        Assert.Equal(GoodState.Flying, g.state);
        Play.near(from, g.transform.position, 0.3f);
      }
      p.run("frames 100");
      foreach (GoodControl g in goods.used) {
        Assert.Equal(GoodState.Landed, g.state);
        Vector3 d = g.transform.position - p.car(0).transform.position;
        // Only the horizontal distance is checked: each good must land 3.5 to 4.5 from the car.
        Assert.InRange(new Vector3(d.x, 0, d.z).magnitude, 3.5f, 4.5f);
      }
    }

    [Fact]
    public void drivingOntoALandedGoodCollectsIt() {
      Play p = new Play().playing().run("click unload LightArmour", "frames 100");
      GoodControl g = goods.used.First.Value;
      Transform car = p.car(0).transform;
      // turn the car towards the good and drive there
      car.LookAt(new Vector3(g.transform.position.x, car.position.y, g.transform.position.z));
      p.run("axis Vertical 1");
      for (int i = 0; i < 100 && g.state == GoodState.Landed; i++) p.frame();
      Assert.Equal(GoodState.Free, g.state);
      Assert.Equal("Item loaded: Light Armour", Play.head);
      Assert.Equal(2, p.car(0).store.items[0].count);
      // One more frame is needed before the freed good leaves the used list and is deactivated.
      p.frame();
      Assert.Empty(goods.used);
      Assert.False(g.gob.activeSelf);
    }

    [Fact]
    public void goodsBehindACollectedOneFallOnThatFrame() {
      Play p = new Play().playing();
      GoodControl before = drop(p, GoodType.GemStar5), gem = drop(p, GoodType.GemDiamond), after = drop(p, GoodType.GemStar5);
      // The first star starts 20 higher and the last starts at the first's old spot; both must end
      // at the same position, although the gem between them is freed on the way.
      before.launch(before.transform.position + Vector3.up * 20, Vector3.zero);
      after.launch(before.transform.position, Vector3.zero);
      p.run("frames 30");
      Assert.Equal(GoodState.Free, gem.state);
      Assert.Equal(before.transform.position, after.transform.position);
    }

    [Fact]
    public void aFullStoreLeavesItemsButTakesGems() {
      Play p = new Play().playing();
      StoreControl store = p.car(0).store;
      Assert.True(store.loadGood(GoodMaster.gm.lab.itemAxe));
      Assert.True(store.loadGood(GoodMaster.gm.lab.itemHat));
      // With the axe and the hat loaded, four item kinds fill the store, so a dropped item stays
      // landed while a gem is still taken.
      Assert.Equal(4, store.ibrowse.count);
      GoodControl item = drop(p, GoodType.ItemShield);
      p.run("frames 30");
      Assert.Equal(GoodState.Landed, item.state);
      Assert.Equal("Store full, left behind: Knight Shield", Play.head);
      Assert.True(store.items.All(s => s.icon.type != ItemType.KnightShield));

      GoodControl gem = drop(p, GoodType.GemDiamond);
      p.run("frames 30");
      Assert.Equal(GoodState.Free, gem.state);
      Assert.Equal(new[] { item }, goods.used);

      // the emptied wand slot takes the shield left behind
      p.run("click unload MagicWand", "frames 1");
      Assert.Equal(GoodState.Free, item.state);
      Assert.Equal(ItemType.KnightShield, store.items[1].icon.type);
      Assert.Equal(1, store.items[1].count);
    }

    [Fact]
    public void unloadingWhatIsNotCarriedPopsNothing() {
      // Unloading an item the car does not carry reports False in the output and pops no good.
      Play p = new Play().playing().run("click unload KnightShield", "frames 5");
      Assert.Contains("unload KnightShield: False", p.output.ToString());
      Assert.Empty(goods.used);
    }
  }
}
