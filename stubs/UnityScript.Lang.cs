// A small replacement for UnityScript.Lang's UnityRuntimeServices (the UnityScript runtime, not served
// on NuGet): writes a changed boxed struct back to the member it was read from.
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public abstract class ValueTypeChange
		{
			internal abstract void Propagate();
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			object target;
			string member;
			object value;

			public MemberValueTypeChange(object target, string member, object value)
			{
				this.target = target;
				this.member = member;
				this.value = value;
			}

			// A reference value was changed in place and needs no write-back.
			internal override void Propagate()
			{
				if (value.GetType().IsValueType)
					RuntimeServices.SetProperty(target, member, value);
			}
		}

		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (ValueTypeChange change in changes)
				change.Propagate();
		}
	}
}
