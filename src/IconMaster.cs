/*
 * Loads the IconControl components under Game/Icons into a list whose positions follow the
 * IconType values, so an icon or its sprite is looked up by casting the enum to an index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TCar {
	public class IconMaster {
		public static List<IconControl> icons;

		public static void init() {
			icons = new List<IconControl>();
			inloadSprites();
		}
		public static IconControl getIcon(IconType t) {
			return icons[(int)t];
		}
		public static Sprite getSpriteOf(IconType t) {
			return icons[(int)t].sprite;
		}

		// ---
		private static void inloadSprites() {
			int j = 0;
			Transform group = ObjectLoader.findTransform("Game/Icons");
			foreach (Transform t in group) {
				IconControl icon = t.GetComponent<IconControl>();
				if (icon != null) {
					icon.init(j++);
					icons.Add(icon);
				}
			}
		}
	}
}
