// Stands in for Unity's script attributes (inspector and component hints) and AOT's
// MonoPInvokeCallbackAttribute.
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
}

namespace AOT
{
	// The scripts name the AOT namespace in a using directive; nothing in it is called.
	public class MonoPInvokeCallbackAttribute : Attribute { }
}
