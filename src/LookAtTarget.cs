/*
 * In scenes level2 and level3, turns this object each frame toward destination[count]. Once count
 * passes the end of the array, it makes the car's rigidbody kinematic and, after 1 second, sets
 * isLevelFinish on the GameSetup found on "MainCamera".
 */
using UnityEngine;
using System.Collections;

public class LookAtTarget : MonoBehaviour {
    private Transform target;
    public Transform[] destination;
    public int count;
	public GameObject car;

    void Start()
    {
        count = 0;
    }

    void Update()
    {
		if (Application.loadedLevelName == "level2" || Application.loadedLevelName == "level3") 
		{
			for (int i = 0; i < destination.Length; i++) {
				if (i == count) {
					target = destination [i];
				}
			}

			// Once count is at or past the array length, target is no longer updated, so LookAt is
			// skipped here.
			if (count >= destination.Length) {
				if (car) {
					car.GetComponent<Rigidbody> ().isKinematic = true;
				}
				StartCoroutine (FinishDelay (1));
			} else {
				transform.LookAt (target.transform);
			}

		}
    }

	IEnumerator FinishDelay (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);

		GameObject.Find("MainCamera").GetComponent<GameSetup>().isLevelFinish = true;
	}

}
