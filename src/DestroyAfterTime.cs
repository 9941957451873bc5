/*
 * Destroys its own GameObject lifetime seconds after Start runs.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
	public float lifetime;

	private void Start()
	{
		Invoke("DestroyMe", lifetime);
	}

	private void DestroyMe()
	{
		Object.Destroy(base.gameObject);
	}
}
