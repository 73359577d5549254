/*
 * Shows the progress of a background archive operation by subscribing to message, progress, start
 * and stop events from either a Cakdir3 or a queued work item. Each handler checks InvokeRequired
 * and re-invokes itself through the control, so events raised off the UI thread still update the
 * form on its own thread. The bar starts as a marquee and switches to blocks once a percentage or
 * a stop arrives.
 */
namespace CYOA 
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Cake3;

	/// <summary>
	/// Provides a dialog for reporting progress tasks from a background operation.
	/// </summary>
	public partial class ProgressScreen : Form
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressScreen"/> class.
		/// </summary>
		public ProgressScreen(Cakdir3 cakdir)
		{
			InitializeComponent();
			// With a null source the form still opens, but no events are wired, so the bar stays a
			// marquee and no text appears.
			if (cakdir != null)
			{
				cakdir.OnMessage += new MessageEventHandler(ProgressScreen_Message);
				cakdir.OnProgress += new ProgressEventHandler(ProgressScreen_Progress);
				cakdir.OnStartWorking += new EventHandler(ProgressScreen_StartWorking);
				cakdir.OnStopWorking += new EventHandler(ProgressScreen_StopWorking);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressScreen"/> class.
		/// </summary>
		/// <param name="workItem">The work item.</param>
		public ProgressScreen(Cake3.Queue.CakdirWorkItem workItem)
		{
			InitializeComponent();
			if (workItem != null)
			{
				workItem.OnMessage += new MessageEventHandler(ProgressScreen_Message);
				workItem.OnProgress += new ProgressEventHandler(ProgressScreen_Progress);
				workItem.OnStartWorking += new EventHandler(ProgressScreen_StartWorking);
				workItem.OnStopWorking += new EventHandler(ProgressScreen_StopWorking);
			}
		}

		void ProgressScreen_Message(object sender, MessageEventArgs e)
		{
			// Messages pile up in the text box, each one followed by a newline.
			if (tbMessage.InvokeRequired)
				tbMessage.Invoke(new MessageEventHandler(ProgressScreen_Message), new object[] { sender, e });
			else
				tbMessage.Text += e.Message + Environment.NewLine;
		}

		void ProgressScreen_Progress(object sender, ProgressEventArgs e)
		{
			if (pBar.InvokeRequired)
				pBar.Invoke(new ProgressEventHandler(ProgressScreen_Progress), new object[] { sender, e });
			else
			{
				// The marquee style is dropped so that Value is actually drawn; Value must stay
				// within the bar's default 0 to 100 range.
				pBar.Style = ProgressBarStyle.Blocks;
				pBar.Value = (int)e.Percent;
			}
		}

		void ProgressScreen_StartWorking(object sender, EventArgs e)
		{
			// Only Value is reset here; the style is left as it is, so a new run on a bar already
			// in blocks style starts empty.
			if (pBar.InvokeRequired)
				pBar.Invoke(new EventHandler(ProgressScreen_StartWorking), new object[] { sender, e });
			else
				pBar.Value = 0;
		}

		void ProgressScreen_StopWorking(object sender, EventArgs e)
		{
			if (pBar.InvokeRequired)
				pBar.Invoke(new EventHandler(ProgressScreen_StopWorking), new object[] { sender, e });
			else
			{
				pBar.Style = ProgressBarStyle.Blocks;
				// A stop always shows a full bar, even if the last reported percent was lower.
				pBar.Value = 100;
			}
		}
	}
}
