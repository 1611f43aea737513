// Stand-in for UnityEngine.Object: names, Unity's null for destroyed objects, Destroy, DontDestroyOnLoad, Instantiate.
using System;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		// true once Destroy has taken effect: the object then compares equal to null
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString()
		{
			return name;
		}

		internal static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Engine.KeepOnLoad(target);
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, true, position, rotation);
		}

		// A copy of a plain asset (material, clip) for Instantiate.
		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			copy.objectName = objectName + "(Clone)";
			return copy;
		}
	}
}
