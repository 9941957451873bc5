/*
 * Checks its particle system every 0.5 s after each enable. Once the system and its children have
 * no live particles, it deactivates or destroys the object, depending on OnlyDeactivate.
 */
using System.Collections;
using UnityEngine;
[RequireComponent(typeof(ParticleSystem))]
public class DestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	private void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	private IEnumerator CheckIfAlive()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		while (ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			// IsAlive(true) also counts child particle systems.
			if (ps.IsAlive(true))
			{
				continue;
			}
			if (OnlyDeactivate)
			{
				base.gameObject.SetActive(false);
			}
			else
			{
				Object.Destroy(base.gameObject);
			}
			break;
		}
	}
}
