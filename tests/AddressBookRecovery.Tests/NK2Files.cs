using System.Collections.Generic;
using System.IO;
using System.Text;
using NK2_Recovery;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AddressBookRecovery.Tests
{
	internal static class NK2Files
	{
		// Nickname, display name, e-mail address and dropdown name; the last holds the characters
		// that a filter must take literally.
		internal static readonly string[][] Contacts =
		{
			new[] { "ann", "Ann Lee", "ann@example.com", "Ann Lee (ann@example.com)" },
			new[] { "bob", "Bob Stöne", "bob@example.org", "Bob" },
			new[] { "cy", "Cy [50%] O'Hara*", "cy@example.net", "Cy" },
		};

		// Each row is its count of properties, then the nickname property, whose tag is what the
		// scan looks for, the three other strings and eight numbers: 12 properties in all.
		internal static string Write(params string[][] p_arrRows)
		{
			string strPath = Path.GetTempFileName();
			uint[] arrTags = { 0x6001001F, 0x3001001F, 0x3003001F, 0x6003001F };
			using (BinaryWriter objWriter = new BinaryWriter(File.Create(strPath)))
			{
				foreach (string[] arrRow in p_arrRows)
				{
					objWriter.Write(12);
					for (int i = 0; i < 4; i++)
					{
						byte[] arrValue = Encoding.Unicode.GetBytes(arrRow[i]);
						objWriter.Write(arrTags[i]);
						objWriter.Write(0);
						objWriter.Write(0L);
						objWriter.Write(arrValue.Length);
						objWriter.Write(arrValue);
					}
					for (int i = 0; i < 8; i++)
					{
						objWriter.Write(0x00010003);
						objWriter.Write(0);
						objWriter.Write(7L);
					}
				}
			}
			return strPath;
		}

		// Scans a file of all the contacts above, with a progress handler as the main window has.
		internal static NK2Scan Scan(List<int> p_lstProgress)
		{
			NK2Scan objScan = new NK2Scan();
			objScan.updateProgress += p_lstProgress.Add;
			Assert.True(objScan.ScanNK2File(Write(Contacts)));
			return objScan;
		}
	}
}
