/*
 * Scales a particle effect and its lights by one factor. Start walks this object's hierarchy and
 * records each ParticleSystem's size, speed, shape, velocity, speed-limit and force values, and
 * each Light's range. Update pushes fScale into Scale every frame. A changed value rewrites every
 * recorded item as its recorded value times the factor, so successive factors replace each other
 * instead of compounding.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaleEffectParticle : MonoBehaviour
{
	/// <summary>
	/// Keyed by component; each transform is visited once, so Add sees no duplicates.
	/// </summary>
	Dictionary<ParticleSystem, ParticleSystemData> pslist = new Dictionary<ParticleSystem, ParticleSystemData>();
	public float fScale = 1;
	/// <summary>
	/// Last applied factor, 0 until the first Update, so fScale 1 still triggers one pass that
	/// writes the recorded values back.
	/// </summary>
	private float scale;
	Dictionary<Light, float> lightlist = new Dictionary<Light, float>();
	public Vector3 oldscale = Vector3.one;
	// Use this for initialization
	void Start()
	{
		oldscale = transform.localScale;
		RecordScale(transform);
	}
	/// <summary>
	/// Depth-first over ts and all its descendants; components added after Start are not recorded.
	/// </summary>
	void RecordScale(Transform ts)
	{
		if (ts.GetComponent<Light>() != null)
		{
			lightlist.Add(ts.GetComponent<Light>(), ts.GetComponent<Light>().range);
		}
		if (ts.GetComponent<ParticleSystem>() != null)
		{
			ParticleSystem ps = ts.GetComponent<ParticleSystem>();
			ParticleSystemData psd = new ParticleSystemData();
			psd.startSize = ps.startSize;
			psd.startSpeed = ps.startSpeed;
			// Shape values are read only from an enabled module; otherwise radius and box stay 0.
			if (ps.shape.enabled)
			{
				var shape = ps.shape;
				psd.radius = shape.radius;
				psd.boxX = shape.box.x;
				psd.boxY = shape.box.y;
				psd.boxZ = shape.box.z;
			}
			// Only each curve's constant min and max are kept; on scaling, new MinMaxCurve(min,
			// max) puts the curve in two-constants mode.
			psd.maxVelocity = new Vector3(ps.velocityOverLifetime.x.constantMax,
				ps.velocityOverLifetime.y.constantMax,
				ps.velocityOverLifetime.z.constantMax);

			psd.minVelocity = new Vector3(ps.velocityOverLifetime.x.constantMin,
				ps.velocityOverLifetime.y.constantMin,
				ps.velocityOverLifetime.z.constantMin);

			psd.maxLimitSpeed = ps.limitVelocityOverLifetime.limit.constantMax;
			psd.minLimitSpeed = ps.limitVelocityOverLifetime.limit.constantMin;

			psd.maxForce = new Vector3(ps.forceOverLifetime.x.constantMax,
				ps.forceOverLifetime.y.constantMax,
				ps.forceOverLifetime.z.constantMax);

			psd.minForce = new Vector3(ps.forceOverLifetime.x.constantMin,
				ps.forceOverLifetime.y.constantMin,
				ps.forceOverLifetime.z.constantMin);

			pslist.Add(ts.GetComponent<ParticleSystem>(), psd);
		}
		foreach (Transform t in ts)
		{
			RecordScale(t);
		}
	}

	// Update is called once per frame
	void Update()
	{
		Scale = fScale;
	}
	public float Scale
	{
		get
		{
			return scale;
		}
		set
		{
			// Example: startSize recorded as 0.5; fScale 2 gives 1.0, then fScale 0.5 gives 0.25.
			// An unchanged value skips all work.
			if (value != scale)
			{
				scale = value;
				ScaleParticleSystem(value);
				ScaleLightRange(value);
			}
		}
	}

	void ScaleParticleSystem(float value)
	{
		foreach (var item in pslist)
		{
			var ps = item.Key;
			var psd = item.Value;
			ps.startSize = psd.startSize * value;
			ps.startSpeed = psd.startSpeed * value;

			if (ps.shape.enabled)
			{
				// Module properties return handles to the live system, so assigning through the
				// local copy changes the ParticleSystem.
				var shape = ps.shape;
				shape.radius = psd.radius * value;
				shape.box = new Vector3(psd.boxX * value, psd.boxY * value, psd.boxZ * value);
			}
			// Each module is rewritten only if it is enabled at the time of scaling, though its
			// values were recorded either way.
			if (ps.velocityOverLifetime.enabled)
			{
				var velocityOverLifetime = ps.velocityOverLifetime;
				velocityOverLifetime.x = new ParticleSystem.MinMaxCurve(psd.minVelocity.x * value, psd.maxVelocity.x * value);
				velocityOverLifetime.y = new ParticleSystem.MinMaxCurve(psd.minVelocity.y * value, psd.maxVelocity.y * value);
				velocityOverLifetime.z = new ParticleSystem.MinMaxCurve(psd.minVelocity.z * value, psd.maxVelocity.z * value);

			}
			if (ps.limitVelocityOverLifetime.enabled)
			{
				var limitVelocityOverLifetime = ps.limitVelocityOverLifetime;
				limitVelocityOverLifetime.limit = new ParticleSystem.MinMaxCurve(psd.minLimitSpeed * value, psd.maxLimitSpeed * value);
			}
			if (ps.forceOverLifetime.enabled)
			{
				var forceOverLifetime = ps.forceOverLifetime;
				forceOverLifetime.x = new ParticleSystem.MinMaxCurve(psd.minForce.x * value, psd.maxForce.x * value);
				forceOverLifetime.y = new ParticleSystem.MinMaxCurve(psd.minForce.y * value, psd.maxForce.y * value);
				forceOverLifetime.z = new ParticleSystem.MinMaxCurve(psd.minForce.z * value, psd.maxForce.z * value);
			}
		}
	}

	void ScaleLightRange(float value)
	{
		foreach (var item in lightlist)
		{
			// Example: range recorded as 10 and factor 0.5 give a range of 5.
			item.Key.range = item.Value * value;
		}
	}

	public class ParticleSystemData
	{
		public float startSize;
		public float startSpeed;

		public ParticleSystemShapeType shapeType;
		public float radius;
		public float boxX;
		public float boxY;
		public float boxZ;

		public Vector3 maxVelocity = new Vector3();
		public Vector3 minVelocity = new Vector3();
		public float maxLimitSpeed;
		public float minLimitSpeed;

		public Vector3 maxForce = new Vector3();
		public Vector3 minForce = new Vector3();
	}
}
