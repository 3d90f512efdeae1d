/*
 * Config entries for tasks. Each generic entry creates its task type and stores itself as that
 * task's TaskData.
 */
namespace Fenradex.Advertising.Interstitials
{
	public abstract class InterstitialTaskData
	{
		protected internal abstract InterstitialTask GenerateTask();
	}

	public abstract class InterstitialTaskData<TTask> : InterstitialTaskData where TTask : InterstitialTask, new()
	{
		protected internal sealed override InterstitialTask GenerateTask()
		{
			return new TTask
			{
				TaskData = this,
			};
		}
	}
}
