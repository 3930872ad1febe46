using System.Collections.Generic;
using System.IO;
using NK2_Recovery;
using Xunit;

namespace AddressBookRecovery.Tests
{
	// The Redemption stand-in writes each saved contact to its store's file as a tab-separated line:
	// folder, full name, file-as, e-mail address, e-mail display name, nickname.
	public class ExportTests
	{
		[Fact]
		public void ExportsTheContactsToANewPstThroughVCards()
		{
			NK2Scan objScan = NK2Files.Scan(new List<int>());
			string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Recovered");
			Directory.CreateDirectory(strFolder);

			// As the folder dialog gives it on Windows; MONO_IOMAP maps the backslashes.
			Assert.True(objScan.ExportNK2AsVCard(strFolder.Replace('/', '\\')));
			Assert.Equal(new[]
			{
				"olFolderContacts\tAnn Lee\t\tann@example.com\t\tann",
				"olFolderContacts\tBob Stöne\t\tbob@example.org\t\tbob",
				"olFolderContacts\tCy [50%] O'Hara*\t\tcy@example.net\t\tcy",
			}, File.ReadAllLines(Path.Combine(strFolder, "Recovered.pst")));
		}

		[Fact]
		public void PstExportFailsWithNoDestination()
		{
			Assert.False(NK2Files.Scan(new List<int>()).ExportNK2AsVCard(""));
		}

		[Fact]
		public void ExportsTheContactsToSuggestedContacts()
		{
			// Only an export progress handler is attached, for the scan as well.
			NK2Scan objScan = new NK2Scan();
			List<int> lstProgress = new List<int>();
			objScan.exportProgress += lstProgress.Add;
			Assert.True(objScan.ScanNK2File(NK2Files.Write(NK2Files.Contacts)));
			string strStore = Path.Combine(Directory.GetCurrentDirectory(), "Outlook.pst");
			File.Delete(strStore);

			Assert.True(objScan.exportAsSuggCon());
			Assert.Equal(new[]
			{
				"olFolderSuggestedContacts\tAnn Lee\tAnn Lee\tann@example.com\tAnn Lee (ann@example.com)\tann",
				"olFolderSuggestedContacts\tBob Stöne\tBob Stöne\tbob@example.org\tBob\tbob",
				"olFolderSuggestedContacts\tCy [50%] O'Hara*\tCy [50%] O'Hara*\tcy@example.net\tCy\tcy",
			}, File.ReadAllLines(strStore));
			Assert.Equal(100, lstProgress[lstProgress.Count - 1]);
		}
	}
}
