/*
 * Wraps a PrintInfo for Word by storing it in the base class field _printInfo.
 */
namespace OfficeWorker
{
	public class WordControl : CommonControl
	{
		public WordControl(ref PrintInfo printInfo)
		{
			_printInfo = printInfo;
		}
	}
}
