// Stand-in for Boo.Lang.Runtime.RuntimeServices: the dynamic operators decompiled UnityScript calls.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}

		public static bool op_Equality(object lhs, object rhs)
		{
			if (lhs == rhs) return true;
			if (lhs == null) return rhs.Equals(null);
			if (rhs == null) return lhs.Equals(null);
			Array a = lhs as Array, b = rhs as Array;
			if (a != null && b != null)
			{
				if (a.Length != b.Length) return false;
				for (int i = 0; i < a.Length; i++)
					if (!op_Equality(a.GetValue(i), b.GetValue(i))) return false;
				return true;
			}
			if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
			{
				TypeCode ta = Type.GetTypeCode(lhs.GetType()), tb = Type.GetTypeCode(rhs.GetType());
				if (ta == TypeCode.Decimal || tb == TypeCode.Decimal) return Convert.ToDecimal(lhs) == Convert.ToDecimal(rhs);
				if (ta >= TypeCode.Char && ta <= TypeCode.Double && tb >= TypeCode.Char && tb <= TypeCode.Double)
					return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			}
			return lhs.Equals(rhs);
		}
	}
}
