/*
 * Collects the MissionControl children of Game/Missions into a list addressed by MissionType and
 * keeps the MissionType.None entry at hand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TCar {
	public class MissionMaster {
		public static List<MissionControl> missions;
		public static MissionControl missionNone;

		public static void init() {
			missions = new List<MissionControl>();
			inloadMissions();
			missionNone = missionControl( MissionType.None );
		}
		public static MissionControl missionControl(MissionType t) {
			return missions[(int)t];
		}

		// ---
		private static void inloadMissions() {
			// j advances only for children that have a MissionControl, so each mission's id equals
			// its list position.
			int j = 0;
			Transform group = ObjectLoader.findTransform("Game/Missions");
			foreach (Transform t in group) {
				MissionControl mission = t.GetComponent<MissionControl>();
				if (mission != null) {
					mission.init(j++);
					missions.Add(mission);
				}
			}
		}
	}
}
