// Stand-in for the engine's script attributes: SerializeField marks a non-public field as saved data
// (the Resources loader sets any field by name anyway), HideInInspector is an editor marker only, and
// RequireComponent makes AddComponent add the named component first. Does not: editor behaviour.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
