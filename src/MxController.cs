using System;
using UnityEngine;

/// <summary>
/// The bike: counts its wheels on the ground each physics step and, once let go, turns by
/// absteering and pushes along its heading by abaccel times the torque.
/// </summary>
[Serializable]
public class MxController : MonoBehaviour
{
	public bool okgo;
	public bool foul;
	public float abaccel;
	public float absteering;
	public int rwdn;
	public bool inAir;
	public float playerBoost;
	public float boostTorque;
	public float initTorque;
	public float m_FullTorqueOverAllWheels;
	public Rigidbody m_Rigidbody;

	public virtual void Awake()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		initTorque = m_FullTorqueOverAllWheels;
	}

	/// <summary>
	/// Both wheels are down when the bike stands level on the ground; a nose lifted more than 5
	/// degrees leaves only the rear one. The lift eases back by a tenth each step.
	/// </summary>
	public virtual void FixedUpdate()
	{
		float lift = -transform.eulerAngles.x;
		if (lift < -180)
		{
			lift += 360;
		}
		rwdn = 0;
		if (transform.position.y < 0.05f)
		{
			rwdn = lift > 5 ? 1 : 2;
		}
		inAir = rwdn == 0;
		transform.Rotate(Vector3.right * lift * 5 * Time.deltaTime);
		if (okgo && rwdn > 0)
		{
			transform.rotation = Quaternion.Euler(0, absteering * 90 * Time.deltaTime, 0) * transform.rotation;
			Vector3 heading = transform.forward;
			heading.y = 0;
			heading = heading.normalized;
			// The tyres grip: the bike rolls where it points.
			Vector3 velocity = m_Rigidbody.velocity;
			m_Rigidbody.velocity = heading * (velocity.x * heading.x + velocity.z * heading.z) + Vector3.up * velocity.y;
			m_Rigidbody.AddForce(heading * abaccel * m_FullTorqueOverAllWheels);
		}
	}

	public virtual void Main()
	{
	}
}
