/*
 * Looks up a template and thirteen goods (eleven items and two gems) under the Lab child of a
 * transform, and maps a GoodType or an inventory ItemType to the matching good. getAnyGood picks a
 * random type with a two-step draw: first the category, then the type within it. GoodPool clones
 * template for every pooled good, so init must run first.
 */
using UnityEngine;

namespace TCar {
  [System.Serializable]
  public class GoodLab {

    /// <summary>
    /// Cloned for every pooled good by GoodPool.init, unlike the other fields, which are returned
    /// directly.
    /// </summary>
    public GoodControl template;
    public GoodControl itemArmor;
    public GoodControl itemSword;
    public GoodControl itemWand;
    public GoodControl itemAxe;
    public GoodControl itemGold;
    public GoodControl itemHelmet;
    public GoodControl itemScroll;
    public GoodControl itemHeart;
    public GoodControl itemLamp;
    public GoodControl itemHat;
    public GoodControl itemShield;
    public GoodControl gemDiamond;
    public GoodControl gemStar5;

    private Transform lab;

    public void init(Transform tm){
      lab = tm.Find("Lab");
      load(ref template, "Template");
      load(ref itemArmor, "ItemArmor");
      load(ref itemSword, "ItemSword");
      load(ref itemWand, "ItemWand");
      load(ref itemAxe, "ItemAxe");
      load(ref itemGold, "ItemGold");
      load(ref itemHelmet, "ItemHelmet");
      load(ref itemScroll, "ItemScroll");
      load(ref itemHeart, "ItemHeart");
      load(ref itemLamp, "ItemLamp");
      load(ref itemHat, "ItemHat");
      load(ref itemShield, "ItemShield");
      load(ref gemDiamond, "GemDiamond");
      load(ref gemStar5, "GemStar5");
    }

    /// <summary>
    /// Each good gets init(-1), an index outside the pool's 0-based range. If a child name is
    /// missing, Find returns null and the .gameObject access throws.
    /// </summary>
    private void load(ref GoodControl gc, string nameGo){
      gc = lab.Find(nameGo).gameObject.GetComponent<GoodControl>();
      gc.init(-1);
    }

    public GoodControl getAnyGood(){
      return getGood(anyType());
    }

    private GoodType anyType(){
      // The integer Range excludes its max, so cat is 1 or 2, each with a one-half chance.
      int cat = Random.Range(1, 3);
      if(cat == 1){
        // Items draw from 1 to 11, so each item has a 1 in 22 chance overall.
        int rndm = Random.Range(1, 12);
        if(rndm == 1){
          return GoodType.ItemArmor;
        }
        if(rndm == 2){
          return GoodType.ItemSword;
        }
        if(rndm == 3){
          return GoodType.ItemWand;
        }
        if(rndm == 4){
          return GoodType.ItemAxe;
        }
        if(rndm == 5){
          return GoodType.ItemGold;
        }
        if(rndm == 6){
          return GoodType.ItemHelmet;
        }
        if(rndm == 7){
          return GoodType.ItemScroll;
        }
        if(rndm == 8){
          return GoodType.ItemHeart;
        }
        if(rndm == 9){
          return GoodType.ItemLamp;
        }
        if(rndm == 10){
          return GoodType.ItemHat;
        }
        if(rndm == 11){
          return GoodType.ItemShield;
        }
      }
      if(cat == 2){
        // Gems draw 1 or 2, so each gem has a 1 in 4 chance overall, more than five times that of
        // any single item.
        int rndm = Random.Range(1, 3);
        if(rndm == 1){
          return GoodType.GemDiamond;
        }
        if(rndm == 2){
          return GoodType.GemStar5;
        }
      }
      return GoodType.None;
    }

    /// <summary>
    /// Checks every branch with no early return. At most one branch can match, and None or any
    /// unlisted type yields null.
    /// </summary>
    public GoodControl getGood(GoodType gt){
      GoodControl gc = null;

      if(gt == GoodType.ItemArmor){
        gc = itemArmor;
      }
      if(gt == GoodType.ItemSword){
        gc = itemSword;
      }
      if(gt == GoodType.ItemWand){
        gc = itemWand;
      }
      if(gt == GoodType.ItemAxe){
        gc = itemAxe;
      }
      if(gt == GoodType.ItemGold){
        gc = itemGold;
      }
      if(gt == GoodType.ItemHelmet){
        gc = itemHelmet;
      }
      if(gt == GoodType.ItemScroll){
        gc = itemScroll;
      }
      if(gt == GoodType.ItemHeart){
        gc = itemHeart;
      }
      if(gt == GoodType.ItemLamp){
        gc = itemLamp;
      }
      if(gt == GoodType.ItemHat){
        gc = itemHat;
      }
      if(gt == GoodType.ItemShield){
        gc = itemShield;
      }
      if(gt == GoodType.GemDiamond){
        gc = gemDiamond;
      }
      if(gt == GoodType.GemStar5){
        gc = gemStar5;
      }

      return gc;
    }

    /// <summary>
    /// Maps inventory item types to item goods, e.g. LightArmour to itemArmor. No ItemType reaches
    /// a gem here, and unlisted types return null.
    /// </summary>
    public GoodControl getGood(ItemType it){
      if(it == ItemType.LightArmour){
        return itemArmor;
      }
      if(it == ItemType.ShortSword){
        return itemSword;
      }
      if(it == ItemType.MagicWand){
        return itemWand;
      }
      if(it == ItemType.SmallAxe){
        return itemAxe;
      }
      if(it == ItemType.GoldStone){
        return itemGold;
      }
      if(it == ItemType.VikingHelmet){
        return itemHelmet;
      }
      if(it == ItemType.MagicScroll){
        return itemScroll;
      }
      if(it == ItemType.HeartStone){
        return itemHeart;
      }
      if(it == ItemType.MagicLamp){
        return itemLamp;
      }
      if(it == ItemType.WesternHat){
        return itemHat;
      }
      if(it == ItemType.KnightShield){
        return itemShield;
      }
      return null;
    }


  } //end class GoodLab
} // end namespace TCar
