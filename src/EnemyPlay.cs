/*
 * One static first-shot flag, written by set commands and reset by tests.
 */
using UnityEngine;

public class EnemyPlay : MonoBehaviour {
	public static bool isFirstShoot;
}
