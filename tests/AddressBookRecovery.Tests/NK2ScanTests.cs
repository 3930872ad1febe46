/*
 * Checks NK2Scan against the three-contact file written by NK2Files. The tests cover scanning,
 * progress reports, failures, both filters, and CSV export. Results are compared through the
 * "Display Name" column of the returned DataTable.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NK2_Recovery;
using Xunit;

namespace AddressBookRecovery.Tests
{
	public class NK2ScanTests
	{
		private static string[] DisplayNames(DataTable p_objTable)
		{
			return p_objTable.Rows.Cast<DataRow>().Select(r => (string) r["Display Name"]).ToArray();
		}

		[Fact]
		public void ScanRecoversEveryContactAndReportsProgress()
		{
			List<int> lstProgress = new List<int>();
			DataTable objTable = NK2Files.Scan(lstProgress).m_objContactDataTable;

			Assert.Equal(new[] { "Ann Lee", "Bob Stöne", "Cy [50%] O'Hara*" }, DisplayNames(objTable));
			// Each row's columns hold display name, e-mail, nickname and dropdown name, in that
			// order. This differs from the order in which NK2Files writes them.
			Assert.Equal(new object[] { "Bob Stöne", "bob@example.org", "bob", "Bob" }, objTable.Rows[1].ItemArray);
			// The scan gives one report per contact: 1/3 and 2/3 of the way through appear as 33
			// and 66.
			Assert.Equal(new[] { 33, 66, 100 }, lstProgress);
		}

		[Fact]
		public void ScanFailsOnAFileWithNoContactAndOnAMissingFile()
		{
			string strPath = Path.GetTempFileName();
			// Sixty-four zero bytes hold no nickname tag, so the scan finds no contact and returns
			// false.
			File.WriteAllBytes(strPath, new byte[64]);
			Assert.False(new NK2Scan().ScanNK2File(strPath));
			// The failed scan has closed the file.
			File.Open(strPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
			// A missing file makes the scan return false rather than throw.
			Assert.False(new NK2Scan().ScanNK2File(strPath + ".missing"));
		}

		[Fact]
		public void ScanReadsAFileThatTheMailClientHoldsOpen()
		{
			string strPath = NK2Files.Write(NK2Files.Contacts);
			// Another handle holds write access and shares only reading. The scan must still open
			// and read the file.
			using (new FileStream(strPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
			{
				Assert.True(new NK2Scan().ScanNK2File(strPath));
			}
		}

		[Fact]
		public void FiltersByStartingLettersByTextInAnyFieldOrNone()
		{
			NK2Scan objScan = NK2Files.Scan(new List<int>());

			// Each letter counts as a separate starting letter: "ba" matches Ann and Bob, but not
			// Cy.
			Assert.Equal(new[] { "Ann Lee", "Bob Stöne" }, DisplayNames(objScan.GetContacts("ba", "")));
			Assert.Equal(new[] { "Bob Stöne" }, DisplayNames(objScan.GetContacts("", "example.org")));
			Assert.Equal(new[] { "Cy [50%] O'Hara*" }, DisplayNames(objScan.GetContacts("", "cy")));
			Assert.Equal(3, objScan.GetContacts("#ALL#", "").Rows.Count);
			// "#ALL#" in either argument returns every contact.
			Assert.Equal(3, objScan.GetContacts("", "#ALL#").Rows.Count);
		}

		[Fact]
		public void EmptyFiltersGiveAnEmptyTable()
		{
			NK2Scan objScan = NK2Files.Scan(new List<int>());

			Assert.Empty(objScan.GetContacts("", "").Rows);
			// Letters and text given together return no rows, even for Ann Lee, who matches each
			// of them on its own.
			Assert.Empty(objScan.GetContacts("a", "Lee").Rows);
		}

		[Theory]
		[InlineData("*")]
		[InlineData("%")]
		[InlineData("[")]
		[InlineData("'")]
		public void FilterTextIsTakenLiterally(string p_strText)
		{
			NK2Scan objScan = NK2Files.Scan(new List<int>());

			// Each of these characters occurs only in Cy's display name. A single row back
			// therefore shows that the character was matched as plain text, not as filter syntax.
			Assert.Equal(new[] { "Cy [50%] O'Hara*" }, DisplayNames(objScan.GetContacts("", p_strText)));
		}

		[Fact]
		public void ExportsTheContactsAsCSV()
		{
			NK2Scan objScan = NK2Files.Scan(new List<int>());
			string strPath = Path.GetTempFileName();

			Assert.True(objScan.ExportNK2AsCSV(strPath));
			Assert.Equal(new[]
			{
				"Display Name,Email Address,Nick Name,Dropdown Display Name",
				"Ann Lee,ann@example.com,ann,Ann Lee (ann@example.com)",
				"Bob Stöne,bob@example.org,bob,Bob",
				"Cy [50%] O`Hara*,cy@example.net,cy,Cy",
			}, File.ReadAllLines(strPath));
		}

		[Fact]
		public void CSVExportFailsWithNoDestination()
		{
			// An empty path makes the export return false rather than throw.
			Assert.False(NK2Files.Scan(new List<int>()).ExportNK2AsCSV(""));
		}
	}
}
