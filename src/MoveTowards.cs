/*
 * Static count of escaped enemies, reset by tests and raised by set commands.
 */
using UnityEngine;

public class MoveTowards : MonoBehaviour {
	public static int enemyEscapeCount;
}
