namespace ValidationErrors
{
	/// <summary>
	/// Details of a validation error
	/// </summary>
	internal interface IValidationError
	{
		int ErrorPosition { get; }
		string ErrorElement { get; }
		string ErrorMessage { get; }
	}
}
