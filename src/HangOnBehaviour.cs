/*
 * State machine behaviour that overrides no callbacks and so adds no logic.
 */
using UnityEngine;

public class HangOnBehaviour : StateMachineBehaviour {

}
