/*
 * Builds the main window and runs its jobs. Each button on the left bar carries a MethodInvoker in
 * its Tag, and one ButtonClick handler runs whichever job was clicked. Opening a file scans it
 * into a new NK2Scan, which replaces m_objNK2Scan only if the scan succeeds. Each change to either
 * filter box asks m_objNK2Scan.GetContacts for a new table and binds it to the grid. The three
 * exports all use the current m_objNK2Scan, and ShowResult reports the outcome in a message box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AddressBookRecovery.Properties;
using NK2_Recovery;
using OutlookStyleControls;
using PrinoVex.Recovery;
namespace AddressBookRecovery
{
	/// <summary>
	/// The bar of jobs at the left; beside it the caption, the two filters, the recovered contacts
	/// and the progress of the last scan or export.
	/// </summary>
	public class MainForm : Form
	{
		private OutlookBar barJobs = new OutlookBar();
		private GradientLabel lblCaption = new GradientLabel();
		private TextBox txtLetters = new TextBox();
		private TextBox txtText = new TextBox();
		internal DataGridView gridContacts = new DataGridView();
		private ProgressBar progressBar = new ProgressBar();
		/// <summary>
		/// Starts as an unscanned NK2Scan, so ShowContacts and the exports have an object before
		/// any file is opened. After that, only a successful OpenNK2File replaces it.
		/// </summary>
		private NK2Scan m_objNK2Scan = new NK2Scan();

		public MainForm()
		{
			this.Text = "Address Book Recovery";
			this.Size = new System.Drawing.Size(800, 500);
			this.barJobs.Dock = DockStyle.Left;
			this.barJobs.Width = 200;
			this.barJobs.AddButton("Open NK2 file", Resources.load).Tag = new MethodInvoker(this.OpenJob);
			this.barJobs.AddButton("Export to CSV", Resources.save).Tag = new MethodInvoker(this.ExportCSVJob);
			this.barJobs.AddButton("Export to PST", Resources.save_all).Tag = new MethodInvoker(this.ExportPSTJob);
			this.barJobs.AddButton("Export to Suggested Contacts", Resources.save_all).Tag = new MethodInvoker(this.ExportSuggConJob);
			this.barJobs.AddButton("Exit", Resources.exit).Tag = new MethodInvoker(this.Close);
			// The bar raises ButtonClick with the clicked button as sender. Casting its Tag back
			// to MethodInvoker and calling it runs that job. Any button added to this bar
			// therefore needs a MethodInvoker in its Tag.
			this.barJobs.ButtonClick += delegate(object sender, OutlookBar.ButtonClickEventArgs e) { ((MethodInvoker) ((Control) sender).Tag)(); };
			this.lblCaption.Text = "Recovered contacts";
			this.lblCaption.Dock = DockStyle.Top;
			this.lblCaption.Height = 30;
			FlowLayoutPanel panelFilters = new FlowLayoutPanel();
			panelFilters.Dock = DockStyle.Top;
			panelFilters.Height = 30;
			panelFilters.Controls.Add(new Label { Text = "Starting letters:", AutoSize = true });
			panelFilters.Controls.Add(this.txtLetters);
			panelFilters.Controls.Add(new Label { Text = "or text:", AutoSize = true });
			panelFilters.Controls.Add(this.txtText);
			// Each keystroke in either box filters the grid again through ShowContacts.
			this.txtLetters.TextChanged += delegate { this.ShowContacts(); };
			this.txtText.TextChanged += delegate { this.ShowContacts(); };
			this.gridContacts.Dock = DockStyle.Fill;
			this.gridContacts.ReadOnly = true;
			this.gridContacts.AllowUserToAddRows = false;
			this.gridContacts.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.progressBar.Dock = DockStyle.Bottom;
			// Docking runs from the last control added to the first, so the bar takes the whole left side.
			this.Controls.Add(this.gridContacts);
			this.Controls.Add(panelFilters);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.barJobs);
		}

		/// <summary>
		/// Scans the file and, where that worked, lists all its contacts.
		/// </summary>
		internal bool OpenNK2File(string p_strPath)
		{
			// The scan uses a new object, so a failed scan leaves m_objNK2Scan and the listed
			// contacts as they were. The scan and export progress events both drive the same bar.
			NK2Scan objNK2Scan = new NK2Scan();
			objNK2Scan.updateProgress += new NK2Scan.RecoverProgress(this.ShowProgress);
			objNK2Scan.exportProgress += new NK2Scan.NK2ExportProgress(this.ShowProgress);
			if (!objNK2Scan.ScanNK2File(p_strPath))
			{
				return false;
			}
			this.m_objNK2Scan = objNK2Scan;
			this.lblCaption.Text = "Contacts recovered from " + Path.GetFileName(p_strPath);
			// Clearing a box that held text raises TextChanged, which already calls ShowContacts.
			// The explicit call below covers boxes that were already empty, since setting an
			// unchanged Text raises no event.
			this.txtLetters.Text = "";
			this.txtText.Text = "";
			this.ShowContacts();
			return true;
		}

		private void ShowContacts()
		{
			string strLetters = this.txtLetters.Text;
			// Two empty filters make GetContacts return an empty table, so "#ALL#" is passed as
			// the letters to list every contact. For example, both boxes empty gives
			// GetContacts("#ALL#", ""), which returns all 3 rows of the test file.
			if (strLetters == "" && this.txtText.Text == "")
			{
				strLetters = "#ALL#";
			}
			this.gridContacts.DataSource = this.m_objNK2Scan.GetContacts(strLetters, this.txtText.Text);
		}

		private void ShowProgress(int p_intPercentage)
		{
			// ProgressBar.Value throws outside Minimum..Maximum, which is 0..100 by default. For
			// example, a scan of three contacts reports 33, 66 and then 100.
			this.progressBar.Value = p_intPercentage;
		}

		private void OpenJob()
		{
			OpenFileDialog dlgOpen = new OpenFileDialog();
			dlgOpen.Filter = "Nickname cache (*.nk2)|*.nk2";
			// Short-circuit evaluation opens the file only after OK. The message appears only when
			// OpenNK2File returns false, so Cancel shows nothing.
			if (dlgOpen.ShowDialog(this) == DialogResult.OK && !this.OpenNK2File(dlgOpen.FileName))
			{
				MessageBox.Show(this, "The file " + dlgOpen.FileName + " could not be read.", this.Text);
			}
		}

		private void ExportCSVJob()
		{
			SaveFileDialog dlgSave = new SaveFileDialog();
			dlgSave.Filter = "CSV file (*.csv)|*.csv";
			if (dlgSave.ShowDialog(this) == DialogResult.OK)
			{
				this.ShowResult(this.m_objNK2Scan.ExportNK2AsCSV(dlgSave.FileName), dlgSave.FileName);
			}
		}

		private void ExportPSTJob()
		{
			FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
			if (dlgFolder.ShowDialog(this) == DialogResult.OK)
			{
				// NK2Scan names the PST after the folder's last backslash, as Windows writes paths.
				this.ShowResult(this.m_objNK2Scan.ExportNK2AsVCard(dlgFolder.SelectedPath.Replace('/', '\\')), dlgFolder.SelectedPath);
			}
		}

		private void ExportSuggConJob()
		{
			// No dialog is shown because the export goes to the default store. The text is used
			// only in the message.
			this.ShowResult(this.m_objNK2Scan.exportAsSuggCon(), "Outlook's Suggested Contacts");
		}

		private void ShowResult(bool p_blExported, string p_strDestination)
		{
			// For example, a successful CSV export to C:\a.csv shows "The contacts were exported
			// to C:\a.csv.".
			MessageBox.Show(this, (p_blExported ? "The contacts were exported to " : "The contacts could not be exported to ") + p_strDestination + ".", this.Text);
		}
	}
}
