namespace WeltaNex.Utils
{
	/// <summary>
	/// A data binding expression that can't be evaluated; the message names the expression.
	/// </summary>
	internal class InvalidDataBindingException : ResInfoException
	{
		public InvalidDataBindingException(string sDataBinding) : base("Exception.InvalidDataBinding", sDataBinding)
		{
		}
	}
}
