namespace Playout.UI {
	/// <summary>
	/// Styles for showing a duration, named by how many hour or minute digits appear.
	/// </summary>
	public enum DurationFormat {
		NoHours,
		OneHourDigit,
		TwoHourDigit,
		ThreeMinuteDigit
	}
}
