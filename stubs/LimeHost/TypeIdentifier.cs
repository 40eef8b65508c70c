// Part of the host stand-in. The host declarations in 003_WeltaNex/src/Lime and src/LDE mark their
// types [TypeIdentifier] as embedded interop types. In this assembly they are the host's own types,
// which the add-ins reference; the real attribute would hide them from every referencing project
// (CS1748), so inside the namespaces Lime and LDE the name binds to this plain marker instead.
using System;

namespace Lime
{
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	internal sealed class TypeIdentifierAttribute : Attribute
	{
		public TypeIdentifierAttribute() { }
		public TypeIdentifierAttribute(string scope, string identifier) { }
	}
}

namespace LDE
{
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	internal sealed class TypeIdentifierAttribute : Attribute
	{
		public TypeIdentifierAttribute() { }
		public TypeIdentifierAttribute(string scope, string identifier) { }
	}
}
