// Stand-in for UnityEngine.Transform: position, rotation and scale in a parent/child hierarchy, with real maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position
		{
			get { return (object)parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Multiplies the parent's lossy scale into the local scale axis by axis and ignores
			// rotation, unlike Unity, whose lossyScale also reflects a rotated child under a
			// non-uniformly scaled parent.
			get { return (object)parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// local point -> world point
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRot * Vector3.Scale(localScl, p) + localPos;
			return (object)parentT == null ? v : parentT.TransformPoint(v);
		}

		// world point -> local point
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (object)parentT == null ? p : parentT.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRot) * (v - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// Setting the parent keeps the world position, rotation and scale, as Unity's parent setter does.
		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (Object.IsNull(parent))
				parent = null;
			if ((object)parent == parentT)
				return;
			for (Transform a = parent; (object)a != null; a = a.parentT)
			{
				if ((object)a == this)
				{
					Debug.LogError("Cannot make " + name + " a child of its own child " + parent.name);
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			if ((object)parentT != null)
				parentT.children.Remove(this);
			parentT = parent;
			if ((object)parent != null)
				parent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				if ((object)parent == null)
					localScl = worldScale;
				else
				{
					Vector3 ps = parent.lossyScale;
					localScl = new Vector3(ps.x == 0f ? localScl.x : worldScale.x / ps.x, ps.y == 0f ? localScl.y : worldScale.y / ps.y, ps.z == 0f ? localScl.z : worldScale.z / ps.z);
				}
			}
			Engine.Refresh(go);
		}

		public Transform root
		{
			get
			{
				Transform r = this;
				while ((object)r.parentT != null)
					r = r.parentT;
				return r;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// A direct child by name, or a "Child/Grandchild" path; inactive children too.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		// Rotates by euler angles (degrees) about the local axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public IEnumerator GetEnumerator()
		{
			// Walks a copy of the children taken when the loop starts, so reparenting inside a
			// foreach does not change what it visits, unlike Unity, whose enumerator reads the
			// live children by index.
			return children.ToArray().GetEnumerator();
		}
	}
}
