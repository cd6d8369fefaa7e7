using UnityEngine;

namespace TCar {
	// z3 class blank
	public class DamageMaster : MonoBehaviour {

	} // end class DamageMaster

} // end namespace TCar
