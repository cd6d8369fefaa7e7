using UnityEngine;

// z3 class blank
public class Driver{

} // end class Driver
