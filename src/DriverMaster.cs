using UnityEngine;

// z3 class blank
public class DriverMaster : MonoBehaviour {

} // end class DriverMaster
