/*
 * Pooled pickup that runs OnPicked on any trigger entry or collision, with no filtering by
 * collider.
 */
using UnityEngine;
using __START__;
namespace TalroDor {
namespace Internal {
	public class Pickable : PooledPrefabMonobehavior
	{
		public virtual void OnPicked()
		{

		}
		public virtual void OnTriggerEnter(Collider other)
		{
			OnPicked();
		}

		public virtual void OnCollisionEnter(Collision other)
		{
			OnPicked();
		}
	}
}}
