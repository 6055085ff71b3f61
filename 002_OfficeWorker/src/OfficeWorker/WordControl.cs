namespace OfficeWorker
{
	public class WordControl : CommonControl
	{
		public WordControl()
		{
		}

		public WordControl(ref PrintInfo printInfo)
		{
			_printInfo = printInfo;
		}
	}
}
