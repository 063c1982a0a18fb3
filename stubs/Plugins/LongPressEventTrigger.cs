// Stand-in for the community script LongPressEventTrigger: a Behaviour that the programming mode
// switches off during a run; no caller uses more of it.
using UnityEngine;

public class LongPressEventTrigger : MonoBehaviour { }
