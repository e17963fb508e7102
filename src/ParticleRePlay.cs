/*
 * Every rpTime seconds, starting rpTime after Start, stops and replays each ParticleSystem that
 * was found under this object when Start ran.
 */
using UnityEngine;

public class ParticleRePlay : MonoBehaviour
{

	[SerializeField]
	private float rpTime;
	private ParticleSystem[] particleSystems;
	// Use this for initialization
	void Start()
	{
		particleSystems = GetComponentsInChildren<ParticleSystem>();

		InvokeRepeating("ParticleSystemRePlay", rpTime, rpTime);
	}

	private void ParticleSystemRePlay()
	{
		foreach (ParticleSystem ps in particleSystems)
		{
			ps.Stop();
			ps.Play();
		}
	}
}
