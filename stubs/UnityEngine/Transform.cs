// Plain stand-in for the Unity engine: Transform with a parent chain. Scale is stored only and
// takes no part in the maths.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentTrans;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get => parentTrans;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		/// <summary>
		/// This stub's SetParent only relinks the parent and the child lists, so the local pose
		/// stays and the world pose can move, unlike Unity's SetParent(parent), which keeps the
		/// world pose.
		/// </summary>
		internal void SetParent(Transform p)
		{
			parentTrans?.children.Remove(this);
			parentTrans = p;
			p?.children.Add(this);
		}

		public Vector3 position
		{
			get => parentTrans is null ? localPosition : parentTrans.position + parentTrans.rotation * localPosition;
			set => localPosition = parentTrans is null ? value : Quaternion.Inverse(parentTrans.rotation) * (value - parentTrans.position);
		}

		public Quaternion rotation
		{
			get => parentTrans is null ? localRotation : parentTrans.rotation * localRotation;
			set => localRotation = parentTrans is null ? value : Quaternion.Inverse(parentTrans.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value);
		}

		/// <summary>Rotates in local space.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}
}
