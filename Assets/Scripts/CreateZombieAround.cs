/*
 * Instantiates countPerSpawn copies of zombiePrefab at random x and z offsets within plus or minus
 * radius of this object's position, waits interval seconds and repeats; the single spawnRoutine
 * handle links SpawnMany's restart to StopSpawn.
 */
using System.Collections;
using UnityEngine;

// Spawns ghosts at points around itself, again after each interval, until StopSpawn.
public class CreateZombieAround : MonoBehaviour
{
	public GameObject zombiePrefab;
	public int countPerSpawn = 3;
	public float radius = 5;
	public float interval = 10;
	Coroutine spawnRoutine;

	public void SpawnMany()
	{
		// Ending any running loop first keeps a second call from leaving two spawn loops running
		// at once.
		StopSpawn();
		spawnRoutine = StartCoroutine(Spawn());
	}

	IEnumerator Spawn()
	{
		while (true) {
			for (int i = 0; i < countPerSpawn; i++) {
				GameObject zombie = Instantiate(zombiePrefab);
				zombie.transform.position = transform.position + new Vector3(Random.Range(-radius, radius), 0, Random.Range(-radius, radius));
			}
			yield return new WaitForSeconds(interval);
		}
	}

	public void StopSpawn()
	{
		if (spawnRoutine != null) {
			StopCoroutine(spawnRoutine);
		}
		spawnRoutine = null;
	}
}
