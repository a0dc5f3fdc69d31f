using System.ComponentModel;
using System.Windows.Forms;


namespace AldaLia
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class mainForm : System.Windows.Forms.Form
	{
		public mainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// 
		protected override void Dispose(bool disposing)
		{
			// Clean up any resources being used.
			base.Dispose(disposing);
		}


		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			Application.Run(new SodukoForm());
		}

		private void InitializeComponent()
		{
			this.Text = "mainForm";
		}
	}
}
