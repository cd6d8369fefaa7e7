using UnityEngine;

namespace TCar {
  // z3 class blank
  public class SimControl : MonoBehaviour {

  } // end class SimControl
} // end namespace TCar
