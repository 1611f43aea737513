// Stand-in for Unity's script attributes and small enums (inspector hints, component requirements, rolloff, constraints).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	// AddComponent adds the required components first when missing.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionY = 4,
		FreezeRotation = 112
	}
}
