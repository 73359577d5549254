namespace Cake3.Queue
{
	using System;
	using System.Threading;

	/// <summary>
	/// One Cakdir3 operation run on a worker thread, passing on the cakdir's events while it
	/// runs. An operation that fails ends with its error as a message.
	/// </summary>
	public class CakdirWorkItem
	{
		private Cakdir3 cakdir;
		private Action<Cakdir3> operation;

		/// <summary>
		/// Occurs when the operation has something to say.
		/// </summary>
		public event MessageEventHandler OnMessage;
		/// <summary>
		/// Occurs when the operation has got further.
		/// </summary>
		public event ProgressEventHandler OnProgress;
		/// <summary>
		/// Occurs when the operation starts.
		/// </summary>
		public event EventHandler OnStartWorking;
		/// <summary>
		/// Occurs when the operation ends.
		/// </summary>
		public event EventHandler OnStopWorking;

		/// <summary>
		/// Initializes a new instance of the <see cref="CakdirWorkItem"/> class.
		/// </summary>
		/// <param name="cakdir">The cakdir.</param>
		/// <param name="operation">The operation, such as c => c.Extract().</param>
		public CakdirWorkItem(Cakdir3 cakdir, Action<Cakdir3> operation)
		{
			this.cakdir = cakdir;
			this.operation = operation;
		}

		/// <summary>
		/// Starts the operation on a worker thread.
		/// </summary>
		public void Start()
		{
			Thread worker = new Thread(Run);
			worker.IsBackground = true;
			worker.Start();
		}

		private void Run()
		{
			cakdir.OnMessage += PassMessage;
			cakdir.OnProgress += PassProgress;
			cakdir.OnStartWorking += PassStartWorking;
			cakdir.OnStopWorking += PassStopWorking;
			try
			{
				operation(cakdir);
			}
			catch (Exception e)
			{
				PassMessage(cakdir, new MessageEventArgs("Error: " + e.Message));
			}
			finally
			{
				cakdir.OnMessage -= PassMessage;
				cakdir.OnProgress -= PassProgress;
				cakdir.OnStartWorking -= PassStartWorking;
				cakdir.OnStopWorking -= PassStopWorking;
			}
		}

		private void PassMessage(object sender, MessageEventArgs e)
		{
			if (OnMessage != null) OnMessage(sender, e);
		}

		private void PassProgress(object sender, ProgressEventArgs e)
		{
			if (OnProgress != null) OnProgress(sender, e);
		}

		private void PassStartWorking(object sender, EventArgs e)
		{
			if (OnStartWorking != null) OnStartWorking(sender, e);
		}

		private void PassStopWorking(object sender, EventArgs e)
		{
			if (OnStopWorking != null) OnStopWorking(sender, e);
		}
	}
}
