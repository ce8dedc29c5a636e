/*
 * Two static flags, slow motion and civilian killed, that set commands and tests write.
 */
using UnityEngine;

public class AS_Bullet : MonoBehaviour {
	public static bool isSlowMotion;
	public static bool isCivilianKilled;
}
