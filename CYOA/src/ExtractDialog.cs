namespace CYOA
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// A dialog box for accepting extraction paths during a drag-drop extract.
	/// </summary>
	public partial class ExtractDialog : Form
	{
		private string _extractTo = "";
		/// <summary>
		/// Gets the path to extract files to.
		/// </summary>
		public string ExtractTo
		{
			get { return _extractTo; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtractDialog"/> class.
		/// </summary>
		public ExtractDialog()
		{
			InitializeComponent();
		}

		private void ExtractDialog_Load(object sender, EventArgs e)
		{
			// Focus starts in the path box so the user can type straight away.
			ActiveControl = tbExtractTo;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Only OK sets this, so after Cancel ExtractTo stays "" and callers should check
			// DialogResult.
			_extractTo = tbExtractTo.Text;
		}
	}
}
