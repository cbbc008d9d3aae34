// A plain stand-in for the Unity engine, written for this game: the transform hierarchy. Setting
// parent keeps the world position, turn and scale, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private Vector3 localPos;
		private float localYaw;
		private Vector3 scale = Vector3.one;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		private float Yaw { get { return parentTransform == null ? localYaw : parentTransform.Yaw + localYaw; } }
		private Vector3 LossyScale { get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.LossyScale, scale); } }

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.position + Vector3.Turn(parentTransform.Yaw, Vector3.Scale(parentTransform.LossyScale, localPos)); }
			set { localPos = parentTransform == null ? value : Vector3.Divide(Vector3.Turn(-parentTransform.Yaw, value - parentTransform.position), parentTransform.LossyScale); }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(0, Yaw, 0); }
			set { eulerAngles = value.eulerAngles; }
		}

		public Vector3 eulerAngles
		{
			get { return new Vector3(0, Mathf.Repeat360(Yaw), 0); }
			set { localYaw = value.y - (parentTransform == null ? 0 : parentTransform.Yaw); }
		}

		public Vector3 localEulerAngles
		{
			get { return new Vector3(0, Mathf.Repeat360(localYaw), 0); }
			// x and z of the value are dropped, where Unity keeps all three angles.
			set { localYaw = value.y; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public Vector3 forward { get { return Vector3.Turn(Yaw, Vector3.forward); } }
		public Vector3 up { get { return Vector3.up; } }
		public int childCount { get { return children.Count; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				float worldYaw = Yaw;
				Vector3 worldScale = LossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
					scale = Vector3.Divide(worldScale, value.LossyScale);
				}
				else
				{
					scale = worldScale;
				}
				position = worldPosition;
				eulerAngles = new Vector3(0, worldYaw, 0);
			}
		}

		/// <summary>A direct child by name, or null.</summary>
		public Transform FindChild(string name)
		{
			// A path with '/' finds nothing here, whereas Unity follows it down through the
			// children.
			return children.Find(c => c.name == name);
		}
	}
}
