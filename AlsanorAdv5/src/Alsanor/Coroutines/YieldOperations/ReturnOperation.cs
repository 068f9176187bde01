namespace Alsanor.Coroutines.YieldOperations
{
	/// <summary>
	/// Sets the result of the yield statement to a value without waiting a frame:
	/// <c>yield return new ReturnOperation(value)</c> makes <c>value</c> the routine's result when it is its last yield.
	/// </summary>
	public sealed class ReturnOperation : YieldOperation
	{
		private readonly object value;

		public ReturnOperation (object value)
		{
			this.value = value;
		}

		public override object Current
		{
			get { return null; }
		}

		public override bool MoveNext ()
		{
			return false;
		}

		public override object GetContinuation ()
		{
			return value;
		}
	}
}
