// Stands in for the first-person character controllers of Unity's standard assets: only `enabled` is used.
using UnityEngine;

public class FPSInputController : MonoBehaviour {}

public class FPSController : MonoBehaviour {}
