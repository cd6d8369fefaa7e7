/*
 * Loads the ShellInfo of each child of SceneStatic/Shells into a list indexed by ShellType. While
 * activ is set, it re-aligns the dynamic shells that have a target every frame; init leaves activ
 * false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TCar {
	public class ShellMaster : MonoBehaviour {
		public ShellInfo[] shellInfos;
		public static List<ShellInfo> shells;
		public static bool activ;

		public static void init() {
			Transform root = ObjectLoader.findTransform("SceneStatic/Shells");
			loadList(root);
			activ = false;
		}
		public static ShellInfo getShell(ShellType st) {
			return shells[(int)st];
		}
		public static void updateFrame() {
			if(activ) {
				updateTransforms();
			}
		}

		private static void updateTransforms() {
			for(int j=0; j<shells.Count; ++j) {
				ShellInfo s = shells[j];
				if(s != null && s.dynamic && s.target != null) {
					s.alignTarget();
				}
			}
		}
		private static void loadList(Transform root) {
			int j = 0;

			shells = new List<ShellInfo>();
			foreach(Transform t in root) {
				// Children without a ShellInfo still get a null slot, so each list position equals
				// the child position and the ShellType value.
				shellAdd( j++, t.GetComponent<ShellInfo>() );
			}
			root.gameObject.GetComponent<ShellMaster>().shellInfos = shells.ToArray();
		}
		private static void shellAdd(int i, ShellInfo shell) {
			shells.Add(shell);
			if(shell != null) {
				shell.init(i);

				string n1 = shell.name;
				// The shell's object name must equal the ShellType name for its slot, or an error
				// is logged.
				string n2 = System.Enum.GetName(typeof(ShellType), i);
				if(n1 != n2) {
					Debug.LogError("ShellMaster: Differing Names (shell, shellType): " + n1 + ", " + n2);
				}
			}
		}
	}
}
