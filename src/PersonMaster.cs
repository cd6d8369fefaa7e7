/*
 * Registers each direct child of Game/Persons that carries a PersonControl, numbered in load
 * order. It also stores one person as the current aim, which stays null until setAimPerson is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TCar {
	public class PersonMaster {
		public static List<PersonControl> pcons = new List<PersonControl>();
		private static PersonControl pcon;

		public static void init() {
			inloadPersons();
		}
		public static PersonControl getAimPerson() {
			return pcon;
		}
		public static void setAimPerson(PersonControl pc) {
			pcon = pc;
		}

		// ---
		private static void inloadPersons() {
			int j = 0;
			Transform group = ObjectLoader.findTransform("Game/Persons");
			foreach (Transform t in group) {
				PersonControl pc = t.GetComponent<PersonControl>();
				if (pc != null) {
					pc.init(j++);
					pcons.Add(pc);
				}
			}
		}
	}
}
