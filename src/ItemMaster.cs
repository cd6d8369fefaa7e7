/*
 * Collects the ItemControl components under Game/Items into a list indexed by ItemType, then
 * caches the ItemType.None entry; the list must be loaded before that lookup can succeed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TCar {
	public class ItemMaster {
		public static List<ItemControl> items;
		public static ItemControl itemNone;

		public static void init() {
			items = new List<ItemControl>();
			inloadItems();
			itemNone = itemControl( ItemType.None );
		}
		public static ItemControl itemControl(ItemType t) {
			return items[(int)t];
		}

		// ---
		private static void inloadItems() {
			int j = 0;
			Transform group = ObjectLoader.findTransform("Game/Items");
			foreach (Transform t in group) {
				ItemControl item = t.GetComponent<ItemControl>();
				if (item != null) {
					item.init(j++);
					items.Add(item);
				}
			}
		}
	}
}
