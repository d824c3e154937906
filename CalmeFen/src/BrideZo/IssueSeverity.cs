namespace BrideZo {
	///<summary>How bad an issue of an OperationOutcome is.</summary>
	public enum IssueSeverity {
		fatal,
		error,
		information,
	}

	///<summary>The kind of an issue of an OperationOutcome. An underscore is written as a dash.</summary>
	public enum IssueType {
		invalid,
		structure,
		required,
		value,
		security,
		login,
		unknown,
		forbidden,
		code_invalid,
		not_supported,
		business_rule,
		too_costly,
		not_found,
		exception,
	}
}
