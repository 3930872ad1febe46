/*
 * Checks the UI. Opening a written NK2 file must fill MainForm's grid, and OutlookBar must pass
 * the clicked button and its mouse data to ButtonClick.
 */
using System.Reflection;
using System.Windows.Forms;
using OutlookStyleControls;
using Xunit;

namespace AddressBookRecovery.Tests
{
	public class WindowTests
	{
		[Fact]
		public void MainWindowListsTheContactsOfTheOpenedFile()
		{
			using (MainForm objForm = new MainForm())
			{
				// Showing the form gives the grid a handle and a binding context, so that setting
				// its DataSource fills Rows.
				objForm.Show();
				Assert.True(objForm.OpenNK2File(NK2Files.Write(NK2Files.Contacts)));
				Assert.Equal(3, objForm.gridContacts.Rows.Count);
				Assert.Equal("Ann Lee", objForm.gridContacts.Rows[0].Cells["Display Name"].Value);
			}
		}

		[Fact]
		public void BarRaisesButtonClickForTheClickedButton()
		{
			OutlookBar objBar = new OutlookBar();
			objBar.AddButton("Open", null);
			Control objSave = objBar.AddButton("Save", null);
			object objSender = null;
			OutlookBar.ButtonClickEventArgs objArgs = null;
			objBar.ButtonClick += (sender, e) => { objSender = sender; objArgs = e; };

			// OnMouseClick is protected, so it is called through reflection. This raises the
			// label's MouseClick as a real click would, which reaches the bar's click handler.
			typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(objSave, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 6, 0) });

			// The sender must be the control that AddButton returned, and X and Y must be copied
			// from the mouse arguments.
			Assert.Same(objSave, objSender);
			Assert.Equal(MouseButtons.Left, objArgs.Button);
			Assert.Equal(5, objArgs.X);
			Assert.Equal(6, objArgs.Y);
		}
	}
}
