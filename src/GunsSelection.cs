/*
 * Static index of the chosen gun, set and reset by tests.
 */
using UnityEngine;

public class GunsSelection : MonoBehaviour {
	public static int gunSelectCount;
}
