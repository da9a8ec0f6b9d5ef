/*
 * File categories. The last three names are aliases that share values with earlier members.
 */
namespace belvaRix.Contracts
{
	public enum FileType
	{
		Unknown = 0,

		Image = 1,

		Text = 2,

		Presentation = 3,

		Spreadsheet = 4,

		Document = 5,
		Pdf = 6,
		/// <summary>
		/// `Word` and `Document` are the same value 5 and compare equal, so `ToString()` may print
		/// either name.
		/// </summary>
		Word = Document,
		PowerPoint = Presentation,
		Excel = Spreadsheet,
	}
}
