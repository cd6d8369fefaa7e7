/*
 * Builds a registry of home controllers from the children of Game/Homes, then fills the
 * descriptive text for the home protection and maintenance panels. init must run before import,
 * getHome or getLevel, because it fills the static hcons list and the four-entry level table that
 * those methods index into. Homes are numbered in the order they are found. That number is also
 * the slot in the saved data that import reads for each home.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TCar {
	public class HomeMaster {
		/// <summary>
		/// The two panel pages only carry their titles; the text for each level is held in
		/// level[].protect and level[].maintain.
		/// </summary>
		public static HomesPage protect = new HomesPage();
		public static HomesPage maintain = new HomesPage();

		/// <summary>
		/// Holds four levels, 0 to 3, each created in inloadHomePanelStrings; entries stay null
		/// until then.
		/// </summary>
		public static HomesLevel[] level = new HomesLevel[4];

		public static List<HomeControl> hcons = new List<HomeControl>();
		public static void init() {
			inloadHomeControllers();
			inloadHomePanelStrings();
		}
		public static void import(TCar.Save.SaveHomes o)
		{
		// The loop walks the loaded controllers, not the save data, so o.homes needs at least
		// hcons.Count entries. Home i receives saved record i.
		for(int i=0; i<hcons.Count; ++i)
		{
		hcons[i].import( o.homes[i] );
		}
		}
		public static HomeControl getHome(int i) {
			return hcons[i];
		}
		public static HomesLevel getLevel(int i) {
			return level[i];
		}
		/// <summary>
		/// Returns null unless the current aim is of class Houses; otherwise the aim's controller
		/// object is cast to HomeControl.
		/// </summary>
		public static HomeControl getAimHome() {
			ObjectInfo oi = ObjectMaster.getMyAimInfo();
			return oi.oclass == ObjectClass.Houses ? (HomeControl)oi.ocon : null;
		}

		// ---
		private static void inloadHomeControllers() {
			// j counts only children that carry a HomeControl, so ids stay consecutive even when
			// other objects sit under the group.
			int j = 0;
			Transform group = ObjectLoader.findTransform("Game/Homes");
			// Without the group, an error is logged and hcons stays empty.
			if (group == null) {
				Debug.LogError("initHomeControllers() Root-GO not found");
				return;
			}
			foreach (Transform t in group) {
				HomeControl hcon = t.GetComponent<HomeControl>();
				if (hcon != null) {
					hcon.init(j++);
					hcons.Add(hcon);
				}
			}
		}
		private static void inloadHomePanelStrings() {
			protect.titleText = "Home Protection";
			maintain.titleText = "Home Maintenance";

			level[0] = new HomesLevel();
			level[1] = new HomesLevel();
			level[2] = new HomesLevel();
			level[3] = new HomesLevel();

			// "get" lines describe what buying this level gives, and "got" lines describe a home
			// already at that level. Each entry is one display line, and a list holds two to four
			// of them.
			level[0].protect.get.Add("This Home will be");
			level[0].protect.get.Add("covered by the community");
			level[0].protect.got.Add("This Home is completely");
			level[0].protect.got.Add("covered by the community");

			level[1].protect.get.Add("Gives the Home a basic");
			level[1].protect.get.Add("amount of shelter");
			level[1].protect.got.Add("The Home is under basic shelter,");
			level[1].protect.got.Add("which ensures elementary safety.");

			level[2].protect.get.Add("This level provides a high");
			level[2].protect.get.Add("amount of protection");
			level[2].protect.got.Add("This Home is secured");
			level[2].protect.got.Add("by a high degree of protection");

			level[3].protect.get.Add("Assures full protection");
			level[3].protect.get.Add("and the maximum amount of shelter.");
			level[3].protect.got.Add("This home is under full protection,");
			level[3].protect.got.Add("which makes it a very safe place to live.");

			level[0].maintain.get.Add("This is barely enough to live in.");
			level[0].maintain.get.Add("It won't rain through the roof,");
			level[0].maintain.get.Add("though there is much to desire.");
			level[0].maintain.got.Add("This is just good enough to live in.");
			level[0].maintain.got.Add("It doesn't rain through the roof,");
			level[0].maintain.got.Add("though there's much to be desired else.");
	
			level[1].maintain.get.Add("The House will be in decent condition.");
			level[1].maintain.get.Add("Only some minor repairs might occur.");
			level[1].maintain.got.Add("The House is in Ok condition,");
			level[1].maintain.got.Add("just the usual repairs here and there.");
			level[1].maintain.got.Add("Overall, this is a fairly good place to live.");

			level[2].maintain.get.Add("This Home will be very cozy, livalbe,");
			level[2].maintain.get.Add("and impressive inside and out.");
			level[2].maintain.get.Add("Many people will be attracted to move here.");
			level[2].maintain.got.Add("This Home makes a great impression");
			level[2].maintain.got.Add("inside and out. It is very cozy,");
			level[2].maintain.got.Add("so everyone likes to live here.");

			level[3].maintain.get.Add("Push this House to top condition,");
			level[3].maintain.get.Add("so this little jewel will be an outstanding");
			level[3].maintain.get.Add("and very desireable place to live.");
			level[3].maintain.got.Add("The excellent condition of this marvel");
			level[3].maintain.got.Add("makes it an outstanding and very exclusive");
			level[3].maintain.got.Add("place to live. This easily surpasses");
			level[3].maintain.got.Add("most people's wishes and dreams.");
		}
	}
}
