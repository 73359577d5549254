namespace Cake3
{
	using System;

	/// <summary>
	/// Represents the method that handles a message from a Cakdir3 operation.
	/// </summary>
	public delegate void MessageEventHandler(object sender, MessageEventArgs e);

	/// <summary>
	/// Represents the method that handles the progress of a Cakdir3 operation.
	/// </summary>
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

	/// <summary>
	/// Carries a message from a Cakdir3 operation.
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
		private string _message;
		/// <summary>
		/// Gets the message.
		/// </summary>
		public string Message
		{
			get { return _message; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MessageEventArgs"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public MessageEventArgs(string message)
		{
			_message = message;
		}
	}

	/// <summary>
	/// Carries the progress of a Cakdir3 operation.
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		private int _percent;
		/// <summary>
		/// Gets the percentage done, 0 to 100.
		/// </summary>
		public int Percent
		{
			get { return _percent; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressEventArgs"/> class.
		/// </summary>
		/// <param name="percent">The percentage done.</param>
		public ProgressEventArgs(int percent)
		{
			_percent = percent;
		}
	}
}
