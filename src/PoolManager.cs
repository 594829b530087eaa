using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of copies of template objects. A despawned copy is deactivated and reused by the next spawn
/// of its template, so OnEnable runs on every spawn.
/// </summary>
public static class PoolManager
{
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	/// <summary>
	/// preload copies are made when the template's pool is first used. Without a free copy the pool
	/// grows while can_grow and below max_size (-1: no limit); otherwise the oldest copy is reused.
	/// </summary>
	public static GameObject Spawn(GameObject template, Vector3 position, Quaternion rotation, int preload, bool can_grow = true, int max_size = -1)
	{
		if (!pools.ContainsKey(template)) {
			pools[template] = new List<GameObject>();
			for (int i = 0; i < preload; i++) {
				pools[template].Add(NewCopy(template));
			}
		}
		List<GameObject> pool = pools[template];

		// Copies destroyed elsewhere (or with their scene) are dropped.
		for (int i = pool.Count - 1; i >= 0; i--) {
			if (pool[i] == null) {
				pool.RemoveAt(i);
			}
		}

		GameObject spawned = null;
		for (int i = 0; i < pool.Count && spawned == null; i++) {
			if (!pool[i].activeSelf) {
				spawned = pool[i];
			}
		}
		if (spawned == null) {
			if ((can_grow && (max_size < 0 || pool.Count < max_size)) || pool.Count == 0) {
				spawned = NewCopy(template);
				pool.Add(spawned);
			} else {
				spawned = pool[0];
				pool.RemoveAt(0);
				pool.Add(spawned);
				spawned.SetActive(false);
			}
		}

		spawned.transform.position = position;
		spawned.transform.rotation = rotation;
		spawned.SetActive(true);
		return spawned;
	}

	public static void Despawn(GameObject go)
	{
		go.SetActive(false);
	}

	static GameObject NewCopy(GameObject template)
	{
		GameObject copy = Object.Instantiate(template);
		copy.SetActive(false);
		return copy;
	}
}
