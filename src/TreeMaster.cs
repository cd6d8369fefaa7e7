/*
 * Loads the TreeControl children of Game/Trees into a list indexed by BloomType and copies that
 * list into the root's TreeMaster component as treeCons.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TCar {
	public class TreeMaster : MonoBehaviour {
		public TreeControl[] treeCons;
		public static List<TreeControl> trees;

		public static void init() {
			Transform root = ObjectLoader.findTransform("Game/Trees");
			loadList(root);
		}
		public static TreeControl getTree(BloomType tt) {
			return trees[(int)tt];
		}

		// ---
		private static void loadList(Transform root) {
			trees = new List<TreeControl>();
			int j = 0;

			foreach(Transform t in root) {
				TreeControl tc = t.GetComponent<TreeControl>();
				if(tc != null) {
					// j rises only for children with a TreeControl, so each tree id matches its
					// list slot.
					tc.init(j);
					trees.Add(tc);
					j++;
				}
			}
			root.gameObject.GetComponent<TreeMaster>().treeCons = trees.ToArray();
		}
	}
}
