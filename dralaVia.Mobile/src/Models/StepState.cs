/*
 * Four step states numbered 0 to 3, with NotStarted as the default value.
 */
namespace dralaVia.Mobile.Models
{
    public enum StepState
	{
		NotStarted,
		Started,
		Finished,
		Atraiter
	}
}
